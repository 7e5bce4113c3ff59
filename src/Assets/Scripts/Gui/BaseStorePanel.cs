/*
 * Base behaviour for store panels that fill a ListView with MarketItemView cells and keep each
 * price label in step with the player's money. A subclass overrides Initial to create cells and
 * calls InitPurchaseItem on each one to pick the currency icons and price text. Regist adds
 * receivers for two network message ids; both handlers only call CheckResourceEnough, which
 * colours each price white or red. Unregist removes the same two handlers, so the calls should be
 * made in pairs. GetItem is a static helper that turns an item type and id into a display record,
 * and NoEnoughResource checks the bag and raises a tips window when it is short.
 */
using UnityEngine;

public class BaseStorePanel : MonoBehaviour
{
    #region Properties
    public ListView ListView;
    #endregion
    /// <summary>
    /// Market type of this panel, Gold by default; subclasses set it in Initial before creating
    /// cells, because each cell copies it.
    /// </summary>
    internal MarketSystemController.EMarketType MType = MarketSystemController.EMarketType.Gold;

    #region Public Methods
    /// <summary>
    /// Flat display record for one item; the fields after ID are filled only for weapons, mounts
    /// and ornaments, and skills go into five fixed slots.
    /// </summary>
    public class ItemInfo
    {
        public string name;
        public string desc;
        public string iconName;
        public PKGMETA.ITEM_TYPE type;
        public int ID;
        //以下只有武器防具有
        public string itemValueDesc;
        public int itemValue;
        public string skillDesc1;
        public string skillDesc2;
        public string skillDesc3;
        public string skillDesc4;
        public string skillDesc5;
    }

    /// <summary>
    /// For WEAPON, MOUNT and ORNAMENT, id is a level id that is resolved to its base record, and
    /// info.ID receives the base id rather than the id passed in; for ITEM, id is used directly. A
    /// new ItemInfo is returned in every case with type set, and when a lookup yields null or the
    /// type is not handled, the other fields keep their defaults (null strings, zero numbers).
    /// </summary>
    public static ItemInfo GetItem(PKGMETA.ITEM_TYPE type, int id)
    {
        ItemInfo info = new ItemInfo();
        info.type = type;

        switch (type)
        {
            case PKGMETA.ITEM_TYPE.WEAPON:
                {
                    OvRes.WeaponLevel wLevel = DataManager.GetInstance().resContainer.GetWeaponLevel(id);
                    if (wLevel != null)
                    {
                        OvRes.Weapon w = DataManager.GetInstance().resContainer.GetWeapon(wLevel.iWeaponID);
                        // The display data comes from the level id, with the skill count and skill
                        // group taken from the base weapon record.
                        Growth.Weapon gw = Growth.Weapon.GetWeaponByLevelID(0, id, (int)w.dwSkillNum, w.SkillGroup);

                        if (w != null)
                        {
                            info.name = gw.name;
                            info.desc = gw.describe;
                            info.iconName = gw.iconSpriteName;
                            info.ID = wLevel.iWeaponID;
                            info.itemValueDesc = "攻击";
                            info.itemValue = gw.attack;
                            // Skills are copied by index into slots 1 to 5 and any beyond the
                            // fifth are dropped; for example, three skills fill skillDesc1 to
                            // skillDesc3 and leave slots 4 and 5 null.
                            for (int i = 0; i < gw.skills.Count; i++)
                            {
                                switch (i)
                                {
                                    case 0: info.skillDesc1 = gw.skills[i].desc; break;
                                    case 1: info.skillDesc2 = gw.skills[i].desc; break;
                                    case 2: info.skillDesc3 = gw.skills[i].desc; break;
                                    case 3: info.skillDesc4 = gw.skills[i].desc; break;
                                    case 4: info.skillDesc5 = gw.skills[i].desc; break;
                                    default: break;
                                }
                            }
                        }
                    }
                    break;
                }
            case PKGMETA.ITEM_TYPE.MOUNT:
                {
                    OvRes.MountLevel mLevel = DataManager.GetInstance().resContainer.GetMountLevel(id);
                    if (mLevel != null)
                    {
                        OvRes.Mount m = DataManager.GetInstance().resContainer.GetMount(mLevel.iMountID);
                        Growth.Mount gm = Growth.Mount.GetMountByLevelID(0, id, (int)m.dwSkillNum, m.SkillGroup);
                        if (m != null)
                        {
                            info.name = gm.name;
                            info.desc = gm.describe;
                            info.iconName = gm.iconSpriteName;
                            info.ID = mLevel.iMountID;
                            info.itemValueDesc = "防御";
                            info.itemValue = gm.armor;
                            for (int i = 0; i < gm.skills.Count; i++)
                            {
                                switch (i)
                                {
                                    case 0: info.skillDesc1 = gm.skills[i].desc; break;
                                    case 1: info.skillDesc2 = gm.skills[i].desc; break;
                                    case 2: info.skillDesc3 = gm.skills[i].desc; break;
                                    case 3: info.skillDesc4 = gm.skills[i].desc; break;
                                    case 4: info.skillDesc5 = gm.skills[i].desc; break;
                                    default: break;
                                }
                            }
                        }
                    }
                    break;
                }
            case PKGMETA.ITEM_TYPE.ORNAMENT:
                {
                    OvRes.OrnamentLevel oLevel = DataManager.GetInstance().resContainer.GetOrnamentLevel(id);
                    if (oLevel != null)
                    {
                        OvRes.Ornament o = DataManager.GetInstance().resContainer.GetOrnament(oLevel.iOrnamentID);
                        Growth.Ornament go = Growth.Ornament.GetOrnamentByLevelID(0, id, (int)o.dwSkillNum, o.SkillGroup);
                        if (o != null)
                        {
                            info.name = go.name;
                            info.desc = go.describe;
                            info.iconName = go.iconSpriteName;
                            info.ID = oLevel.iOrnamentID;
                            info.itemValueDesc = "血量";
                            info.itemValue = go.HP;
                            for (int i = 0; i < go.skills.Count; i++)
                            {
                                switch (i)
                                {
                                    case 0: info.skillDesc1 = go.skills[i].desc; break;
                                    case 1: info.skillDesc2 = go.skills[i].desc; break;
                                    case 2: info.skillDesc3 = go.skills[i].desc; break;
                                    case 3: info.skillDesc4 = go.skills[i].desc; break;
                                    case 4: info.skillDesc5 = go.skills[i].desc; break;
                                    default: break;
                                }
                            }
                        }
                    }
                    break;
                }
            case PKGMETA.ITEM_TYPE.ITEM:
                {
                    OvRes.ResItem item = DataManager.GetInstance().resContainer.GetResItem(id);
                    if (item != null)
                    {
                        // ITEM entries fill only name, description, icon and ID, converting each
                        // raw TDR string field; value and skill fields stay empty.
                        info.name = TdrHelper.ConvertTDRString(item.szItemName);
                        info.desc = TdrHelper.ConvertTDRString(item.szDesc);
                        info.iconName = TdrHelper.ConvertTDRString(item.szIconName);
                        info.ID = id;
                    }
                    break;
                }
        }
        return info;
    }

    public virtual void Initial() { }

    /// <summary>
    /// Reads goldCost, diamondCost and text from the cell, so callers must set them first. The cell
    /// is priced in gold exactly when goldCost is nonzero, otherwise in diamonds.
    /// </summary>
    public void InitPurchaseItem(MarketItemView marketItem, PKGMETA.ITEM_TYPE type, MarketSystemController.EMarketType mType)
    {
        marketItem.itemType = (int)type;
        marketItem.marketType = (int)mType;
        marketItem.title.gameObject.SetActive(true);

        // RMB items hide both the gold and diamond icons and show only the RMB icon, which is
        // switched at the end.
        bool flag = marketItem.itemType == (int)PKGMETA.ITEM_TYPE.RMB;
        marketItem.costGold = (marketItem.goldCost != 0);

        if (flag)
        {
            marketItem.moneyTypeGold.SetActive(false);
            marketItem.moneyTypeDiamond.SetActive(false);
        }
        else
        {
            marketItem.moneyTypeGold.SetActive(marketItem.costGold ? true : false);
            marketItem.moneyTypeDiamond.SetActive(marketItem.costGold ? false : true);
        }

        // The price shows the chosen cost with group separators from the "N0" format, e.g. 12000
        // becomes "12,000" under an English culture.
        int cost = (int)(marketItem.costGold ? marketItem.goldCost : marketItem.diamondCost);
        marketItem.price.text = cost.ToString("N0");

        marketItem.title.text = marketItem.text;
        marketItem.iconSprite.MakePixelPerfect();

        marketItem.moneyTypeRMB.SetActive(flag ? true : false);
    }

    /// <summary>
    /// Returns true when the player is short. The chosen cost is compared with RoleMoney or
    /// RoleDiamond, and an equal balance counts as enough. Example: costGold true, goldCost 500,
    /// RoleMoney 300 gives 300 &lt; 500, so a localized "NotEnoughGold" tip is raised with 18 as
    /// its extra argument and true is returned; diamonds pass 34 instead.
    /// </summary>
    protected bool NoEnoughResource(bool costGold, int goldCost, int diamondCost)
    {
        int cost = costGold ? goldCost : diamondCost;
        int res = (int)(costGold ? PlayerCharacters.Instance.PlayerBag.RoleMoney : PlayerCharacters.Instance.PlayerBag.RoleDiamond);
        if (res < cost)
        {
            string str = Localization.Get(costGold ? "NotEnoughGold" : "NotEnoughDiamond");
            TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
            args.title = str;
            if (costGold)
            {
                EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 18);
            }
            else
            {
                EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 34);
            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// Both handlers are method groups on this instance, so Unregist has to be called on the same
    /// instance to remove them.
    /// </summary>
    public virtual void Regist()
    {
        NetworkManager.Instance.AddMsgReceiver(1027, BuyGoldReply);
        NetworkManager.Instance.AddMsgReceiver(1029, BuyDiamondReply);
    }

    public virtual void Unregist()
    {
        NetworkManager.Instance.RemoveMsgReceiver(1027, BuyGoldReply);
        NetworkManager.Instance.RemoveMsgReceiver(1029, BuyDiamondReply);
    }

    /// <summary>
    /// The reply package is ignored; any reply triggers a full recolour of prices.
    /// </summary>
    bool BuyGoldReply(PKGMETA.SCPkg pkg)
    {
        CheckResourceEnough();
        return true;
    }

    bool BuyDiamondReply(PKGMETA.SCPkg pkg)
    {
        CheckResourceEnough();
        return true;
    }

    /// <summary>
    /// Every direct child of the list view's object is treated as a cell, with a white price when
    /// its resource check passes and a red one otherwise.
    /// </summary>
    public virtual void CheckResourceEnough()
    {
        foreach (Transform trans in this.ListView.gameObject.transform)
        {
            MarketItemView marketItem = trans.GetComponent<MarketItemView>();
            if (marketItem.HasEnoughResource())
            {
                marketItem.price.color = Color.white;
            }
            else
            {
                marketItem.price.color = Color.red;
            }
        }
    }
    #endregion
}
