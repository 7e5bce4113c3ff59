/*
 * Keeps the client-side state for promoting an item to its next grade colour ("upgrade") and for
 * feeding it experience ("level up"). Covers the hero, mount, weapon and pet items in the player's
 * bag. The state is the currently handled item, up to five chosen sacrifice entries, and the
 * shortfall lists shown to the player. One instance is built on first access to Instance, and its
 * constructor registers two network reply handlers. Each reply writes the server's item record
 * into the bag, reselects the handled item through SetCurrentHandle and fires UI events.
 * Experience and gold come from per-type level tables at row startID + level - 1, reached through
 * delegate dictionaries keyed by GrowthType.
 */
using System;
using System.Collections.Generic;

public class PlayerUpgrade
{
    /// <summary>
    /// Sacrifice entries chosen for the current operation. AddMaterialToList refuses to grow it
    /// past five entries. ClearMaterialList, GetUpgradeMaterialList and every assignment to
    /// ItemCurrentHanle empty it. Release sets it to null.
    /// </summary>
    private List<MaterialMsg> materialsList;

    /// <summary>
    /// Signature shared by the per-type experience calculators: a begin level, an end level and an
    /// item table ID map to an unsigned amount.
    /// </summary>
    delegate uint CaculateData(int begineLevel, int endLevel, int ID);
    /// <summary>
    /// Signature shared by the per-type gold calculators. It adds a currency selector; every
    /// calculator bound here returns 0 unless that selector is 0.
    /// </summary>
    delegate uint CaculateMoney(int begineLevel, int endLevel, int ID, int moneyType);

    /// <summary>
    /// Filled by InitialCaculateExp for Hero, Mount, Weapon and Pet. CalculateExpValue returns 0
    /// for any type without an entry, such as Material.
    /// </summary>
    private Dictionary<GrowthType, CaculateData> caculateExpData;

    /// <summary>
    /// Filled by InitialCaculateMoney with the same four types. CalculateMoney indexes it without a
    /// ContainsKey check, so an unlisted type raises KeyNotFoundException.
    /// </summary>
    private Dictionary<GrowthType, CaculateMoney> caculateMoneyData;

    public GrowthType CurMaterialType = GrowthType.Hero;

    /// <summary>
    /// Backing field for ItemCurrentHanle. Writing the field directly skips the logging and the
    /// material-list reset that the property setter performs.
    /// </summary>
    private BaseEquipmentItem itemCurrentHanle = null;

    /// <summary>
    /// Shortfall list built by GetUpgradeMaterialList. Each entry is a MaterialItem whose count is
    /// how many more of that fragment the fragment-grade upgrade requires.
    /// </summary>
    public List<MaterialItem> materialsNeededList = new List<MaterialItem>();

    /// <summary>
    /// Passed by reference to the equipment bag's GetAndDelSameGradeColorItem. CheckUpgrade treats
    /// the upgrade as blocked when this list is not empty after that call.
    /// </summary>
    public List<BaseEquipmentItem> equipmentNeedList = new List<BaseEquipmentItem>();

    //记录合并时使用的虚拟碎片列表，用于做最后的物品同步
    public List<MaterialItem> FragTmpList = new List<MaterialItem>();

    /// <summary>
    /// Divisor applied by GetGoldConsume to the experience total. At 1, one gold is charged per
    /// point of experience; the value must not be zero because it is divided by directly.
    /// </summary>
    public int goldCostDividend = 1;

    /// <summary>
    /// Private so that only Nested can build the instance. The collections are created first, then
    /// the delegate tables (which allocate fresh dictionaries again), and the network handlers are
    /// registered last, after everything they touch exists.
    /// </summary>
    private PlayerUpgrade()
    {
        materialsList = new List<MaterialMsg>();
        caculateExpData = new Dictionary<GrowthType, CaculateData>();
        caculateMoneyData = new Dictionary<GrowthType, CaculateMoney>();
        InitialCaculateExp();
        InitialCaculateMoney();
        MessageRecvInit();
    }

    /// <summary>
    /// Assigning this property switches the item being worked on. Any sacrifices picked for the
    /// previous item are dropped, so assign the item before calling AddMaterialToList or
    /// GetUpgradeMaterialList.
    /// </summary>
    public BaseEquipmentItem ItemCurrentHanle
    {
        set
        {
            itemCurrentHanle = value;
            if (itemCurrentHanle != null)
            {
                GameDebug.Log("Change item to " + itemCurrentHanle.itemName);
            }
            else
            {
                GameDebug.Log("Change item to null");
            }

            // Empties materialsList and resets isSelectToMaterial on every growth item and
            // material in the bag, so no selection marks survive the switch, including a switch to
            // null.
            ClearMaterialList();
        }

        get { return itemCurrentHanle; }
    }

    /// <summary>
    /// Records whether the pending upgrade consumes fragments (material) or duplicate equipment
    /// (equipment). GetUpgradeMaterialList sets it for both grade groups; CheckUpgrade sets it only
    /// for the fragment grades.
    /// </summary>
    public SacrificeType curSacrifice = SacrificeType.material;

    /// <summary>
    /// Returns the instance held by Nested, whose static constructor runs on first access. Every
    /// caller therefore shares one PlayerUpgrade and its lists.
    /// </summary>
    public static PlayerUpgrade Instance
    {
        get { return Nested.instance; }
    }


    /// <summary>
    /// Nulls every list, the level-up record and both delegate tables, then unregisters the reply
    /// handlers. Instance keeps returning this same object, so calls made after Release meet null
    /// collections.
    /// </summary>
    public void Release()
    {
        materialsList = null;
        caculateExpData = null;
        caculateMoneyData = null;
        materialsNeededList = null;
        equipmentNeedList = null;
        FragTmpList = null;
        levelUpInfo = null;
        UnInitialCaculateExp();
        UnInitialCaculateMoney();
        MessageRecvUnInit();
    }

    /// <summary>
    /// Binds ItemUpgradeReply and ItemLevelUpReply to their two message IDs on the shared
    /// NetworkManager. The pair must match MessageRecvUnInit exactly for removal to work.
    /// </summary>
    void MessageRecvInit()
    {
        NetworkManager.Instance.AddMsgReceiver(1165, ItemUpgradeReply);
        NetworkManager.Instance.AddMsgReceiver(1167, ItemLevelUpReply);
    }

    /// <summary>
    /// Removes the same delegate and ID pairs that MessageRecvInit added. Release calls it.
    /// </summary>
    void MessageRecvUnInit()
    {
        NetworkManager.Instance.RemoveMsgReceiver(1165, ItemUpgradeReply);
        NetworkManager.Instance.RemoveMsgReceiver(1167, ItemLevelUpReply);
    }

    /// <summary>
    /// Takes one unit off each fragment recorded in FragTmpList and deletes a fragment's bag entry
    /// once its count reaches zero. For example, a count of 3 becomes 2 and stays, while a count of
    /// 1 becomes 0 and is removed by ID. The list is emptied afterwards so the same fragments are
    /// not counted twice.
    /// </summary>
    void RemoveFragTmpList()
    {
        foreach (var tmp in FragTmpList)
        {
            tmp.number--;
            if (tmp.number <= 0)
            {
                // Removes by the fragment's ID key from the dictionary that GetMaterialData
                // returns, so the fragment vanishes from the bag's material data.
                PlayerCharacters.Instance.PlayerBag.materialBag.GetMaterialData().Remove(tmp.ID);
            }

        }

        FragTmpList.Clear();
    }

    /// <summary>
    /// Plays the purchase sound when a sound manager instance exists, then raises an award tip. The
    /// tip names the handled item's star count from GetGrade and its grade-specific name from
    /// GetItemName; a purple-family item reads as five stars with its purpleName.
    /// </summary>
    private void TipUpgradeSuccess()
    {
        if (UISoundManager.GetInstance())
        {
            UISoundManager.GetInstance().PlayBuyComplete2();
        }
        TipsWindow.TipWindowArgs tipsWindowArgs = new TipsWindow.TipWindowArgs();
        tipsWindowArgs.fxType = 2;
        tipsWindowArgs.firstSubDesc = "[ffffff]恭喜获得" + GetGrade(itemCurrentHanle) + "星" + GetItemName(itemCurrentHanle) + "[-]";
        EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tipsWindowArgs, TipsWindow.TYPE_AWARD, null, null);
    }

    /// <summary>
    /// Reports only whether the server result code is zero. It has no side effects on the bag or
    /// the UI.
    /// </summary>
    bool GrowthUpgradeReply(PKGMETA.SCPkg pkg)
    {
        var rsp = pkg.stBody.stUpOrderRsp;
        if (rsp.iRet == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Handles the server's reply to an upgrade request. On result 0 it rewrites the bag, reselects
    /// the handled item, rebuilds its upgrade materials and fires the UI refresh events, then
    /// returns true. On any other code it shows an error tip, sends the same text with the Upgrade
    /// event and returns false.
    /// </summary>
    bool ItemUpgradeReply(PKGMETA.SCPkg pkg)
    {
        var rsp = pkg.stBody.stUpOrderRsp;
        if (rsp.iRet == 0)
        {
            // Capacity notifications are put to sleep while the bag is rewritten and many events
            // fire, and are woken only after the fighting-capacity update event has gone out.
            CapacityNotify.Instance.Sleep();
            // The server's item record goes into the bag before SetCurrentHandle runs, because
            // SetCurrentHandle looks the item up in the bag by seq and throws if it is not there.
            PlayerCharacters.Instance.PlayerBag.SetItem(rsp.stItemRst);
            EventManager.InvokeEventDelegate("NEW_ITEM_NOTIFY", (int)rsp.stItemRst.dwSeq);
            // Applies the new counts for the dwChangeSeqNum consumed entries listed in
            // astChangeSeqs. Only the first dwChangeSeqNum slots of the array are read.
            for (int i = 0; i < rsp.dwChangeSeqNum; i++)
            {
                PlayerCharacters.Instance.PlayerBag.UpdateItemNumberWithSeq(rsp.astChangeSeqs[i].dwSeq, (int)rsp.astChangeSeqs[i].dwNum);
            }
            // Reassigns the handled item through the property, which also clears the material
            // list. This is why the material list is rebuilt further down.
            SetCurrentHandle(rsp.stItemRst, (int)rsp.stItemRst.dwSeq);
            EventManager.InvokeEventDelegate("Upgrade", null);
            EventManager.InvokeEventDelegate("ClearMaterialsGrid", null);
            EventManager.InvokeEventDelegate("ShowAfterUpgrade", null);
            EventManager.InvokeEventDelegate("UpdateFightingCapality", null);
            EventManager.InvokeEventDelegate("UPDATE_UPGRADE_TIPS", null);
            CapacityNotify.Instance.WakeUp();
            // Recomputes the sacrifice and shortfall lists for the item's new grade.
            // itemCurrentHanle is non-null here because SetCurrentHandle either assigned it or
            // threw.
            GetUpgradeMaterialList(itemCurrentHanle);
            // Uses Unity's SendMessage to call ReceiveExitMenuMsg on the upgrade menu object,
            // passing the name of the panel to show.
            MenuController.GetInstance().GetMenu("UpgradeMenu").SendMessage("ReceiveExitMenuMsg","ShowUpgradeMaterial");
            EventManager.InvokeEventDelegate("UpdateEvolutionDataShow", null);
            PlayerCharacters.Instance.PlayerBag.ClearUpgradeFlag();
            return true;
        }
        else
        {
            // On failure the Upgrade event carries the localized message instead of null, so
            // listeners can tell a failed reply from a successful one.
            string tipMsg = Localization.Get("EvolutionTips2");
            TipsWindow.TipWindowArgs tipsWindowArgs = new TipsWindow.TipWindowArgs();
            tipsWindowArgs.title = tipMsg;
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tipsWindowArgs, TipsWindow.TYPE_ERROR, null, null);
            EventManager.InvokeEventDelegate("Upgrade", tipMsg);
            return false;
        }
    }

    /// <summary>
    /// Filled by ItemLevelUpReply and read by TipLevelUpSuccess. A single record is reused, so each
    /// reply overwrites the previous result.
    /// </summary>
    LevelUpInfo   levelUpInfo = new LevelUpInfo();

    /// <summary>
    /// Shows the level-up outcome. With no level gained it raises an error-style tip stating how
    /// much experience the next level still needs. Otherwise it raises a success tip with the level
    /// gain and the stat gain; for example, a gain of 2 levels and 150 health reads "等级 +2 生命
    /// +150".
    /// </summary>
    private void TipLevelUpSuccess()
    {
        if (UISoundManager.GetInstance())
        {
            UISoundManager.GetInstance().PlayBuyComplete2();
        }
        TipsWindow.TipWindowArgs tipsWindowArgs = new TipsWindow.TipWindowArgs();
        if (levelUpInfo.levelIncrement == 0)
        {
            tipsWindowArgs.title = "[ffd800]距离下一级还差"+itemCurrentHanle.GetNextLevelExpNeeded().ToString()+"经验[-]";
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tipsWindowArgs, TipsWindow.TYPE_ERROR, null, null);
        }
        else
        {
            tipsWindowArgs.fxType = 2;
            tipsWindowArgs.firstSubDesc = "[ffd800]等级[-] +" + levelUpInfo.levelIncrement +
                "     " +"[ffd800]" + levelUpInfo.ablityType + "[-] +" + levelUpInfo.ablityIncrement   ;
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tipsWindowArgs, TipsWindow.TYPE_UPGRADE_SUCCESS, null, null);
        }
    }

    /// <summary>
    /// Shows an arbitrary message in an error-type tip window.
    /// </summary>
    private void TipFailMSG(string msg)
    {
        TipsWindow.TipWindowArgs tipsWindowArgs = new TipsWindow.TipWindowArgs();
        tipsWindowArgs.title = msg;
        EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tipsWindowArgs, TipsWindow.TYPE_ERROR, null, null);
    }

    /// <summary>
    /// Uses the TYPE_GET_COIN tip type, so the window differs from the plain error tip used
    /// elsewhere in this class.
    /// </summary>
    private void TipGoldNotEnough()
    {
        TipsWindow.TipWindowArgs tipsWindowArgs = new TipsWindow.TipWindowArgs();
        tipsWindowArgs.title = Localization.Get("NotEnoughGold");
        EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tipsWindowArgs, TipsWindow.TYPE_GET_COIN, null, null);
    }

    /// <summary>
    /// Generic level-up failure tip using the localized UpgradeTips2 text.
    /// </summary>
    private void TipLevelUpFail()
    {
        TipsWindow.TipWindowArgs tipsWindowArgs = new TipsWindow.TipWindowArgs();
        tipsWindowArgs.title = Localization.Get("UpgradeTips2");
        EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tipsWindowArgs, TipsWindow.TYPE_ERROR, null, null);
    }

    /// <summary>
    /// Returns how much one stat rose between oldLevel and the item's current internal Level,
    /// reading both rows at startID + level - 1. For example, startID 100, old level 5 and new
    /// level 7 compare rows 104 and 106. Heroes compare health (type set to 生命); mounts, weapons
    /// and pets compare attack (攻击). Other types return 0 and leave type unchanged.
    /// </summary>
    int AblityNumber( BaseEquipmentItem item,int oldLevel,ref string type)
    {
        switch ((GrowthType)item.itemType)
        {
            case GrowthType.Hero:
                {
                    OvRes.ResHeroLevel newItem = PlayerEquipmentBag.heroLevelMap[item.startID + (int)item.Level - 1];
                    type = "生命";
                    // Both fields are unsigned, so the subtraction happens in uint before the cast
                    // to int.
                    return (int)(newItem.dwHealthyP - PlayerEquipmentBag.heroLevelMap[item.startID + oldLevel - 1].dwHealthyP);
                }
            case GrowthType.Mount:
                {
                    OvRes.ResMountLevel newItem = PlayerEquipmentBag.mountLevelMap[item.startID + (int)item.Level - 1];
                    type = "攻击";
                    return (int)(newItem.dwNAP - PlayerEquipmentBag.mountLevelMap[item.startID + oldLevel - 1].dwNAP);
                }
            case GrowthType.Weapon:
                {
                    OvRes.ResWeaponLevel newItem = PlayerEquipmentBag.weaponLevelMap[item.startID + (int)item.Level - 1];
                    type = "攻击";
                    return (int)(newItem.iAP - PlayerEquipmentBag.weaponLevelMap[item.startID + oldLevel - 1].iAP);
                }
            case GrowthType.Pet:
                {
                    OvRes.ResPetLevel newItem = PlayerEquipmentBag.petLevelMap[item.startID + (int)item.Level - 1];
                    type = "攻击";
                    return (int)(newItem.dwAP - PlayerEquipmentBag.petLevelMap[item.startID + oldLevel - 1].dwAP);
                }
        }
        return 0;
    }

    /// <summary>
    /// Handles the server's reply to a level-up request. On result 0 it records the level and stat
    /// gains, starts the slider animation, updates counts and gold, and clears the material grid.
    /// Codes -33 and -39 show specific tips but still return true. Any other code logs a warning,
    /// shows a generic tip and returns false.
    /// </summary>
    bool ItemLevelUpReply(PKGMETA.SCPkg pkg)
    {
        // Fires before the result is checked, so the auto-select button is re-enabled after every
        // reply, including failures.
        EventManager.InvokeEventDelegate("EnableAutoSelectBtn",null);
        var rsp = pkg.stBody.stUpgradeRsp;
        if (rsp.iRet == 0)
        {
            // The old display level and internal level must be read before SetItem and
            // SetCurrentHandle replace itemCurrentHanle; read afterwards, both increments would be
            // computed against the new item.
            int oldLevel = itemCurrentHanle.viewLevel;
            int oldInternalLevel = (int)itemCurrentHanle.Level;
            CapacityNotify.Instance.Sleep();
            PlayerCharacters.Instance.PlayerBag.SetItem(rsp.stItemRst);
            EventManager.InvokeEventDelegate("NEW_ITEM_NOTIFY", (int)rsp.stItemRst.dwSeq);
            // Selects the handled item by dwTargetSeq from the response rather than by the
            // returned item record's own seq.
            SetCurrentHandle(rsp.stItemRst, (int)rsp.dwTargetSeq);
            int currentLevel = itemCurrentHanle.viewLevel;
            // The increment is in display (view) levels, while AblityNumber below works on
            // internal levels. A reply that adds experience without reaching a new view level
            // gives 0.
            levelUpInfo.levelIncrement = currentLevel - oldLevel;
            levelUpInfo.ablityIncrement = AblityNumber(itemCurrentHanle, oldInternalLevel, ref levelUpInfo.ablityType);
            // The fighting-capacity update and the WakeUp that ends the Sleep above are put inside
            // the action handed to the slider event. Capacity notifications stay asleep until that
            // action is invoked.
            CurrentItemDetail.SliderRunAgr info = new CurrentItemDetail.SliderRunAgr();
            info.loops = currentLevel-oldLevel;
            info.action += () =>
            {
                EventManager.InvokeEventDelegate("UpdateFightingCapality", null);
                CapacityNotify.Instance.WakeUp();
            };
            EventManager.InvokeEventDelegate("LevelUpSliderShow", info);
            for (int i = 0; i < rsp.dwChangeSeqNum; i++)
            {
                PlayerCharacters.Instance.PlayerBag.UpdateItemNumberWithSeq(rsp.astChangeSeqs[i].dwSeq, (int)rsp.astChangeSeqs[i].dwNum);
            }

            // Gold is overwritten with the server's current total rather than adjusted by a
            // locally computed cost.
            PlayerCharacters.Instance.PlayerBag.RoleMoney = rsp.dwCurGold;
            // ResetLevelUpData fires ClearMaterialsGrid and ShowLevelupRspSpe; ClearMaterialsGrid
            // is then fired once more on the next line.
            ResetLevelUpData();
            EventManager.InvokeEventDelegate("ClearMaterialsGrid", null);
            // Rebuilds the material-instance dictionary from the material bag, since the counts
            // above may have changed which materials exist.
            PlayerCharacters.Instance.PlayerBag.materialBag.InitMaterialInstanceDic();

            EventManager.InvokeEventDelegate("UPDATE_UPGRADE_TIPS", null);
            
            return true;
        }
        else
        if (rsp.iRet == -33)
        {
            // Result -33 raises the not-enough-gold tip and returns true, the same value as
            // success; only codes without a branch of their own return false.
            TipGoldNotEnough();
            return true;
        }
        else
        if (rsp.iRet == -39)
        {
            // Result -39 shows a fixed text saying the level is already at its cap.
            TipFailMSG("等级已满");
            return true;
        }
        else
        {
            // Every remaining nonzero code is logged with its value before the generic failure tip
            // appears.
            GameDebug.LogWarning("LevelUpReply iRet : " + rsp.iRet);
            TipLevelUpFail();
            return false;
        }
    }

    // 使用服务器返回值初始化Result
    public void SetCurrentHandle(PKGMETA.DT_ITEM item, int seq)
    {
        // Only the protocol item type is taken from item; the lookup key is the separate seq
        // argument. Hero, mount, weapon and pet types each map to their bag's record dictionary,
        // and a hit is assigned through ItemCurrentHanle, which clears the material list. A
        // missing seq throws with the type and seq, and any other type throws as well.
        switch ((PKGMETA.ITEM_TYPE)item.dwType)
        {
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_HERO:
                PlayerHeroBag heroBag = PlayerCharacters.Instance.PlayerBag.equipmentBag.HeroBag;
                if (heroBag.heroRecord.ContainsKey(seq))
                {
                    ItemCurrentHanle = heroBag.heroRecord[seq];
                }
                else
                {
                    throw new Exception(
                        "item.dwType:"
                        + (PKGMETA.ITEM_TYPE)item.dwType
                        + " seq:" + seq
                        + " not find!"
                    );
                }
                break;
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_MOUNT:
                PlayerMountBag mountBag = PlayerCharacters.Instance.PlayerBag.equipmentBag.MountBag;
                if (mountBag.mountRecord.ContainsKey(seq))
                {
                    ItemCurrentHanle = mountBag.mountRecord[seq];
                }
                else
                {
                    throw new Exception(
                        "item.dwType:"
                        + (PKGMETA.ITEM_TYPE)item.dwType
                        + " seq:" + seq
                        + " not find!"
                    );
                }
                break;
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_WEAPON:
                PlayerWeaponBag weaponBag = PlayerCharacters.Instance.PlayerBag.equipmentBag.WeaponBag;
                if (weaponBag.weaponRecord.ContainsKey(seq))
                {
                    ItemCurrentHanle = weaponBag.weaponRecord[seq];
                }
                else
                {
                    throw new Exception(
                        "item.dwType:"
                        + (PKGMETA.ITEM_TYPE)item.dwType
                        + " seq:" + seq
                        + " not find!"
                    );
                }
                break;
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_PET:
                PlayerPetBag petBag = PlayerCharacters.Instance.PlayerBag.equipmentBag.PetBag;
                if (petBag.petRecord.ContainsKey(seq))
                {
                    ItemCurrentHanle = petBag.petRecord[seq];
                }
                else
                {
                    throw new Exception(
                        "item.dwType:"
                        + (PKGMETA.ITEM_TYPE)item.dwType
                        + " seq:" + seq
                        + " not find!"
                    );
                }
                break;
            // Any item type outside the four growth kinds is rejected with an exception instead of
            // leaving the handled item unchanged silently.
            default:
                throw new Exception("item.dwType:" + item.dwType + "not find!");
        }

    }

    /// <summary>
    /// Only raises the UI events that clear the material grid and show the level-up response state;
    /// it changes no data in this class.
    /// </summary>
    public void ResetLevelUpData()
    {
        EventManager.InvokeEventDelegate("ClearMaterialsGrid", null);
        EventManager.InvokeEventDelegate("ShowLevelupRspSpe", null);
    }

    /// <summary>
    /// Returns the live list, not a copy, so changes a caller makes show up in the selection used
    /// by GetMaterialExp and GetGoldConsume.
    /// </summary>
    public List<MaterialMsg> GetMaterialList()
    {
        return materialsList;
    }

    /// <summary>
    /// Uses List.Remove, which takes out only the first element equal to item and does nothing when
    /// none matches.
    /// </summary>
    public void RemoveIteminMaterialList(MaterialMsg item)
    {
        materialsList.Remove(item);
    }

    /// <summary>
    /// Empties the selection and clears isSelectToMaterial on every hero, mount, weapon and pet
    /// record, every material instance and every material data entry. UI marks then match the
    /// now-empty list.
    /// </summary>
    public void ClearMaterialList()
    {
        materialsList.Clear();
        PlayerEquipmentBag bag = PlayerCharacters.Instance.PlayerBag.equipmentBag;

        // GetGrowthDataByType returns a general type, and each call is cast to the concrete bag
        // class. A mismatched result would throw InvalidCastException here.
        foreach (var tmp in ((PlayerHeroBag)bag.GetGrowthDataByType(GrowthType.Hero)).heroRecord)
        {
            tmp.Value.isSelectToMaterial = false;
        }

        foreach (var tmp in ((PlayerMountBag)bag.GetGrowthDataByType(GrowthType.Mount)).mountRecord)
        {
            tmp.Value.isSelectToMaterial = false;
        }

        foreach(var tmp in ((PlayerWeaponBag)bag.GetGrowthDataByType(GrowthType.Weapon)).weaponRecord)
        {
            tmp.Value.isSelectToMaterial = false;
        }

        foreach (var tmp in ((PlayerPetBag)bag.GetGrowthDataByType(GrowthType.Pet)).petRecord)
        {
            tmp.Value.isSelectToMaterial = false;
        }

        // materialInstanceDic holds a collection of MaterialItem per key, so the flags are reset
        // one level deeper than in the loops above.
        foreach (var tmp in PlayerCharacters.Instance.PlayerBag.materialBag.materialInstanceDic.Values)
        {
            foreach (MaterialItem info in tmp)
            {
                info.isSelectToMaterial = false;
            }
        }

        foreach (var tmp in PlayerCharacters.Instance.PlayerBag.materialBag.GetMaterialData())
        {
            tmp.Value.isSelectToMaterial = false;
        }
    }

    /// <summary>
    /// Adds one sacrifice entry and reports whether the list changed as asked. A Material entry
    /// with number 0 acts as a removal: if some listed entry has the same ID, the last such entry
    /// is dropped and true is returned. A Material entry with number 0 or less and no match returns
    /// false. Everything else is appended unless five entries are already listed; an entry whose ID
    /// is already present is appended again, not merged.
    /// </summary>
    public bool AddMaterialToList(MaterialMsg material,bool isCLearList = false)
    {
        MaterialMsg itemTobeDel = null;
        bool flag = false;
        if (material.materialType == GrowthType.Material)
        {
            foreach (var tmp in materialsList)
            {
                // The match needs the incoming count to be zero. With list [ID 7] and incoming ID
                // 7, number 0, the entry is removed; with ID 9, number 0, nothing matches and the
                // call returns false.
                if (tmp.ID == material.ID && material.number == 0)
                {
                    itemTobeDel = tmp;
                    flag = true;
                }
            }

            if (!flag && material.number <= 0)
            {
                return false;
            }
            if (itemTobeDel != null)
            {
                materialsList.Remove(itemTobeDel);

            }
            if (flag)
            {
                return true;
            }
        }

        // The five-entry limit is checked before the optional clear, so a full list refuses even a
        // call that asks to clear it first.
        if (materialsList.Count == 5)
        {
            return false;
        }

        if (isCLearList)
        {
            materialsList.Clear();
        }
        materialsList.Add(material);

        return true;
    }

    /// <summary>
    /// Decides whether the item can be promoted to its next grade colour. The item must already be
    /// at its colour's level cap. Fragment grades then need all four fragments A to D owned in at
    /// least the listed numbers. Equipment grades need the bag helper to return a list while
    /// leaving equipmentNeedList empty. On success it sets isCanUpgrade to true; a failed check
    /// never resets that flag to false.
    /// </summary>
    public bool CheckUpgrade(BaseEquipmentItem item)
    {
        if (item.Level < item.curColorMaxLevel)
        {
            return false;
        }

        Dictionary<int, MaterialItem> materails = PlayerCharacters.Instance.PlayerBag.materialBag.GetMaterialData();
        switch (item.gradeColor)
        {
            case BaseEquipmentItem.GradeColor.White_Grade:
            case BaseEquipmentItem.GradeColor.Green_Grade:
            case BaseEquipmentItem.GradeColor.Blue_Grade3:
            case BaseEquipmentItem.GradeColor.Purple_Grade3:
                curSacrifice = SacrificeType.material;
                // A fragment-grade item with no condition entry for its current colour cannot be
                // upgraded.
                if (!item.upgradeConditionMterials.ContainsKey(item.gradeColor))
                {
                    return false;
                }
                MaterialItem fragmentA = null;
                MaterialItem fragmentB = null;
                MaterialItem fragmentC = null;
                MaterialItem fragmentD = null;
                // When the material dictionary is null the four fragment checks are skipped
                // entirely and control goes on to return true.
                if (materails != null)
                {

                    // Each fragment fails the check either by being absent from the bag or by a
                    // count below its required number; for example, need 5 with 3 owned returns
                    // false.
                    if (materails.ContainsKey(item.upgradeConditionMterials[item.gradeColor].fragmentID_A))
                    {
                        fragmentA = materails[item.upgradeConditionMterials[item.gradeColor].fragmentID_A];
                        int needA = item.upgradeConditionMterials[item.gradeColor].fragmentNum_A;
                        if (fragmentA.number < needA)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }

                    if (materails.ContainsKey(item.upgradeConditionMterials[item.gradeColor].fragmentID_B))
                    {
                        fragmentB = materails[item.upgradeConditionMterials[item.gradeColor].fragmentID_B];
                        int needB = item.upgradeConditionMterials[item.gradeColor].fragmentNum_B;
                        if (fragmentB.number < needB)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }

                    if (materails.ContainsKey(item.upgradeConditionMterials[item.gradeColor].fragmentID_C))
                    {
                        fragmentC = materails[item.upgradeConditionMterials[item.gradeColor].fragmentID_C];
                        int needC = item.upgradeConditionMterials[item.gradeColor].fragmentNum_C;
                        if (fragmentC.number < needC)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }

                    if (materails.ContainsKey(item.upgradeConditionMterials[item.gradeColor].fragmentID_D))
                    {
                        fragmentD = materails[item.upgradeConditionMterials[item.gradeColor].fragmentID_D];
                        int needD = item.upgradeConditionMterials[item.gradeColor].fragmentNum_D;
                        if (fragmentD.number < needD)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                break;
            case BaseEquipmentItem.GradeColor.Blue_Grade:
            case BaseEquipmentItem.GradeColor.Blue_Grade1:
            case BaseEquipmentItem.GradeColor.Blue_Grade2:
            case BaseEquipmentItem.GradeColor.Purple_Grade:
            case BaseEquipmentItem.GradeColor.Purple_Grade1:
            case BaseEquipmentItem.GradeColor.Purple_Grade2:
                List<BaseEquipmentItem> equipList = null;
                // The helper receives equipmentNeedList; its contents after the call decide the
                // result together with the returned list.
                equipList
                    = PlayerCharacters.Instance.PlayerBag.equipmentBag.GetAndDelSameGradeColorItem(item, equipmentNeedList);
                if (equipList == null || (equipmentNeedList.Count != 0))
                {
                    return false;
                }
   
                break;
            default:
                break;
        }
        item.isCanUpgrade = true;
        return true;
    }

    /// <summary>
    /// Rebuilds, for the given item, the sacrifice list and the shortfall list that the upgrade
    /// panel shows. Fragment grades add each owned fragment with enough units to the sacrifices and
    /// FragTmpList, and add each short or missing fragment to materialsNeededList with the missing
    /// count. Equipment grades add every same-grade item the bag helper returns, one unit each. The
    /// method returns the live materialsList, or null when a fragment grade has no condition entry.
    /// </summary>
    public List<MaterialMsg> GetUpgradeMaterialList(BaseEquipmentItem item)
    {
        // Every working list is emptied first, so results from an earlier item never mix with this
        // one.
        FragTmpList.Clear();
        materialsNeededList.Clear();
        equipmentNeedList.Clear();
        materialsList.Clear();
        // The static tmpList collections of the hero, mount and weapon bag classes are emptied
        // here too, so earlier contents are not carried into this call.
        PlayerHeroBag.tmpList.Clear();
        PlayerMountBag.tmpList.Clear();
        PlayerWeaponBag.tmpList.Clear();
        GameDebug.Log( item.gradeColor);
        Dictionary<int, MaterialItem> materials = PlayerCharacters.Instance.PlayerBag.materialBag.GetMaterialData();
        // Material item table. It is used only for fragments the player does not own, where no bag
        // entry exists to read the fragment's item ID from.
        ContainerHelper<ResMaterial, OvRes.ResItem> container = PlayerMaterialBag.materialItemMap;
        switch (item.gradeColor)
        {
            case BaseEquipmentItem.GradeColor.White_Grade:
            case BaseEquipmentItem.GradeColor.Green_Grade:
            case BaseEquipmentItem.GradeColor.Blue_Grade3:
            case BaseEquipmentItem.GradeColor.Purple_Grade3:
                curSacrifice = SacrificeType.material;
                if (!item.upgradeConditionMterials.ContainsKey(item.gradeColor))
                {
                    return null;
                }
                MaterialItem fragmentA = null;
                MaterialItem fragmentB = null;
                MaterialItem fragmentC = null;
                MaterialItem fragmentD = null;
                foreach (var tmp in materials)
                {
                    GameDebug.Log(tmp.Key);
                }
                if (materials != null)
                {
                    
                        if (materials.ContainsKey(item.upgradeConditionMterials[item.gradeColor].fragmentID_A))
                        {
                            fragmentA = materials[item.upgradeConditionMterials[item.gradeColor].fragmentID_A];
                            int needA = item.upgradeConditionMterials[item.gradeColor].fragmentNum_A;
                            if (fragmentA.number >= needA)
                            {
                                // The sacrifice entry carries the full owned count, not just the
                                // required number. GetMaterialExp multiplies a Material entry's
                                // experience by this count.
                                MaterialMsg sendInfo = new MaterialMsg(
                                   (GrowthType)fragmentA.itemType,
                                   fragmentA.ID,
                                   fragmentA.iconName,
                                   fragmentA.seq,
                                   fragmentA.Level,
                                   fragmentA.number);
                                // materialsList was emptied above, and the fragment branch adds at
                                // most four entries, so these adds stay under the five-entry cap.
                                AddMaterialToList(sendInfo, false);
                                FragTmpList.Add(fragmentA);
                            }
                            else
                            {
                                MaterialItem info = new MaterialItem(
                                    fragmentA.ID,
                                    (uint)needA - fragmentA.number,
                                    0);
                                materialsNeededList.Add(info);
                            }
                        }
                        else
                        {
                            {
                                // Nothing is owned, so the item ID comes from the material table
                                // entry for the fragment and the full required count is recorded.
                                MaterialItem info = new MaterialItem(
                                    container[item.upgradeConditionMterials[item.gradeColor].fragmentID_A].iItemID,
                                    (uint)item.upgradeConditionMterials[item.gradeColor].fragmentNum_A,
                                    0);
                                materialsNeededList.Add(info);
                            }
                        }

                        if (materials.ContainsKey(item.upgradeConditionMterials[item.gradeColor].fragmentID_B))
                        {
                            fragmentB = materials[item.upgradeConditionMterials[item.gradeColor].fragmentID_B];
                            int needB = item.upgradeConditionMterials[item.gradeColor].fragmentNum_B;
                            if (fragmentB.number >= needB)
                            {
                                MaterialMsg sendInfo = new MaterialMsg(
                                           (GrowthType)fragmentB.itemType,
                                           fragmentB.ID,
                                           fragmentB.iconName,
                                           fragmentB.seq,
                                           fragmentB.Level,
                                           fragmentB.number);
                                AddMaterialToList(sendInfo, false);
                                FragTmpList.Add(fragmentB);
                            }
                            else
                            {
                                {
                                    MaterialItem info = new MaterialItem(
                                        fragmentB.ID,
                                        (uint)needB - fragmentB.number,
                                        0);
                                    materialsNeededList.Add(info);
                                }
                            }
                        }
                        else
                        {
                            {
                                MaterialItem info = new MaterialItem(
                                    container[item.upgradeConditionMterials[item.gradeColor].fragmentID_B].iItemID,
                                    (uint)item.upgradeConditionMterials[item.gradeColor].fragmentNum_B,
                                    0);
                                materialsNeededList.Add(info);
                            }
                        }

                        if (materials.ContainsKey(item.upgradeConditionMterials[item.gradeColor].fragmentID_C))
                        {
                            fragmentC = materials[item.upgradeConditionMterials[item.gradeColor].fragmentID_C];
                            int needC = item.upgradeConditionMterials[item.gradeColor].fragmentNum_C;
                            if (fragmentC.number >= needC)
                            {
                                MaterialMsg sendInfo = new MaterialMsg(
                           (GrowthType)fragmentC.itemType,
                           fragmentC.ID,
                           fragmentC.iconName,
                           fragmentC.seq,
                           fragmentC.Level,
                           fragmentC.number);
                                AddMaterialToList(sendInfo, false);
                                FragTmpList.Add(fragmentC);
                            }
                            else
                            {
                                {
                                    MaterialItem info = new MaterialItem(
                                        fragmentC.ID,
                                        (uint)needC - fragmentC.number,
                                        0);
                                    materialsNeededList.Add(info);
                                }
                            }
                        }
                        else
                        {
                            {
                                MaterialItem info = new MaterialItem(
                                    container[item.upgradeConditionMterials[item.gradeColor].fragmentID_C].iItemID,
                                    (uint)item.upgradeConditionMterials[item.gradeColor].fragmentNum_C,
                                    0);
                                materialsNeededList.Add(info);
                            }
                        }

                    //新需求中增加了材料D类别
                        if (materials.ContainsKey(item.upgradeConditionMterials[item.gradeColor].fragmentID_D))
                        {
                            fragmentD = materials[item.upgradeConditionMterials[item.gradeColor].fragmentID_D];
                            int needD = item.upgradeConditionMterials[item.gradeColor].fragmentNum_D;
                            if (fragmentD.number >= needD)
                            {
                                MaterialMsg sendInfo = new MaterialMsg(
                           (GrowthType)fragmentD.itemType,
                           fragmentD.ID,
                           fragmentD.iconName,
                           fragmentD.seq,
                           fragmentD.Level,
                           fragmentD.number);
                                AddMaterialToList(sendInfo, false);
                                FragTmpList.Add(fragmentD);
                            }
                            else
                            {
                                {
                                    MaterialItem info = new MaterialItem(
                                        fragmentD.ID,
                                        (uint)needD - fragmentD.number,
                                        0);
                                    materialsNeededList.Add(info);
                                }
                            }
                        }
                        else
                        {
                            {
                                MaterialItem info = new MaterialItem(
                                    container[item.upgradeConditionMterials[item.gradeColor].fragmentID_D].iItemID,
                                    (uint)item.upgradeConditionMterials[item.gradeColor].fragmentNum_D,
                                    0);
                                materialsNeededList.Add(info);
                            }
                     }
                }


                break;
            case BaseEquipmentItem.GradeColor.Blue_Grade:
            case BaseEquipmentItem.GradeColor.Blue_Grade1:
            case BaseEquipmentItem.GradeColor.Blue_Grade2:
            case BaseEquipmentItem.GradeColor.Purple_Grade:
            case BaseEquipmentItem.GradeColor.Purple_Grade1:
            case BaseEquipmentItem.GradeColor.Purple_Grade2:
                {
                    // The equipment-grade promotion consumes whole items instead of fragments.
                    curSacrifice = SacrificeType.equipment;
                    List<BaseEquipmentItem> equipList = null;
                    equipList
                        = PlayerCharacters.Instance.PlayerBag.equipmentBag.GetAndDelSameGradeColorItem(itemCurrentHanle, equipmentNeedList);
                    if (equipList != null)
                    {
                        foreach (BaseEquipmentItem eq in equipList)
                        {
                            // A null entry ends the scan, so any entries after the first null are
                            // not added.
                            if (eq != null)
                            {
                                // Each equipment sacrifice is added as a single unit.
                                MaterialMsg sendInfo = new MaterialMsg(eq, 1);
                                AddMaterialToList(sendInfo, false);
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
                break;
            default:
                break;
        }
        return materialsList;
    }
    /// <summary>
    /// 计算将物品提升到指定可强化上限的距离。
    /// </summary>
    /// <param name="beginLevel">物品当前等级</param>
    /// <param name="endLevel">目标强化上限</param>
    /// <param name="ID">物品ID</param>
    /// <param name="type">物品类型</param>
    /// <returns>升级所需经验</returns>
    public uint CalculateExpValue(int beginLevel, int endLevel, int ID, GrowthType type)
    {
        // Dispatches to the type's calculator, which subtracts the cumulative dwUpgradeExp at
        // beginLevel from that at endLevel. Types without a calculator return 0.
        if (caculateExpData.ContainsKey(type))
            return caculateExpData[type](beginLevel, endLevel, ID);
        else
            return 0;
    }

    /// <summary>
    /// 计算将物品提升到指定可强化上限的距离。
    /// </summary>
    /// <param name="beginLevel">物品当前等级</param>
    /// <param name="endLevel">目标强化上限</param>
    /// <param name="ID">物品ID</param>
    /// <param name="type">物品类型</param>
    /// <param name="moneyType">0为游戏币</param>
    /// <returns>升级所需金额</returns>
    public uint CalculateMoney(int beginLevel, int endLevel, int ID, GrowthType type, int moneyType = 0)
    {
        // Indexes the table directly, so a type outside the four growth kinds throws instead of
        // returning 0.
        return caculateMoneyData[type](beginLevel, endLevel, ID, moneyType);
    }

    /// <summary>
    /// Sums the experience each listed entry provides, one unit per entry. Unlike the parameterless
    /// overload, it does not multiply Material entries by their count.
    /// </summary>
    public uint GetMaterialExp(List<MaterialMsg> materialMsg)
    {
        uint exp = 0;
        foreach (MaterialMsg temp in materialMsg)
        {
            exp += GetItemExp(temp);
        }
        return exp;
    }

    /// <summary>
    /// Totals the experience of the current selection. Material entries are multiplied by their
    /// count and equipment entries count once; for example, a material worth 50 with number 3 adds
    /// 150, and a hero whose level row provides 200 adds 200.
    /// </summary>
    public uint GetMaterialExp()
    {
        uint exp = 0;
        foreach (MaterialMsg temp in materialsList)
        {
            if(temp.materialType == GrowthType.Material)
            {
                exp += GetItemExp(temp) * temp.number;
            }
            else
            {
                exp += GetItemExp(temp);
            }
        }
        return exp;
    }
    /// <summary>
    /// Gold the current selection would cost. It is 0 with no handled item; otherwise experience is
    /// capped at what the item needs to reach full level and then divided by goldCostDividend. A
    /// nonzero experience total that divides down to 0, such as 5 with a dividend of 10, is charged
    /// 1, while zero experience costs 0.
    /// </summary>
    public uint GetGoldConsume()
    {
        if (itemCurrentHanle == null)
        {
            return 0;
        }
        uint exp = GetMaterialExp();
        if (exp > itemCurrentHanle.GetFullLevelExpNeeded())
        {
            exp = itemCurrentHanle.GetFullLevelExpNeeded();
        }
        if(exp/goldCostDividend <= 0 && exp > 0)
        {
            return 1;
        }
        return exp / (uint)goldCostDividend;
    }
   
   /// <summary>
   /// Predicts the internal level the item would reach after gaining p_exp on top of its stored
   /// experience. It walks upward from the current level and stops at the first level whose
   /// cumulative dwUpgradeExp exceeds the total, taking the level below it; it also stops at
   /// maxLevel or the colour cap. It writes the level, that row's display level and the row itself
   /// to the ref parameters. An unknown type writes 0 to p_level and leaves the other two
   /// untouched.
   /// </summary>
   public void GetLevelUpResult(BaseEquipmentItem item, uint p_exp, ref uint p_level, ref OvRes.tsf4g_csharp_interface dataPointer,ref uint p_viewLevel)
   {
       uint iResultLevel = 0;
       switch (item.itemType)
       {
           case (int)GrowthType.Hero:
               {
                   // The loop has no end condition of its own. It ends only through one of the two
                   // breaks below: reaching the cap, or finding a threshold above the total.
                   for (uint i = item.Level; ; i++)
                   {
                       // The cap test runs before the threshold test, so the walk never passes the
                       // cap. The result there is the cap itself when the total reaches its
                       // threshold, and one below otherwise.
                       if (i >= item.maxLevel || i == item.curColorMaxLevel)
                       {
                           iResultLevel = i;
                           if (PlayerEquipmentBag.heroLevelMap[item.startID + (int)i - 1].dwUpgradeExp > p_exp + item.experience)
                               iResultLevel = i - 1;

                           OvRes.ResHeroLevel tmp = PlayerEquipmentBag.heroLevelMap[item.startID + (int)iResultLevel - 1];
                           p_viewLevel = (uint)tmp.iViewLevel;
                           dataPointer = tmp;
                           break;
                       }
                       // Example: Level 3, experience 100 and p_exp 250 give a total of 350. With
                       // thresholds 200, 300 and 400 at levels 3, 4 and 5, the walk stops at level
                       // 5 and yields level 4.
                       if (PlayerEquipmentBag.heroLevelMap[item.startID + (int)i - 1].dwUpgradeExp > p_exp + item.experience)
                       {
                           iResultLevel = i - 1;
                           OvRes.ResHeroLevel tmp =  PlayerEquipmentBag.heroLevelMap[item.startID + (int)iResultLevel - 1];
                           p_viewLevel = (uint)tmp.iViewLevel;
                           dataPointer = tmp;
                           break;
                       }
                   }
               }
               break;
           case (int)GrowthType.Mount:
               {
                   for (uint i = item.Level; ; i++)
                   {
                       if (i >= item.maxLevel || i == item.curColorMaxLevel)
                       {
                           iResultLevel = i;
                           if (PlayerEquipmentBag.mountLevelMap[item.startID + (int)i - 1].dwUpgradeExp > p_exp + item.experience)
                               iResultLevel = i - 1;

                           OvRes.ResMountLevel tmp = PlayerEquipmentBag.mountLevelMap[item.startID + (int)iResultLevel - 1];
                           // Mount and pet rows expose the display level as iShowLevel, while hero
                           // and weapon rows use iViewLevel.
                           p_viewLevel = (uint)tmp.iShowLevel;
                           dataPointer = tmp;
                           break;
                       }
                       if (PlayerEquipmentBag.mountLevelMap[item.startID + (int)i - 1].dwUpgradeExp > p_exp + item.experience)
                       {
                           iResultLevel = i - 1;

                           OvRes.ResMountLevel tmp =  PlayerEquipmentBag.mountLevelMap[item.startID + (int)iResultLevel - 1];
                           p_viewLevel = (uint)tmp.iShowLevel;
                           dataPointer = tmp;
                           break;
                       }
                   }
               }
               break;
           case (int)GrowthType.Weapon:
               {
                   for (uint i = item.Level; ; i++)
                   {
                       if (i >= item.maxLevel || i == (item as WeaponItem).curColorMaxLevel)
                       {
                           iResultLevel = i;
                           if (PlayerEquipmentBag.weaponLevelMap[item.startID + (int)i - 1].dwUpGradeExp > p_exp + item.experience)
                               iResultLevel = i - 1;

                           OvRes.ResWeaponLevel tmp =  PlayerEquipmentBag.weaponLevelMap[item.startID + (int)iResultLevel - 1];
                           p_viewLevel = (uint)tmp.iViewLevel;
                           dataPointer = tmp;
                           break;
                       }
                       if (PlayerEquipmentBag.weaponLevelMap[item.startID + (int)i - 1].dwUpGradeExp > p_exp + item.experience)
                       {
                           iResultLevel = i - 1;

                           OvRes.ResWeaponLevel tmp =  PlayerEquipmentBag.weaponLevelMap[item.startID + (int)iResultLevel - 1];
                           p_viewLevel = (uint)tmp.iViewLevel;
                           dataPointer = tmp;
                           break;
                       }
                   }
               }
               break;
           case (int)GrowthType.Pet:
               {
                   for (uint i = item.Level; ; i++)
                   {
                       if (i >= item.maxLevel || i == (item as PetItem).curColorMaxLevel)
                       {
                           iResultLevel = i;
                           if (PlayerEquipmentBag.petLevelMap[item.startID + (int)i - 1].dwUpgradeExp > p_exp + item.experience)
                               iResultLevel = i - 1;

                           OvRes.ResPetLevel tmp =  PlayerEquipmentBag.petLevelMap[item.startID + (int)iResultLevel - 1];
                           p_viewLevel = (uint)tmp.iShowLevel;
                           dataPointer = tmp;
                           break;
                       }
                       if (PlayerEquipmentBag.petLevelMap[item.startID + (int)i - 1].dwUpgradeExp > p_exp + item.experience)
                       {
                           iResultLevel = i - 1;

                           OvRes.ResPetLevel tmp = PlayerEquipmentBag.petLevelMap[item.startID + (int)iResultLevel - 1];
                           p_viewLevel = (uint)tmp.iShowLevel;
                           dataPointer = tmp;
                           break;
                       }
                   }
               }
               break;
           default:
               break;
       }
       GameDebug.Log(iResultLevel);
       p_level = iResultLevel;
   }

    /// <summary>
    /// Binds one experience calculator per growth kind. Material has no entry, which is why
    /// CalculateExpValue returns 0 for it.
    /// </summary>
    void InitialCaculateExp()
    {
        caculateExpData = new Dictionary<GrowthType, CaculateData>();
        caculateExpData[GrowthType.Hero] = CalculateHeroExpValue;
        caculateExpData[GrowthType.Mount] = CalculateMountExpValue;
        caculateExpData[GrowthType.Weapon] = CalculateWeaponExpValue;
        caculateExpData[GrowthType.Pet] = CalculatePetExpValue;
    }

    /// <summary>
    /// Drops the table; CalculateExpValue cannot be used after this.
    /// </summary>
    void UnInitialCaculateExp()
    {
        caculateExpData = null;
    }

    void InitialCaculateMoney()
    {
        // Binds one gold calculator per growth kind; Material again has none.
        caculateMoneyData = new Dictionary<GrowthType, CaculateMoney>();
        caculateMoneyData[GrowthType.Hero] = CalculateHeroMoney;
        caculateMoneyData[GrowthType.Mount] = CalculateMountMoney;
        caculateMoneyData[GrowthType.Weapon] = CalculateWeaponMoney;
        caculateMoneyData[GrowthType.Pet] = CalculatePetMoney;
    }

    /// <summary>
    /// Drops the table; CalculateMoney cannot be used after this.
    /// </summary>
    void UnInitialCaculateMoney()
    {
        caculateMoneyData = null;
    }

    /// <summary>
    /// startID from the hero's item entry is the first row of that hero's level table, and level L
    /// sits at startID + L - 1. For example, startID 500, begin 2 and end 5 subtract row 501's
    /// dwUpgradeExp from row 504's.
    /// </summary>
    uint CalculateHeroExpValue(int beginLevel, int endLevel, int ID)
    {
        return PlayerEquipmentBag.heroLevelMap[PlayerEquipmentBag.heroItemMap[ID].startID + endLevel - 1].dwUpgradeExp - PlayerEquipmentBag.heroLevelMap[PlayerEquipmentBag.heroItemMap[ID].startID + beginLevel - 1].dwUpgradeExp;
    }

    /// <summary>
    /// The same row arithmetic on the weapon tables; the weapon level row spells its field
    /// dwUpGradeExp.
    /// </summary>
    uint CalculateWeaponExpValue(int beginLevel, int endLevel, int ID)
    {
        return PlayerEquipmentBag.weaponLevelMap[PlayerEquipmentBag.weaponMap[ID].startID + endLevel - 1].dwUpGradeExp - PlayerEquipmentBag.weaponLevelMap[PlayerEquipmentBag.weaponMap[ID].startID + beginLevel - 1].dwUpGradeExp;
    }

    /// <summary>
    /// The same row arithmetic on the mount tables.
    /// </summary>
    uint CalculateMountExpValue(int beginLevel, int endLevel, int ID)
    {
        return PlayerEquipmentBag.mountLevelMap[PlayerEquipmentBag.mountMap[ID].startID + endLevel - 1].dwUpgradeExp - PlayerEquipmentBag.mountLevelMap[PlayerEquipmentBag.mountMap[ID].startID + beginLevel - 1].dwUpgradeExp;
    }

    /// <summary>
    /// The same row arithmetic on the pet tables.
    /// </summary>
    uint CalculatePetExpValue(int beginLevel, int endLevel, int ID)
    {
        return PlayerEquipmentBag.petLevelMap[PlayerEquipmentBag.petMap[ID].startID + endLevel - 1].dwUpgradeExp - PlayerEquipmentBag.petLevelMap[PlayerEquipmentBag.petMap[ID].startID + beginLevel - 1].dwUpgradeExp;
    }

    /// <summary>
    /// Gold is the difference of cumulative dwUpgradeGold between the two level rows; any money
    /// type other than 0 costs 0.
    /// </summary>
    uint CalculateHeroMoney(int beginLevel, int endLevel, int ID, int moneyType)
    {
        if (moneyType == 0)
            return PlayerEquipmentBag.heroLevelMap[PlayerEquipmentBag.heroItemMap[ID].startID + endLevel - 1].dwUpgradeGold - PlayerEquipmentBag.heroLevelMap[PlayerEquipmentBag.heroItemMap[ID].startID + beginLevel - 1].dwUpgradeGold;

        return 0;
    }

    /// <summary>
    /// The same gold calculation on the mount tables.
    /// </summary>
    uint CalculateMountMoney(int beginLevel, int endLevel, int ID, int moneyType)
    {
        if (moneyType == 0)
            return PlayerEquipmentBag.mountLevelMap[PlayerEquipmentBag.mountMap[ID].startID + endLevel - 1].dwUpgradeGold - PlayerEquipmentBag.mountLevelMap[PlayerEquipmentBag.mountMap[ID].startID + beginLevel - 1].dwUpgradeGold;

        return 0;
    }

    /// <summary>
    /// The same gold calculation on the weapon tables.
    /// </summary>
    uint CalculateWeaponMoney(int beginLevel, int endLevel, int ID, int moneyType)
    {
        if (moneyType == 0)
            return PlayerEquipmentBag.weaponLevelMap[PlayerEquipmentBag.weaponMap[ID].startID + endLevel - 1].dwUpgradeGold - PlayerEquipmentBag.weaponLevelMap[PlayerEquipmentBag.weaponMap[ID].startID + beginLevel - 1].dwUpgradeGold;

        return 0;
    }

    /// <summary>
    /// The same gold calculation on the pet tables.
    /// </summary>
    uint CalculatePetMoney(int beginLevel, int endLevel, int ID, int moneyType)
    {
        if (moneyType == 0)
            return PlayerEquipmentBag.petLevelMap[PlayerEquipmentBag.petMap[ID].startID + endLevel - 1].dwUpgradeGold - PlayerEquipmentBag.petLevelMap[PlayerEquipmentBag.petMap[ID].startID + beginLevel - 1].dwUpgradeGold;

        return 0;
    }

    /// <summary>
    /// Experience an item of the given type, ID and level provides when sacrificed: dwProvideExp of
    /// its level row for growth items, or Para[1] of its material table entry for materials. Other
    /// types give 0.
    /// </summary>
    public uint GetItemExpByPara(GrowthType type, int ID, int level)
    {
        switch (type)
        {
            case GrowthType.Hero:
                return PlayerEquipmentBag.heroLevelMap[PlayerEquipmentBag.heroItemMap[ID].startID + level - 1].dwProvideExp;
            case GrowthType.Weapon:
                return PlayerEquipmentBag.weaponLevelMap[PlayerEquipmentBag.weaponMap[ID].startID + level - 1].dwProvideExp;
            case GrowthType.Mount:
                return PlayerEquipmentBag.mountLevelMap[PlayerEquipmentBag.mountMap[ID].startID + level - 1].dwProvideExp;
            case GrowthType.Pet:
                return PlayerEquipmentBag.petLevelMap[PlayerEquipmentBag.petMap[ID].startID + level - 1].dwProvideExp;
            case GrowthType.Material:
                // Reads the second parameter of the material entry without checking bParaNum,
                // unlike GetItemExp.
                return (uint)PlayerMaterialBag.materialItemMap[ID].Para[1];
            default:break;
        }
        return 0;
    }
    /// <summary>
    /// The per-entry experience used by both GetMaterialExp overloads. It matches GetItemExpByPara
    /// except that a material whose declared bParaNum differs from its Para array length provides
    /// 0.
    /// </summary>
    private uint GetItemExp( MaterialMsg message)
    {
        switch (message.materialType)
        {
            case GrowthType.Hero:
                return PlayerEquipmentBag.heroLevelMap[PlayerEquipmentBag.heroItemMap[message.ID].startID + (int)message.level - 1].dwProvideExp;
            case GrowthType.Weapon:
                return PlayerEquipmentBag.weaponLevelMap[PlayerEquipmentBag.weaponMap[message.ID].startID + (int)message.level - 1].dwProvideExp;
            case GrowthType.Mount:
                return PlayerEquipmentBag.mountLevelMap[PlayerEquipmentBag.mountMap[message.ID].startID + (int)message.level - 1].dwProvideExp;
            case GrowthType.Pet:
                return PlayerEquipmentBag.petLevelMap[PlayerEquipmentBag.petMap[message.ID].startID + (int)message.level - 1].dwProvideExp;
            case GrowthType.Material:
                if (PlayerMaterialBag.materialItemMap[message.ID].bParaNum != PlayerMaterialBag.materialItemMap[message.ID].Para.Length)
                    return 0;
                return (uint)PlayerMaterialBag.materialItemMap[message.ID].Para[1];
            default:
                break;
        }
        return 0;
    }

    /// <summary>
    /// For the equipment-grade promotion, reports how many duplicate items the target needs
    /// (itemNum), how many more are still missing after counting owned matches (needNum), and an
    /// icon name. The target's level picks a bracket from the prototype's blue and purple
    /// thresholds, which sets the count and colour. An ID missing from the table gives 0 and 0. A
    /// null prototype gives itemNum -1, with needNum -1 for heroes and weapons but 0 for mounts and
    /// pets. Unknown types give -1 and -1.
    /// </summary>
    public  void GetEvolutionMaterial(BaseEquipmentItem TagertItem, out int itemNum, out int needNum, out string itemIcon)
    {
        ContainerHelper<HeroItemExtension, HeroItem> heroMap = PlayerEquipmentBag.heroItemMap;
        ContainerHelper<WeaponItemExtension, WeaponItem> weaponMap = PlayerEquipmentBag.weaponMap;
        ContainerHelper<MountItemExtension, MountItem> mountMap = PlayerEquipmentBag.mountMap;
        ContainerHelper<PetItemExtension, PetItem> petMap = PlayerEquipmentBag.petMap;
        itemIcon = null;
        switch (TagertItem.itemType)
        {
            case (int)PKGMETA.ITEM_TYPE.ITEM_TYPE_HERO:
                {
                    if (!heroMap.ContainsKey(TagertItem.ID))
                    {
                        needNum = itemNum = 0;
                        return;
                    }
                    HeroItem prototypeItem = heroMap[TagertItem.ID];
                    if (prototypeItem == null)
                    {
                        itemNum = -1;
                        needNum = -1;
                        itemIcon = null;
                        return;
                    }
                    int oldItemNum = 0;
                    BaseEquipmentItem.GradeColor color = BaseEquipmentItem.GradeColor.Default;
                    OvRes.ResHeroLevel item = null;
                    // The first threshold at or above the level wins; for example, level 25 with
                    // blue_1BeginLevel 20 and blue_2BeginLevel 30 takes blue_2Num. A level above
                    // purple_3BeginLevel matches no bracket, leaving count 0, colour Default and
                    // no icon.
                    if (TagertItem.Level <= prototypeItem.blue_1BeginLevel)
                    {
                        oldItemNum = prototypeItem.blue_1Num; 
                        // The icon row index works out to startID plus the threshold level, which
                        // is the level-table row for the level right after the threshold.
                        item = DataManager.GetInstance().resContainer.GetResHeroLevel((int)(prototypeItem.blue_1BeginLevel + prototypeItem.startID - 1 + 1));
                        color = BaseEquipmentItem.GradeColor.Blue_Grade;
                    }
                    else
                        if (TagertItem.Level <= prototypeItem.blue_2BeginLevel)
                        {
                            oldItemNum = prototypeItem.blue_2Num; 
                            item = DataManager.GetInstance().resContainer.GetResHeroLevel((int)(prototypeItem.blueBeginLevel + prototypeItem.startID - 1 + 1));
                            color = BaseEquipmentItem.GradeColor.Blue_Grade;
                        }
                        else
                            if (TagertItem.Level <= prototypeItem.blue_3BeginLevel)
                            {
                                oldItemNum = prototypeItem.blue_3Num; 
                                item = DataManager.GetInstance().resContainer.GetResHeroLevel((int)(prototypeItem.blueBeginLevel + prototypeItem.startID - 1 + 1));
                                color = BaseEquipmentItem.GradeColor.Blue_Grade;
                            }
                            else
                                if (TagertItem.Level <= prototypeItem.purple_1BeginLevel)
                                {
                                    oldItemNum = prototypeItem.purple_1Num; 
                                    item = DataManager.GetInstance().resContainer.GetResHeroLevel((int)(prototypeItem.purpleBeginLevel + prototypeItem.startID - 1 + 1));
                                    color = BaseEquipmentItem.GradeColor.Purple_Grade;
                                }
                                else
                                    if (TagertItem.Level <= prototypeItem.purple_2BeginLevel)
                                    {
                                        oldItemNum = prototypeItem.purple_2Num; 
                                        item = DataManager.GetInstance().resContainer.GetResHeroLevel((int)(prototypeItem.purpleBeginLevel + prototypeItem.startID - 1 + 1));
                                        color = BaseEquipmentItem.GradeColor.Purple_Grade;
                                    }
                                    else
                                        if (TagertItem.Level <= prototypeItem.purple_3BeginLevel)
                                        {
                                            oldItemNum = prototypeItem.purple_3Num; 
                                            item = DataManager.GetInstance().resContainer.GetResHeroLevel((int)(prototypeItem.purpleBeginLevel + prototypeItem.startID - 1 + 1));
                                            color = BaseEquipmentItem.GradeColor.Purple_Grade;
                                        }
                    if (item != null)
                    {
                        itemIcon = TdrHelper.ConvertTDRString(item.szHeroIcon);
                    }

                    itemNum = oldItemNum;
                    int curItemNum = 0;
                    var heroBag = (PlayerHeroBag)PlayerCharacters.Instance.PlayerBag.equipmentBag.GetGrowthDataByType(GrowthType.Hero);
                    Dictionary<int, HeroItem> heros = heroBag.heroRecord;
                    // Counts owned heroes of the bracket colour and the same quality, excluding
                    // the target itself and any hero currently equipped. Heroes match on quality,
                    // whereas the other kinds match on item ID.
                    foreach (var tmp in heros)
                    {
                        if (tmp.Value.gradeColor == color && tmp.Value.quality == TagertItem.quality
                            && tmp.Value.seq != TagertItem.seq 
                            && !tmp.Value.isCurEquiped)
                        {
                            curItemNum++;
                        }
                    }
                    // needNum goes negative when more matching items are owned than required; for
                    // example, 3 required with 5 owned gives -2.
                    needNum = itemNum - curItemNum;
                }
                break;
            case (int)PKGMETA.ITEM_TYPE.ITEM_TYPE_WEAPON:
                {
                    if (!weaponMap.ContainsKey(TagertItem.ID))
                    {
                        needNum = itemNum = 0;
                        return;
                    }
                    WeaponItem prototypeItem = weaponMap[TagertItem.ID];
                    if (prototypeItem == null)
                    {
                        itemNum = -1;
                        needNum = -1;
                        itemIcon = null;
                        return;
                    }
                    int oldItemNum = 0;
                    int newItemID = 0;
                    BaseEquipmentItem.GradeColor color = BaseEquipmentItem.GradeColor.Default;
                    OvRes.ResWeaponLevel item = null;
                    if (TagertItem.Level <= prototypeItem.blue_1BeginLevel)
                    {
                        oldItemNum = prototypeItem.blue_1Num; 
                        item = DataManager.GetInstance().resContainer.GetResWeaponLevel((int)(prototypeItem.blueBeginLevel + prototypeItem.startID - 1 + 1));
                        color = BaseEquipmentItem.GradeColor.Blue_Grade;
                    }
                    else
                        if (TagertItem.Level <= prototypeItem.blue_2BeginLevel)
                        {
                            oldItemNum = prototypeItem.blue_2Num; 
                            item = DataManager.GetInstance().resContainer.GetResWeaponLevel((int)(prototypeItem.blueBeginLevel + prototypeItem.startID - 1 + 1));
                            color = BaseEquipmentItem.GradeColor.Blue_Grade;
                        }
                        else
                            if (TagertItem.Level <= prototypeItem.blue_3BeginLevel)
                            {
                                oldItemNum = prototypeItem.blue_3Num; 
                                item = DataManager.GetInstance().resContainer.GetResWeaponLevel((int)(prototypeItem.blueBeginLevel + prototypeItem.startID - 1 + 1));
                                color = BaseEquipmentItem.GradeColor.Blue_Grade;
                            }
                            else
                                if (TagertItem.Level <= prototypeItem.purple_1BeginLevel)
                                {
                                    oldItemNum = prototypeItem.purple_1Num; 
                                    item = DataManager.GetInstance().resContainer.GetResWeaponLevel((int)(prototypeItem.purpleBeginLevel + prototypeItem.startID - 1 + 1));
                                    color = BaseEquipmentItem.GradeColor.Purple_Grade;
                                }
                                else
                                    if (TagertItem.Level <= prototypeItem.purple_2BeginLevel)
                                    {
                                        oldItemNum = prototypeItem.purple_2Num; 
                                        item = DataManager.GetInstance().resContainer.GetResWeaponLevel((int)(prototypeItem.purpleBeginLevel + prototypeItem.startID - 1 + 1));
                                        color = BaseEquipmentItem.GradeColor.Purple_Grade;
                                    }
                                    else
                                        if (TagertItem.Level <= prototypeItem.purple_3BeginLevel)
                                        {
                                            oldItemNum = prototypeItem.purple_3Num; 
                                            item = DataManager.GetInstance().resContainer.GetResWeaponLevel((int)(prototypeItem.purpleBeginLevel + prototypeItem.startID - 1 + 1));
                                            color = BaseEquipmentItem.GradeColor.Purple_Grade;
                                        }

                    if (item != null)
                    {
                        itemIcon = TdrHelper.ConvertTDRString(item.szWeaponIcon);
                    }

                    newItemID = prototypeItem.ID;

                    itemNum = oldItemNum;
                    int curItemNum = 0;
                    var weaponBag = (PlayerWeaponBag)PlayerCharacters.Instance.PlayerBag.equipmentBag.GetGrowthDataByType(GrowthType.Weapon);
                    Dictionary<int, WeaponItem> weapons = weaponBag.weaponRecord;
                    foreach (var tmp in weapons)
                    {
                        // A weapon counts when it has the bracket colour and the prototype's ID,
                        // is not the target and is not currently equipped.
                        if (tmp.Value.gradeColor == color && tmp.Value.ID == newItemID
                            && tmp.Value.seq != TagertItem.seq 
                            && !tmp.Value.isCurEquiped)
                        {
                            curItemNum++;
                        }
                    }
                    needNum = itemNum - curItemNum;
                }
                break;
            case (int)PKGMETA.ITEM_TYPE.ITEM_TYPE_MOUNT:
                {
                    if (!mountMap.ContainsKey(TagertItem.ID))
                    {
                        needNum = itemNum = 0;
                        return;
                    }
                    MountItem prototypeItem = mountMap[TagertItem.ID];
                    if (prototypeItem == null)
                    {
                        itemNum = -1;
                        itemIcon = null;
                        // For mounts and pets a null prototype reports needNum 0, not -1.
                        needNum = 0;
                        return;
                    }
                    int oldItemNum = 0;
                    int newItemID = 0;
                    BaseEquipmentItem.GradeColor color = BaseEquipmentItem.GradeColor.Default;
                    OvRes.ResMountLevel item = null;
                    if (TagertItem.Level <= prototypeItem.blue_1BeginLevel)
                    {
                        oldItemNum = prototypeItem.blue_1Num;
                        item = DataManager.GetInstance().resContainer.GetResMountLevel((int)(prototypeItem.blueBeginLevel + prototypeItem.startID - 1 + 1));
                        color = BaseEquipmentItem.GradeColor.Blue_Grade;
                    }
                    else
                        if (TagertItem.Level <= prototypeItem.blue_2BeginLevel)
                        {
                            oldItemNum = prototypeItem.blue_2Num;
                            item = DataManager.GetInstance().resContainer.GetResMountLevel((int)(prototypeItem.blueBeginLevel + prototypeItem.startID - 1 + 1));
                            color = BaseEquipmentItem.GradeColor.Blue_Grade;
                        }
                        else
                            if (TagertItem.Level <= prototypeItem.blue_3BeginLevel)
                            {
                                oldItemNum = prototypeItem.blue_3Num;
                                item = DataManager.GetInstance().resContainer.GetResMountLevel((int)(prototypeItem.blueBeginLevel + prototypeItem.startID - 1 + 1));
                                color = BaseEquipmentItem.GradeColor.Blue_Grade;
                            }
                            else
                                if (TagertItem.Level <= prototypeItem.purple_1BeginLevel)
                                {
                                    oldItemNum = prototypeItem.purple_1Num;
                                    item = DataManager.GetInstance().resContainer.GetResMountLevel((int)(prototypeItem.purpleBeginLevel + prototypeItem.startID - 1 + 1));
                                    color = BaseEquipmentItem.GradeColor.Purple_Grade;
                                }
                                else
                                    if (TagertItem.Level <= prototypeItem.purple_2BeginLevel)
                                    {
                                        oldItemNum = prototypeItem.purple_2Num;
                                        item = DataManager.GetInstance().resContainer.GetResMountLevel((int)(prototypeItem.purpleBeginLevel + prototypeItem.startID - 1 + 1));
                                        color = BaseEquipmentItem.GradeColor.Purple_Grade;
                                    }
                                    else
                                        if (TagertItem.Level <= prototypeItem.purple_3BeginLevel)
                                        {
                                            oldItemNum = prototypeItem.purple_3Num;
                                            item = DataManager.GetInstance().resContainer.GetResMountLevel((int)(prototypeItem.purpleBeginLevel + prototypeItem.startID - 1 + 1));
                                            color = BaseEquipmentItem.GradeColor.Purple_Grade;
                                        }
                    if (item != null)
                    {
                        itemIcon = TdrHelper.ConvertTDRString(item.szMountIcon);
                    }
                    itemNum = oldItemNum;
                    newItemID = prototypeItem.ID;
                    int curItemNum = 0;
                    var mountBag = (PlayerMountBag)PlayerCharacters.Instance.PlayerBag.equipmentBag.GetGrowthDataByType(GrowthType.Mount);
                    Dictionary<int, MountItem> mounts = mountBag.mountRecord;
                    foreach (var tmp in mounts)
                    {
                        // Mounts match on colour and prototype ID, excluding the target and
                        // equipped mounts.
                        if (tmp.Value.gradeColor == color && tmp.Value.ID == newItemID
                            && tmp.Value.seq != TagertItem.seq 
                            && !tmp.Value.isCurEquiped)
                        {
                            curItemNum++;
                        }
                    }
                    needNum = itemNum - curItemNum;
                }
                break;
            case (int)PKGMETA.ITEM_TYPE.ITEM_TYPE_PET:
                {
                    if (!petMap.ContainsKey(TagertItem.ID))
                    {
                        needNum = itemNum = 0;
                        return;
                    }
                    PetItem prototypeItem = petMap[TagertItem.ID];
                    if (prototypeItem == null)
                    {
                        itemNum = -1;
                        itemIcon = null;
                        needNum = 0;
                        return;
                    }
                    int oldItemNum = 0;
                    int newItemID = 0;
                    BaseEquipmentItem.GradeColor color = BaseEquipmentItem.GradeColor.Default;
                    OvRes.ResPetLevel item = null;
                    if (TagertItem.Level <= prototypeItem.blue_1BeginLevel)
                    {
                        oldItemNum = prototypeItem.blue_1Num;
                        item = DataManager.GetInstance().resContainer.GetResPetLevel((int)(prototypeItem.blueBeginLevel + prototypeItem.startID - 1 + 1));
                        color = BaseEquipmentItem.GradeColor.Blue_Grade;
                    }
                    else
                        if (TagertItem.Level <= prototypeItem.blue_2BeginLevel)
                        {
                            oldItemNum = prototypeItem.blue_2Num;
                            item = DataManager.GetInstance().resContainer.GetResPetLevel((int)(prototypeItem.blueBeginLevel + prototypeItem.startID - 1 + 1));
                            color = BaseEquipmentItem.GradeColor.Blue_Grade;
                        }
                        else
                            if (TagertItem.Level <= prototypeItem.blue_3BeginLevel)
                            {
                                oldItemNum = prototypeItem.blue_3Num;
                                item = DataManager.GetInstance().resContainer.GetResPetLevel((int)(prototypeItem.blueBeginLevel + prototypeItem.startID - 1 + 1));
                                color = BaseEquipmentItem.GradeColor.Blue_Grade;
                            }
                            else
                                if (TagertItem.Level <= prototypeItem.purple_1BeginLevel)
                                {
                                    oldItemNum = prototypeItem.purple_1Num;
                                    item = DataManager.GetInstance().resContainer.GetResPetLevel((int)(prototypeItem.purpleBeginLevel + prototypeItem.startID - 1 + 1));
                                    color = BaseEquipmentItem.GradeColor.Purple_Grade;
                                }
                                else
                                    if (TagertItem.Level <= prototypeItem.purple_2BeginLevel)
                                    {
                                        oldItemNum = prototypeItem.purple_2Num;
                                        item = DataManager.GetInstance().resContainer.GetResPetLevel((int)(prototypeItem.purpleBeginLevel + prototypeItem.startID - 1 + 1));
                                        color = BaseEquipmentItem.GradeColor.Purple_Grade;
                                    }
                                    else
                                        if (TagertItem.Level <= prototypeItem.purple_3BeginLevel)
                                        {
                                            oldItemNum = prototypeItem.purple_3Num;
                                            item = DataManager.GetInstance().resContainer.GetResPetLevel((int)(prototypeItem.purpleBeginLevel + prototypeItem.startID - 1 + 1));
                                            color = BaseEquipmentItem.GradeColor.Purple_Grade;
                                        }
                    if (item != null)
                    {
                        itemIcon = TdrHelper.ConvertTDRString(item.szPetIcon);
                        
                    }

                        itemNum = oldItemNum;
                        newItemID = prototypeItem.ID;
     
                        int curItemNum = 0;
                        var petBag = (PlayerPetBag)PlayerCharacters.Instance.PlayerBag.equipmentBag.GetGrowthDataByType(GrowthType.Pet);
                        Dictionary<int, PetItem> pets = petBag.petRecord;
                        foreach (var tmp in pets)
                        {
                            // Pets match on colour and prototype ID, excluding the target and
                            // equipped pets.
                            if (tmp.Value.gradeColor == color && tmp.Value.ID == newItemID
                                && tmp.Value.seq != TagertItem.seq 
                                && !tmp.Value.isCurEquiped)
                            {
                                curItemNum++;
                            }
                        }
                        needNum = itemNum - curItemNum;
                }
                break;
            default:
                itemNum = -1;
                needNum = -1;
                return;
        }
    }

    /// <summary>
    /// Appends " +1", " +2" or " +3" to the label for the numbered blue and purple sub-grades. Base
    /// grades leave the text as it was, and each call appends again to whatever text is already
    /// there.
    /// </summary>
    public  void AddNameNumber(UILabel Title, BaseEquipmentItem item)
    {
        if (item.gradeColor == BaseEquipmentItem.GradeColor.Blue_Grade1
            || item.gradeColor == BaseEquipmentItem.GradeColor.Purple_Grade1)
             Title.text = Title.text + " +1";
        else if (item.gradeColor == BaseEquipmentItem.GradeColor.Blue_Grade2
            || item.gradeColor == BaseEquipmentItem.GradeColor.Purple_Grade2)
            Title.text = Title.text + " +2";
        else if (item.gradeColor == BaseEquipmentItem.GradeColor.Blue_Grade3
            || item.gradeColor == BaseEquipmentItem.GradeColor.Purple_Grade3)
            Title.text = Title.text + " +3";
        else
            Title.text = Title.text;
    }

    /// <summary>
    /// Picks the item's name for its colour family; all four blue sub-grades share blueName and all
    /// purple ones share purpleName. Items of the SOPIL type always use itemName, and unknown
    /// colours return null.
    /// </summary>
    public string GetItemName(BaseEquipmentItem gearItem)
    {
        if (gearItem.itemType == (int)PKGMETA.ITEM_TYPE.ITEM_TYPE_SOPIL)
        {
            return gearItem.itemName;
        }

        switch (gearItem.gradeColor)
        {
            case BaseEquipmentItem.GradeColor.White_Grade:
                return gearItem.whileName;
            case BaseEquipmentItem.GradeColor.Green_Grade:
                return gearItem.greenName;
            case BaseEquipmentItem.GradeColor.Blue_Grade:
            case BaseEquipmentItem.GradeColor.Blue_Grade1:
            case BaseEquipmentItem.GradeColor.Blue_Grade2:
            case BaseEquipmentItem.GradeColor.Blue_Grade3:
                return gearItem.blueName;
            case BaseEquipmentItem.GradeColor.Purple_Grade:
            case BaseEquipmentItem.GradeColor.Purple_Grade1:
            case BaseEquipmentItem.GradeColor.Purple_Grade2:
            case BaseEquipmentItem.GradeColor.Purple_Grade3:
                return gearItem.purpleName;
            default:

                return null;
        }
    }

    /// <summary>
    /// Name the item would carry after its next promotion: white gives green, green gives blue, and
    /// Blue_Grade3 gives purple. Other blue sub-grades and every purple grade keep their current
    /// family's name, because those promotions stay in the same colour.
    /// </summary>
    public string GetItemNextGradeName(BaseEquipmentItem gearItem)
    {
        if (gearItem.itemType == (int)PKGMETA.ITEM_TYPE.ITEM_TYPE_SOPIL)
        {
            return gearItem.itemName;
        }

        switch (gearItem.gradeColor)
        {
            case BaseEquipmentItem.GradeColor.White_Grade:
                return gearItem.greenName;
            case BaseEquipmentItem.GradeColor.Green_Grade:
                return gearItem.blueName;
            case BaseEquipmentItem.GradeColor.Blue_Grade:
            case BaseEquipmentItem.GradeColor.Blue_Grade1:
            case BaseEquipmentItem.GradeColor.Blue_Grade2:
                return gearItem.blueName;
            case BaseEquipmentItem.GradeColor.Blue_Grade3:
                return gearItem.purpleName;
            case BaseEquipmentItem.GradeColor.Purple_Grade:
            case BaseEquipmentItem.GradeColor.Purple_Grade1:
            case BaseEquipmentItem.GradeColor.Purple_Grade2:
            case BaseEquipmentItem.GradeColor.Purple_Grade3:
                return gearItem.purpleName;
            default:

                return null;
        }
    }
    /// <summary>
    /// Wraps a bare colour value in a throwaway item so the item overload can map it to a star
    /// count.
    /// </summary>
    public void ShowStars(List<UISprite> Stars, int colorGrade)
    {
        BaseEquipmentItem temItem = new BaseEquipmentItem();
        temItem.gradeColor = (BaseEquipmentItem.GradeColor)colorGrade;
        ShowStars(Stars, temItem);
    }

    /// <summary>
    /// Star count per colour family: white 2, green 3, any blue 4, any purple 5, and 0 for an
    /// unknown value.
    /// </summary>
    public int GetGrade(BaseEquipmentItem item)
    {
        int amount = 0;

        switch (item.gradeColor)
        {
            case BaseEquipmentItem.GradeColor.White_Grade:
                amount = 2;
                break;
            case BaseEquipmentItem.GradeColor.Green_Grade:
                amount = 3;
                break;
            case BaseEquipmentItem.GradeColor.Blue_Grade:
            case BaseEquipmentItem.GradeColor.Blue_Grade1:
            case BaseEquipmentItem.GradeColor.Blue_Grade2:
            case BaseEquipmentItem.GradeColor.Blue_Grade3:
                amount = 4;
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade:
            case BaseEquipmentItem.GradeColor.Purple_Grade1:
            case BaseEquipmentItem.GradeColor.Purple_Grade2:
            case BaseEquipmentItem.GradeColor.Purple_Grade3:
                amount = 5;
                break;
            default:
                break;
        }
        return amount;
    }

    /// <summary>
    /// Shows as many star sprites as the item's colour family is worth and hides the rest; a null
    /// item hides them all. For example, five sprites and a blue item show indices 0 to 3 and hide
    /// index 4. With fewer sprites than the star count, every sprite is shown.
    /// </summary>
    public void ShowStars(List<UISprite> Stars, BaseEquipmentItem item)
    {
        if (item == null)
        {
            for (int i = 0; i < Stars.Count; ++i)
            {
                Stars[i].gameObject.SetActive(false);
            }
            return;
        }

        int amount = 0;

        switch (item.gradeColor)
        {
            case BaseEquipmentItem.GradeColor.White_Grade:
                amount = 2;
                break;
            case BaseEquipmentItem.GradeColor.Green_Grade:
                amount = 3;
                break;
            case BaseEquipmentItem.GradeColor.Blue_Grade:
            case BaseEquipmentItem.GradeColor.Blue_Grade1:
            case BaseEquipmentItem.GradeColor.Blue_Grade2:
            case BaseEquipmentItem.GradeColor.Blue_Grade3:
                amount = 4;
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade:
            case BaseEquipmentItem.GradeColor.Purple_Grade1:
            case BaseEquipmentItem.GradeColor.Purple_Grade2:
            case BaseEquipmentItem.GradeColor.Purple_Grade3:
                amount = 5;
                break;
            default:
                break;
        }

        for (int i = 0; i < amount && i < Stars.Count; ++i)
        {
            // SetActive(true) is called only on sprites that are not already active in the
            // hierarchy.
            if (!Stars[i].gameObject.activeInHierarchy)
            {
                Stars[i].gameObject.SetActive(true);
            }
        }

        for (int i = amount; i < Stars.Count; ++i)
        {
            Stars[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Resets selectNum to 0 on every hero, weapon, mount and pet record in the bag, while leaving
    /// materials and the selection list unchanged.
    /// </summary>
    public void ClearSelectedNums()
    {
        foreach (var tmp in PlayerCharacters.Instance.PlayerBag.equipmentBag.HeroBag.heroRecord)
        {
            tmp.Value.selectNum = 0;
        }

        foreach (var tmp in PlayerCharacters.Instance.PlayerBag.equipmentBag.WeaponBag.weaponRecord)
        {
            tmp.Value.selectNum = 0;
        }

        foreach (var tmp in PlayerCharacters.Instance.PlayerBag.equipmentBag.MountBag.mountRecord)
        {
            tmp.Value.selectNum = 0;
        }

        foreach (var tmp in PlayerCharacters.Instance.PlayerBag.equipmentBag.PetBag.petRecord)
        {
            tmp.Value.selectNum = 0;
        }

    }
    /// <summary>
    /// Writes a sacrifice entry into a caller-supplied protocol item: its type code, its seq and a
    /// fresh cell holding one typed sub-record. Growth items send their ID and level, and mounts
    /// put the level into iMountGrade. Materials send their item ID and count instead of a level.
    /// Other types leave the cell empty.
    /// </summary>
    public static void PushDTGrowhItem(MaterialMsg msg, PKGMETA.DT_ITEM dtGrowthItem)
    {
        dtGrowthItem.dwType = (uint)msg.materialType;
        dtGrowthItem.dwSeq = (uint)msg.seq;
        dtGrowthItem.stItem = new PKGMETA.DT_ITEM_CELL();
        switch (msg.materialType)
        {
            case GrowthType.Hero:
                dtGrowthItem.stItem.stHeroItem = new PKGMETA.DT_HERO();
                dtGrowthItem.stItem.stHeroItem.dwSeq = (uint)msg.seq;
                dtGrowthItem.stItem.stHeroItem.iHeroID = msg.ID;
                dtGrowthItem.stItem.stHeroItem.iHeroLevel = (int)msg.level;
                break;
            case GrowthType.Weapon:
                dtGrowthItem.stItem.stWeaponItem = new PKGMETA.DT_WEAPON();
                dtGrowthItem.stItem.stWeaponItem.dwSeq = (uint)msg.seq;
                dtGrowthItem.stItem.stWeaponItem.iWeaponID = msg.ID;
                dtGrowthItem.stItem.stWeaponItem.iWeaponLevel = (int)msg.level;
                break;
            case GrowthType.Mount:
                dtGrowthItem.stItem.stMountItem = new PKGMETA.DT_MOUNT();
                dtGrowthItem.stItem.stMountItem.dwSeq = (uint)msg.seq;
                dtGrowthItem.stItem.stMountItem.iMountId = msg.ID;
                dtGrowthItem.stItem.stMountItem.iMountGrade = (int)msg.level;
                break;
            case GrowthType.Pet:
                dtGrowthItem.stItem.stPetItem = new PKGMETA.DT_PET();
                dtGrowthItem.stItem.stPetItem.dwSeq = (uint)msg.seq;
                dtGrowthItem.stItem.stPetItem.iPetID = msg.ID;
                dtGrowthItem.stItem.stPetItem.iPetLevel = (int)msg.level;
                break;
            case GrowthType.Material:
                dtGrowthItem.stItem.stFragmentItem = new PKGMETA.DT_MATERIAL();
                dtGrowthItem.stItem.stFragmentItem.dwSeq = (uint)msg.seq;
                dtGrowthItem.stItem.stFragmentItem.dwItemId = (uint)msg.ID;
                dtGrowthItem.stItem.stFragmentItem.dwItemNum = msg.number;
                break;
            default: break;
        }
    }

    /// <summary>
    /// Outcome of the most recent successful level-up: display levels gained, the stat's label and
    /// the stat's gain.
    /// </summary>
    public class LevelUpInfo
    {
        public int levelIncrement = 0;
        public string ablityType = null;
        public int ablityIncrement = 0;
    }

    /// <summary>
    /// Holder for the single PlayerUpgrade. Its static constructor runs once, on first access to
    /// instance, which builds the object and registers the network handlers.
    /// </summary>
    private class Nested
    {
        internal static readonly PlayerUpgrade instance;

        static Nested()
        {
            instance = new PlayerUpgrade();
        }
    }
}
