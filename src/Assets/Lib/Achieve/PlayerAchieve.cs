/*
 * Keeps achievement records: a static map built from the task-achievement resource table and
 * shared by every instance, plus a per-player dictionary created in the constructor.
 * InitAchieveMap must run before GetAchieve, because GetAchieve reads the static map. Release
 * drops only the per-player dictionary and leaves the static map in place.
 */
using UnityEngine;
using System.Collections.Generic;
using PKGMETA;
using TDRCS;
using OvRes;

public class PlayerAchieve
{
    public class AchieveItem
    {
        public int achieveID;
        public int typeID;
        public int iconID;
        public string desc;
        public string paraDesc;
        public byte paraNum;

        public int[] paras;

        public PlayerTime finishedTime;
        public bool hadGetAward;
        public bool achieved;

        public AchieveItem(ResTaskAchieve achieve)
        {
        }
    }

    public static Dictionary<int, AchieveItem> achieveMap;
    public Dictionary<int, AchieveItem> achievesGetted;

    public PlayerAchieve()
    {
        achievesGetted = new Dictionary<int, AchieveItem>();
        MessageInit();
    }

    public void Release()
    {
        achievesGetted = null;
    }
    /// <summary>
    /// Builds a new static map on each call, discarding any earlier one, with one AchieveItem per
    /// resource entry under the same key.
    /// </summary>
    public static void InitAchieveMap()
    {
        achieveMap = new Dictionary<int, AchieveItem>();

        foreach (KeyValuePair<int, OvRes.ResTaskAchieve> item in DataManager.GetInstance().resContainer.GetResTaskAchieveDictionary())
        {   
            achieveMap.Add(item.Key, new AchieveItem(item.Value));
        }
    }

    public void MessageInit()
    {
    }

    bool AchieveDoneReply(SCPkg pkg)
    {
        return true;
    }

    bool GetAchieveAwardReply(SCPkg pkg)
    {
        return false;
    }

    /// <summary>
    /// Marks the shared entry, so the flag is seen through every PlayerAchieve; an ID that is not
    /// in the map is ignored.
    /// </summary>
    public void GetAchieve(int ID)
    {
        if (achieveMap.ContainsKey(ID))
        {
            achieveMap[ID].achieved = true;
        }
    }

    public void SetAchieveInfor(DT_TASK_INFO_BLOB stAchieveInfoBlob)
    {
    }
}
