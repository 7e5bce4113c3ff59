/*
 * Runs a revive countdown on unscaled time from OverPropControll until Reset is called or time
 * runs out, showing the whole seconds left. At zero it hides itself and opens GameOverMenu.
 */
using UnityEngine;

/// <summary>
/// 道具倒计时: 玩家死亡且还有复活道具时显示倒计时, 期间可以使用道具复活, 倒计时结束进入游戏结束菜单
/// </summary>
public class PropCountDown : MonoBehaviour
{
    public GameObject root;
    public UILabel countLabel;
    public float duration = 5f;

    private bool counting;
    private float timer;

    private static PropCountDown instance;

    public static PropCountDown GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(PropCountDown)) as PropCountDown;
        }
        return instance;
    }

    void OnDisable()
    {
        instance = null;
    }

    public void OverPropControll()
    {
        counting = true;
        timer = duration;
        root.SetActive(true);
    }

    public void Reset()
    {
        counting = false;
        root.SetActive(false);
    }

    void Update()
    {
        if (!counting)
            return;

        // Unscaled time keeps the countdown running even if timeScale pauses or slows the game.
        timer -= Time.unscaledDeltaTime;
        // Rounded up, so 4.2 s shows 5, and the label reads 0 only on the frame the countdown
        // expires.
        countLabel.text = Mathf.CeilToInt(Mathf.Max(timer, 0)).ToString();

        if (timer <= 0)
        {
            Reset();
            MenuController.GetInstance().EnterMenu("GameOverMenu");
        }
    }
}
