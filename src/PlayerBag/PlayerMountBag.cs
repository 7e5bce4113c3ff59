/*
 * Keeps the player's mounts keyed by sequence number and tracks the equipped one. It works like
 * the hero bag: Initialize, AddItem and SetItem build MountItem objects from DT_MOUNT records,
 * including skill count and IDs, and upsert them into mountRecord. The curMount setter moves the
 * equipped flag and raises the suit-skill rebuild event. Modify adds the equipped mount's armor
 * and dodge to a GameSetting and applies its skill effect by type.
 */
using System.Collections.Generic;
using OvRes;

using PKGMETA;

public class PlayerMountBag : IGameSettingModifier, ISubBagHandler
{
    public Dictionary<int, MountItem> mountRecord;

    /// <summary>
    /// Static and shared by all instances; each constructor call replaces it, and RemoveTmpList
    /// drops the mounts whose seq appears here.
    /// </summary>
    public static List<BaseEquipmentItem> tmpList;

    private List<MountItem> list;

    public bool HasItemNeedUpgrade
    {
        get
        {
            foreach(var tmp in mountRecord)
            {
                // CheckUpgrade runs only when isCanUpgrade is false; an empty record gives false.
                if (tmp.Value.isCanUpgrade || PlayerUpgrade.Instance.CheckUpgrade(tmp.Value))
                    return true;
            }
            return false;
        }
    }

    public PlayerMountBag()
    {
        mountRecord = new Dictionary<int, MountItem>();
        tmpList = new List<BaseEquipmentItem>();
        InitMessageReceiver();
    }

    private MountItem mCurMount;

    public MountItem curMount
    {
        get { return mCurMount; }
        set
        {
            // The old mount's flag is cleared first so the flag follows the current selection.
            if (mCurMount != null)
            {
                mCurMount.isCurEquiped = false;
            }
            mCurMount = value;
            mCurMount.isCurEquiped = true;
            EventManager.InvokeEventDelegate("REBUILD_SUITSKILL_EVENT", null);
        }
    }

    public List<MountItem> MountList
    {
        // Rebuilt and sorted on every read into one shared list object, so earlier references see
        // the new contents.
        get { if (list == null) { list = new List<MountItem>(); }; list.Clear(); foreach (MountItem item in mountRecord.Values) { list.Add(item); } list.Sort(PlayerEquipmentBag.Compare); return list; }
    }

    /// <summary>
    /// Returns the last sorted list without refreshing it; builds only when none exists yet.
    /// </summary>
    public List<MountItem> MountList_cache { get { if (list != null) { return list; } return MountList; } }


    public void RemoveTmpList()
    {
        foreach (BaseEquipmentItem t in tmpList)
        {
            if (mountRecord.ContainsKey(t.seq))
            {
                mountRecord.Remove(t.seq);
            }
        }
        tmpList.Clear();
    }

    public void Release()
    {
        mountRecord = null;
        tmpList = null;
    }

    public void InitMessageReceiver()
    {
    }

    bool MountSelectReply(SCPkg pkg)
    {
        return false;
    }

    /// <summary>
    /// 购买
    /// </summary>
    /// <param name="ID"></param>
    public void SendBuyREQ(int ID)
    {
        // 发送购买坐骑消息
        var pkg = NetworkManager.Instance.sendPkg;
        // Uses NetworkManager's shared send package; a null package means no request and no log
        // line.
        if (pkg != null)
        {
            pkg.stHead.wMsgID = 1055;
            pkg.stBody.stBuyMountReq = new CS_PKG_BUY_MOUNT_REQ();
            pkg.stBody.stBuyMountReq.iMountID= ID;
            NetworkManager.Instance.SendPackage();
            GameDebug.Log("Buy mount request message send,send ID="+ID);
        }
    }

    public void SendSelectREQ(int seq)
    {
    }

    public void SendLevelUpREQ(int seq, List<MaterialMsg> materialList)
    {
        var pkg = NetworkManager.Instance.sendPkg;
        if (pkg != null)
        {
        }
    }

    public void SendUpGradeREQ(int seq, List<MaterialMsg> materialList)
    {
        var pkg = NetworkManager.Instance.sendPkg;
        if (pkg != null)
        {
        }
    }

    public void UpdatePositionInBag()
    {
    }

    [System.Obsolete]
    public void SendExchaneGoldREQ(int seq)
    {
        var pkg = NetworkManager.Instance.sendPkg;
        if (pkg != null)
        {
        }
    }

    [System.Obsolete]
    public void SendExchangeExpREQ(int seq)
    {
    }

    public BaseEquipmentItem GetCurrentItemData()
    {
        return curMount;
    }

    public BaseEquipmentItem GetDataBySequence(int seq)
    {
        // Throws KeyNotFoundException for an unknown seq, so callers must pass a seq that is
        // present.
        return mountRecord[seq];
    }

    internal void Initialize(List<DT_MOUNT> dtMountList, uint curMountSeq)
    {
        if (dtMountList == null)
        {
            GameDebug.LogError("dtMountList == null");
            return;
        }

        // A null list returns earlier with the old mounts intact; otherwise the record is rebuilt
        // and curMount is not changed.
        mountRecord.Clear();
        foreach (DT_MOUNT dt in dtMountList)
        {
            AddItem(dt);
        }
    }

    internal void SetItem(DT_MOUNT info)
    {
        MountItem item = new MountItem((int)info.iMountId, (uint)info.iMountGrade, (int)info.dwSeq, info.dwExp, info.dwSkillNum, info.SkillId);

        if (mountRecord.ContainsKey(item.seq))
        {
            // Replacing the equipped mount goes through the setter, which fires the rebuild event;
            // a seq not already present is only logged.
            if (curMount != null && curMount.seq == item.seq)
            {
                curMount.isCurEquiped = false;
                curMount = item;
                curMount.isCurEquiped = true;
            }
            mountRecord[item.seq] = item;
        }
        else
        {
            GameDebug.LogError("mountBag : SetItem Error");
        }
    }

    internal void AddItem(DT_MOUNT info)
    {
        AddItem((int)info.iMountId, (uint)info.iMountGrade, (int)info.dwSeq, info.dwExp, info.dwSkillNum, info.SkillId);
    }

    /// <summary>
    /// Defaults give a mount with no experience and no skills when only ID, level and seq are
    /// known.
    /// </summary>
    internal void AddItem(int ID, uint Level, int seq, uint exp=0, uint skillNum=0, uint[] skillIDs =null)
    {
        MountItem item = new MountItem(ID, Level, seq, exp, skillNum, skillIDs);
        AddToList(item);
    }

    private void AddToList(MountItem mountItem)
    {
        // Upsert by seq; the last item for a seq wins and curMount is not touched here.
        if (mountRecord.ContainsKey(mountItem.seq))
            mountRecord[mountItem.seq] = mountItem;
        else
            mountRecord.Add(mountItem.seq, mountItem);
    }

    internal void DelItem(int seq)
    {
        foreach (int key in mountRecord.Keys)
        {
            if (key == seq)
            {
                // Returning straight after Remove keeps the foreach from advancing over the
                // changed key collection.
                mountRecord.Remove(key);
                return;
            }
        }
    }

    public void Modify(GameSetting setting)
    {
        // Needs curMount set. Armor and dodge are added, so they stack with values other modifiers
        // already wrote.
        setting.armor += curMount.armor;
        setting.dodgeProbability += curMount.dodgeProbability;
        if (curMount.skillObj != null)
        {
            switch (curMount.skillObj.EffectType)
            {
                case SkillEffectType.QTEDoneShield:
                    // The float effect value is truncated to an int, so 2.7 becomes 2.
                    setting.qteTimeForShield = (int)curMount.skillObj.SkillEffectValue;
                    break;
                case SkillEffectType.GPEHurtReduced:
                    // The same value is subtracted from all three damage scales; for example 0.2
                    // takes a scale of 1.0 to 0.8.
                    setting.stabDamageScale -= curMount.skillObj.SkillEffectValue;
                    setting.projectileDamageScale -= curMount.skillObj.SkillEffectValue;
                    setting.obstacleDamageScale -= curMount.skillObj.SkillEffectValue;
                    break;
                case SkillEffectType.EnergyStatus:
                    setting.qtePerfectTimesForEnergy = (int)curMount.skillObj.SkillEffectValue;
                    break;
                default:
                    break;
            }
        }
    }
}
