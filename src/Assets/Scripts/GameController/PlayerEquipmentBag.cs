/*
 * Groups the player's hero, mount, weapon and pet collections behind one object. It routes add,
 * set and delete calls to the matching sub-bag by type, and tracks one current equipped item per
 * collection. An equip change goes out as a select request; the reply arrives in ItemSelectReply,
 * which calls setCurrentItem to move the isCurEquiped flags, play a sound and notify
 * currentEquipUpdate. Growth requests first point dataPointer at the sub-bag for the GrowthType
 * and then fill the shared NetworkManager send package. Static comparers order item lists for
 * sorting, and GetAndDelSameGradeColorItem picks evolution materials. The constructor registers
 * two handlers that Release removes; after Release the bag fields are null, so later calls that
 * touch them throw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerEquipmentBag
{
    /// <summary>
    /// Event name for a suit-skill rebuild; OnRebuildSuitSkill is registered under it in the
    /// constructor and removed in Release.
    /// </summary>
    public const string REBUILD_SUITSKILL_EVENT = "REBUILD_SUITSKILL_EVENT";
    /// <summary>
    /// Holds the suit skill built from the current hero, weapon and mount. OnRebuildSuitSkill sets
    /// it to null whenever that combination cannot form a suit.
    /// </summary>
    public SkillObj suitSkill = null;
    /// <summary>
    /// Called with the sub-bag whose current or stored item changed. setCurrentItem passes null
    /// when the seq matches no bag.
    /// </summary>
    public Action<IGameSettingModifier> currentEquipUpdate = null;
    private PlayerHeroBag heroBag;
    private PlayerMountBag mountBag;
    private PlayerWeaponBag weaponBag;
    private PlayerPetBag petBag;
    /// <summary>
    /// The sub-bag that the growth request methods act on. ChangeHandleTypeTo sets it, and an
    /// unrecognised GrowthType leaves the previous value in place.
    /// </summary>
    private ISubBagHandler dataPointer;
    /// <summary>
    /// Reused buffer for evolution materials. GetAndDelSameGradeColorItem clears it on each call
    /// and returns this same list, so a caller's earlier result is emptied by the next call.
    /// </summary>
    private List<BaseEquipmentItem> sameColorList = new List<BaseEquipmentItem>();

    public PlayerEquipmentBag()
    {
        this.heroBag = new PlayerHeroBag();
        this.mountBag = new PlayerMountBag();
        this.weaponBag = new PlayerWeaponBag();
        this.petBag = new PlayerPetBag();
        // Registration happens per instance; each instance registers its own handlers, so each
        // needs its own Release to remove them.
        this.AddEventListener();
    }

    /// <summary>
    /// These containers are static, so every instance shares them, and Release leaves them
    /// untouched.
    /// </summary>
    public static ContainerHelper<Skill, OvRes.ResSkill> skillMap = new ContainerHelper<Skill, OvRes.ResSkill>();
    public static ContainerHelper<SuitSkill, OvRes.ResSuitSkill> suitSkillMap = new ContainerHelper<SuitSkill, OvRes.ResSuitSkill>();
    public static ContainerHelper<AttrSkillLib, OvRes.ResAttrSkillLib> attrSkillLib = new ContainerHelper<AttrSkillLib, OvRes.ResAttrSkillLib>();

    public static ContainerHelper<HeroItemExtension, HeroItem> heroItemMap = new ContainerHelper<HeroItemExtension, HeroItem>();
    public static ContainerHelper<HeroLevel, OvRes.ResHeroLevel> heroLevelMap = new ContainerHelper<HeroLevel, OvRes.ResHeroLevel>();

    public static ContainerHelper<MountItemExtension, MountItem> mountMap = new ContainerHelper<MountItemExtension, MountItem>();
    public static ContainerHelper<MountLevel, OvRes.ResMountLevel> mountLevelMap = new ContainerHelper<MountLevel, OvRes.ResMountLevel>();

    public static ContainerHelper<WeaponItemExtension, WeaponItem> weaponMap = new ContainerHelper<WeaponItemExtension, WeaponItem>();
    public static ContainerHelper<WeaponLevel, OvRes.ResWeaponLevel> weaponLevelMap = new ContainerHelper<WeaponLevel, OvRes.ResWeaponLevel>();

    public static ContainerHelper<PetItemExtension, PetItem> petMap = new ContainerHelper<PetItemExtension, PetItem>();
    public static ContainerHelper<PetLevel, OvRes.ResPetLevel> petLevelMap = new ContainerHelper<PetLevel, OvRes.ResPetLevel>();

    public PlayerHeroBag HeroBag
    {
        get { return heroBag; }
    }

    public PlayerMountBag MountBag
    {
        get { return mountBag; }
    }

    public PlayerWeaponBag WeaponBag
    {
        get { return weaponBag; }
    }

    public PlayerPetBag PetBag
    {
        get { return petBag; }
    }

    /// <summary>
    /// 设置当前物品
    /// </summary>
    public void setCurrentItem(int seq)
    {
        // The same seq is tested against all four bags in the order hero, weapon, mount, pet. If
        // it were found in more than one, each matching bag would switch its current item, and
        // modifier would end as the last match. The old current item is unflagged before the new
        // one is flagged, so each bag keeps at most one item with isCurEquiped set through this
        // path. Hero, weapon and pet play a type-specific sound; mount plays none.
        IGameSettingModifier modifier = null;
        if (heroBag.heroRecord.ContainsKey(seq))
        {
            if (heroBag.curHero != null)
            {
                heroBag.curHero.isCurEquiped = false;
            }

            heroBag.curHero = heroBag.heroRecord[seq];
            heroBag.curHero.isCurEquiped = true;
            modifier = heroBag;
            // The sound manager may be absent, so it is checked before use; the equip change
            // itself does not depend on it.
            if (UISoundManager.GetInstance())
            {
                // GetHeroPrefabName takes this by ref; its value is not read afterwards.
                int nCarrerType = 0;
                UISoundManager.GetInstance().PlayKnightAudio(GetKnightType(DataManager.GetInstance().GetHeroPrefabName(heroBag.curHero, ref nCarrerType)));
            }
        }

        if (weaponBag.weaponRecord.ContainsKey(seq))
        {
            if (weaponBag.curWeapon != null)
            {
                weaponBag.curWeapon.isCurEquiped = false;
            }

            weaponBag.curWeapon = weaponBag.weaponRecord[seq];
            weaponBag.curWeapon.isCurEquiped = true;
            modifier = weaponBag;
            if (UISoundManager.GetInstance())
            {
                UISoundManager.GetInstance().PlayWeaponAudio(GetWeaponType(DataManager.GetInstance().GetWeaponPrefabName(weaponBag.curWeapon)));
            }
        }

        if (mountBag.mountRecord.ContainsKey(seq))
        {
            if (mountBag.curMount != null)
            {
                mountBag.curMount.isCurEquiped = false;
            }

            mountBag.curMount = mountBag.mountRecord[seq];
            mountBag.curMount.isCurEquiped = true;
            modifier = mountBag;
        }

        if (petBag.petRecord.ContainsKey(seq))
        {
            if (petBag.curPet != null)
            {
                petBag.curPet.isCurEquiped = false;
            }

            petBag.curPet = petBag.petRecord[seq];
            petBag.curPet.isCurEquiped = true;
            modifier = petBag;
            if (UISoundManager.GetInstance())
            {
                UISoundManager.GetInstance().PlayPetAudio(GetPetType(DataManager.GetInstance().GetPetPrefabName(petBag.curPet)));
            }
        }

        // This runs even when no bag matched, in which case listeners receive a null modifier.
        if (currentEquipUpdate != null)
        {
            currentEquipUpdate(modifier);
        }

        // The unlock request goes out on every call, whether or not the seq matched a bag.
        if (GameUnlockManage.GetInstance())
        {
            GameUnlockManage.GetInstance().GameUnlockReq(false);
        }
    }

    public UISoundManager.KnightType GetKnightType(string prefabName)
    {
        // Matching is case-insensitive substring search, tested in order, so the first key found
        // wins. For example, "Hero_Caesar_01" lowers to "hero_caesar_01" and returns Caesar. A
        // name containing no key returns none.
        string lower = prefabName.ToLower();

        if (lower.Contains("caesar"))
            return UISoundManager.KnightType.Caesar;
        else if (lower.Contains("brynhildr"))
            return UISoundManager.KnightType.Brynhildr;
        else if (lower.Contains("launcelot"))
            return UISoundManager.KnightType.Launcelot;
        else if (lower.Contains("lvbu"))
            return UISoundManager.KnightType.Lvbu;
        else if (lower.Contains("merlin"))
            return UISoundManager.KnightType.Merlin;
        else if (lower.Contains("kevin"))
            return UISoundManager.KnightType.Yase;
        return UISoundManager.KnightType.none;
    }

    public UISoundManager.WeaponType GetWeaponType(string prefabName)
    {
        // Each type matches either a weapon word or a hero name. For example, "lvbu_weapon"
        // returns Spear. A name that matches nothing also returns Sword, the same as an explicit
        // sword match.
        string lower = prefabName.ToLower();

        if (lower.Contains("rod") || lower.Contains("brynhildr"))
            return UISoundManager.WeaponType.Rod;
        else if (lower.Contains("spear") || lower.Contains("lvbu"))
            return UISoundManager.WeaponType.Spear;
        else if (lower.Contains("sword") || lower.Contains("caesar"))
            return UISoundManager.WeaponType.Sword;
        return UISoundManager.WeaponType.Sword;
    }

    public UISoundManager.MountType GetMountType(string prefabName)
    {
        // Unmatched names fall back to Horse. The checks run in order, so a name containing both
        // "fox" and "horse" returns Fox.
        string lower = prefabName.ToLower(); ;
        if (lower.Contains("fox"))
            return UISoundManager.MountType.Fox;
        else if (lower.Contains("horse"))
            return UISoundManager.MountType.Horse;
        else if (lower.Contains("tiger"))
            return UISoundManager.MountType.Tiger;
        else if (lower.Contains("wolf"))
            return UISoundManager.MountType.Wolf;
        return UISoundManager.MountType.Horse;

    }

    public UISoundManager.PetType GetPetType(string prefabName)
    {
        // Order matters because of overlapping keys. "purplecat" is tested before "cat", and
        // "icecreamball" and "mechanicalball" before "ball". For example, "pet_icecreamball"
        // returns Icecream rather than IceBall, and "pet_purplecat" returns PurpleCat rather than
        // Cat. Unmatched names fall back to FireDragon.
        string lower = prefabName.ToLower(); ;
        if (lower.Contains("purplecat"))
            return UISoundManager.PetType.PurpleCat;
        else if (lower.Contains("icecreamball"))
            return UISoundManager.PetType.Icecream;
        else if (lower.Contains("mechanicalball"))
            return UISoundManager.PetType.Mechanicalball;
        else if (lower.Contains("ball"))
            return UISoundManager.PetType.IceBall;
        else if (lower.Contains("dragon"))
            return UISoundManager.PetType.FireDragon;
        else if (lower.Contains("monkey"))
            return UISoundManager.PetType.Monkey;
        else if (lower.Contains("mouse"))
            return UISoundManager.PetType.Mouse;
        else if (lower.Contains("cat"))
            return UISoundManager.PetType.Cat;
        else if (lower.Contains("strawberry"))
            return UISoundManager.PetType.Strawberry;

        return UISoundManager.PetType.FireDragon;
    }

    public int GetIDBySeq(int seq)
    {
        // The search order here is hero, mount, weapon, pet, which differs from setCurrentItem, so
        // the first bag holding the seq supplies the ID.
        if (heroBag.heroRecord.ContainsKey(seq))
        {
            return heroBag.heroRecord[seq].ID;
        }

        if (mountBag.mountRecord.ContainsKey(seq))
        {
            return mountBag.mountRecord[seq].ID;
        }

        if (weaponBag.weaponRecord.ContainsKey(seq))
        {
            return weaponBag.weaponRecord[seq].ID;
        }

        if (petBag.petRecord.ContainsKey(seq))
        {
            return petBag.petRecord[seq].ID;
        }

        GameDebug.LogWarning("not find ID by seq!");
        // Callers such as the request builders place this -1 straight into the packet.
        return -1;
    }

    public static int CompareWithExp<T>(T l, T r) where T : BaseEquipmentItem
    {
        // Sorts by expProvide descending. For example, l.expProvide 50 and r.expProvide 100
        // returns 1, which places l after r.
        if (l.expProvide == r.expProvide)
        {
            return 0;
        }
        else if (l.expProvide < r.expProvide)
        {
            return 1;
        }
        else if (l.expProvide > r.expProvide)
        {
            return -1;
        }

        return 0;
    }



    public static int Compare_As_Material<T>(T l, T r) where T : BaseEquipmentItem
    {
        // quality is compared as a string with CompareTo, which is culture-sensitive. Within equal
        // quality, items sort by gradeColor ascending and then by Level ascending. Items equal on
        // gradeColor and Level fall through to the quality comparison below, which returns 0.
        if (l.quality.CompareTo(r.quality) == 0)
        {
            if (l.gradeColor > r.gradeColor)
            {
                return 1;
            }
            else if (l.gradeColor < r.gradeColor)
            {
                return -1;
            }
            else
            {
                if (l.Level < r.Level)
                {
                    return -1;
                }
                else if (l.Level > r.Level)
                {
                    return 1;
                }
            }
        }

        return l.quality.CompareTo(r.quality);
    }

    //cur > bag > base
    public static int Compare_LevelUp<T>(T l, T r) where T : BaseEquipmentItem
    {
        // Currently equipped items come first. Two equipped items compare equal and are not
        // ordered further. The rest uses the same quality, gradeColor and Level ordering as
        // Compare_As_Material.
        if (l.isCurEquiped)
        {
            return r.isCurEquiped ? 0 : -1;
        }
        else if (r.isCurEquiped)
        {
            return 1;
        }

        if (l.quality.CompareTo(r.quality) == 0)
        {
            if (l.gradeColor > r.gradeColor)
            {
                return 1;
            }
            else if (l.gradeColor < r.gradeColor)
            {
                return -1;
            }
            else
            {
                if (l.Level < r.Level)
                {
                    return -1;
                }
                else if (l.Level > r.Level)
                {
                    return 1;
                }
            }
        }

        return l.quality.CompareTo(r.quality);
    }
    //横向：品质
    //纵向：别的所有属性
    //可被升级的永远排最前面
    public static int Compare_Upgrade<T>(T l, T r) where T : BaseEquipmentItem
    {
        //有可升级的排最前面
        if ((l.isCanUpgrade || PlayerUpgrade.Instance.CheckUpgrade(l)) && !(r.isCanUpgrade || PlayerUpgrade.Instance.CheckUpgrade(r)))
        {
            // An item counts as upgradable if its isCanUpgrade flag is set or
            // PlayerUpgrade.CheckUpgrade accepts it. CheckUpgrade can run up to four times per
            // comparison, so a sort calls it many times.
            return -1;
        }
        else if ((r.isCanUpgrade || PlayerUpgrade.Instance.CheckUpgrade(r)) && !(l.isCanUpgrade || PlayerUpgrade.Instance.CheckUpgrade(l)))
        {
            // When both or neither side is upgradable, the comparison falls through to the
            // equipped check and then to the quality, gradeColor and Level order.
            return 1;
        }

        //cur > bag 
        if (l.isCurEquiped)
        {
            // Two equipped items compare equal here, so their relative order is left to the sort.
            return r.isCurEquiped ? 0 : -1;
        }
        else if (r.isCurEquiped)
        {
            return 1;
        }

        if (l.quality.CompareTo(r.quality) == 0)
        {
            if (l.gradeColor > r.gradeColor)
            {
                return 1;
            }
            else if (l.gradeColor < r.gradeColor)
            {
                return -1;
            }
            else
            {
                //强化等级相同先显示，等级低的
                if (l.Level < r.Level)
                {
                    return -1;
                }
                else if (l.Level > r.Level)
                {
                    return 1;
                }
            }
        }

        // 按品质排，品质N, R,SR, SSR
        return l.quality.CompareTo(r.quality);
    }

    public static int Compare<T>(T l, T r) where T : BaseEquipmentItem
    {
        //cur > bag
        if (l.isCurEquiped && r.isCurEquiped)
        {
            // Unlike the other comparers, two equipped items are ordered by itemType ascending.
            return l.itemType.CompareTo(r.itemType);
        }
        else if (l.isCurEquiped)
        {
            return -1;
        }
        else if (r.isCurEquiped)
        {
            return 1;
        }

        // Non-equipped items sort by gradeColor descending, then Level descending, then itemType
        // ascending. For example, gradeColor 3 Level 10 comes before gradeColor 3 Level 5, and
        // both come before gradeColor 2.
        if (l.gradeColor == r.gradeColor)
        {
            if (l.Level == r.Level)
            {
                if (l.itemType == r.itemType)
                {
                    return 0;
                }

                return l.itemType < r.itemType ? -1 : 1;
            }

            return l.Level > r.Level ? -1 : 1;
        }

        return l.gradeColor > r.gradeColor ? -1 : 1;
    }

    public int AllItemCount
    {
        get
        {
            // Counts records across all four bags, with each seq counted once per bag that holds
            // it.
            return weaponBag.weaponRecord.Count + heroBag.heroRecord.Count + mountBag.mountRecord.Count + petBag.petRecord.Count;
        }
    }

    public void Release()
    {
        // Each sub-bag is released before its field is nulled. A second Release call would
        // therefore throw on the null fields.
        heroBag.Release();
        heroBag = null;
        mountBag.Release();
        mountBag = null;
        weaponBag.Release();
        weaponBag = null;
        petBag.Release();
        petBag = null;

        currentEquipUpdate = null;

        // These removals mirror AddEventListener and must pass the same handler and message ID for
        // the registrations to be removed.
        EventManager.RemoveHandler(REBUILD_SUITSKILL_EVENT, this.OnRebuildSuitSkill);
        NetworkManager.Instance.RemoveMsgReceiver(0x0491, this.ItemSelectReply);
    }

    private void AddEventListener()
    {
        EventManager.RegisterHandler(REBUILD_SUITSKILL_EVENT, this.OnRebuildSuitSkill);
        // 0x0491 is 1169, the same reply ID that SendSelectREQ waits for, so ItemSelectReply
        // handles the answer to a select request.
        NetworkManager.Instance.AddMsgReceiver(0x0491, this.ItemSelectReply);
    }

    private bool ItemSelectReply(PKGMETA.SCPkg pkg)
    {
        // A non-zero iRet leaves the equipped state untouched and returns false.
        PKGMETA.SC_PKG_SELECT_ITEM_RSP rsp = pkg.stBody.stSelectItemRsp;
        if (rsp.iRet == 0)
        {
            // The server's reported current seq is applied locally only after a successful reply,
            // not when the request is sent.
            setCurrentItem((int)rsp.stCurItem.dwSeq);
            EventManager.InvokeEventDelegate("UPDATE_BAG_MENU", false);
            // Only pet selections raise the extra EQUIPTUPDATE event; other types refresh only the
            // bag menu.
            if (rsp.dwType == (uint)GrowthType.Pet)
            {
                EventManager.InvokeEventDelegate("EQUIPTUPDATE", true);
            }
            return true;
        }
        return false;

    }

    public void SendAddFrasForDebugReq()
    {
        // The shared send package is filled in place. No timeout info is passed here, unlike the
        // growth requests.
        PKGMETA.CSPkg pkg = NetworkManager.Instance.sendPkg;

        if (pkg != null)
        {
            pkg.stHead.wMsgID = 1123;
            pkg.stBody.stAddFrasForDebug = new PKGMETA.CS_PKG_ADD_FRAS_FOR_DEBUG_REQ();
            pkg.stBody.stAddFrasForDebug.iPad = 0x1;
            NetworkManager.Instance.SendPackage();
            GameDebug.Log("addfras sended");
        }
    }

    public void SendLevelUpREQ(int seq, GrowthType type, List<MaterialMsg> materialList)
    {
        // Switching dataPointer serves only as a guard here. The request is built directly, and an
        // unknown GrowthType passes the check if an earlier call set a handler.
        ChangeHandleTypeTo(type);
        if (dataPointer == null)
        {
            return;
        }
        // If sendPkg is null, nothing is sent and no error is reported.
        PKGMETA.CSPkg pkg = NetworkManager.Instance.sendPkg;
        if (pkg != null)
        {
            pkg.stHead.wMsgID = 1166;
            pkg.stBody.stUpgradeReq = new PKGMETA.CS_PKG_UPGRADE_REQ();
            pkg.stBody.stUpgradeReq.dwType = (uint)type;
            pkg.stBody.stUpgradeReq.dwSeq = (uint)seq;
            // The item count and the astItems entries come from the same list. The list must not
            // hold more entries than the astItems array allows, or the index write throws.
            pkg.stBody.stUpgradeReq.dwItemCount = (uint)materialList.Count;
            pkg.stBody.stUpgradeReq.iItemID = GetIDBySeq(seq);
            int index = 0;
            foreach (MaterialMsg msg in materialList)
            {
                pkg.stBody.stUpgradeReq.astItems[index] = new PKGMETA.DT_ITEM();
                PlayerUpgrade.PushDTGrowhItem(msg, pkg.stBody.stUpgradeReq.astItems[index]);
                index++;
            }

            NetworkTimeOutManager.TimeoutMessage msgInfo = new NetworkTimeOutManager.TimeoutMessage();
            // The reply awaited is 1167, and the wait gives up after 15 seconds.
            msgInfo.maxWaitTime = 15f;
            msgInfo.receiveMessageId = 1167;
            msgInfo.waitEnableTime = 0.3f;
            NetworkManager.Instance.SendPackage(msgInfo);
        }
    }
    public void SendUpgradeREQ(int seq, GrowthType type, List<MaterialMsg> materialList)
    {
        // Unlike SendLevelUpREQ, the material loop and the send below sit outside the sendPkg null
        // check.
        ChangeHandleTypeTo(type);
        if (dataPointer == null)
        {
            return;
        }
        PKGMETA.CSPkg pkg = NetworkManager.Instance.sendPkg;
        if (pkg != null)
        {
            pkg.stHead.wMsgID = 1164;
            pkg.stBody.stUpOrderReq = new PKGMETA.CS_PKG_UP_ORDER_REQ();
            pkg.stBody.stUpOrderReq.dwSeq = (uint)seq;
            pkg.stBody.stUpOrderReq.dwItemCount = (uint)materialList.Count;
            // GetIDBySeq returns -1 for an unknown seq, and casting it to uint gives 4294967295.
            pkg.stBody.stUpOrderReq.dwID = (uint)GetIDBySeq(seq);
        }

        int index = 0;
        foreach (MaterialMsg msg in materialList)
        {
            pkg.stBody.stUpOrderReq.astItems[index] = new PKGMETA.DT_ITEM();
            PlayerUpgrade.PushDTGrowhItem(msg, pkg.stBody.stUpOrderReq.astItems[index]);
            index++;
        }

        NetworkTimeOutManager.TimeoutMessage msgInfo = new NetworkTimeOutManager.TimeoutMessage();
        msgInfo.maxWaitTime = 15f;
        // The reply awaited is 1165, with the same 15-second limit as the level-up request.
        msgInfo.receiveMessageId = 1165;
        msgInfo.waitEnableTime = 0.3f;
        NetworkManager.Instance.SendPackage(msgInfo);
    }

    public void SendSelectREQ(int seq, GrowthType type)
    {
        ChangeHandleTypeTo(type);
        if (dataPointer == null)
        {
            return;
        }
        PKGMETA.CSPkg pkg = NetworkManager.Instance.sendPkg;
        if (pkg != null)
        {
            pkg.stHead.wMsgID = 1168;
            // A successful reply to this request reaches ItemSelectReply, which updates the
            // current item, so the local equip state changes only on the server's answer.
            pkg.stBody.stSelectItemReq = new PKGMETA.CS_PKG_SELECT_ITEM_REQ();
            pkg.stBody.stSelectItemReq.dwSeq = (uint)seq;
            pkg.stBody.stSelectItemReq.dwType = (uint)type;

            NetworkTimeOutManager.TimeoutMessage msgInfo = new NetworkTimeOutManager.TimeoutMessage();
            // The select request uses a shorter 10-second wait and a 0.5 waitEnableTime, compared
            // with 15 seconds and 0.3 for the growth requests.
            msgInfo.maxWaitTime = 10f;
            msgInfo.receiveMessageId = 1169;
            msgInfo.waitEnableTime = 0.5f;
            NetworkManager.Instance.SendPackage(msgInfo);
        }
    }


    public void SendExchangeExpREQ(int seq, GrowthType type)
    {
        ChangeHandleTypeTo(type);
        if (dataPointer == null)
        {
            return;
        }
        // The exchange is delegated to the selected sub-bag, which builds and sends the packet
        // itself.
        dataPointer.SendExchangeExpREQ(seq);
    }

    public void SendExchangeGoldREQ(int seq, GrowthType type)
    {
        ChangeHandleTypeTo(type);
        if (dataPointer == null)
        {
            return;
        }
        // Same routing as SendExchangeExpREQ, ending in the sub-bag's own gold request.
        dataPointer.SendExchaneGoldREQ(seq);
    }

    public void ChangeHandleTypeTo(GrowthType type)
    {
        // Material and any other unlisted type hit the default case, which leaves dataPointer
        // unchanged, whether that is null or the last valid bag.
        switch (type)
        {
            case GrowthType.Hero:
                dataPointer = HeroBag;
                break;
            case GrowthType.Mount:
                dataPointer = mountBag;
                break;
            case GrowthType.Weapon:
                dataPointer = weaponBag;
                break;
            case GrowthType.Pet:
                dataPointer = petBag;
                break;
            default:
                break;
        }
    }

    public ISubBagHandler GetGrowthDataByType(GrowthType type)
    {
        ChangeHandleTypeTo(type);
        // For an unlisted type, this returns whichever handler was selected last, or null if none
        // was ever selected.
        return dataPointer;
    }

    public List<BaseEquipmentItem> GetUpgradeMaterialInfor(GrowthType type)
    {
        // Only updates dataPointer, the same way as ChangeHandleTypeTo; the returned list is
        // always null.
        switch (type)
        {
            case GrowthType.Hero:
                dataPointer = HeroBag;
                break;
            case GrowthType.Mount:
                dataPointer = mountBag;
                break;
            case GrowthType.Weapon:
                dataPointer = weaponBag;
                break;
            case GrowthType.Pet:
                dataPointer = petBag;
                break;
            default:
                break;
        }

        return null;
    }
    /// <summary>
    /// 数据复制
    /// </summary>
    public void CpyList(List<BaseEquipmentItem> src, List<BaseEquipmentItem> dest)
    {
        // Appends references to dest without clearing it first, so callers clear dest beforehand.
        // The items themselves are shared, not duplicated.
        foreach (BaseEquipmentItem item in src)
        {
            dest.Add(item);
        }
    }

    /// <summary>
    /// 得到所有同色物品(用于进化,获得一列表中同卡片和的所需卡片)
    /// </summary>
    public List<BaseEquipmentItem> GetAndDelSameGradeColorItem(BaseEquipmentItem targetItem, List<BaseEquipmentItem> neededList)
    {
        // The target's grade decides how many materials are needed. GOLD or SGOLD needs 1, DGOLD
        // or SDGOLD needs 2, and GGOLD or SGGOLD needs 3. Materials must be base-grade items (GOLD
        // for the GOLD family, SGOLD for the S family) with the same quality string. For example,
        // a DGOLD hero needs 2 GOLD heroes of equal quality. If only 1 exists, that one is
        // returned, and neededList gets placeholders for the shortfall.
        PKGMETA.GRADE_TYPE curGradeColor = (PKGMETA.GRADE_TYPE)targetItem.gradeColor; //卡片颜色		
        GrowthType itemType = (GrowthType)targetItem.itemType; //物品类型
        string curQuality = targetItem.quality;

        //变量重置
        neededList.Clear();
        // Stays null when no candidate matches, so callers must handle a null result as well as
        // the shared sameColorList.
        List<BaseEquipmentItem> outPutList = null;
        // Candidates are read from the player's bag through PlayerCharacters.Instance rather than
        // from this instance's fields.
        PlayerEquipmentBag equipmentBag = PlayerCharacters.Instance.PlayerBag.equipmentBag;
        if (sameColorList != null)
        {
            sameColorList.Clear();
        }
        // An unrecognised grade leaves this at 0. The first matching candidate then satisfies
        // curCount >= 0, so exactly one item is taken.
        int sameColorNum = 0;

        switch (curGradeColor)
        {
            case PKGMETA.GRADE_TYPE.GOLD:
            case PKGMETA.GRADE_TYPE.SGOLD: sameColorNum = 1;
                break;

            case PKGMETA.GRADE_TYPE.DGOLD:
            case PKGMETA.GRADE_TYPE.SDGOLD: sameColorNum = 2;
                break;
            case PKGMETA.GRADE_TYPE.GGOLD:
            case PKGMETA.GRADE_TYPE.SGGOLD: sameColorNum = 3;
                break;
            default:
                GameDebug.Log("Invalid colorType");
                break;
        }

        int curGradeLevel = 0;
        // Collapses the grade to its family base so the search matches base-grade cards. An
        // unrecognised grade stays as it is and matches items of that same grade.
        switch (curGradeColor)
        {
            case PKGMETA.GRADE_TYPE.GOLD:
            case PKGMETA.GRADE_TYPE.DGOLD:
            case PKGMETA.GRADE_TYPE.GGOLD:
                curGradeLevel = (int)PKGMETA.GRADE_TYPE.GOLD;
                curGradeColor = (PKGMETA.GRADE_TYPE)curGradeLevel;
                break;
            case PKGMETA.GRADE_TYPE.SGOLD:
            case PKGMETA.GRADE_TYPE.SDGOLD:
            case PKGMETA.GRADE_TYPE.SGGOLD:
                curGradeLevel = (int)PKGMETA.GRADE_TYPE.SGOLD;
                curGradeColor = (PKGMETA.GRADE_TYPE)curGradeLevel;
                break;
            default:
                GameDebug.Log("Invalid colorType");
                break;
        }

        int curCount = 0; //当前统计数

        switch (itemType)
        {
            case GrowthType.Hero:
                curCount = 0;
                foreach (var eachItem in equipmentBag.HeroBag.heroRecord)
                {
                    // Skips the target itself and the currently equipped hero. Neither can be
                    // consumed as material.
                    if ((int)curGradeColor == (int)eachItem.Value.gradeColor && curQuality == eachItem.Value.quality)
                    {
                        //过滤当前数据,以及强化界面已经选择的主材料
                        if (eachItem.Value.CheckEquals(targetItem) || eachItem.Value.CheckEquals(equipmentBag.HeroBag.curHero))
                        {
                            continue;
                        }
                        sameColorList.Add(eachItem.Value);
                        outPutList = sameColorList;
                        curCount++;
                        // Stops once enough materials are found, so at most sameColorNum items are
                        // collected in bag iteration order.
                        if (curCount >= sameColorNum)
                        {
                            break;
                        }
                    }
                }

                //若不满足材料数量则下一颜色卡片代替
                if (curCount < sameColorNum)
                {
                    int notEnoughNum = 0;
                    string materialHeroPrefab = string.Empty;
                    // Reports how many placeholders to add and which icon they show. Only
                    // notEnoughNum and the icon are used from it, and sameColorNum is overwritten
                    // but not read again.
                    PlayerUpgrade.Instance.GetEvolutionMaterial(targetItem, out sameColorNum, out notEnoughNum, out materialHeroPrefab);
                    for (int i = 0; i < notEnoughNum; i++)
                    {
                        // Placeholders are new items typed as Material, with only an icon set.
                        // They stand for the missing cards in the UI list, and carry no seq or ID.
                        BaseEquipmentItem tmpHeroItem = new BaseEquipmentItem();
                        tmpHeroItem.itemType = (int)GrowthType.Material;
                        tmpHeroItem.iconName = materialHeroPrefab;
                        neededList.Add(tmpHeroItem);
                    }
                }

                //刷新界面
                PlayerHeroBag.tmpList.Clear();
                // Mirrors the found materials into the hero bag's static display list.
                CpyList(sameColorList, PlayerHeroBag.tmpList);
                break;
            case GrowthType.Mount:

                // The mount branch clears its display list both before and after the search. The
                // hero, weapon and pet branches clear only after.
                PlayerMountBag.tmpList.Clear();
                foreach (var eachItem in equipmentBag.MountBag.mountRecord)
                {
                    // Same filter as the hero branch, excluding the target and the current mount.
                    if ((int)curGradeColor == (int)eachItem.Value.gradeColor && curQuality == eachItem.Value.quality)
                    {
                        //过滤当前数据,以及强化界面已经选择的主材料
                        if (eachItem.Value.CheckEquals(targetItem) || eachItem.Value.CheckEquals(equipmentBag.MountBag.curMount))
                        {
                            continue;
                        }
                        sameColorList.Add(eachItem.Value);
                        outPutList = sameColorList;
                        curCount++;
                        if (curCount >= sameColorNum)
                        {
                            break;
                        }
                    }
                }

                //若不满足材料数量则下一颜色卡片代替
                if (curCount < sameColorNum)
                {
                    int notEnoughNum = 0;
                    string materialHeroPrefab = string.Empty;
                    PlayerUpgrade.Instance.GetEvolutionMaterial(targetItem, out sameColorNum, out notEnoughNum, out materialHeroPrefab);
                    for (int i = 0; i < notEnoughNum; i++)
                    {
                        BaseEquipmentItem tmpHeroItem = new BaseEquipmentItem();
                        tmpHeroItem.itemType = (int)GrowthType.Material;
                        tmpHeroItem.iconName = materialHeroPrefab;
                        neededList.Add(tmpHeroItem);
                    }
                }

                //刷新界面
                PlayerMountBag.tmpList.Clear();
                CpyList(sameColorList, PlayerMountBag.tmpList);
                break;
            case GrowthType.Weapon:

                //所有武器
                foreach (var eachItem in equipmentBag.WeaponBag.weaponRecord)
                {
                    // Same filter, excluding the target and the current weapon, read through the
                    // field weaponBag.
                    if ((int)curGradeColor == (int)eachItem.Value.gradeColor && curQuality == eachItem.Value.quality)
                    {
                        //过滤当前数据,以及强化界面已经选择的主材料
                        if (eachItem.Value.CheckEquals(targetItem) || eachItem.Value.CheckEquals(equipmentBag.weaponBag.curWeapon))
                        {
                            continue;
                        }
                        sameColorList.Add(eachItem.Value);
                        outPutList = sameColorList;
                        curCount++;
                        if (curCount >= sameColorNum)
                        {
                            break;
                        }
                    }
                }

                //若不满足材料数量则下一颜色卡片代替
                if (curCount < sameColorNum)
                {
                    int notEnoughNum = 0;
                    string materialHeroPrefab = string.Empty;
                    PlayerUpgrade.Instance.GetEvolutionMaterial(targetItem, out sameColorNum, out notEnoughNum, out materialHeroPrefab);
                    for (int i = 0; i < notEnoughNum; i++)
                    {
                        BaseEquipmentItem tmpHeroItem = new BaseEquipmentItem();
                        tmpHeroItem.itemType = (int)GrowthType.Material;
                        tmpHeroItem.iconName = materialHeroPrefab;
                        neededList.Add(tmpHeroItem);
                    }
                }
                //刷新界面
                PlayerWeaponBag.tmpList.Clear();
                CpyList(sameColorList, PlayerWeaponBag.tmpList);
                break;
            case GrowthType.Pet:

                foreach (var eachItem in equipmentBag.PetBag.petRecord)
                {
                    // Same filter, excluding the target and the current pet.
                    if ((int)curGradeColor == (int)eachItem.Value.gradeColor && curQuality == eachItem.Value.quality)
                    {
                        //过滤当前数据,以及强化界面已经选择的主材料
                        if (eachItem.Value.CheckEquals(targetItem) || eachItem.Value.CheckEquals(equipmentBag.PetBag.curPet))
                        {
                            continue;
                        }
                        sameColorList.Add(eachItem.Value);
                        outPutList = sameColorList;
                        curCount++;
                        if (curCount >= sameColorNum)
                        {
                            break;
                        }
                    }
                }

                //若不满足材料数量则下一颜色卡片代替
                if (curCount < sameColorNum)
                {
                    int notEnoughNum = 0;
                    string materialHeroPrefab = string.Empty;
                    PlayerUpgrade.Instance.GetEvolutionMaterial(targetItem, out sameColorNum, out notEnoughNum, out materialHeroPrefab);
                    for (int i = 0; i < notEnoughNum; i++)
                    {
                        BaseEquipmentItem tmpHeroItem = new BaseEquipmentItem();
                        tmpHeroItem.itemType = (int)GrowthType.Material;
                        tmpHeroItem.iconName = materialHeroPrefab;
                        neededList.Add(tmpHeroItem);
                    }
                }

                //刷新界面
                PlayerPetBag.tmpList.Clear();
                CpyList(sameColorList, PlayerPetBag.tmpList);

                break;
            default:
                break;
        }

        // Returns either null or the shared sameColorList. Placeholders go to neededList, not into
        // this result.
        return outPutList;
    }

    private void OnRebuildSuitSkill()
    {
        DebugHelper.LogSuitSkill("OnRebuildSuitSkill");
        // Only the current hero, weapon and mount are considered; the current pet has no part in
        // the suit skill.
        if (!SkillObj.TestCanSuit(heroBag.curHero, weaponBag.curWeapon, mountBag.curMount))
        {
            suitSkill = null;
            EventManager.InvokeEventDelegate("CLOSE_SUITSKILL_EVENT");
            return;
        }

        // A new SkillObj is built on every rebuild, and the one passed to listeners is the same
        // reference stored in suitSkill.
        suitSkill = new SkillObj(heroBag.curHero, weaponBag.curWeapon, mountBag.curMount);
        EventManager.InvokeEventDelegate("UPDATE_SUITSKILL_EVENT", suitSkill);
        DebugHelper.LogSuitSkill("suitSkill :" + suitSkill);
    }

    internal void AddItem(int type, int ID, uint Level, uint number, int seq, uint exp)
    {
        // The raw type is cast to PKGMETA.ITEM_TYPE, while the other routing methods take
        // GrowthType. The number argument is not passed to any sub-bag.
        PKGMETA.ITEM_TYPE itp = (PKGMETA.ITEM_TYPE)type;
        switch (itp)
        {
            case PKGMETA.ITEM_TYPE.WEAPON:
                weaponBag.AddItem(ID, Level, seq, exp);
                break;

            case PKGMETA.ITEM_TYPE.HERO:
                heroBag.AddItem(ID, Level, seq, exp);
                break;

            case PKGMETA.ITEM_TYPE.MOUNT:
                mountBag.AddItem(ID, Level, seq, exp);
                break;

            case PKGMETA.ITEM_TYPE.PET:
                petBag.AddItem(ID, Level, seq, exp);
                break;

            default:
                GameDebug.LogWarning("unknown type");
                break;
        }
    }

    internal void SetItem(PKGMETA.DT_HERO hero)
    {
        // The set overloads notify currentEquipUpdate with the changed bag; the AddItem overloads
        // below do not notify.
        heroBag.SetItem(hero);
        if (currentEquipUpdate != null)
        {
            currentEquipUpdate(heroBag);
        }
    }

    internal void SetItem(PKGMETA.DT_WEAPON weapon)
    {
        weaponBag.SetItem(weapon);
        if (currentEquipUpdate != null)
        {
            currentEquipUpdate(weaponBag);
        }
    }

    internal void SetItem(PKGMETA.DT_MOUNT mount)
    {
        mountBag.SetItem(mount);
        if (currentEquipUpdate != null)
        {
            currentEquipUpdate(mountBag);
        }
    }

    internal void SetItem(PKGMETA.DT_PET pet)
    {
        petBag.SetItem(pet);
        if (currentEquipUpdate != null)
        {
            currentEquipUpdate(petBag);
        }
    }

    internal void AddItem(PKGMETA.DT_HERO hero)
    {
        heroBag.AddItem(hero);
    }

    internal void AddItem(PKGMETA.DT_WEAPON weapon)
    {
        weaponBag.AddItem(weapon);
    }

    internal void AddItem(PKGMETA.DT_MOUNT mount)
    {
        mountBag.AddItem(mount);
    }

    internal void AddItem(PKGMETA.DT_PET pet)
    {
        petBag.AddItem(pet);
    }


    internal void DelItem(GrowthType type, int ID, uint Level, int seq)
    {
        // Only seq is used to find the item; ID and Level are not passed on.
        switch (type)
        {
            case GrowthType.Weapon:
                weaponBag.DelItem(seq);
                break;

            case GrowthType.Mount:
                mountBag.DelItem(seq);
                break;

            case GrowthType.Hero:
                heroBag.DelItem(seq);
                break;

            case GrowthType.Pet:
                petBag.DelItem(seq);
                break;

            default:
                GameDebug.LogWarning("unknown type");
                break;
        }
    }

    internal void DelItem(List<BaseEquipmentItem> list)
    {
        // Each item's itemType is cast to GrowthType, so Material placeholders from neededList
        // fall into the default case and only log a warning.
        foreach (BaseEquipmentItem item in list)
        {
            DelItem((GrowthType)item.itemType, item.ID, item.Level, item.seq);
        }
    }

    internal void DelItem(int seq)
    {
        // Calls DelItem on all four bags, relying on each bag's DelItem for a seq it does not
        // hold.
        heroBag.DelItem(seq);
        weaponBag.DelItem(seq);
        mountBag.DelItem(seq);
        petBag.DelItem(seq);
    }

    internal bool hasItem(int seq)
    {
        // True if any bag holds the seq; it does not say which bag.
        if (heroBag.heroRecord.ContainsKey(seq) ||
            weaponBag.weaponRecord.ContainsKey(seq) ||
            mountBag.mountRecord.ContainsKey(seq) ||
            petBag.petRecord.ContainsKey(seq))
        {
            return true;
        }
        return false;
    }
}
