/*
 * PlayerWeaponBag holds the player's weapons in weaponRecord keyed by seq, builds them from
 * DT_WEAPON records, and tracks the equipped weapon. The curWeapon setter handles that weapon's
 * flag and fires the skill event. WeaponList turns the record into a sorted list that is reused
 * between calls, and the DataUpdated and SelectWeaponSuccess flags clear themselves when read.
 * Modify copies the equipped weapon's attack and critical rate into a GameSetting, and SendBuyREQ
 * fills the shared network package for a purchase.
 */
using UnityEngine;
using PKGMETA;
using System.Collections.Generic;
using System;
using OvRes;

public class PlayerWeaponBag : IGameSettingModifier, ISubBagHandler
{
    #region public data

    public Dictionary<int, WeaponItem> weaponRecord;

    public Dictionary<int, List<WeaponItem>> weaponListByID;

    /// <summary>
    /// Static, so all instances share it; each constructor replaces it and Release sets it to null.
    /// </summary>
    public static List<BaseEquipmentItem> tmpList;

    public bool HasItemNeedUpgrade
    {
        get
        {
            // Stops at the first weapon that is flagged or that PlayerUpgrade.CheckUpgrade
            // accepts.
            foreach (KeyValuePair<int, WeaponItem> item in weaponRecord)
            {
                if (item.Value.isCanUpgrade || PlayerUpgrade.Instance.CheckUpgrade(item.Value))
                {
                    return true;
                }
            }
            return false;
        }
    }

    #endregion

    #region private data

    // current weapon 
    private WeaponItem mCurWeapon;

    // data updated flag
    private bool dataUpdated;

    // select weapon success flag
    private bool selectWeaponSuccess;
    #endregion

    #region property
    public WeaponItem curWeapon
    {
        get
        {
            return mCurWeapon;
        }
        set
        {
            // The previously equipped weapon loses its flag before the new one gets it.
            if (mCurWeapon != null)
            {
                mCurWeapon.isCurEquiped = false;
            }
            mCurWeapon = value;
            mCurWeapon.isCurEquiped = true;

            // 发送技能重绘事件
            EventManager.InvokeEventDelegate("REBUILD_SUITSKILL_EVENT", null);
        }
    }

    private List<WeaponItem> list;
    /// <summary>
    /// The same list object is cleared, refilled and sorted with PlayerEquipmentBag.Compare on
    /// every get, so a list returned earlier changes too.
    /// </summary>
    public List<WeaponItem> WeaponList
    {
        get
        {
            if (list == null)
            {
                list = new List<WeaponItem>();
            }
            list.Clear();
            foreach (WeaponItem weapon in weaponRecord.Values)
            {
                list.Add(weapon);
            }
            list.Sort(PlayerEquipmentBag.Compare<WeaponItem>);
            return list;
        }
    }

    /// <summary>
    /// Returns the last built list without rebuilding it, and builds it only on first use.
    /// </summary>
    public List<WeaponItem> WeaponList_cache
    {
        get
        {
            if (list != null)
            {
                return list;
            }
            return WeaponList;
        }
    }

    public bool DataUpdated
    {
        get
        {
            // Read-once flag: the value is returned and reset to false in the same get.
            bool data = dataUpdated;
            dataUpdated = false;
            return data;
        }
    }

    public void RemoveTmpList()
    {
        // Removes from weaponRecord every seq listed in the shared tmpList, then empties it.
        foreach (var item in tmpList)
        {
            if (weaponRecord.ContainsKey(item.seq))
            {
                weaponRecord.Remove(item.seq);
            }
        }
        tmpList.Clear();
    }

    public bool SelectWeaponSuccess
    {
        get
        {
            var data = selectWeaponSuccess;
            selectWeaponSuccess = false;
            return data;
        }
    }


    #endregion

    #region internal data operation
    // construction : init data && register event receiver
    public PlayerWeaponBag()
    {
        weaponRecord = new Dictionary<int, WeaponItem>();

        weaponListByID = new Dictionary<int, List<WeaponItem>>();

        tmpList = new List<BaseEquipmentItem>();

        InitMessageReceiver();
    }

    public void Release()
    {
        weaponListByID = null;
        weaponRecord = null;
        tmpList = null;
    }

    // register event receiver
    public void InitMessageReceiver()
    {
    }

    // select weapon reply
    private bool WeaponSelectReply(SCPkg pkg)
    {
        return false;
    }

    // send buy weapon request
    public void SendBuyREQ(int ID)
    {
        // data 
        CSPkg package = NetworkManager.Instance.sendPkg;
        // Nothing is sent when the shared send package is missing; otherwise its header and body
        // are written in place and sent.
        if (package != null)
        {
            package.stHead.wMsgID = (int)PKGMETA.CSPKG_CMD.CS_PKG_WEAPON_BUY;
            package.stBody.stWeaponBuyReq = new CS_PKG_WEAPON_BUY_REQ();
            package.stBody.stWeaponBuyReq.iWeaponID = ID;
            NetworkManager.Instance.SendPackage();
            GameDebug.Log("Buy Weapon Request Message send");
        }
    }

    // send gold exchange request
    public void SendExchaneGoldREQ(int seq)
    {
    }

    // exchange experience
    public void SendExchangeExpREQ(int seq)
    {
    }

    // send level up request
    public void SendLevelUpREQ(int seq, List<MaterialMsg> materialList)
    {
        CSPkg package = NetworkManager.Instance.sendPkg;
        if (package != null)
        {
        }
    }

    public void SendUpGradeREQ(int seq, List<MaterialMsg> materialList)
    {
        // data 
        CSPkg package = NetworkManager.Instance.sendPkg;
        if (package != null)
        {
        }
    }


    public void SendSelectREQ(int seq)
    {
    }

    public void UpdatePositionInBag()
    {
        // weapon don't need to update position 
    }

    public BaseEquipmentItem GetCurrentItemData()
    {
        return curWeapon;
    }

    public BaseEquipmentItem GetDataBySequence(int seq)
    {
        // The dictionary indexer throws for an unknown seq.
        return weaponRecord[seq];
    }

    // initialize weapon bag
    internal void Initialize(List<DT_WEAPON> dtWeaponList, uint curWeaponSeq)
    {
        // A null list leaves the current record untouched; otherwise the record is cleared and
        // rebuilt.
        if (dtWeaponList == null)
        {
            GameDebug.LogError("dtWeaponList == null");
            return;
        }
        weaponRecord.Clear();
        foreach (DT_WEAPON dtWeapon in dtWeaponList)
        {
            this.AddItem(dtWeapon);
        }
    }

    internal void AddItem(DT_WEAPON info)
    {
        this.AddItem(info.iWeaponID, (uint)info.iWeaponLevel, (int)info.dwSeq, info.dwExp, info.dwSkillNum, info.SkillId);

    }

    internal void SetItem(DT_WEAPON info)
    {
        WeaponItem item;
        item = new WeaponItem(info.iWeaponID, (uint)info.iWeaponLevel, (int)info.dwSeq, info.dwExp, info.dwSkillNum, info.SkillId);
        // Only replaces a seq that already exists. When that seq is the equipped weapon, the
        // assignment goes through curWeapon and re-fires the skill event.
        if (weaponRecord.ContainsKey(item.seq))
        {
            if (curWeapon != null && curWeapon.seq == item.seq)
            {
                curWeapon.isCurEquiped = false;
                curWeapon = item;
                curWeapon.isCurEquiped = true;
            }
            weaponRecord[item.seq] = item;
        }
        else
        {
            GameDebug.LogError("weaponBag : SetItem Error");
        }
    }


    // add an item to the weapon bag
    internal void AddItem(int ID, uint Level, int seq, uint exp, uint skillNum = 0, uint[] skillIDs = null)
    {
        WeaponItem item = new WeaponItem(ID, Level, seq, exp, skillNum, skillIDs);
        AddToList(item);
    }

    private void AddToList(WeaponItem weaponItem)
    {
        // An existing seq is overwritten, so each seq keeps exactly one entry.
        if (weaponRecord.ContainsKey(weaponItem.seq))
        {
            weaponRecord[weaponItem.seq] = weaponItem;
        }
        else
        {
            weaponRecord.Add(weaponItem.seq, weaponItem);
        }

    }

    // delete an item in bag
    internal void DelItem(int seq)
    {
        foreach (int idx in weaponRecord.Keys)
        {
            if (idx == seq)
            {
                weaponRecord.Remove(idx);
                // Returns straight after the removal because changing the dictionary ends the
                // enumeration over its keys.
                return;
            }
        }
    }

    #endregion

    public void Modify(GameSetting setting)
    {
        // Attack replaces the setting's value, while the critical probability is added on top of
        // the setting's value.
        setting.weaponAttack = curWeapon.attackPoint;
        setting.criticalAttackProbability += curWeapon.criticalProbability;
        if (curWeapon.skillObj != null)
        {
            var type = curWeapon.skillObj.EffectType;
            // Only a WeaponCriHitRate skill adds to the critical rate; other effect types change
            // nothing here.
            switch (type)
            {
                case SkillEffectType.WeaponCriHitRate:
                    setting.criticalAttackProbability += curWeapon.skillObj.SkillEffectValue;
                    break;
            }
        }
    }
}
