/*
 * Builds a handbook grid of hero, weapon, mount and pet entries from the handbook resource table,
 * and opens a detail panel when an entry is clicked. Start first fills the four item lists from
 * the table, then instantiates one HandBookItem per list entry under that type's marker object.
 * Each spawned entry carries its type and its index within its own list, and ItemOnclick uses both
 * to pick the model to show. While a detail panel is open a flag is set, so the close event
 * reactivates this object; enabling and disabling the handbook broadcast events that turn the top
 * colliders off and back on.
 */
using System.Collections.Generic;
using UnityEngine;
public class HandBook : MonoBehaviour
{
    public const string GAMEOBJ_NAME = "HandBook";
    public enum ShowType{
        Type_None = -1,
        Type_ALL,
        Type_Hero,
        Type_Mount,
        Type_Weapon,
        Type_Item
    }

    public int maxNumPerLine = 5;
    public int itemOffsetX = 200;
    public int itemOffsetY = 400;
    public int titleOffsetY = -50;
    public int itemOffsetYWithTitle = -30;

    public GameObject heroitemMarker;
    public GameObject weaponitemMarker;
    public GameObject mountitemMarker;
    public GameObject petItemMarker;
    // 按钮集合
    public UISprite[] buttons;
    // 物品Item
    public HandBookItem itemPrefeb;
    // 武将列表
    public List<HeroItem> heroItemList;
    // 武器列表
    public List<WeaponItem> weaponItemList;
    // 坐骑列表
    public List<MountItem> mountItemList;
    // 宠物列表
    public List<PetItem> petList;
    // 物品列表装备
    private List<HandBookItem> itemPrefebList;

    public UIScrollView handBookScrollView;

    private bool detailViewShowing = false;

    private int offsetY = 0;

    // Use this for initialization
    void Start()
    {
        // The public lists are replaced here, so any entries assigned in the editor are discarded
        // before the table is read.
        heroItemList = new List<HeroItem>();
        weaponItemList = new List<WeaponItem>();
        mountItemList = new List<MountItem>();
        petList = new List<PetItem>();
        itemPrefebList = new List<HandBookItem>();
        // InitItem must run before InitItemPrefebs, because the prefab pass only walks whatever
        // the lists hold at that moment.
        InitItem();
        InitItemPrefebs((int)PKGMETA.ITEM_TYPE.IToT_Hero, heroItemList, 0, true);
        InitItemPrefebs((int)PKGMETA.ITEM_TYPE.IToT_Weapon, weaponItemList, 0, true);
        InitItemPrefebs((int)PKGMETA.ITEM_TYPE.IToT_Mount, mountItemList, 0, true);
        InitItemPrefebs((int)PKGMETA.ITEM_TYPE.IToT_Pet, petList, 0, true);
        // Registered in Start and removed in OnDestroy, so the handler lasts as long as this
        // component.
        EventManager.RegisterHandler("OnItemDetailViewClose", OnItemDetailViewClose);
    }

    void OnDestroy()
    {
        EventManager.RemoveHandler("OnItemDetailViewClose", OnItemDetailViewClose);
    }

    void OnEnable()
    {
        // Paired with OnDisable, so the top colliders stay disabled for as long as the handbook is
        // active.
        EventManager.InvokeEventDelegate("DISABLE_TOP_COLLIDERS", null);
    }

    void OnDisable()
    {
        EventManager.InvokeEventDelegate("ENABLE_TOP_COLLIDERS", null);
    }

    public void ClickOnCloseBtn()
    {
        MenuController.GetInstance().PopPanel();
    }

    void OnItemDetailViewClose()
    {
        // Reacts only when this handbook opened the panel through ItemOnclick; the flag is cleared
        // so that later close events are ignored.
        if (detailViewShowing)
        {
            gameObject.SetActive(true);
            detailViewShowing = false;
        }
    }

    // 根据配置文件初始化数据
    private void InitItem()
    {
        Dictionary<int, OvRes.ResHandbookItem> dictionary = DataManager.GetInstance().resContainer.GetResHandbookItemDictionary();
        foreach (KeyValuePair<int, OvRes.ResHandbookItem> item in dictionary)
        {
            OvRes.ResHandbookItem res = item.Value;
            // Rows whose type is not hero, weapon, mount or pet are skipped.
            switch ((PKGMETA.ITEM_TYPE)res.bType)
            {
                case PKGMETA.ITEM_TYPE.IToT_Hero:
                    InitHeroList(res.iItemID);
                    break;
                case PKGMETA.ITEM_TYPE.IToT_Weapon:
                    InitWeaponList(res.iItemID);
                    break;
                case PKGMETA.ITEM_TYPE.IToT_Mount:
                    InitMountList(res.iItemID);
                    break;
                case PKGMETA.ITEM_TYPE.IToT_Pet:
                    InitPetList(res.iItemID);
                    break;
            }
        }
    }

    private void InitHeroList(int id)
    {
        OvRes.ResHeroLevel res = DataManager.GetInstance().resContainer.GetResHeroLevel(id);
        uint level = HeroItem.ConvertLevel(res.iHeroID, res.iLevelID);
        HeroItem newItem = new HeroItem(res.iHeroID, level, -1, 0);
        // An entry is added only when no hero already in the list has startID + Level - 1 equal to
        // this level id; for example, startID 100 at Level 3 gives 102.
        bool hadItem = false;
        foreach (HeroItem item in heroItemList)
        {
            if (item.startID + item.Level - 1 == res.iLevelID)
            {
                hadItem = true;
                break;
            }
        }
        if (!hadItem)
        {
            heroItemList.Add(newItem);
        }
    }

    private void InitWeaponList(int id)
    {
        OvRes.ResWeaponLevel res = DataManager.GetInstance().resContainer.GetResWeaponLevel(id);
        WeaponItem newItem = new WeaponItem(res.iWeaponID, WeaponItem.ConvertLevel(res.iWeaponID, res.iID), -1, 0, 0, null);
        // Same duplicate rule as heroes, matched against the weapon level row id.
        bool hadItem = false;
        foreach (WeaponItem item in weaponItemList)
        {
            if (item.startID + item.Level - 1 == res.iID)
            {
                hadItem = true;
                break;
            }
        }
        if (!hadItem)
        {
            weaponItemList.Add(newItem);
        }
    }

    private void InitMountList(int id)
    {
        OvRes.ResMountLevel res = DataManager.GetInstance().resContainer.GetResMountLevel(id);
        MountItem newItem = new MountItem(res.iMountID, MountItem.ConvertLevel(res.iMountID, res.iID), -1, 0, 0, null);
        // Mounts use the same duplicate rule, keyed on the mount level row id.
        bool hadItem = false;
        foreach (MountItem item in mountItemList)
        {
            if (item.startID + item.Level - 1 == res.iID)
            {
                hadItem = true;
                break;
            }
        }
        if (!hadItem)
        {
            mountItemList.Add(newItem);
        }
    }

    private void InitPetList(int id)
    {
        OvRes.ResPetLevel res = DataManager.GetInstance().resContainer.GetResPetLevel(id);
        PetItem newItem = new PetItem(res.iPetID, PetItem.ConvertLevel(res.iPetID, res.iID), -1, 0, 0, null);
        // Pets use the same duplicate rule, keyed on the pet level row id.
        bool hadItem = false;
        foreach (PetItem item in petList)
        {
            if (item.startID + item.Level - 1 == res.iID)
            {
                hadItem = true;
                break;
            }
        }
        if (!hadItem)
        {
            petList.Add(newItem);
        }
    }

    private void InitItemPrefebs<T>(int type, List<T> list, int typeoffsetY, bool needRefresh) where T : BaseEquipmentItem
    {
        handBookScrollView.ResetPosition();
        // The hero marker is the default, so any type not matched below also lands under the hero
        // container.
        GameObject container = heroitemMarker;
        switch (type)
        {
            case (int)PKGMETA.ITEM_TYPE.IToT_Hero:
                break;
            case (int)PKGMETA.ITEM_TYPE.IToT_Weapon:
                container = weaponitemMarker;
                break;
            case (int)PKGMETA.ITEM_TYPE.IToT_Mount:
                container = mountitemMarker;
                break;
            case (int)PKGMETA.ITEM_TYPE.IToT_Pet:
                container = petItemMarker;
                break;
        }
        int index = 0;
        foreach (var item in list)
        {
            HandBookItem itemPrefab = Instantiate(itemPrefeb) as HandBookItem;
            itemPrefab.transform.parent = container.transform;
            // Entries fill a row-major grid. With 5 per line and spacings of 200 in x and 400 in
            // y, index 7 sits at column 2, row 1, which is (400, -400 + typeoffsetY).
            itemPrefab.transform.localPosition = new Vector3(itemOffsetX * (index % maxNumPerLine), -itemOffsetY * (index / maxNumPerLine) + typeoffsetY, 0);
            itemPrefab.transform.localScale = Vector3.one;
            itemPrefab.Type = item.itemType;
            // Gem entries get no stars, and the grade name labels are hidden on every entry.
            if (itemPrefab.Type != (int)PKGMETA.ITEM_TYPE.IToT_Gem)
            {
                itemPrefab.gradeView.ShowStar(item);
            }
            itemPrefab.HideGradeName();
            itemPrefab.sprite.spriteName = item.iconName;
            itemPrefab.ItemOnClick += ItemOnclick;
            // Index counts from 0 within this list only, matching the list that ItemOnclick picks
            // by type.
            itemPrefab.Index = index;
            itemPrefebList.Add(itemPrefab);
            index++;                      
        }
        // Adds this section's height plus the title gap. With the default values, 7 entries give
        // -400 * (7 / 5 + 1) - 30 = -830.
        offsetY += -itemOffsetY * (index / maxNumPerLine + 1) + itemOffsetYWithTitle;
    }

    private int ConvertItemGrade(int grade)
    {
        if (grade <= 2)
        {
            return 0;
        }
        return grade % 3;
    }

    /// <summary>
    /// Routes the click to the list for the entry's type, using its per-list index. Any other type
    /// opens nothing but still sets the showing flag.
    /// </summary>
    private void ItemOnclick(int index, int type)
    {
        switch ((PKGMETA.ITEM_TYPE)type)
        {
            case PKGMETA.ITEM_TYPE.IToT_Hero:
                MenuStateManager.GetInstance().ShowItemDetailPanel(heroItemList[index], false);
                break;
            case PKGMETA.ITEM_TYPE.IToT_Weapon:
                MenuStateManager.GetInstance().ShowItemDetailPanel(weaponItemList[index], false);
                break;
            case PKGMETA.ITEM_TYPE.IToT_Mount:
                MenuStateManager.GetInstance().ShowItemDetailPanel(mountItemList[index], false);
                break;
            case PKGMETA.ITEM_TYPE.IToT_Pet:
                MenuStateManager.GetInstance().ShowItemDetailPanel(petList[index], false);
                break;
        }
        OnDetailViewShowWillHide();
    }

    private void OnDetailViewShowWillHide()
    {
        detailViewShowing = true;
    }
}
