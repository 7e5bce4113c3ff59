/*
 * Turns a configured jump string into jump targets with their descriptions, and sends the player
 * to the screen a jump record names. Init parses the string and, where a segment offers several
 * targets, picks one from story progress; Jump reads a target's record and dispatches on its first
 * field to a menu or panel. One shared instance is created on the first read of Instance.
 */
using System;
using System.Collections.Generic;

public class ItemJumpInfo
{
    public uint ID;
    public string Desc;
}

public class ItemJumpHelper
{
    private static ItemJumpHelper ms_instance;

    public static ItemJumpHelper Instance
    {
        get
        {
            if (ms_instance == null)
            {
                ms_instance = new ItemJumpHelper();
            }
            return ms_instance;
        }
    }
    /// <summary>
    /// Segments are separated by '|' and a segment may list alternatives separated by ';'; each
    /// segment becomes one entry. Convert.ToUInt32 throws FormatException on a non-numeric token.
    /// </summary>
    public List<ItemJumpInfo> Init(string szJump)
    {
        if (string.IsNullOrEmpty(szJump)) // 未配置关联
        {
            return new List<ItemJumpInfo>();
        }

        List<ItemJumpInfo> jumps = new List<ItemJumpInfo>();
        char[] splitChar1 = {'|'};
        char[] splitChar2 = {';'};
        string[] infoStrs = szJump.Split(splitChar1, StringSplitOptions.RemoveEmptyEntries);     
        for (int i = 0; i < infoStrs.Length; i++)
        {
            ItemJumpInfo jumpInfo = new ItemJumpInfo();

            if (infoStrs[i].Contains(";")) // 多个跳转目标类型
            {
				string[] multiInfoTemp = infoStrs[i].Split(splitChar2, StringSplitOptions.RemoveEmptyEntries);
                List<uint> idList = new List<uint>();
                for (int j = 0; j < multiInfoTemp.Length; j++)
                { 
                    idList.Add(Convert.ToUInt32(multiInfoTemp[j]));
                }
                // Ascending order lets the loop below stop at the first target whose required
                // level is too high.
                idList.Sort();
                uint tempID = 0;
                for (int j = 0; j < idList.Count; j++) // 根据关联id大小排序，获取能够跳转的关联目标
                {
                    OvRes.ResItemJump resItemJump = DataManager.GetInstance().resContainer.GetResItemJump((Int32)(idList[j]));
                    string szJumpTo_2 = TdrHelper.ConvertTDRString(resItemJump.szJumpTo_2);
                    Int32 iLevel = Convert.ToInt32(szJumpTo_2);

                    // Keeps the highest ID whose level is at most two above the furthest unlocked
                    // level. Example: '12;5;9' sorts to 5, 9, 12; with levels 3, 8 and 20 and
                    // CurrentMaxLevelID 6 the limit is 8, so 5 and 9 pass, 12 breaks the loop and
                    // ID 9 is used.
                    if (iLevel <= (DataManager.GetInstance().storyModeManager.CurrentMaxLevelID + 2))
                    {
                        tempID = idList[j];
                    }
                    else
                    {
                        break;
                    }
                }
                // If even the smallest ID fails, tempID stays 0 and the smallest ID is used
                // anyway.
                jumpInfo.ID = (tempID == 0) ? (idList[0]) : (tempID);
            }
            else
            {
                jumpInfo.ID = Convert.ToUInt32(infoStrs[i]);
            }
            OvRes.ResItemJump tempResItemJump = DataManager.GetInstance().resContainer.GetResItemJump((Int32)(jumpInfo.ID));

            jumpInfo.Desc = TdrHelper.ConvertTDRString(tempResItemJump.szDesc); ;
            jumps.Add(jumpInfo); 
        }
        return jumps;
    }



    public void Jump(uint jumpTo)
    {
        OvRes.ResItemJump resItemJump = DataManager.GetInstance().resContainer.GetResItemJump((Int32)jumpTo);

        string szJumpTo_1 = TdrHelper.ConvertTDRString(resItemJump.szJumpTo_1);
        string szJumpTo_2 = TdrHelper.ConvertTDRString(resItemJump.szJumpTo_2);

        switch (szJumpTo_1)
        {
            case "PetHouse":
                MenuController.GetInstance().PushPanel("PetHouse",MenuController.PanelMode.Modeless);
                break;

            case "KnightInstituteMenu": // 联动每日任务执行
                // The tab is assigned before EnterMenu so the value is already set when the menu
                // is entered.
                DataManager.GetInstance().knightInstituteDefault = KnightInstituteMenuController.ETabPage.Dailytask;
                MenuController.GetInstance().EnterMenu("KnightInstituteMenu");
                break;

            case "StoryModeMenu": // 联动关卡
                {
                    // The record's second field is stored minus one, so '7' becomes 6.
                    DataManager.GetInstance().jumpLevel = Convert.ToInt32(szJumpTo_2) - 1;
                    MenuController.GetInstance().EnterMenu("StoryModeMenu");
                    break;
                }
            case "CasinoMenu": // 联动老虎机
                MenuController.GetInstance().EnterMenu("CasinoMenu");
                break;

            case "MarketSystem": // 联动活动
                MenuController.GetInstance().PushPanel("MarketSystem",MenuController.PanelMode.Modeless);
                break;

            case "FriendRankMenu": // 联动友情排行榜
                MenuController.GetInstance().EnterMenu("FriendRankMenu");
                break;
                
            case "CampsiteMenu": // 联动营地
                MenuController.GetInstance().EnterMenu("CampsiteMenu");
                break;

            // Unrecognised destinations do nothing.
            default:
                break;
        }
    }
}
