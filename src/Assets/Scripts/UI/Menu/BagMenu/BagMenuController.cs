/*
 * Runs the bag menu panel, which lists the player's equipment or materials in a shared scroll
 * list, lets the player mark items to sell, and shows an effect when the server confirms a
 * compose. On enable it reads the view mode from the player bag, shows the matching tab, and
 * rebuilds the list through UpdateBagMenu, which sends the current bag lists into the one
 * STSVManager. The manager calls SetItem back for each row, and SetItem styles the row from the
 * current mode and the sell record. Sell choices build up per item group in sellRecordMap until
 * the sell button sends them, and a compose keeps the consumed item id until the 1161 reply
 * arrives.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class BagMenuController : MonoBehaviour
{
    /// <summary>
    /// Groups the scene objects for one tab: the node holding its scroll view, the scroll view
    /// itself, and the toggle that selects the tab.
    /// </summary>
    [System.Serializable]
    public class BagItemGroup
    {
        public Transform viewNode;
        public SimpleTabScrollView simpleTabScrollView;
        public GameObject toggle;
    }

    /// <summary>
    /// Holds the compose success popup: its root object, an icon, and one name label per grade
    /// color, of which DoSuccessRayFX keeps only the matching one active.
    /// </summary>
    [System.Serializable]
    public class SuccessRayFX
    {
        public GameObject Success;
        public UISprite SuccessIcon;
        public UILabel SuccessNameWhite;
        public UILabel SuccessNameGreen;
        public UILabel SuccessNameBlue;
        public UILabel SuccessNamePurple;
    }

    /// <summary>
    /// Normal rows are plain, and sell rows let the player pick items into the sell record; SetItem
    /// and ApplyCurMode switch on this value.
    /// </summary>
    private enum BagMenuMode
    {
        normal,
        sell,
    }

    private const int ITEM_HEIGHT = 90;

    private string titleAll = "背包管理";
    private string titleHero = "英   雄";
    private string titleWeapon = "武   器";
    private string titleMount = "坐   骑";
    private string titlePet = "宠   物";

    #region // Fields

    public BagItemGroup equipmentGroup;
    public BagItemGroup materialGroup;
    public SuccessRayFX successRayFX;

    public GameObject bagMenuItemPrefab;
    public GameObject materialItemPrefab;
    public UILabel title;

    /// <summary>
    /// Overwritten from PlayerBag.curViewMode on every OnEnable, so the inspector value only holds
    /// until the panel is first enabled.
    /// </summary>
    public BagViewMode curViewMode = BagViewMode.BagViewMode_all;

    public bool needSort = true;

    /// <summary>
    /// Receives the mode switch (ShowSell/ShowNormal), the running sell summary and the storage
    /// capacity line.
    /// </summary>
    public BagMenuSellView sellView;

    /// <summary>
    /// Starts as normal, the enum's default value, and is changed only through ShowNormalMode and
    /// ShowSellMode.
    /// </summary>
    BagMenuMode mode;

    /// <summary>
    /// Filled in Awake with the material group first and the equipment group second, and used to
    /// hide every tab in InitView and to find the visible scroll view in TurnTo.
    /// </summary>
    List<BagItemGroup> allGroup;

    /// <summary>
    /// Items chosen for sale, keyed by the group that was on screen when each was picked. The map
    /// is recreated on each OnEnable and cleared whenever the bag list is rebuilt or a sale is
    /// sent.
    /// </summary>
    Dictionary<BagItemGroup, List<BaseEquipmentItem>> sellRecordMap;

    /// <summary>
    /// Set by every Show method that loads the list, and used as the sell record key, so picks are
    /// filed under the group currently shown.
    /// </summary>
    BagItemGroup curItemGroup;

    private PlayerBag PlayerBag;

    /// <summary>
    /// Gates every Show method, which returns early while this is false, so no list is built before
    /// OnEnable has set up the view.
    /// </summary>
    private bool enableUpdate = false;

    /// <summary>
    /// Holds the item id sent in the last compose request until GetComposeRsp deletes that item; -1
    /// means no compose is waiting.
    /// </summary>
    private int composeItemID = -1;

    /// <summary>
    /// The merged equipment list for the all mode. The same list object is handed to the scroll
    /// manager, so a later refresh without sorting can show it again without collecting it anew.
    /// </summary>
    private List<BaseEquipmentItem> list_cache = null;

    /// <summary>
    /// One scroll manager is shared by all tabs; each Show method points it at a prefab, a scroll
    /// view and a model list before Refresh, so the last call decides what is displayed.
    /// </summary>
    private STSVManager<BaseEquipmentItem, BaseBagMenuItem> stsvManager;

    #endregion

    /// <summary>
    /// Maps an attribute label to a sprite name with a switch over five labels; any other string,
    /// and null, gives null.
    /// </summary>
    public static string GetAtributeIcon(string s)
    {
        string icon = null;
        switch (s)
        {
            case "攻击":
                icon = "Hero__0030_text_03";
                break;
            case "防御":
                icon = "Hero__0028_text_05";
                break;
            case "生命":
                icon = "Hero__0032_text_01";
                break;
            case "速度":
                icon = "Hero__0027_text_06";
                break;
            case "攻速":
                icon = "Hero__0029_text_04";
                break;
        }
        return icon;
    }

    /// <summary>
    /// Works like GetAtributeIcon but uses a second sprite set and knows only three of the labels,
    /// so the other two also give null here.
    /// </summary>
    public static string GetAtributeIconEx(string s)
    {
        string icon = null;
        switch (s)
        {
            case "攻击":
                icon = "yd_icon_sx_3";
                break;
            case "防御":
                icon = "yd_icon_sx_4";
                break;
            case "生命":
                icon = "yd_icon_sx_2";
                break;
        }
        return icon;
    }

    #region // Initialize

    private void Start()
    {

    }

    /// <summary>
    /// Handlers are registered in Awake and removed in OnDestroy, not in OnEnable and OnDisable, so
    /// the panel keeps getting bag events while it is hidden; UpdateBagMenu checks activeSelf to
    /// ignore them.
    /// </summary>
    void Awake()
    {
        PlayerBag = PlayerCharacters.Instance.PlayerBag;
        EventManager.RegisterHandler(EventId.SHOW_ITEM_DETIAL_WITH_CHARAINFO, HideCharacter);
        EventManager.RegisterHandler(EventId.HIDE_ITEM_DETIAL_WITH_CHARAINFO, ShowCharacter);
        EventManager.RegisterHandler(EventId.UPDATE_BAG_MENU, UpdateBagMenu);
        EventManager.RegisterHandler(EventId.EQUIP_BAG_MENU, OnClickEquipItem);//穿，卸
        EventManager.RegisterHandler(EventId.ONSELLITEM_BAGMENU, OnSellItem);
        EventManager.RegisterHandler(EventId.ONCOMPOSEITEM_BAGMENU, OnComposeItem);
        //---
        NetworkManager.Instance.AddMsgReceiver(1161, GetComposeRsp);
        //---
        allGroup = new List<BagItemGroup>();
        // This order decides the order in which InitView hides the groups and TurnTo visits them.
        allGroup.Add(materialGroup);
        allGroup.Add(equipmentGroup);

        this.stsvManager = new STSVManager<BaseEquipmentItem, BaseBagMenuItem>();
        // The manager calls SetItem for each row it shows, so every row is styled by this
        // controller's mode and sell record.
        this.stsvManager.customSetItem = SetItem;
    }

    /// <summary>
    /// Removes exactly the handlers added in Awake, with the same delegates, so the event and
    /// network managers hold no reference to a destroyed panel.
    /// </summary>
    void OnDestroy()
    {
        EventManager.RemoveHandler(EventId.SHOW_ITEM_DETIAL_WITH_CHARAINFO, HideCharacter);
        EventManager.RemoveHandler(EventId.HIDE_ITEM_DETIAL_WITH_CHARAINFO, ShowCharacter);
        EventManager.RemoveHandler(EventId.UPDATE_BAG_MENU, UpdateBagMenu);
        EventManager.RemoveHandler(EventId.EQUIP_BAG_MENU, OnClickEquipItem);
        EventManager.RemoveHandler(EventId.ONSELLITEM_BAGMENU, OnSellItem);
        EventManager.RemoveHandler(EventId.ONCOMPOSEITEM_BAGMENU, OnComposeItem);
        //---
        NetworkManager.Instance.RemoveMsgReceiver(1161, GetComposeRsp);
    }

    private void HideCharacter()
    {

    }

    private void ShowCharacter()
    {

    }

    /// <summary>
    /// The order matters: the sell map must exist before ShowNormalMode reaches UpdateBagMenu,
    /// which clears it, and enableUpdate must be true first, or each Show method returns without
    /// filling the list.
    /// </summary>
    void OnEnable()
    {
        sellRecordMap = new Dictionary<BagItemGroup, List<BaseEquipmentItem>>();
        curViewMode = PlayerCharacters.Instance.PlayerBag.curViewMode;
        this.InitView();
        this.enableUpdate = true;
        this.ShowNormalMode(true);
    }

    /// <summary>
    /// Releases the scroll manager's rows when the panel hides; OnEnable fills it again through
    /// UpdateBagMenu.
    /// </summary>
    void OnDisable()
    {
        this.stsvManager.Release();
    }

    /// <summary>
    /// Hides every toggle and view node, then sets the title and shows only what the current mode
    /// needs. The single-category modes show only the equipment toggle and view node, since their
    /// lists are all drawn in the equipment group.
    /// </summary>
    void InitView()
    {
        foreach (var item in allGroup)
        {
            item.toggle.SetActive(false);
            item.viewNode.gameObject.SetActive(false);
        }
        switch (curViewMode)
        {
            case BagViewMode.BagViewMode_all:
                {
                    title.text = titleAll;
                    equipmentGroup.toggle.SetActive(true);
                    materialGroup.toggle.SetActive(true);
                    //---
                    UIToggle toggle = equipmentGroup.toggle.GetComponent<UIToggle>();
                    // In the all mode the last toggle state picks the visible node: equipment if
                    // its UIToggle exists and is on, and materials in every other case, including
                    // a missing component.
                    if (toggle && toggle.value)
                    {
                        equipmentGroup.viewNode.gameObject.SetActive(true);
                    }
                    else
                    {
                        materialGroup.viewNode.gameObject.SetActive(true);
                    }
                }
                break;
            case BagViewMode.BagViewMode_hero:
                {
                    title.text = titleHero;
                    equipmentGroup.toggle.SetActive(true);
                    //---
                    equipmentGroup.viewNode.gameObject.SetActive(true);
                }
                break;
            case BagViewMode.BagViewMode_weapon:
                {
                    title.text = titleWeapon;
                    equipmentGroup.toggle.SetActive(true);
                    //---
                    equipmentGroup.viewNode.gameObject.SetActive(true);
                }
                break;
            case BagViewMode.BagViewMode_mount:
                {
                    title.text = titleMount;
                    equipmentGroup.toggle.SetActive(true);
                    //---
                    equipmentGroup.viewNode.gameObject.SetActive(true);
                }
                break;
            case BagViewMode.BagViewMode_pet:
                {
                    title.text = titlePet;
                    equipmentGroup.toggle.SetActive(true);
                    //---
                    equipmentGroup.viewNode.gameObject.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// Waits one frame with yield return null before a full normal-mode rebuild, so it is meant to
    /// run as a coroutine.
    /// </summary>
    IEnumerator Show()
    {
        yield return null;
        ShowNormalMode();
    }

    private void OnMenuHasTweenShowComplete()
    {

    }

    /// <summary>
    /// Builds the all mode's equipment tab by merging mounts, heroes and weapons into one list. It
    /// does nothing unless the equipment toggle is on, updates are enabled and the mode is all.
    /// </summary>
    public void ShowEquipmentOnly(bool needSort = true)
    {
        var toggle = equipmentGroup.toggle.GetComponent<UIToggle>();
        if (toggle == null || !toggle.value || !enableUpdate || curViewMode != BagViewMode.BagViewMode_all)
            return;

        // With needSort false and a list built before, the cached list is shown again as it
        // stands, with no new items and no new order; the first call always takes the rebuilding
        // branch because the cache starts null.
        if (needSort == false && this.list_cache != null)
        {
            this.stsvManager.itemPrefab = bagMenuItemPrefab;
            this.stsvManager.SimpleTabScrollView = this.equipmentGroup.simpleTabScrollView;
            this.stsvManager.ModelList = this.list_cache;
            this.stsvManager.Refresh();

            curItemGroup = equipmentGroup;

            return;
        }
        else
        {
            if (this.list_cache == null)
            {
                this.list_cache = new List<BaseEquipmentItem>();
            }
            // The list is reused and cleared in place rather than replaced, so the scroll
            // manager's ModelList, which is this same object, does not keep stale entries.
            this.list_cache.Clear();

            // Each entry is cast with as, so any entry that is not a BaseEquipmentItem is skipped
            // instead of throwing.
            foreach (var item in this.PlayerBag.equipmentBag.MountBag.MountList)
            {
                BaseEquipmentItem item2 = item as BaseEquipmentItem;
                if (item2 != null)
                {
                    this.list_cache.Add(item2);
                }
            }
            foreach (var item in this.PlayerBag.equipmentBag.HeroBag.HeroList)
            {
                BaseEquipmentItem item2 = item as BaseEquipmentItem;
                if (item2 != null)
                {
                    this.list_cache.Add(item2);
                }
            }
            foreach (var item in this.PlayerBag.equipmentBag.WeaponBag.WeaponList)
            {
                BaseEquipmentItem item2 = item as BaseEquipmentItem;
                if (item2 != null)
                {
                    this.list_cache.Add(item2);
                }
            }
            
            // Mounts, heroes and weapons are appended in that order, and this sort then sets the
            // final order across all three kinds.
            this.list_cache.Sort(PlayerEquipmentBag.Compare);

            this.stsvManager.itemPrefab = bagMenuItemPrefab;
            this.stsvManager.SimpleTabScrollView = this.equipmentGroup.simpleTabScrollView;
            this.stsvManager.ModelList = this.list_cache;
            this.stsvManager.Refresh();

            curItemGroup = equipmentGroup;
        }
    }

    /// <summary>
    /// Called by the scroll manager for each row. It binds the model, applies the normal or sell
    /// look, marks how many of the item are picked for sale and whether it is new, then shows the
    /// row and turns on its collider.
    /// </summary>
    public void SetItem(BaseEquipmentItem modelItem, BaseBagMenuItem viewItem)
    {
        viewItem.SetItemData(modelItem);
        if (mode == BagMenuMode.normal)
        {
            viewItem.NormalMode();
        }
        else
        {
            viewItem.SellMode();
        }
        // GetSellingCount gives -1 for an item not in the sell record, 1 for a picked equipment
        // item, and the picked amount for a material.
        viewItem.SetIsSelling(GetSellingCount(viewItem.GetItemData()));
        viewItem.SetIsNewItem(this.PlayerBag.CheckIsNewItem(modelItem.seq));
        viewItem.gameObject.SetActive(true);
        // Only the first collider found under the row is enabled; a row without one is still
        // shown.
        var collider = viewItem.GetComponentInChildren<Collider>();
        if (collider)
        {
            collider.enabled = true;
        }
    }

    /// <summary>
    /// Loads the material list into the shared scroll manager. It is guarded by the material
    /// toggle, so when UpdateBagMenu calls both this and ShowEquipmentOnly, the list shown belongs
    /// to whichever group's toggle is on.
    /// </summary>
    public void ShowAllMaterial()
    {
        var toggle = materialGroup.toggle.GetComponent<UIToggle>();
        if (toggle == null || !toggle.value || !enableUpdate || curViewMode != BagViewMode.BagViewMode_all)
            return;

        var materialItems = PlayerBag.materialBag.GetMaterialItemsForDisplay();

        this.stsvManager.itemPrefab = this.materialItemPrefab;
        this.stsvManager.SimpleTabScrollView = this.materialGroup.simpleTabScrollView;
        this.stsvManager.SetModelList<MaterialItem>(materialItems);
        this.stsvManager.Refresh();

        curItemGroup = materialGroup;
    }

    /// <summary>
    /// Used only in the mount mode; ShowHeroOnly, ShowWeaponOnly and ShowPetonly below follow the
    /// same pattern for their own kinds and modes.
    /// </summary>
    public void ShowMountOnly(bool needSort = true)
    {
        if (!enableUpdate || curViewMode != BagViewMode.BagViewMode_mount)
            return;

        List<MountItem> mountItems;

        // needSort picks the bag's MountList when true and its MountList_cache when false; this
        // method does no sorting of its own.
        if (needSort)
        {
            mountItems = PlayerBag.equipmentBag.MountBag.MountList;
        }
        else
        {
            mountItems = PlayerBag.equipmentBag.MountBag.MountList_cache;
        }
        
        this.stsvManager.itemPrefab = this.bagMenuItemPrefab;
        this.stsvManager.SimpleTabScrollView = this.equipmentGroup.simpleTabScrollView;
        this.stsvManager.SetModelList<MountItem>(mountItems);
        this.stsvManager.Refresh();

        curItemGroup = equipmentGroup;
    }

    public void ShowHeroOnly(bool needSort = true)
    {
        if (!enableUpdate || curViewMode != BagViewMode.BagViewMode_hero)
            return;

        List<HeroItem> heroItems;

        if (needSort)
        {
            heroItems = PlayerBag.equipmentBag.HeroBag.HeroList;
        }
        else
        {
            heroItems = PlayerBag.equipmentBag.HeroBag.HeroList_cache;
        }
        
        this.stsvManager.itemPrefab = this.bagMenuItemPrefab;
        this.stsvManager.SimpleTabScrollView = this.equipmentGroup.simpleTabScrollView;
        this.stsvManager.SetModelList<HeroItem>(heroItems);
        this.stsvManager.Refresh();

        curItemGroup = equipmentGroup;
    }

    public void ShowWeaponOnly(bool needSort = true)
    {
        if (!enableUpdate || curViewMode != BagViewMode.BagViewMode_weapon)
            return;

        List<WeaponItem> weaponItems;

        if (needSort)
        {
            weaponItems = PlayerBag.equipmentBag.WeaponBag.WeaponList;
        }
        else
        {
            weaponItems = PlayerBag.equipmentBag.WeaponBag.WeaponList_cache;
        }
        
        this.stsvManager.itemPrefab = this.bagMenuItemPrefab;
        this.stsvManager.SimpleTabScrollView = this.equipmentGroup.simpleTabScrollView;
        this.stsvManager.SetModelList<WeaponItem>(weaponItems);
        this.stsvManager.Refresh();

        curItemGroup = equipmentGroup;
    }

    public void ShowPetonly(bool needSort = true)
    {
        if (!enableUpdate || curViewMode != BagViewMode.BagViewMode_pet)
            return;

        List<PetItem> petItems;

        if (needSort)
        {
            petItems = PlayerBag.equipmentBag.PetBag.PetList;
        }
        else
        {
            petItems = PlayerBag.equipmentBag.PetBag.PetList_cache;
        }
        
        this.stsvManager.itemPrefab = this.bagMenuItemPrefab;
        this.stsvManager.SimpleTabScrollView = this.equipmentGroup.simpleTabScrollView;
        this.stsvManager.SetModelList<PetItem>(petItems);
        this.stsvManager.Refresh();

        curItemGroup = equipmentGroup;
    }

    /// <summary>
    /// Re-runs the material load, whose toggle guard decides whether anything is shown.
    /// </summary>
    public void SelectMaterialChanged()
    {
        ShowAllMaterial();
    }

    #endregion

    #region // Events

    #region // sell
    /// <summary>
    /// Drops all picks and returns to normal mode without rebuilding, so only the existing rows are
    /// refreshed through InvalidItems.
    /// </summary>
    public void OnClickCancelSellBtn()
    {
        ResetSellRecord();
        ShowNormalMode(false);
    }

    /// <summary>
    /// Handles the UPDATE_BAG_MENU event and is also called directly from ApplyCurMode. The payload
    /// is a boxed bool saying whether to re-sort, and null counts as true.
    /// </summary>
    private void UpdateBagMenu(object needSort)
    {
        // The event handlers stay registered while the panel is hidden, so this keeps a disabled
        // panel from rebuilding its list.
        if (!gameObject.activeSelf)
        {
            return;
        }
        this.ResetSellRecord();
        bool sortSign;
        // A payload that is neither null nor a bool would throw at this cast; every caller here
        // passes true.
        if (needSort == null)
        {
            sortSign = true;
        }
        else
        {
            sortSign = (bool)needSort;
        }
        // Each mode routes to its own Show method, and each of those checks the mode again, so
        // only the matching list is loaded.
        switch (curViewMode)
        {
            case BagViewMode.BagViewMode_all:
                {
                    ShowEquipmentOnly(sortSign);
                    ShowAllMaterial();
                }
                break;
            case BagViewMode.BagViewMode_hero:
                {
                    ShowHeroOnly(sortSign);
                }
                break;
            case BagViewMode.BagViewMode_weapon:
                {
                    ShowWeaponOnly(sortSign); 
                }
                break;
            case BagViewMode.BagViewMode_mount:
                {
                    ShowMountOnly(sortSign);
                }
                break;
            case BagViewMode.BagViewMode_pet:
                {
                    ShowPetonly(sortSign); 
                }
                break;
        }

        // After the list is rebuilt, the storage line is refreshed with the bag's total item count
        // against the static capacity on PlayerBag.
        int itemCount = PlayerCharacters.Instance.PlayerBag.AllItemCount;
        sellView.UpdateStorageRoom(itemCount, global::PlayerBag.curBagCapacity);
    }

    /// <summary>
    /// The event payload must be a boxed int, the id of the item to compose.
    /// </summary>
    public void OnComposeItem(object itemID)
    {
        this.SendComposeReq((int)itemID);
    }

    /// <summary>
    /// Network handler for message 1161. It returns false when the server code is negative, and
    /// then leaves the bag and composeItemID unchanged.
    /// </summary>
    public bool GetComposeRsp(PKGMETA.SCPkg pkg)
    {
        PKGMETA.SC_PKG_EQUIP_COMPOSE_RSP rsp = pkg.stBody.stEquipComposeRsp;

        if (rsp.iRet < 0)
        {
            return false;
        }

        // The new item is added first so the success effect and the later bag refresh both see it.
        PlayerCharacters.Instance.PlayerBag.AddItem(rsp.stTargetItem);

        this.DoSuccessRayFX(rsp.stTargetItem);

        // Deletes the item named in the request; composeItemID is reset to -1 so a second reply
        // cannot delete again.
        if (this.composeItemID != -1)
        {
            PlayerCharacters.Instance.PlayerBag.DelItem(this.composeItemID);
            this.composeItemID = -1;
        }

        // Extra stackable items from the reply are added one by one, up to dwStackableCount
        // entries of astStackableItems.
        if (rsp.dwStackableCount > 0)
        {
            for (int i = 0; i < rsp.dwStackableCount; ++i)
            {
                PlayerCharacters.Instance.PlayerBag.AddItem(rsp.astStackableItems[i]);
            }
        }

        // Raising the event with true runs UpdateBagMenu with a re-sort, which also clears any
        // sell picks.
        EventManager.InvokeEventDelegate(EventId.UPDATE_BAG_MENU, true);
        if (UISoundManager.GetInstance())
            UISoundManager.GetInstance().PlayBuyComplete2();
        return true;
    }

    /// <summary>
    /// Picks the id, level and order grade out of the part of the item that matches dwType; items
    /// of any other type show no effect.
    /// </summary>
    void DoSuccessRayFX(PKGMETA.DT_ITEM item)
    {
        switch ((GrowthType)item.dwType)
        {
            case GrowthType.Hero:
                this.DoSuccessRayFX(GrowthType.Hero, item.stItem.stHeroItem.iHeroID, item.stItem.stHeroItem.iHeroLevel, item.stItem.stHeroItem.iOrderGrade);
                break;
            case GrowthType.Mount:
                this.DoSuccessRayFX(GrowthType.Mount, item.stItem.stMountItem.iMountId, item.stItem.stMountItem.iMountGrade, item.stItem.stMountItem.iOrderGrade);
                break;
            case GrowthType.Weapon:
                this.DoSuccessRayFX(GrowthType.Weapon, item.stItem.stWeaponItem.iWeaponID, item.stItem.stWeaponItem.iWeaponLevel, item.stItem.stWeaponItem.iOrderGrade);
                break;
            case GrowthType.Pet:
                this.DoSuccessRayFX(GrowthType.Pet, item.stItem.stPetItem.iPetID, item.stItem.stPetItem.iPetLevel, item.stItem.stPetItem.iOrderGrade);
                break;
        }
    }

    /// <summary>
    /// Builds the star suffix for a name from an order grade. Grades 1 and 2, and any grade
    /// divisible by 3, give an empty string; for example grade 4 gives "(1星)", grade 5 gives "(2星)"
    /// and grade 6 gives nothing.
    /// </summary>
    string ConvertItemGradeAdd(int grade)
    {
        string addstr = string.Empty;
        if (grade == 1)
        {
            addstr = string.Empty;
        }
        else if (grade == 2)
        {
            addstr = string.Empty;
        }
        else if (grade >= 3 && grade <= 6)
        {
            string star = "(" + grade % 3 + "星)";
            addstr = string.Empty + ((grade % 3 == 0) ? "" : star);
        }
        else
        {
            string star = "(" + grade % 3 + "星)";
            addstr = string.Empty + ((grade % 3 == 0) ? "" : star);
        }

        return addstr;
    }

    /// <summary>
    /// Looks up the item's base resource and level row, copies the icon and the four colored names
    /// into the popup, shows the one label matching the grade color and then shows the popup.
    /// </summary>
    void DoSuccessRayFX(GrowthType type, int id, int level, int grade)
    {
        string SuccessNameWhite = string.Empty;
        string SuccessNameGreen = string.Empty;
        string SuccessNameBlue = string.Empty;
        string SuccessNamePurple = string.Empty;
        string SuccessIcon = string.Empty;

        OvResContainer Container = DataManager.GetInstance().resContainer;

        switch (type)
        {
            case GrowthType.Hero:
                {
                    // The level row id is counted from the resource's start id: for example level
                    // 3 with iStartID 1000 gives 1002, so level 1 maps to the start id itself.
                    OvRes.ResHero resHero = Container.HasResHero(id) ? Container.GetResHero(id) : null;
                    int itemID = level - 1 + resHero.iStartID;
                    OvRes.ResHeroLevel resLevel = Container.HasResHeroLevel(itemID) ? Container.GetResHeroLevel(itemID) : null;
                    SuccessIcon = TdrHelper.ConvertTDRString(resLevel.szHeroIcon);
                    SuccessNameWhite = TdrHelper.ConvertTDRString(resHero.szWhiteName);
                    SuccessNameGreen = TdrHelper.ConvertTDRString(resHero.szGreenName);
                    SuccessNameBlue = TdrHelper.ConvertTDRString(resHero.szBlueName);
                    SuccessNamePurple = TdrHelper.ConvertTDRString(resHero.szPurpleName);
                }
                break;
            case GrowthType.Mount:
                {
                    OvRes.ResMount resMount = Container.HasResMount(id) ? Container.GetResMount(id) : null;
                    int itemID = level - 1 + resMount.iStartID;
                    OvRes.ResMountLevel resLevel = Container.HasResMountLevel(itemID) ? Container.GetResMountLevel(itemID) : null;
                    SuccessIcon = TdrHelper.ConvertTDRString(resLevel.szMountIcon);
                    SuccessNameWhite = TdrHelper.ConvertTDRString(resMount.szWhiteName);
                    SuccessNameGreen = TdrHelper.ConvertTDRString(resMount.szGreenName);
                    // For mounts, weapons and pets the blue and purple names get the star suffix
                    // from the level row's order grade; hero names carry no suffix.
                    SuccessNameBlue = TdrHelper.ConvertTDRString(resMount.szBlueName) + ConvertItemGradeAdd((int)resLevel.iOrderGrade);
                    SuccessNamePurple = TdrHelper.ConvertTDRString(resMount.szPurpleName) + ConvertItemGradeAdd((int)resLevel.iOrderGrade);
                }
                break;
            case GrowthType.Weapon:
                {
                    OvRes.ResWeapon resWeapon = Container.HasResWeapon(id) ? Container.GetResWeapon(id) : null;
                    int itemID = level - 1 + resWeapon.iStarID;
                    OvRes.ResWeaponLevel resLevel = Container.HasResWeaponLevel(itemID) ? Container.GetResWeaponLevel(itemID) : null;
                    SuccessIcon = TdrHelper.ConvertTDRString(resLevel.szWeaponIcon);
                    SuccessNameWhite = TdrHelper.ConvertTDRString(resWeapon.szWhiteName);
                    SuccessNameGreen = TdrHelper.ConvertTDRString(resWeapon.szGreenName);
                    SuccessNameBlue = TdrHelper.ConvertTDRString(resWeapon.szBlueName) + ConvertItemGradeAdd((int)resLevel.iOrderGrade);
                    SuccessNamePurple = TdrHelper.ConvertTDRString(resWeapon.szPurpleName) + ConvertItemGradeAdd((int)resLevel.iOrderGrade);
                }
                break;
            case GrowthType.Pet:
                {
                    OvRes.ResPet resPet = Container.HasResPet(id) ? Container.GetResPet(id) : null;
                    int itemID = level - 1 + resPet.iStartID;
                    OvRes.ResPetLevel resLevel = Container.HasResPetLevel(itemID) ? Container.GetResPetLevel(itemID) : null;
                    SuccessIcon = TdrHelper.ConvertTDRString(resLevel.szPetIcon);
                    SuccessNameWhite = TdrHelper.ConvertTDRString(resPet.szWhiteName);
                    SuccessNameGreen = TdrHelper.ConvertTDRString(resPet.szGreenName);
                    SuccessNameBlue = TdrHelper.ConvertTDRString(resPet.szBlueName) + ConvertItemGradeAdd((int)resLevel.iOrderGrade);
                    SuccessNamePurple = TdrHelper.ConvertTDRString(resPet.szPurpleName) + ConvertItemGradeAdd((int)resLevel.iOrderGrade);
                }
                break;
        }

        // The label color comes from the grade passed in, taken from the server item, while the
        // star suffix above comes from the resource level row.
        BaseEquipmentItem.GradeColor itemGrade = ConvertItemGrade(grade);
        bool colorWhite = false;
        bool colorGreen = false;
        bool colorBlue = false;
        bool colorPurple = false;
        colorWhite = itemGrade == BaseEquipmentItem.GradeColor.White_Grade;
        colorGreen = itemGrade == BaseEquipmentItem.GradeColor.Green_Grade;
        // Blue and purple each cover a span of GradeColor values, so any grade inside a span picks
        // that label.
        colorBlue = itemGrade >= BaseEquipmentItem.GradeColor.Blue_Grade && itemGrade <= BaseEquipmentItem.GradeColor.Blue_Grade3;
        colorPurple = itemGrade >= BaseEquipmentItem.GradeColor.Purple_Grade && itemGrade <= BaseEquipmentItem.GradeColor.Purple_Grade3;

        // Only the white label is checked for null; if it is set, the other labels and the icon
        // are written too. The popup root is shown in every case.
        if (successRayFX.SuccessNameWhite != null)
        {
            successRayFX.SuccessNameWhite.text = SuccessNameWhite;
            successRayFX.SuccessNameGreen.text = SuccessNameGreen;
            successRayFX.SuccessNameBlue.text = SuccessNameBlue;
            successRayFX.SuccessNamePurple.text = SuccessNamePurple;
            successRayFX.SuccessIcon.spriteName = SuccessIcon;
            successRayFX.SuccessNameWhite.gameObject.SetActive(colorWhite);
            successRayFX.SuccessNameGreen.gameObject.SetActive(colorGreen);
            successRayFX.SuccessNameBlue.gameObject.SetActive(colorBlue);
            successRayFX.SuccessNamePurple.gameObject.SetActive(colorPurple);
        }
        successRayFX.Success.SetActive(true);
    }

    /// <summary>
    /// Maps an order grade number to a color: 1 is white, 2 green, 3 to 6 blue, and every other
    /// value, 0 and negatives included, is purple.
    /// </summary>
    BaseEquipmentItem.GradeColor ConvertItemGrade(int grade)
    {
        BaseEquipmentItem.GradeColor itemGrade;
        if (grade == 1)
        {
            itemGrade = BaseEquipmentItem.GradeColor.White_Grade;
        }
        else if (grade == 2)
        {
            itemGrade = BaseEquipmentItem.GradeColor.Green_Grade;
        }
        else if (grade >= 3 && grade <= 6)
        {
            itemGrade = BaseEquipmentItem.GradeColor.Blue_Grade;
        }
        else
        {
            itemGrade = BaseEquipmentItem.GradeColor.Purple_Grade;
        }

        return itemGrade;
    }

    /// <summary>
    /// Sends a compose request for the given item, unless the bag is full, in which case it shows a
    /// tip and sends nothing.
    /// </summary>
    private void SendComposeReq(int itemID)
    {
        // The full check comes before composeItemID is set, so a refused request leaves no pending
        // id behind.
        if (PlayerCharacters.Instance.PlayerBag.IsFull)
        {
            TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
            args.title = Localization.Get("BagOverFlow");
            EventManager.InvokeEventDelegate(EventId.INIT_TIPSWINDOW, args, 260, null, null);
            return;
        }

        // Stored before sending so GetComposeRsp knows which item to delete once the reply
        // arrives.
        this.composeItemID = itemID;

        PKGMETA.CSPkg pkg = NetworkManager.Instance.sendPkg;
        //填充协议
        if (pkg == null)
        {
            // Returning here leaves composeItemID set even though nothing was sent.
            GameDebug.LogError("Network manager's sendPkg pointer is null");
            return;
        }
        // The request goes out as message 1160 with the item id in dwFraItemId, written into the
        // manager's shared send package.
        pkg.stHead.wMsgID = 1160;
        pkg.stBody.stEquipComposeReq = new PKGMETA.CS_PKG_EQUIP_COMPOSE_REQ();
        pkg.stBody.stEquipComposeReq.dwFraItemId = (uint)itemID;

        NetworkManager.Instance.SendPackage(null);
    }

    /// <summary>
    /// The payload must be a BagMenuSellNotify; isSell adds the item to the current group's record
    /// and false takes it out, and the sell view is then updated from the whole map.
    /// </summary>
    public void OnSellItem(object obj)
    {
        BagMenuSellNotify notify = (BagMenuSellNotify)obj;
        BaseEquipmentItem item = notify.item;
        bool isSell = notify.isSell;
        if (isSell)
        {
            AddItemToSellRecord(item);
        }
        else
        {
            RemoveItemToSellRecord(item);
        }
        sellView.UpdateSellInfo(sellRecordMap);
    }

    /// <summary>
    /// Adds a pick under curItemGroup and creates that group's list on first use. An entry that
    /// CheckEqual matches is logged and not added again.
    /// </summary>
    void AddItemToSellRecord(BaseEquipmentItem item)
    {
        if (!sellRecordMap.ContainsKey(curItemGroup))
        {
            sellRecordMap[curItemGroup] = new List<BaseEquipmentItem>();
        }
        //---
        int index = FindIndex(sellRecordMap[curItemGroup], item);
        if (index == -1)
        {
            // A material with no entry of the same seq but one with the same ID is merged into
            // that entry: for example an entry of 3 plus a pick of 2 becomes a single entry of 5.
            if (item.itemType == (int)GrowthType.Material)
            {
                foreach (BaseEquipmentItem element in sellRecordMap[curItemGroup])
                {
                    if (element.ID == item.ID)
                    {
                        MaterialItem element0 = element as MaterialItem;
                        MaterialItem item0 = item as MaterialItem;
                        if (element0 != null && item0 != null)
                        {
                            element0.number += item0.number;
                        }
                        else
                        {
                            GameDebug.LogWarning("AddItemToSellRecord MaterialItem null!");
                        }
                        return;
                    }
                }
            }

            sellRecordMap[curItemGroup].Add(item);
        }
        else
        {
            DebugHelper.LogSell("sellRecordMap add fail");
        }
    }

    /// <summary>
    /// Undoes a pick under curItemGroup. Materials are matched by ID and reduced by the amount
    /// given, and other items are removed by the match in FindIndex.
    /// </summary>
    void RemoveItemToSellRecord(BaseEquipmentItem item)
    {
        if (!sellRecordMap.ContainsKey(curItemGroup))
        {
            sellRecordMap[curItemGroup] = new List<BaseEquipmentItem>();
        }
        //---
        if (item.itemType == (int)GrowthType.Material)
        {
            for (int n = 0; n < sellRecordMap[curItemGroup].Count; n++)
            {
                var element = sellRecordMap[curItemGroup][n];
                if (element.ID == item.ID)
                {
                    MaterialItem element0 = element as MaterialItem;
                    MaterialItem item0 = item as MaterialItem;
                    if (element0 != null && item0 != null)
                    {
                        // For example a recorded 5 less 2 leaves 3, while taking 5 or more removes
                        // the entry; the loop stops after the first entry with the same ID.
                        if (element0.number <= item0.number)
                        {
                            sellRecordMap[curItemGroup].Remove(element);
                        }
                        else
                        {
                            element0.number -= item0.number;
                        }
                        return;
                    }
                }
            }
        }
        else
        {
            // Equipment is found by seq through FindIndex; an item not in the record is ignored.
            int index = FindIndex(sellRecordMap[curItemGroup], item);
            if (index != -1)
            {
                sellRecordMap[curItemGroup].RemoveAt(index);
            }
        }
    }

    /// <summary>
    /// Linear search with CheckEqual; gives the first matching index, or -1 when no match is found
    /// or the list is empty.
    /// </summary>
    int FindIndex(List<BaseEquipmentItem> list, BaseEquipmentItem item)
    {
        for (int n = 0; n < list.Count; n++)
        {
            var element = list[n];
            if (CheckEqual(element, item))
            {
                return n;
            }
        }

        return -1;
    }

    /// <summary>
    /// The first press in normal mode only switches to sell mode. Later presses send the picks if
    /// any group list is not empty, and otherwise show a tip asking the player to select goods.
    /// </summary>
    public void OnClickSellBtn()
    {
        if (mode == BagMenuMode.normal)
        {
            // Passing false switches the rows' look in place through InvalidItems instead of
            // rebuilding the lists.
            this.ShowSellMode(false);
        }
        else
        {
            // Sending and clearing happen once, on the first non-empty list, since SendRecordMap
            // already gathers every group.
            foreach (var items in sellRecordMap.Values)
            {
                if (items.Count > 0)
                {
                    SendRecordMap();
                    ResetSellRecord();
                    return;
                }
            }
            TipsWindow.TipWindowArgs info = new TipsWindow.TipWindowArgs();
            info.title = Localization.Get("SelectSellGoods");
            EventManager.InvokeEventDelegate(EventId.INIT_TIPSWINDOW, info, 260, null, null);
        }
    }

    /// <summary>
    /// Joins the lists from all groups into one, logs each name and hands the list to
    /// PlayerBag.SendSellItem in one call.
    /// </summary>
    void SendRecordMap()
    {
        List<BaseEquipmentItem> list = new List<BaseEquipmentItem>();
        foreach (var value in sellRecordMap.Values)
        {
            list.AddRange(value);
        }
        foreach (var item in list)
        {
            DebugHelper.LogSell("send sell " + item.itemName);
        }
        PlayerCharacters.Instance.PlayerBag.SendSellItem(list);
    }

    /// <summary>
    /// Clears the picks of every group; the dictionary itself is kept.
    /// </summary>
    void ResetSellRecord()
    {
        sellRecordMap.Clear();
    }
    #endregion

    /// <summary>
    /// The payload must be a BaseEquipmentItem; its seq and type, cast to GrowthType, go to the
    /// equipment bag's select request.
    /// </summary>
    void OnClickEquipItem(object obj)
    {
        BaseEquipmentItem item = (BaseEquipmentItem)obj;
        PlayerCharacters.Instance.PlayerBag.equipmentBag.SendSelectREQ(item.seq, (GrowthType)item.itemType);
    }
    #endregion

    #region // Public

    void ShowNormalMode(bool updateBag = true)
    {
        mode = BagMenuMode.normal;
        ApplyCurMode(updateBag);
    }

    void ShowSellMode(bool updateBag = true)
    {
        mode = BagMenuMode.sell;
        ApplyCurMode(updateBag);
    }

    /// <summary>
    /// Switches the sell view to match the mode, then either rebuilds the list through
    /// UpdateBagMenu with a re-sort or only invalidates the current rows.
    /// </summary>
    void ApplyCurMode(bool updateBag)
    {
        if (mode == BagMenuMode.sell)
        {
            sellView.ShowSell();
        }
        else
        {
            sellView.ShowNormal();
        }

        // A rebuild through UpdateBagMenu also clears the sell record, so switching modes with
        // updateBag true drops all picks.
        if (updateBag)
        {
            this.UpdateBagMenu(true);
        }
        else
        {
            this.stsvManager.InvalidItems(true);
        }
    }

    /// <summary>
    /// Scans every group's record with CheckEqual: a matching material gives its picked number cast
    /// to int, a matching equipment item gives 1, and no match gives -1.
    /// </summary>
    int GetSellingCount(BaseEquipmentItem obj)
    {
        foreach (var items in sellRecordMap.Values)
        {
            foreach (var item in items)
            {
                if (CheckEqual(item, obj))
                {
                    if (item is MaterialItem)
                    {
                        return (int)((item as MaterialItem).number);
                    }
                    else
                    {
                        return 1;
                    }
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// Two materials are equal when their GetSeq values match, and two non-materials when their seq
    /// fields match; a material and a non-material are never equal.
    /// </summary>
    bool CheckEqual(BaseEquipmentItem one, BaseEquipmentItem two)
    {
        if (one is MaterialItem && two is MaterialItem)
        {
            MaterialItem item = (MaterialItem)one;
            if (item.GetSeq() == (two as MaterialItem).GetSeq())
            {
                return true;
            }
        }
        else if (one is MaterialItem || two is MaterialItem)
        {
            // A material is never equal to a non-material, so mixed kinds are rejected here before
            // any seq is compared.
            return false;
        }
        else
        {
            if (one.seq == two.seq)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Hides the compose popup that DoSuccessRayFX showed.
    /// </summary>
    public void closeSuccessRayFX()
    {
        successRayFX.Success.SetActive(false);
    }

    /// <summary>
    /// Leaves the panel by popping it from the shared menu stack.
    /// </summary>
    public void Close()
    {
        MenuController.GetInstance().PopPanel();
    }

    /// <summary>
    /// Shared by every toggle wired to ToggleChangeSound, so it silences only the first call
    /// overall, not one per toggle.
    /// </summary>
    bool firstRun = true;
    /// <summary>
    /// Plays the confirm sound when a toggle turns on, except for the first call. Any call that
    /// does not play a sound, a toggle turning off included, clears firstRun, so the first turn-on
    /// is silent only if nothing came before it.
    /// </summary>
    public void ToggleChangeSound(UIToggle tg)
    {
        if (tg.value && !firstRun)
        {
            if (UISoundManager.GetInstance())
            {
                UISoundManager.GetInstance().PlayConfirm();
            }
        }
        else
        {
            firstRun = false;
        }
    }

    public void LookToLeft()
    {
        this.TurnTo(false);
    }

    public void LookToRight()
    {
        this.TurnTo(true);
    }

    /// <summary>
    /// Passes the direction to the scroll view of each group whose view node is active in the
    /// hierarchy, so a hidden tab is not scrolled.
    /// </summary>
    private void TurnTo(bool left)
    {
        foreach (var item in this.allGroup)
        {
            if (item.viewNode.gameObject.activeInHierarchy)
            {
                SimpleTabScrollView tsv = item.simpleTabScrollView;
                if (tsv != null)
                {
                    tsv.TurnTo(left);
                }
            }
        }
    }

    public void PlayButtonSound()
    {
        if (UISoundManager.GetInstance())
        {
            UISoundManager.GetInstance().PlayConfirm();
        }
    }
    #endregion
}
