/*
 * Draws a draggable in-game IMGUI debug window that changes the running battle directly. Its
 * buttons trigger an attack, toggle movement, set HP and attack, fill energy, revive, kill the
 * character, and step the weapon and actor. The weapon and actor steppers share index. The actor
 * buttons set it, and the weapon's ">" button resets it from the player's actor. The weapon's "<"
 * button keeps whatever index was last set.
 */
using System;
using UnityEngine;
using Object = System.Object;

public class GameDebugView : MonoBehaviour {

    public bool isShowDebug;
    public Rect windowRect;
    /// <summary>
    /// Only ID 0 draws controls in WindowFunc; any other value shows an empty window.
    /// </summary>
    public int windowID;

    private string hp = string.Empty;
    private string atk = string.Empty;
    /// <summary>
    /// Holds the movement button label; it is reassigned on every draw.
    /// </summary>
    private string moveName = string.Empty;

    /// <summary>
    /// Actor slot used by the weapon-range checks and the actor steppers.
    /// </summary>
    private int index;

    void Start() {
        // Forces the window on at start, whatever the inspector value.
        isShowDebug = true;
        atk = LocalMode.Instance.playerInfo.ATK.ToString();
        // Fixed position (620, 30) and size 200×400. GUI.Window returns the dragged rect, which is
        // stored back each frame.
        windowRect = new Rect(new Vector2(620, 30), new Vector2(200, 400));
    }

    void OnGUI() {
        if (isShowDebug) {
            windowRect = GUI.Window(windowID, windowRect, WindowFunc, "Debug");
        }
    }

    void WindowFunc(int id) {
        switch (id) {
            case 0:
                //基本
                BaseInfoDebugWindow();
                break;
        }
    }

    /// <summary>
    /// 基本信息
    /// </summary>
    void BaseInfoDebugWindow() {
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("开启攻击")) {
            GameInput.GetInstance().OnAttackKeyPressed();
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        // The label is chosen on each draw from the current move state, so the button shows the
        // action it will take.
        if (GUILayout.Button(moveName = MainCharacter.GetInstance().enableMove ? "关闭角色移动" : "开启角色移动")) {
            MainCharacter.GetInstance().enableMove = !MainCharacter.GetInstance().enableMove;
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("HP:");
        hp = GUILayout.TextField(hp, 25);
        if (GUILayout.Button("确定")) {
            // The field must hold an integer; int.Parse throws on empty or other text, and hp
            // starts empty. The new HP is also copied into the countdown so both hold the same
            // value.
            LocalMode.Instance.playerInfo.HP = int.Parse(hp);
            var controller = MainCharacter.GetInstance().CountdownController;
            controller.countdown = LocalMode.Instance.playerInfo.HP;
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("当前攻击力:");
        atk = GUILayout.TextField(atk, 25);
        if (GUILayout.Button("确定")) {
            LocalMode.Instance.playerInfo.ATK = int.Parse(atk);
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("一键满能量")) {
            BoostController controller = MainCharacter.GetInstance().BoostController;
            controller.ChangeEnergy(controller.maxEnergy);
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("复活")) {
            // Restores normal time before reviving, in case the game was paused at death.
            Time.timeScale = 1;
            MainCharacter.GetInstance().Revive();
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("杀死这个孩子")) {
            var controller = MainCharacter.GetInstance().CountdownController;
            // Sets the countdown to 0, the same value the HP field would set for zero HP.
            controller.countdown = 0;
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();

        if (GUILayout.Button("<")) {
            // count is the number of digits in WeaponID. The lower limit is
            // 10^(count-1)·(index+1). For example, with 20003 and index 1 the limit is 20000:
            // 20003 becomes 20002, but 20001 stays, since 20000 ≤ 20000.
            int count = LocalMode.Instance.playerInfo.WeaponID.ToString().ToCharArray().Length;
            LocalMode.Instance.playerInfo.WeaponID = LocalMode.Instance.playerInfo.WeaponID - 1 <=
                                                     Mathf.Pow(10, count - 1) * (index + 1)
                ? LocalMode.Instance.playerInfo.WeaponID
                : LocalMode.Instance.playerInfo.WeaponID - 1;
            BaseSingleton<CustomizationController>.Instance.ChangeWeapon(LocalMode.Instance.playerInfo.WeaponID
                .ToString());
        }
        GUILayout.Box("Switch Weapon");
        if (GUILayout.Button(">")) {
            // The upper limit is the same base plus 5. For example, with the actor value 1 the
            // base is 20000, so the weapon stops at 20005.
            index = (int)(uint)LocalMode.Instance.playerInfo.Actor;
            int count = LocalMode.Instance.playerInfo.WeaponID.ToString().ToCharArray().Length;
            LocalMode.Instance.playerInfo.WeaponID = LocalMode.Instance.playerInfo.WeaponID + 1 >
                                                     Mathf.Pow(10, count - 1) * (index + 1) + 5
                ? LocalMode.Instance.playerInfo.WeaponID
                : LocalMode.Instance.playerInfo.WeaponID + 1;
            BaseSingleton<CustomizationController>.Instance.ChangeWeapon(LocalMode.Instance.playerInfo.WeaponID
                .ToString());
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("<")) {
            // Clamps at 0, then applies the knight, its first weapon and its skill by enum name.
            index = index - 1 >= 0 ? index - 1 : index;
            BaseSingleton<CustomizationController>.Instance.ChangeKnight(Enum.GetNames(typeof(LocalMode.ActorType))[
                index]);
            // The first weapon of slot index is 10^4·(index+1)+1. For example, index 2 gives
            // 30001.
            int knightID = (int)Mathf.Pow(10, 4) * (index + 1) + 1;
            LocalMode.Instance.playerInfo.WeaponID = knightID;
            BaseSingleton<CustomizationController>.Instance.ChangeWeapon(LocalMode.Instance.playerInfo.WeaponID
                .ToString());
            BaseSingleton<CustomizationController>.Instance.ChangeSkill(Enum.GetNames(typeof(LocalMode.ActorType))[
                                                                            index] + "Skill");
        }
        GUILayout.Box("Switch Actor");
        if (GUILayout.Button(">")) {
            int count = Enum.GetNames(typeof(LocalMode.ActorType)).Length;
            // Clamps at the last ActorType name, so the index never goes past the enum.
            index = index + 1 < count ? index + 1 : index;
            BaseSingleton<CustomizationController>.Instance.ChangeKnight(Enum.GetNames(typeof(LocalMode.ActorType))[
                index]);
            int knightID = (int)Mathf.Pow(10, 4) * (index + 1) + 1;
            LocalMode.Instance.playerInfo.WeaponID = knightID;
            BaseSingleton<CustomizationController>.Instance.ChangeWeapon(LocalMode.Instance.playerInfo.WeaponID
                .ToString());
            BaseSingleton<CustomizationController>.Instance.ChangeSkill(Enum.GetNames(typeof(LocalMode.ActorType))[
                index] + "Skill");
        }
        GUILayout.EndHorizontal();

        // Called last so the controls above still get their clicks; the rest of the window drags
        // it.
        GUI.DragWindow();
    }
}
