/*
 * Decides menu unlocks from the system unlock table. A system counts as unlocked if its ID is in
 * the player's recorded list or the highest reached story level is at least its unlock level.
 * CheckSystemUnlock answers for one menu name. GameUnlockReq records newly reached systems. The
 * instance field is cleared on destroy only if it still points here.
 */
using System.Collections.Generic;
using UnityEngine;
using OvRes;

/// <summary>
/// 系统解锁：按系统解锁表判断菜单是否已解锁（剧情进度达到要求的关卡），未解锁时提示
/// </summary>
public class GameUnlockManage : MonoBehaviour
{
    private static GameUnlockManage instance;

    internal StoryModeController storyController;

    public static GameUnlockManage GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// 菜单对应的系统是否已解锁，未解锁且showTips时弹出解锁条件
    /// </summary>
    public bool CheckSystemUnlock(string menuName, bool showTips)
    {
        // Stops at the first entry with a matching menu name. A menu that is not in the table
        // counts as unlocked.
        foreach (KeyValuePair<int, ResSysUnlock> pair in DataManager.GetInstance().resContainer.GetResSysUnlockDictionary())
        {
            if (TdrHelper.ConvertTDRString(pair.Value.szMenuName) != menuName)
            {
                continue;
            }
            if (IsUnlocked(pair.Key, pair.Value))
            {
                return true;
            }
            if (showTips)
            {
                ShowTips(TdrHelper.ConvertTDRString(pair.Value.szUnlockDesc));
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// 记录达到解锁条件的系统，showTips时提示新解锁的系统
    /// </summary>
    public void GameUnlockReq(bool showTips)
    {
        List<int> doneUnlockSystem = PlayerCharacters.Instance.doneUnlockSystem;
        foreach (KeyValuePair<int, ResSysUnlock> pair in DataManager.GetInstance().resContainer.GetResSysUnlockDictionary())
        {
            // IDs already recorded are skipped, so each system's tip appears only once.
            if (doneUnlockSystem.Contains(pair.Key) || !IsUnlocked(pair.Key, pair.Value))
            {
                continue;
            }
            doneUnlockSystem.Add(pair.Key);
            if (showTips)
            {
                // The tip shows the menu name of the newly unlocked system.
                ShowTips(TdrHelper.ConvertTDRString(pair.Value.szMenuName));
            }
        }
    }

    private bool IsUnlocked(int id, ResSysUnlock res)
    {
        // For example, with an unlock level of 1005 and a highest reached level of 1006, the
        // system is unlocked.
        return PlayerCharacters.Instance.doneUnlockSystem.Contains(id)
            || DataManager.GetInstance().storyModeManager.CurrentMaxLevelID >= res.iUnlockLevelID;
    }

    private void ShowTips(string tips)
    {
        TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
        args.title = tips;
        EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 260, null, null);
    }
}
