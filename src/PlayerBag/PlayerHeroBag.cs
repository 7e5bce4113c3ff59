/*
 * Keeps the player's owned heroes keyed by sequence number and tracks which one is equipped.
 * Initialize, AddItem and SetItem build HeroItem objects from DT_HERO records and upsert them into
 * heroRecord. HeroList turns that dictionary into one reused sorted list. The curHero setter moves
 * the equipped flag and raises the suit-skill rebuild event, and Modify copies the equipped hero's
 * stats into a GameSetting.
 */
using System;
using System.Collections.Generic;
using OvRes;
using PKGMETA;

public class PlayerHeroBag : IGameSettingModifier, ISubBagHandler
{
    /// <summary>
    /// Maps each hero's seq to its item; a later record with the same seq replaces the earlier one.
    /// </summary>
    public Dictionary<int, HeroItem> heroRecord;

    public Dictionary<int, List<HeroItem>> heroListByID;

    /// <summary>
    /// Static, so all instances share it, and each constructor call replaces it with a fresh list.
    /// </summary>
    public static List<BaseEquipmentItem> tmpList;

    private HeroItem mCurHero;

    private bool dataUpdated;
    private bool selectHeroSuccess;

    private List<HeroItem> list;

    public bool HasItemNeedUpgrade
    {
        get
        {
            foreach (var tmp in heroRecord)
            {
                // Short-circuits: CheckUpgrade runs only for heroes whose isCanUpgrade is false;
                // an empty record yields false.
                if (tmp.Value.isCanUpgrade || PlayerUpgrade.Instance.CheckUpgrade(tmp.Value))
                    return true;
            }
            return false;
        }
    }

    public PlayerHeroBag()
    {
        heroListByID = new Dictionary<int, List<HeroItem>>();
        heroRecord = new Dictionary<int, HeroItem>();
        tmpList = new List<BaseEquipmentItem>();
        InitMessageReceiver();
    }

    public HeroItem curHero
    {
        get { return mCurHero; }
        set {
            // Clears the flag on the previous hero before marking the new one, so the flag follows
            // the current selection.
            if (mCurHero != null)
            {
                mCurHero.isCurEquiped = false;
            }
            mCurHero = value;
            mCurHero.isCurEquiped = true;
            EventManager.InvokeEventDelegate("REBUILD_SUITSKILL_EVENT", null);
        }
    }

    public List<HeroItem> HeroList
    {
        // Rebuilds and re-sorts on every read but always returns the same list object, so a list a
        // caller kept earlier changes under it on the next read.
        get { if (list == null) { list = new List<HeroItem>(); }; list.Clear();foreach(HeroItem item in heroRecord.Values){ list.Add(item); } list.Sort(PlayerEquipmentBag.Compare); return list; }
    }

    /// <summary>
    /// Returns the last built list without re-sorting, so it can lag behind heroRecord; it builds
    /// only when no list exists yet.
    /// </summary>
    public List<HeroItem> HeroList_cache { get { if (list != null) { return list; } return HeroList; } }

    public void RemoveTmpList()
    {
        foreach (BaseEquipmentItem t in tmpList)
        {
            if (heroRecord.ContainsKey(t.seq))
            {
                heroRecord.Remove(t.seq);
            }
        }
        tmpList.Clear();
    }

    /// <summary>
    /// Read-once flags: reading returns the stored value and resets it to false, so an immediate
    /// second read gives false.
    /// </summary>
    public bool SelectHeroSuccess { get { bool result = selectHeroSuccess; selectHeroSuccess = false; return result; } }
    public bool DataUpdated { get { bool result = dataUpdated; dataUpdated = false; return result; } }

    public void Release()
    {
        heroListByID = null;
        heroRecord = null;
        tmpList = null;
    }

    public void InitMessageReceiver()
    {
        GameDebug.LogWarning("InitMessageReceiver");
    }

    public void SendSelectREQ(int seq)
    {
    }

    /// <summary>
    /// 购买
    /// </summary>
    /// <param name="ID"></param>
    public void SendBuyREQ(int ID)
    {
        // Fills NetworkManager's shared send package; when it is null, nothing is sent or logged.
        var pkg = NetworkManager.Instance.sendPkg;
        if (pkg!= null)
        {
            pkg.stHead.wMsgID = 1049;

            pkg.stBody.stHeroBuyReq = new CS_PKG_HERO_BUY_REQ();

            pkg.stBody.stHeroBuyReq.iHeroID=ID;

            NetworkManager.Instance.SendPackage();
            GameDebug.Log("Buy hero request message send");
        }
    }

    public void SendLevelUpREQ(int seq, List<MaterialMsg> materialList)
    {
    }

    public void SendUpGradeREQ(int seq, List<MaterialMsg> materialList)
    {
        var pkg = NetworkManager.Instance.sendPkg;
        if (pkg != null)
        {
            pkg.stHead.wMsgID = (ushort)MSG_CODE.MSG_CODE_HERO_COLORUP;
            pkg.stBody.stColorupReq = new CS_PKG_HERO_COLORUP_REQ();
            pkg.stBody.stColorupReq.dwSeq = (uint)seq;
            NetworkManager.Instance.SendPackage();
            GameDebug.Log("UPOrder hero request message send ");
        }
    }

    public void UpdatePositionInBag()
    {
    }

    [Obsolete]
    public void SendExchaneGoldREQ(int seq)
    {
    }

    [Obsolete]
    public void SendExchangeExpREQ(int seq)
    {
    }

    public BaseEquipmentItem GetDataBySequence(int seq)
    {
        // The indexer throws KeyNotFoundException for a seq not in heroRecord, so callers must
        // pass a known seq.
        return heroRecord[seq];
    }

    public BaseEquipmentItem GetCurrentItemData()
    {
        return curHero;
    }

    bool SelecetHeroReply(SCPkg pkg)
    {
        return false;
    }

    internal void Initialize(List<DT_HERO> dtHeroList, uint curHeroSeq)
    {
        if (dtHeroList == null)
        {
            GameDebug.LogError("dtHeroList == null");
            return;
        }

        // A null list returns before this, keeping the old heroes; otherwise the record is rebuilt
        // from scratch and curHero is left untouched.
        heroRecord.Clear();
        foreach (DT_HERO dt in dtHeroList)
        {
            AddItem(dt);
        }
    }

    internal void SetItem(DT_HERO info)
    {
        HeroItem item = new HeroItem((int)info.iHeroID, (uint)info.iHeroLevel, (int)info.dwSeq, info.dwExp);

        if (heroRecord.ContainsKey(item.seq))
        {
            // If the replaced hero is the equipped one, the new object takes over through the
            // setter, which also fires the rebuild event; unknown seqs are only logged.
            if (curHero != null && curHero.seq == item.seq)
            {
                curHero.isCurEquiped = false;
                curHero = item;
                curHero.isCurEquiped = true;
            }
            heroRecord[item.seq] = item;
        }
        else
        {
            GameDebug.LogError("heroBag : SetItem Error");
        }
    }

    internal void AddItem(DT_HERO info)
    {
        AddItem((int)info.iHeroID, (uint)info.iHeroLevel, (int)info.dwSeq,info.dwExp);
    }

    internal void AddItem(int ID, uint Level, int seq, uint exp)
    {
        HeroItem item = new HeroItem(ID, Level, seq,exp);
        AddToList(item);
    }

    private void AddToList(HeroItem heroItem)
    {
        // Upsert keyed by seq; unlike SetItem it never touches curHero.
        if (heroRecord.ContainsKey(heroItem.seq))
            heroRecord[heroItem.seq] = heroItem;
        else
            heroRecord.Add(heroItem.seq, heroItem);
    }

    public void DelItem(int seq)
    {
        foreach (int key in heroRecord.Keys)
        {
            if (key == seq)
            {
                // Returning right after Remove stops the foreach before it advances over the
                // changed key collection, which would throw.
                heroRecord.Remove(key);
                return;
            }
        }
    }

    public void Modify(GameSetting setting)
    {
        // Needs curHero set. hp, decrement speed and attack are overwritten while armor is added,
        // so armor from other modifiers accumulates.
        setting.hp = curHero.healthyPoint;
        setting.hpDecrementSpeed = curHero.HPLeakPersec;
        setting.armor += curHero.armor;
        setting.roleAttack=curHero.attackPoint;
    }
}
