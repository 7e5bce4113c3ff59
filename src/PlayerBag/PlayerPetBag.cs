/*
 * Keeps the player's pets keyed by sequence number, tracks the equipped one and sends the select
 * request for pets. Pets are built from DT_PET records, from level table rows, or by rebuilding an
 * existing pet at a new level, and are upserted into petRecord. The constructor registers
 * PetSelectReply for the reply message through InitMessageReceiver, and Release unregisters it.
 * Modify feeds the equipped pet's name, score bonus and skills into the game setting and pet skill
 * manager, or raises INIT_PETSKILL when no pet is equipped.
 */
using System.Collections.Generic;
using OvRes;
using PKGMETA;


public class PlayerPetBag : IGameSettingModifier, ISubBagHandler
{
    public Dictionary<int, PetItem> petRecord;

    /// <summary>
    /// Static and shared by all instances; each constructor call swaps in a new list, and
    /// RemoveTmpList removes pets whose seq is listed.
    /// </summary>
    public static List<BaseEquipmentItem> tmpList;

    private PetItem mCurPet;

    private List<PetItem> list;

    public bool HasItemNeedUpgrade
    {
        get
        {
            foreach (var tmp in petRecord)
            {
                // CheckUpgrade runs only when isCanUpgrade is false; an empty record gives false.
                if (tmp.Value.isCanUpgrade || PlayerUpgrade.Instance.CheckUpgrade(tmp.Value))
                    return true;
            }
            return false;
        }
    }



    public PlayerPetBag()
    {
        petRecord = new Dictionary<int, PetItem>();
        tmpList = new List<BaseEquipmentItem>();
        InitMessageReceiver();
    }

    public PetItem curPet
    {
        get { return mCurPet; }
        set
        {
            if (mCurPet != null)
            {
                // Unlike the hero and mount setters, no rebuild event is raised when the pet
                // changes.
                mCurPet.isCurEquiped = false;
            }
            mCurPet = value;
            mCurPet.isCurEquiped = true;
        }
    }


    public List<PetItem> PetList
    {
        // Each read clears, refills and re-sorts the one shared list, so previously returned
        // references change too.
        get { if (list == null) { list = new List<PetItem>(); }; list.Clear(); foreach (PetItem item in petRecord.Values) { list.Add(item); } list.Sort(PlayerEquipmentBag.Compare); return list; }
    }

    /// <summary>
    /// Gives the last built list as is; it is rebuilt only if no list exists yet.
    /// </summary>
    public List<PetItem> PetList_cache { get { if (list != null) { return list; } return PetList; } }

    public void RemoveTmpList()
    {
        foreach (BaseEquipmentItem t in tmpList)
        {
            if (petRecord.ContainsKey(t.seq))
            {
                petRecord.Remove(t.seq);
            }
        }
        tmpList.Clear();
    }

    public void Release()
    {
        petRecord = null;
        tmpList = null;
        // Removes the receiver the constructor registered, with the same message ID and handler.
        NetworkManager.Instance.RemoveMsgReceiver(1169, PetSelectReply);
    }

    public void InitMessageReceiver()
    {
        NetworkManager.Instance.AddMsgReceiver(1169, PetSelectReply);
    }

    bool PetSelectReply(SCPkg pkg)
    {
        return true;
    }

    public void SendSelectREQ(int seq)
    {
        var pkg = NetworkManager.Instance.sendPkg;
        if (pkg != null)
        {
            // The reply ID registered in InitMessageReceiver, 1169, is also the one the timeout
            // entry below waits for.
            pkg.stHead.wMsgID = 1168;
            pkg.stBody.stSelectItemReq = new CS_PKG_SELECT_ITEM_REQ();
            pkg.stBody.stSelectItemReq.dwSeq = (uint)seq;
            pkg.stBody.stSelectItemReq.dwType = (uint)ItemType.EQUIPMENT_PET;

            // Sending with this entry hands NetworkTimeOutManager the expected reply ID and its
            // wait settings, unlike the plain SendPackage calls elsewhere.
            NetworkTimeOutManager.TimeoutMessage timeoutmsg=new NetworkTimeOutManager.TimeoutMessage
            {
                maxWaitTime=10,
                receiveMessageId=1169,
                waitEnableTime=0.5f
            };

            NetworkManager.Instance.SendPackage(timeoutmsg);
        }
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

    public void SendExchaneGoldREQ(int seq)
    {
        var pkg = NetworkManager.Instance.sendPkg;
        if (pkg != null)
        {
        }
    }

    public void SendExchangeExpREQ(int seq)
    {
    }

    public void UpdatePositionInBag()
    {
    }

    public BaseEquipmentItem GetDataBySequence(int seq)
    {
        // Throws KeyNotFoundException for an unknown seq; callers must pass a seq in petRecord.
        return petRecord[seq];
    }

    public BaseEquipmentItem GetCurrentItemData()
    {
        return curPet;
    }

    internal void Initialize(List<DT_PET> dtPetList, uint curPetSeq)
    {
        if (dtPetList == null)
        {
            GameDebug.LogWarning("dtPetList == null");
            return;
        }

        // A null list returns earlier with the old pets kept; otherwise the record is rebuilt and
        // curPet stays as it was.
        petRecord.Clear();
        foreach (DT_PET dt in dtPetList)
        {
            AddItem(dt);
        }
    }

    internal void AlterItem(int seq, int level)
    {
        if (petRecord.ContainsKey(seq))
        {
            PetItem origin = petRecord[seq];
            // Only the level changes; ID, experience and skills are taken from the old item, and
            // ToArray hands the constructor a new array of the skill IDs.
            PetItem newitem = new PetItem(
                origin.ID,
                (uint)level,
                seq, 
                origin.experience, 
                (uint)origin.skillIDs.Count, 
                origin.skillIDs.ToArray());
            
            // The equipped pet is replaced by the rebuilt object so curPet stays in step with
            // petRecord.
            if (curPet != null && curPet.seq == seq)
            {
                curPet.isCurEquiped = false;
                curPet = newitem;
                curPet.isCurEquiped = true;
            }

            petRecord[seq] = newitem;
            origin = null;
        }
        else
        {
            GameDebug.LogError("PetBag : AlterItem Error");
        }
    }

    internal void SetItem(DT_PET info)
    {
        PetItem item = new PetItem((int)info.iPetID, (uint)info.iPetLevel, (int)info.dwSeq, info.dwExp, info.dwSkillNum, info.SkillId);

        if (petRecord.ContainsKey(item.seq))
        {
            // Swaps curPet to the new object when its seq matches; seqs not already present are
            // only logged.
            if (curPet != null && curPet.seq == item.seq)
            {
                curPet.isCurEquiped = false;
                curPet = item;
                curPet.isCurEquiped = true;
            }

            petRecord[item.seq] = item;
        }
        else
        {
            GameDebug.LogError("PetBag : SetItem Error");
        }
    }

    /// <summary>
    /// 创建新的物品数据并插入背包
    /// </summary>
    /// <param name="info"></param>
    internal void AddItem(DT_PET info)
    {
        AddItem((int)info.iPetID, (uint)info.iPetLevel, (int)info.dwSeq, info.dwExp,info.dwSkillNum,info.SkillId);
    }

    /// <summary>
    /// 添加宠物
    /// </summary>
    /// <param name="seq"></param>
    /// <param name="levelId"></param>
    internal void AddItem(int seq, int levelId)
    {
        // The level row gives the pet ID and display level, and the pet row gives the skill group;
        // the pet starts with 0 experience. Two-argument calls land here, since the other overload
        // needs at least ID, level and seq.
        OvResContainer containder = DataManager.GetInstance().resContainer;
        ResPetLevel level = containder.GetResPetLevel(levelId);
        ResPet res = containder.GetResPet(level.iPetID);
        AddItem((int)level.iPetID, (uint)level.iShowLevel, seq, 0, res.dwSkillGroupNum, res.SkillGroup);
    }

    internal void AddItem(int ID, uint Level, int seq, uint exp = 0, uint skillNum = 0, uint[] skillIDs = null)
    {
        PetItem item = new PetItem(ID, Level, seq, exp, skillNum, skillIDs);
        AddToList(item);
    }

    private void AddToList(PetItem petItem)
    {
        // Upsert by seq; the last item wins and curPet is not touched.
        if (petRecord.ContainsKey(petItem.seq))
            petRecord[petItem.seq] = petItem;
        else
            petRecord.Add(petItem.seq, petItem);
    }

    internal void DelItem(int seq)
    {
        foreach (int key in petRecord.Keys)
        {
            if (key == seq)
            {
                // Returning right after Remove stops the foreach before it advances over the
                // changed key collection.
                petRecord.Remove(key);
                return;
            }
        }
    }

    public void Modify(GameSetting setting)
    {
        // With no pet equipped the setting is left unchanged and only INIT_PETSKILL is raised.
        if (curPet == null)
        { EventManager.InvokeEventDelegate("INIT_PETSKILL");  return; }
        else
        {
            setting.petName = curPet.itemIcon;
            // The cast comes before the division, so a scoreScale of 25 adds 0.25 rather than 0.
            setting.scoreScale += (float)curPet.scoreScale / 100;
            // The call passes curPet, not the loop's skill ID, and runs once for each entry in
            // skillIDs, only when GetInstance() tests true; an empty skill list makes no call.
            foreach(uint i in curPet.skillIDs)
            {
                if (DataManager.GetInstance())
                { DataManager.GetInstance().petSkillManager.ChangeCurrentPetSkill(curPet); }
            }
        }
    }
}
