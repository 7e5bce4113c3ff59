/*
 * Drives one shop list entry. Awake caches child widgets by name. Show(ShopDefine) lays the entry
 * out by TabIndex and by ConsumeType, and binds the Buy button. OnClickBuy looks the definition up
 * again from the entry's object name and passes it to ShopController.CheckBuy, together with a
 * callback that grants the goods. SavePackage writes a shop entry's contents into the save data.
 * CheckPackageItem and CheckWeaponItem grey the entry out through ShowBlack when the player
 * already owns what it sells, or restore it through ShowNormal.
 */
using UnityEngine;
using UnityEngine.UI;
using gamedef;
using System.Collections.Generic;
using System;

public class GoodsItem : MonoBehaviour
{
    private Text itemName;
    private Image itemTag;
    private Image packageIcon;
    private Transform normalPrice;
    private Transform rmbPrice;
    private GameObject buy;
    /// <summary>
    /// Indexed by def.Tag. A Tag of -1 hides the tag image; any other value must be a valid index
    /// into this array.
    /// </summary>
    public Sprite[] tagSprites;
    private Transform weapon;
    private GameObject count;
    private GameObject grid;
    private GameObject hasBuy;
    /// <summary>
    /// Set by Show and read by CheckPackageItem and CheckWeaponItem. Show must therefore run first
    /// for the 80004/80005 exception in those checks to take effect.
    /// </summary>
    private uint shopid;

    void Awake()
    {
        // FindChild resolves direct children by name or by path. HasBuy, further down, is found
        // with a recursive search, so it may sit deeper in the hierarchy.
        itemName = transform.FindChild("Name").GetComponent<Text>();
        itemTag = transform.FindChild("Tag").GetComponent<Image>();
        packageIcon = transform.FindChild("PackageIcon").GetComponent<Image>();
        normalPrice = transform.FindChild("NormalPrice");
        rmbPrice = transform.FindChild("RmbPrice");
        weapon = transform.FindChild("Weapon");
        buy = transform.FindChild("Buy").gameObject;
        count = transform.FindChild("Count").gameObject;
        grid = transform.FindChild("Grid").gameObject;
        hasBuy = UITools.RecursiveSearch(transform,"HasBuy").gameObject;
    }
    public void Show(ShopDefine def)
    {
        shopid = def.ID;
        int tabIndex = def.TabIndex;
        itemName.text = def.ShopName;
        // The name's first child Text receives the same string, so that child must exist on the
        // Name object.
        itemName.transform.GetChild(0).GetComponent<Text>().text = def.ShopName;
        itemTag.gameObject.SetActive(def.Tag!=-1);
        // Tag is only read when it is not -1, so -1 never reaches the sprite array.
        if (itemTag.gameObject.activeSelf)
        {
            itemTag.sprite = tagSprites[def.Tag];
        }
        packageIcon.gameObject.SetActive(tabIndex>=2);

        // Only tab 0 shows the grid and fills it through ShowItemInfor. All higher tabs hide it.
        if (tabIndex > 0)
        {
            grid.SetActive(false);
        }
        else
        {
            grid.SetActive(true);
            ShowItemInfor();
        }

        weapon.gameObject.SetActive(tabIndex == 1);
        // The count is shown only for tab 2 and above, prefixed with "X". For example, Count 5
        // displays "X5".
        count.SetActive(!(tabIndex == 0 || tabIndex == 1));
        if (count.activeSelf)
        {
            count.GetComponent<Text>().text = "X"+def.Count;
        }

        if (tabIndex >= 2) packageIcon.sprite = ShopController.Instance.GetIcon(def.IconName);
        else if (tabIndex == 1)
        {
            weapon.FindChild("WeaponIcon").GetComponent<Image>().sprite = ShopController.Instance.GetIcon(def.IconName);
            Transform t = weapon.FindChild("StarGrid");
            // LinkID is used as the string key into the equipment-level config. Star child i is
            // active when i < Star, so Star 3 with five children lights the first three.
            EquipLevelDefine eld = EquipLevelConfigHelper.Instance.Get(def.LinkID.ToString());
            for (int i = 0; i < t.childCount; i++)
            {
                t.GetChild(i).gameObject.SetActive(i < eld.Star);
            }
            weapon.FindChild("Atk").GetComponent<Text>().text = eld.Atk.ToString();
            weapon.FindChild("Def").GetComponent<Text>().text = eld.Def.ToString();
            // Cri is stored as a fraction and shown as a percentage. For example, 0.2 becomes
            // "20%".
            weapon.FindChild("Crit").GetComponent<Text>().text = eld.Cri*100+"%";
        }

        // Consume type 3 shows the rmbPrice block. Every other value shows normalPrice, with the
        // Gold icon for 1 and the Diamond icon for 2; any other value shows neither icon.
        normalPrice.gameObject.SetActive(def.ConsumeType != 3);
        rmbPrice.gameObject.SetActive(def.ConsumeType == 3);
        if (normalPrice.gameObject.activeSelf)
        {
            float price = ShopController.GetItemPrice(def);
            normalPrice.GetComponent<Text>().text = price.ToString();
            normalPrice.FindChild("ConsumeIcon/Gold").gameObject.SetActive(def.ConsumeType == 1);
            normalPrice.FindChild("ConsumeIcon/Diamond").gameObject.SetActive(def.ConsumeType == 2);
        }
        else
        {
            float price = ShopController.GetItemPrice(def);
            rmbPrice.GetComponent<Text>().text = price.ToString();
        }
        // Assigning onClick replaces the earlier handler, so calling Show again does not stack buy
        // handlers.
        UIEventListenerForUGUI.Get(buy).onClick = OnClickBuy;
    }

    private void ShowItemInfor()
    {
        // The entry's GameObject name must be the numeric shop ID; otherwise uint.Parse throws. A
        // PackageDetails component must be on the same object.
        ShopDefine sd = ShopConfigHelper.Instance.Get(uint.Parse(transform.name));
        transform.GetComponent<PackageDetails>().Show(sd);

    }

    private void OnClickBuy(GameObject go)
    {
        // go is the Buy button, so its parent's name must parse as the shop ID. Shop data is
        // looked up by that name, not by shopid.
        ShopDefine def = ShopConfigHelper.Instance.Get(uint.Parse(go.transform.parent.name));
        bool isAllowed = true;
        
        // A price of 0 passes false as CheckBuy's last argument; any other price passes true.
        if (ShopController.GetItemPrice(def)!= 0)
        {
            isAllowed = true;
        }
        else
        {
            isAllowed = false;
        }

        if (def.TabIndex == 0)
        {
            //传入回调处理 
            BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.buyComplete_001);
            // For tab 0, the purchase sound plays before CheckBuy, on every click. On success,
            // SavePackage grants the contents, and re-clicking the current tab redraws the list so
            // that ownership states update.
            ShopController.CheckBuy(def, ShopController.GetItemPrice(def), (ConsumeType)def.ConsumeType, () => 
            {
                SavePackage(def);
                ShopController.Instance.ClickTab(ShopController.Instance.currentIndex);
            }, isAllowed);
            
            
        }
        else
        {
            // For the other tabs, the sound plays only inside the success callback. Tab 1 saves
            // the LinkID as an OnBag equipment and redraws the tab. Every other tab adds Count
            // units of LinkID to the bag and does not redraw.
            ShopController.CheckBuy(def, ShopController.GetItemPrice(def), (ConsumeType)def.ConsumeType, () =>
            {
                switch (def.TabIndex)
                {
                    case 1:
                        BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.buyComplete_001);
                        SaveDataManager.Instance.SaveEquipData(new SaveDataManager.EquipData((int)def.LinkID, (int)EquipType.OnBag));
                        ShopController.Instance.ClickTab(ShopController.Instance.currentIndex);
                        break;
                    default:
                        /*购买金币|体力*/
                        BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.Buy_gold);
                        SaveDataManager.BagData bagData = new SaveDataManager.BagData();
                        bagData.ID = (int)def.LinkID;
                        bagData.Count = def.Count;
                        SaveDataManager.Instance.SaveBagData(bagData);
                        break;
                }
            }, isAllowed);
        }
    }

    /// <summary>
    /// If LinkID is not a package, the same ID is tried against the item, equipment-level and actor
    /// tables independently, and each table that matches grants its part. For a package, every
    /// reward ID is tried as an item, then as equipment, then as an actor, and after that
    /// GiveItemID is granted.
    /// </summary>
    public static void SavePackage(ShopDefine _def)
    {
        PackageDefine def = PackageConfigHelper.Instance.Get(_def.LinkID);
        if (def == null)/*停止套路包是否为空*/
        {
            ItemDefine item = ItemConfigHelper.Instance.Get(_def.LinkID);
            if (item != null)
            {
                SaveDataManager.BagData bagData = new SaveDataManager.BagData();
                bagData.ID = (int)_def.LinkID;
                bagData.Count = _def.Count;
                SaveDataManager.Instance.SaveBagData(bagData);
            }
            EquipLevelDefine equip = EquipLevelConfigHelper.Instance.Get(_def.LinkID.ToString());
            if (equip != null)
            {
                List<SaveDataManager.EquipData> list = SaveDataManager.Instance.GetAllEquipListData();
                // The equipment is skipped only when an owned piece with the same WepId has a
                // strictly higher Level. For example, owning level 3 blocks a level 2 purchase,
                // but a level 3 purchase is still saved.
                bool equip_is_best = true;
                for (int i = 0; i < list.Count; i++)
                {
                    EquipLevelDefine itemEqu = EquipLevelConfigHelper.Instance.Get(list[i].ID.ToString());
                    if (itemEqu.WepId == equip.WepId)/*同系武器*/
                    {
                        if (itemEqu.Level > equip.Level)
                        {/*已经同系武器已经拥有更高等级的武器不能购买*/
                            equip_is_best = false;
                        }
                    }
                }
                /*可以购买情况*/
                if (equip_is_best)
                {
                    // The used-equipment record is keyed by WepId parsed as an int and divided by
                    // 10 with integer division; "1203" gives 120. If that used piece shares this
                    // WepId, the new piece is saved as OnUse, otherwise as OnBag.
                    SaveDataManager.EquipData ed = SaveDataManager.Instance.GetUsedEquipData(int.Parse(equip.WepId)/10);
                    EquipLevelDefine _equip = EquipLevelConfigHelper.Instance.Get(ed.ID.ToString());
                    if (_equip.WepId ==  equip.WepId)
                    {
                        SaveDataManager.Instance.SaveEquipData(new SaveDataManager.EquipData(int.Parse(equip.ID), (int)EquipType.OnUse));/*替换购买的武器*/
                    }
                    else
                    {
                        SaveDataManager.Instance.SaveEquipData(new SaveDataManager.EquipData(int.Parse(equip.ID), (int)EquipType.OnBag));
                    }
                }
            }
            ActorDefine act = ActorConfigHelper.Instance.Get(_def.LinkID);
            if (act != null)
            {
                SaveDataManager.Instance.SavePlayerActor(act.ID);
            }
        }
        else
        {
            // RewardID and Count are parallel '/'-separated lists. For example, "1001/2003" with
            // "5/1" pairs ID 1001 with 5 and ID 2003 with 1. Count needs at least as many entries
            // as RewardID.
            string[] itemIDs = def.RewardID.Split('/');
            string[] itemCount = def.Count.Split('/');
            for (int i = 0; i < itemIDs.Length; i++)
            {
                ItemDefine itemDef = ItemConfigHelper.Instance.Get(uint.Parse(itemIDs[i]));
                if (itemDef != null)
                {
                    SaveDataManager.BagData bd = new SaveDataManager.BagData();
                    bd.ID = int.Parse(itemIDs[i]);
                    bd.Count = int.Parse(itemCount[i]);
                    SaveDataManager.Instance.SaveBagData(bd);
                }
                else
                {/*背包不包含*/
                    EquipLevelDefine equip = EquipLevelConfigHelper.Instance.Get(itemIDs[i]);
                    if (equip != null)
                    {
                        // This is the same ownership rule as the non-package branch, but the loop
                        // stops at the first blocking piece.
                        List<SaveDataManager.EquipData> list = SaveDataManager.Instance.GetAllEquipListData();
                        bool equip_is_best = true;
                        for (int j = 0; j < list.Count; j++)
                        {
                            EquipLevelDefine itemEqu = EquipLevelConfigHelper.Instance.Get(list[j].ID.ToString());
                            if (itemEqu.WepId == equip.WepId && itemEqu.Level > equip.Level)/*同系武器*/
                            {/*已经同系武器已经拥有更高等级的武器不能购买*/
                                equip_is_best = false;
                                break;
                            }
                        }
                        /*可以购买情况*/
                        if (equip_is_best)
                        {
                            SaveDataManager.EquipData ed = SaveDataManager.Instance.GetUsedEquipData(int.Parse(equip.WepId) / 10);
                            EquipLevelDefine _equip = EquipLevelConfigHelper.Instance.Get(ed.ID.ToString());
                            if (_equip.WepId == equip.WepId)
                            {
                                SaveDataManager.Instance.SaveEquipData(new SaveDataManager.EquipData(int.Parse(equip.ID), (int)EquipType.OnUse));/*替换购买的武器*/
                            }
                            else
                            {
                                SaveDataManager.Instance.SaveEquipData(new SaveDataManager.EquipData(int.Parse(equip.ID), (int)EquipType.OnBag));
                            }
                        }
                    }
                    else
                    {/*角色皮肤重复购买问题*/
                        ActorDefine act = ActorConfigHelper.Instance.Get(uint.Parse(itemIDs[i]));
                        if (act != null)
                        {
                            SaveDataManager.Instance.SavePlayerActor(act.ID);
                        }
                        else
                        {/*存储负数问题*/
                            // An ID found in none of the three tables grants nothing and is
                            // skipped.
                            continue;
                        }
                    }
                }
            }
            // A GiveItemID of "-1" means there is no extra grant.
            if (def.GiveItemID!="-1")/*修复是-1情况*/
            {
                // In the "id/count" form, the first part is the ID and the second is the count,
                // and it is written straight to the bag without checking the item table. A bare ID
                // is tried as equipment, then as an actor.
                if(def.GiveItemID.Contains("/"))
                {
                    string[] ids = def.GiveItemID.Split('/');
                    SaveDataManager.BagData bd = new SaveDataManager.BagData();
                    bd.ID = int.Parse(ids[0]);
                    bd.Count = int.Parse(ids[1]);
                    SaveDataManager.Instance.SaveBagData(bd);
                }
                else
                {
                    EquipLevelDefine equip = EquipLevelConfigHelper.Instance.Get(def.GiveItemID);
                    if (equip != null)
                    {
                        List<SaveDataManager.EquipData> list = SaveDataManager.Instance.GetAllEquipListData();
                        bool equip_is_best = true;
                        for (int j = 0; j < list.Count; j++)
                        {
                            EquipLevelDefine itemEqu = EquipLevelConfigHelper.Instance.Get(list[j].ID.ToString());
                            if (itemEqu.WepId == equip.WepId && itemEqu.Level > equip.Level)/*同系武器*/
                            {/*已经同系武器已经拥有更高等级的武器不能购买*/
                                equip_is_best = false;
                                break;
                            }
                        }
                        /*可以购买情况*/
                        if (equip_is_best)
                        {
                            SaveDataManager.EquipData ed = SaveDataManager.Instance.GetUsedEquipData(int.Parse(equip.WepId) / 10);
                            EquipLevelDefine _equip = EquipLevelConfigHelper.Instance.Get(ed.ID.ToString());
                            if (_equip.WepId == equip.WepId)
                            {
                                SaveDataManager.Instance.SaveEquipData(new SaveDataManager.EquipData(int.Parse(equip.ID), (int)EquipType.OnUse));/*替换购买的武器*/
                            }
                            else
                            {
                                SaveDataManager.Instance.SaveEquipData(new SaveDataManager.EquipData(int.Parse(equip.ID), (int)EquipType.OnBag));
                            }
                        }
                    }
                    else
                    {/*角色皮肤重复购买问题*/
                        ActorDefine act = ActorConfigHelper.Instance.Get(uint.Parse(def.GiveItemID));
                        if (act != null)
                        {
                            SaveDataManager.Instance.SavePlayerActor(act.ID);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// When isNormal is true, the entry is restored and false is returned without reading the
    /// package. Otherwise every reward ID, plus the first part of GiveItemID unless it is "-1", is
    /// checked for ownership.
    /// </summary>
    public bool CheckPackageItem(uint packageId, bool isNormal = false)
    {
        if (isNormal)
        {
            ShowNormal();
            return false;
        }
        
        PackageDefine _def = PackageConfigHelper.Instance.Get(packageId);
        List<int> checkList = new List<int>();
        string[] itemIDs = _def.RewardID.Split('/');
        for (int i = 0; i < itemIDs.Length; i++)
        {
            checkList.Add( int.Parse(itemIDs[i]));
        }
        string[] rewardId = _def.GiveItemID.Split('/');
        if(rewardId[0]!="-1")
        checkList.Add(int.Parse(rewardId[0]));

        for (int j = 0; j < checkList.Count; j++)
        {
            // At the first owned actor or owned weapon line, the entry is greyed out and true is
            // returned. Shop IDs 80004 and 80005 are the exception: they are shown normal and
            // return false.
            bool checkP = SaveDataManager.Instance.HasPlayerActor((uint)checkList[j]);
            if (checkP)
            {
                /*特性为430 440充能和钥匙*/
                if (shopid ==80004 || shopid ==80005)
                {
                    ShowNormal();
                     return false;
                }
                ShowBlack();
                return true;
            }
            EquipLevelDefine equip = EquipLevelConfigHelper.Instance.Get(checkList[j].ToString());
            if (equip != null)
            {
                // Ownership is looked up by WepId, not by this specific level's ID, so owning any
                // saved record for that weapon line counts.
                SaveDataManager.EquipData data = SaveDataManager.Instance.GetEquipData(equip.WepId);
                if (data!=null)
                {
                    /*特性为430 440充能和钥匙*/
                    if (shopid == 80004 || shopid == 80005)
                    {
                        ShowNormal();
                        return false;
                    }
                    ShowBlack();
                        return true;
                }
            }
        }
        // If nothing is owned, false is returned and the entry keeps whatever look it already had.
        return false;
    }

    /// <summary>
    /// Restores the purchasable look: white tints, text colour index 17, and an active, clickable
    /// Buy button with HasBuy hidden.
    /// </summary>
    private void ShowNormal()
    {
        Transform goodsBack = transform.FindChild("Background");
        goodsBack.GetComponent<Image>().color = Color.white;
        goodsBack.GetChild(0).GetComponent<Image>().color = Color.white;
        goodsBack.GetComponent<Image>().color = Color.white;
        itemName.color = UITools.GetColor(17);
        itemName.transform.GetChild(0).GetComponent<Text>().color = UITools.GetColor(17);
        itemTag.color = Color.white;
        weapon.FindChild("WeaponIcon").GetComponent<Image>().color = Color.white;
        Transform star = weapon.FindChild("StarGrid");
        foreach (Transform itemChild in star)
        {
            itemChild.GetComponent<Image>().color = Color.white;
        }
        normalPrice.GetComponent<Text>().color = UITools.GetColor(17);
        normalPrice.FindChild("Image").GetComponent<Image>().color = Color.white;
        normalPrice.FindChild("ConsumeIcon/Gold").GetComponent<Image>().color = Color.white;
        normalPrice.FindChild("ConsumeIcon/Diamond").GetComponent<Image>().color = Color.white;
        rmbPrice.GetComponent<Text>().color = UITools.GetColor(17);
        rmbPrice.FindChild("Image").GetComponent<Image>().color = Color.white;
        rmbPrice.FindChild("Image").GetComponent<Image>().color = Color.white;
        buy.GetComponent<Image>().color = Color.white ;
        buy.transform.GetChild(0).GetComponent<Image>().color = Color.white;
        buy.GetComponent<Image>().raycastTarget = true;
        hasBuy.SetActive(false);
        buy.SetActive(true);
    }
    /// <summary>
    /// Shows the owned look: black tints and white text. Buy is made unclickable and hidden, and
    /// HasBuy is shown.
    /// </summary>
    private void ShowBlack()
    {
        Transform goodsBack = transform.FindChild("Background");
        goodsBack.GetComponent<Image>().color = Color.black;
        goodsBack.GetChild(0).GetComponent<Image>().color = Color.black;
        goodsBack.GetComponent<Image>().color = Color.black;
        itemName.color = Color.white;
        itemName.transform.GetChild(0).GetComponent<Text>().color = Color.white;
        itemTag.color = Color.black;
        weapon.FindChild("WeaponIcon").GetComponent<Image>().color = Color.black;
        Transform star = weapon.FindChild("StarGrid");
        foreach (Transform itemChild in star)
        {
            itemChild.GetComponent<Image>().color = Color.black;
        }
        normalPrice.GetComponent<Text>().color = Color.white;
        normalPrice.FindChild("Image").GetComponent<Image>().color = Color.black;
        normalPrice.FindChild("ConsumeIcon/Gold").GetComponent<Image>().color = Color.black;
        normalPrice.FindChild("ConsumeIcon/Diamond").GetComponent<Image>().color =Color.black;
        rmbPrice.GetComponent<Text>().color = Color.white;
        rmbPrice.FindChild("Image").GetComponent<Image>().color = Color.black;
        rmbPrice.FindChild("Image").GetComponent<Image>().color = Color.black;
        buy.GetComponent<Image>().color = Color.black;
        buy.transform.GetChild(0).GetComponent<Image>().color = Color.black;
        buy.GetComponent<Image>().raycastTarget = false;
        buy.SetActive(false);
        hasBuy.SetActive(true);
    }

    /// <summary>
    /// Returns false, leaving the look unchanged, when the ID has no equipment-level entry or no
    /// saved record exists for its WepId.
    /// </summary>
    public bool CheckWeaponItem(int shopWeaponID, bool isNormal = false)
    {            
        if (isNormal)
        {
            
            ShowNormal();
            return false;
        }
        EquipLevelDefine def = EquipLevelConfigHelper.Instance.Get(shopWeaponID.ToString());
        if (def == null)
            return false;
        SaveDataManager.EquipData data = SaveDataManager.Instance.GetEquipData(def.WepId);
        if (data == null)
            return false;
        // When the saved record's WepId matches, the entry is greyed out and true is returned. For
        // 80004 and 80005, ShowNormal immediately undoes ShowBlack and false is returned.
        if (def.WepId == EquipLevelConfigHelper.Instance.Get(data.ID.ToString()).WepId)
        {
            ShowBlack();
            if (shopid == 80004 || shopid == 80005)
            {
                ShowNormal();
                return false;
            }
            return true;
        }
        return false;
    }
}
