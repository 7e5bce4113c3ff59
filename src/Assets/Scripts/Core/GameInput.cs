/*
 * Buffers virtual-button presses. Press handlers add to a pending set, and LateUpdate swaps it
 * into the down set. A press made during one frame therefore reads as down throughout the next
 * frame and is then dropped. In tutorial mode only the one button the tutorial currently allows
 * gets through.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗按键输入: 一帧中按下的键在下一帧内 IsButtonDown 为 true.
/// 新手引导模式下只有引导放行的键 (SetTutorialButtonState) 生效.
/// </summary>
public class GameInput : MonoBehaviour
{
    public enum Button
    {
        None,
        Attack,
        Jump,
        Shoot,
        Boost,
        Skill,
    }

    private static GameInput instance;

    private HashSet<Button> pressed = new HashSet<Button>();
    private HashSet<Button> down = new HashSet<Button>();

    private bool tutorialMode;
    private Button tutorialButton = Button.None;

    public static GameInput GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(GameInput)) as GameInput;
            if (!instance)
            {
                // With no GameInput in the scene, one is created on a new GameObject, so this
                // never returns null.
                instance = new GameObject("GameInput").AddComponent<GameInput>();
            }
        }
        return instance;
    }

    public bool IsButtonDown(Button button)
    {
        return down.Contains(button);
    }

    public void OnAttackKeyPressed()
    {
        Press(Button.Attack);
    }

    public void OnJumpKeyPressed()
    {
        Press(Button.Jump);
    }

    public void OnShootKeyPressed()
    {
        Press(Button.Shoot);
    }

    public void OnBoostKeyPressed()
    {
        Press(Button.Boost);
    }

    public void OnSkillKeyPressed()
    {
        Press(Button.Skill);
    }

    public void SetTutorialMode(bool enable)
    {
        tutorialMode = enable;
        // Switching mode resets the allowed button to None, so in tutorial mode every press is
        // ignored until SetTutorialButtonState is called.
        tutorialButton = Button.None;
    }

    // 引导中点击了 pressedButton, 之后只放行 enabledButton
    public void SetTutorialButtonState(Button pressedButton, Button enabledButton)
    {
        // The pressed button is allowed for a moment so its own press goes through; then the
        // allowed slot moves to enabledButton.
        tutorialButton = pressedButton;
        Press(pressedButton);
        tutorialButton = enabledButton;
    }

    private void Press(Button button)
    {
        if (button == Button.None || (tutorialMode && button != tutorialButton))
        {
            return;
        }
        pressed.Add(button);
    }

    void LateUpdate()
    {
        // Swapping the two sets reuses them instead of allocating each frame, and clearing the old
        // down set turns it into the new empty pending set.
        HashSet<Button> temp = down;
        down = pressed;
        pressed = temp;
        pressed.Clear();
    }

    void OnDestroy()
    {
        // Only the cached instance clears the cache, so destroying a duplicate leaves the cache
        // intact.
        if (instance == this)
        {
            instance = null;
        }
    }
}
