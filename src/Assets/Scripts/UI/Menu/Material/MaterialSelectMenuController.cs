/*
 * Drives the menu where the player picks an upgrade target or the materials to feed into it.
 * ReceiveEnterMenuMsg sets the selection mode and fills, through the Show*Data methods, the model
 * list of an STSVManager that OnEnable builds and OnDisable releases; SetItem binds each model to
 * its view. Item clicks arrive through the MaterialSelect event, which adds or removes MaterialMsg
 * entries in PlayerUpgrade's list and records them locally so BackAndClean can undo them. Update
 * keeps the exp and gold labels and the auto-select button in step with that list every frame.
 * TimeTrace and ParentNotify are small helpers beside the menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Logs the wall time between Start and Stop, in seconds, as a warning. Start must come before Stop
/// because the stopwatch only exists after Start, and each Start begins a fresh count.
/// </summary>
public class TimeTrace
{
    private System.Diagnostics.Stopwatch stopwatch;

    public TimeTrace()
    {
    }
    
    public void Start()
    {
        stopwatch = new System.Diagnostics.Stopwatch();

        stopwatch.Start();
    }

    public void Stop(string info)
    {
        stopwatch.Stop();
    
        System.TimeSpan time = stopwatch.Elapsed;

        GameDebug.LogWarning(info + " " + time.TotalSeconds);
    }
}

/// <summary>
/// Carries a selection mode together with the object that sent it; both default to none or null.
/// </summary>
public class ParentNotify
{
    public SelectType selectType = SelectType.Type_None;
    public GameObject msgSender = null;
    public ParentNotify(SelectType selected = SelectType.Type_None, GameObject p_msgSender = null)
    {
        selectType = selected;
        msgSender = p_msgSender;
    }
}

public class MaterialSelectMenuController : MonoBehaviour {
    /// <summary>
    /// Orders views with nulls first, then by ascending expProvide: exp 5, null, 2 sorts to null,
    /// 2, 5. Equal exp compares as 0, so List.Sort may leave such items in any order.
    /// </summary>
    class GearItemCmp : IComparer<GearItemView>
    {
        public int Compare(GearItemView itemA, GearItemView itemB)
        {
            if (itemA == null && itemB == null)
            {
                return 0;
            }
            if (itemA != null && itemB == null)
            {
                return 1;
            }
            if (itemA == null && itemB != null)
            {
                return -1;
            }
            if (itemA.GetItem().expProvide == itemB.GetItem().expProvide)
            {
                return 0;
            }
            if (itemA.GetItem().expProvide > itemB.GetItem().expProvide)
            {
                return 1;
            }
            if (itemA.GetItem().expProvide < itemB.GetItem().expProvide)
            {
                return -1;
            }
            return 0;
        }
    }
    /// <summary>
    /// Per-category badges. init hides all four; Show only turns on those whose bag reports
    /// HasItemNeedUpgrade and never hides one, so init has to run first to clear badges from
    /// earlier.
    /// </summary>
    [System.Serializable]
    public class UpgradeTips
    {
        public GameObject hero;
        public GameObject mount;
        public GameObject weapon;
        public GameObject pet;
        public void init()
        {
            hero.SetActive(false);
            mount.SetActive(false);
            weapon.SetActive(false);
            pet.SetActive(false);
        }
        public void Show()
        {
            PlayerBag playerBag = PlayerCharacters.Instance.PlayerBag;
            if (playerBag.equipmentBag.HeroBag.HasItemNeedUpgrade == true)
            {
                hero.SetActive(true);
            }
            if (playerBag.equipmentBag.MountBag.HasItemNeedUpgrade == true)
            {
                mount.SetActive(true);
            }
            if (playerBag.equipmentBag.WeaponBag.HasItemNeedUpgrade == true)
            {
                weapon.SetActive(true);
            }
            if (playerBag.equipmentBag.PetBag.HasItemNeedUpgrade == true)
            {
                pet.SetActive(true);
            }
        }
    }
    public UpgradeTips upgradeTips;
    public GameObject tipsWindowsOkButton;

    public GameObject parentNode;

    public GameObject itemPrefab;

    public GameObject Bg;

    public GameObject ClarrifyButton;

    public GameObject BackButton;

    public GameObject tipsWindow;

    public UILabel expProvide;

    public UILabel goldCost;

    public GameObject clarrifyButton;

    /// <summary>
    /// MaterialMsg entries this menu added to PlayerUpgrade's list, kept so BackAndClean can remove
    /// exactly those.
    /// </summary>
    private List<MaterialMsg> tempMaterialList = null;

    /// <summary>
    /// Items this menu flagged isSelectToMaterial; BackAndClean sets them back to false.
    /// </summary>
    private List<BaseEquipmentItem> baseItemList = null;

    /// <summary>
    /// The mode set by ReceiveEnterMenuMsg. The Show*Data methods read it to choose filtering and
    /// sort order, and SetItem passes it to each view.
    /// </summary>
    private SelectType CurrSelectType = SelectType.Type_None;

    public UISprite HeroSprite;
    public UISprite WeaponSprite;
    public UISprite MountSprite;
    public UISprite PetSprite;

    public UIButton heroButton;
    public UIButton weaponButton;
    public UIButton mountButton;
    public UIButton petButton;

    /// <summary>
    /// Original normal sprites, captured in Awake so the tab triggers can restore buttons after
    /// blanking the active one.
    /// </summary>
    private string heroButtonSpriteName;
    private string weaponButtonSpriteName;
    private string mountButtonSpriteName;
    private string petbuttonSpritename;

    public GameObject materialView;
    public Transform materialViewPos;
    /// <summary>
    /// Material view position captured in Awake. Non-material modes restore it, while material mode
    /// moves the view to materialViewPos.
    /// </summary>
    private Vector3 originPos;

    /// <summary>
    /// Created anew on each OnEnable and released on OnDisable, so its ModelList only lives while
    /// the menu is enabled.
    /// </summary>
    private STSVManager<BaseEquipmentItem, GearItemView> stsvManager;

    /// <summary>
    /// Static, so one stopwatch is shared by every instance of this menu.
    /// </summary>
    public static TimeTrace timeTrace = new TimeTrace();

    public UISprite LevelupTitle;

    public UIButton AutoSelectButton;
    /// <summary>
    /// Runs before this object's first OnEnable, so the lists, saved sprites and origin position
    /// exist before any tab or mode uses them. CurMaterialType is reset to Hero here, and OnEnable
    /// reads it to pick the visible category sprite.
    /// </summary>
    void Awake()
    {
        tempMaterialList = new List<MaterialMsg>();

        baseItemList = new List<BaseEquipmentItem>();

        heroButtonSpriteName = heroButton.normalSprite;
        weaponButtonSpriteName = weaponButton.normalSprite;
        mountButtonSpriteName = mountButton.normalSprite;
        petbuttonSpritename = petButton.normalSprite;
       

        originPos = materialView.gameObject.transform.position;

        PlayerUpgrade.Instance.CurMaterialType = GrowthType.Hero;

        EventManager.RegisterHandler("EnableAutoSelectBtn", EnableAutoSelectBtn);
        EventManager.RegisterHandler("MaterialSelect", MaterialSelect);
    }

    void OnDestroy()
    {
        EventManager.RemoveHandler("EnableAutoSelectBtn", EnableAutoSelectBtn);
        EventManager.RemoveHandler("MaterialSelect", MaterialSelect);

    }

	// Update is called once per frame
	void Update () {
        // This check runs every frame, so the effect of DisableAutoSelectBtn or
        // EnableAutoSelectBtn only lasts until the next Update.
        CheckAutoSelectBtn();

        // The two branches cover every case: a non-empty list shows PlayerUpgrade's total exp and
        // gold, and an empty one blanks both labels.
        if (PlayerUpgrade.Instance.GetMaterialList().Count > 0)
        {
            expProvide.text = PlayerUpgrade.Instance.GetMaterialExp().ToString();
            goldCost.text = PlayerUpgrade.Instance.GetGoldConsume().ToString();
        }

        if (PlayerUpgrade.Instance.GetMaterialList().Count == 0)
        {
            expProvide.text = string.Empty;
            goldCost.text = string.Empty;
        }
	}
    /// <summary>
    /// Reverses OnEnable's collider and effect events. Any TweenScale is rewound to scale from zero
    /// to one and enabled, so it plays when the menu next shows.
    /// </summary>
    void OnDisable()
    { 
        EventManager.InvokeEventDelegate("EnableColliders", null);

        EventManager.InvokeEventDelegate("OpenSpEs", null);

        if (GetComponent<TweenScale>())
        {
            TweenScale tween = GetComponent<TweenScale>();
            tween.from = Vector3.zero;
            tween.to = Vector3.one;
            tween.ResetToBeginning();

            tween.enabled = true;
        }

        stsvManager.Release();
    }
    void OnEnable()
    {
        // Binds a new manager to the scroll view found under parentNode. customSetItem is set
        // before any Refresh so views are filled through SetItem.
        stsvManager = new STSVManager<BaseEquipmentItem, GearItemView>(parentNode.GetComponentInChildren<SimpleTabScrollView>(), itemPrefab);
        stsvManager.customSetItem = SetItem;

        EventManager.InvokeEventDelegate("DisableColliders", null);

        EventManager.InvokeEventDelegate("CloseSpE", null);

        tipsWindow.SetActive(false);

        HeroSprite.gameObject.SetActive(false);
        WeaponSprite.gameObject.SetActive(false);
        MountSprite.gameObject.SetActive(false);
        PetSprite.gameObject.SetActive(false);

        // Only the sprite of the current growth type is shown; a type not listed leaves all four
        // hidden.
        switch (PlayerUpgrade.Instance.CurMaterialType)
        {
            case GrowthType.Hero:
                HeroSprite.gameObject.SetActive(true);
                break;
            case GrowthType.Weapon:
                WeaponSprite.gameObject.SetActive(true);
                break;
            case GrowthType.Mount:
                MountSprite.gameObject.SetActive(true);
                break;
            case GrowthType.Pet:
                PetSprite.gameObject.SetActive(true);
                break;
        }
    }

    void SetItem(BaseEquipmentItem modelItem, GearItemView viewItem)
    {
        viewItem.SetItemData(modelItem, CurrSelectType);
    }

    /// <summary>
    /// Sets up the panel for a mode. It clears badges and PlayerUpgrade's material list first.
    /// Material mode hides the background and the back and clarify buttons, shows the tips window
    /// and moves the view; other modes restore them.
    /// </summary>
    void ReceiveEnterMenuMsg(SelectType selectType)
    {

        CurrSelectType = selectType;

        upgradeTips.init();
        PlayerUpgrade.Instance.ClearMaterialList();

        if (selectType == SelectType.Select_Material)
        {
            Bg.SetActive(false);

            ClarrifyButton.SetActive(false);

            if (!tipsWindow.activeInHierarchy)
            {
                tipsWindow.SetActive(true);
            }

            materialView.gameObject.transform.position = materialViewPos.position;

            BackButton.SetActive(false);
        }
        else
        {
            Bg.SetActive(true);

            ClarrifyButton.SetActive(true);

            materialView.gameObject.transform.position = originPos;

            BackButton.SetActive(true);
        }

        // Material mode lists stacked materials first, then equipment of the current growth type.
        // The two target modes list equipment only, and each sets the level-up title to match.
        if (selectType == SelectType.Select_Material)
        {
            clarrifyButton.SetActive(false);

            stsvManager.ModelList.Clear();

            ShowMaterialData();

            ShowEquipmentData();

            stsvManager.Refresh();
        }
        else if (selectType == SelectType.Select_Level_Up_Target)
        {
            clarrifyButton.SetActive(true);

            stsvManager.ModelList.Clear();

            ShowEquipmentData();

            stsvManager.Refresh();

            LevelupTitle.gameObject.SetActive(true);

        }
        else if (selectType == SelectType.Select_Upgrade_Target)
        {
            upgradeTips.Show();

            clarrifyButton.SetActive(true);

            stsvManager.ModelList.Clear();

            ShowEquipmentData();

            stsvManager.Refresh();

            LevelupTitle.gameObject.SetActive(false);
        }
    }

    void DisableAutoSelectBtn()
    {
        AutoSelectButton.gameObject.SetActive(false);
    }
    void EnableAutoSelectBtn()
    {
        AutoSelectButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// The auto-select button shows only while no material is queued. activeInHierarchy is checked
    /// first so SetActive runs only when the state changes.
    /// </summary>
    void CheckAutoSelectBtn()
    {
        if (PlayerUpgrade.Instance.GetMaterialList().Count <= 0)
        {
            if (!AutoSelectButton.gameObject.activeInHierarchy)
            {
                AutoSelectButton.gameObject.SetActive(true);
            }
        }
        else
        {
            if (AutoSelectButton.gameObject.activeInHierarchy)
            {
                AutoSelectButton.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Reads the views the scroll view has already built, not the model list. It keeps those whose
    /// item is of Material type with a positive expProvide and skips children without a
    /// GearItemView.
    /// </summary>
    void SearchExpMaterial(List<GearItemView> list)
    {
        SimpleTabScrollView stsv = parentNode.GetComponentInChildren<SimpleTabScrollView>();
        foreach (Transform child in stsv.items)
        {
            GearItemView gearItemView = child.GetComponent<GearItemView>();
            if(gearItemView == null)
            {
                continue;
            }
            if(gearItemView.GetItem().itemType != (int)GrowthType.Material
                || gearItemView.GetItem().expProvide <= 0)
            {
                continue;
            }
            list.Add(gearItemView);
        }
    }
    /// <summary>
    /// Ascending by expProvide, for List.Sort.
    /// </summary>
    public static int CompareWithExp<T>(T l, T r) where T : GearItemView
    {
        if (l.GetItem().expProvide == r.GetItem().expProvide)
        {
            return 0;
        }
        if (l.GetItem().expProvide < r.GetItem().expProvide)
        {
            return -1;
        }
        if (l.GetItem().expProvide > r.GetItem().expProvide)
        {
            return 1;
        }

        return 0;
    }
    /// <summary>
    /// Stops early when there are no exp materials, no target, or the target needs no exp.
    /// Otherwise it takes up to five materials, smallest first, until their exp reaches what the
    /// target needs for full level. With need 250 and exp 50, 100, 150, the sums run 50, 150, 300,
    /// so three are taken. Each pick is toggled through its own view, then the auto-select button
    /// is hidden and the panel closes through ButtonOkClick.
    /// </summary>
    public void AutoSelectExpMaterial()
    {
        List<GearItemView> list = new List<GearItemView>();
        List<GearItemView> selectedList = new List<GearItemView>();
        SearchExpMaterial(list);
        list.Sort(CompareWithExp);
        if (list.Count == 0)
        {
            return;
        }

        if (PlayerUpgrade.Instance.ItemCurrentHanle == null)
        {
            return;
        }
        // The float result is truncated to int, so a need below 1 becomes 0 and ends the method.
        int needExp = (int)PlayerUpgrade.Instance.ItemCurrentHanle.GetFullLevelExpNeeded();
        if(needExp == 0)
        {
            return;
        }
        int providedExp = 0;
        for (int i = 0; i < 5 && i < list.Count; i++)
        {
            selectedList.Add(list[i]);
            providedExp += (int)list[i].GetItem().expProvide;
            if (providedExp >= needExp)
            {
                break;
            }
        }
        for (int i = 0; i < selectedList.Count; i++)
        {
            selectedList[i].ButtonClickSelectCurrent();
        }

        DisableAutoSelectBtn();
        ButtonOkClick();
    }

    /// <summary>
    /// Adds material instances whose base entry gives exp, taking at most number instances per id.
    /// A number of 3 with 5 instances adds the first 3; with 2 instances it adds 2. Ids with no
    /// instance list are skipped.
    /// </summary>
    void ShowMaterialData()
    {
        Dictionary<int, MaterialItem> baseData = PlayerCharacters.Instance.PlayerBag.materialBag.GetMaterialData();

        Dictionary<int, List<MaterialItem>> instanceData = PlayerCharacters.Instance.PlayerBag.materialBag.GetMaterialInstanceDic();

        foreach (KeyValuePair<int, MaterialItem> t in baseData)
        {
            if (t.Value.expProvide == 0)
            {
                continue;
            }
            if (instanceData.ContainsKey(t.Value.ID))
            {
                List<MaterialItem> materialList = instanceData[t.Value.ID];
                for (int j = 0; j < t.Value.number && j < materialList.Count; j++)
                {
                    MaterialItem instance = materialList[j];

                    stsvManager.ModelList.Add(instance);
                }
            }
        }
    }

    /// <summary>
    /// Fills the list for the category stored in CurMaterialType.
    /// </summary>
    void ShowEquipmentData()
    {
        if (PlayerUpgrade.Instance.CurMaterialType == GrowthType.Hero)
        {
            ShowHeroEquipData();
        }
        else if (PlayerUpgrade.Instance.CurMaterialType == GrowthType.Weapon)
        {
            ShowWeaponEquipData();
        }
        else if (PlayerUpgrade.Instance.CurMaterialType == GrowthType.Mount)
        {
            ShowMountEquipData();
        }
        else if (PlayerUpgrade.Instance.CurMaterialType == GrowthType.Pet)
        {
            ShowPetEquipData();
        }
        else
        {
            GameDebug.LogWarning("Damn growth type err");
        }
    }

    /// <summary>
    /// Hero tab: the active button gets an empty normal sprite and the others get their saved
    /// sprites back. Then the category sprite is switched and the list is rebuilt for heroes.
    /// Because the data method stores the type, the tab choice carries into the next OnEnable.
    /// </summary>
    public void ShowHeroEquipTriger()
    {
        heroButton.normalSprite = string.Empty;

        mountButton.normalSprite = mountButtonSpriteName;
        weaponButton.normalSprite = weaponButtonSpriteName;
        petButton.normalSprite = petbuttonSpritename;

        HeroSprite.gameObject.SetActive(true);
        WeaponSprite.gameObject.SetActive(false);
        MountSprite.gameObject.SetActive(false);
        PetSprite.gameObject.SetActive(false);

		stsvManager.ModelList.Clear();

		ShowHeroEquipData();

		stsvManager.Refresh();
    }
    /// <summary>
    /// Same pattern as the hero tab, for mounts.
    /// </summary>
    public void ShowMountEquipTriger()
    {
        heroButton.normalSprite = heroButtonSpriteName;
        mountButton.normalSprite = string.Empty;
        weaponButton.normalSprite = weaponButtonSpriteName;
        petButton.normalSprite = petbuttonSpritename;

        HeroSprite.gameObject.SetActive(false);
        WeaponSprite.gameObject.SetActive(false);
        MountSprite.gameObject.SetActive(true);
        PetSprite.gameObject.SetActive(false);

		stsvManager.ModelList.Clear();

		ShowMountEquipData();

		stsvManager.Refresh();
    }
    /// <summary>
    /// Same pattern as the hero tab, for weapons.
    /// </summary>
    public void ShwoWeaponEquipTriger()
    {
        heroButton.normalSprite = heroButtonSpriteName;
        mountButton.normalSprite = mountButtonSpriteName;
        weaponButton.normalSprite = string.Empty;
        petButton.normalSprite = petbuttonSpritename;

        HeroSprite.gameObject.SetActive(false);
        WeaponSprite.gameObject.SetActive(true);
        MountSprite.gameObject.SetActive(false);
        PetSprite.gameObject.SetActive(false);

		stsvManager.ModelList.Clear();

		ShowWeaponEquipData();

		stsvManager.Refresh();
    }
    /// <summary>
    /// Same pattern as the hero tab, for pets.
    /// </summary>
    public void ShwoPetEquipTriger()
    {
        heroButton.normalSprite = heroButtonSpriteName;
        mountButton.normalSprite = mountButtonSpriteName;
        weaponButton.normalSprite = weaponButtonSpriteName;
        petButton.normalSprite = string.Empty;
        
        HeroSprite.gameObject.SetActive(false);
        WeaponSprite.gameObject.SetActive(false);
        MountSprite.gameObject.SetActive(false);
        PetSprite.gameObject.SetActive(true);

		stsvManager.ModelList.Clear();

		ShowPetEquipData();

		stsvManager.Refresh();
    }
    /// <summary>
    /// Works on a copy of the bag's list so that removing and sorting leave the bag unchanged. In
    /// material mode, when a target exists, the target and the equipped hero are removed so neither
    /// is offered as material, and the rest is sorted for material use. The target modes use their
    /// own orderings, and any other mode keeps bag order.
    /// </summary>
    public void ShowHeroEquipData()
    {
        List<HeroItem> heroList = new List<HeroItem>(PlayerCharacters.Instance.PlayerBag.equipmentBag.HeroBag.HeroList);
        if (PlayerUpgrade.Instance.ItemCurrentHanle != null
            && CurrSelectType == SelectType.Select_Material)
        {
            heroList.Remove(PlayerUpgrade.Instance.ItemCurrentHanle as HeroItem);

            heroList.Remove(PlayerCharacters.Instance.PlayerBag.equipmentBag.HeroBag.curHero);

            heroList.Sort(PlayerEquipmentBag.Compare_As_Material);
        }
        else if (CurrSelectType == SelectType.Select_Level_Up_Target)
        {
            heroList.Sort(PlayerEquipmentBag.Compare_LevelUp);
        }
        else if (CurrSelectType == SelectType.Select_Upgrade_Target)
        {
            heroList.Sort(PlayerEquipmentBag.Compare_Upgrade);
        }

        foreach (HeroItem instance in heroList)
        {
            stsvManager.ModelList.Add(instance);
        }
        
            // Records the category; ShowEquipmentData and OnEnable read it later.
            PlayerUpgrade.Instance.CurMaterialType = GrowthType.Hero;


            StartCoroutine(PopTutorialNextFrame());
    }
    IEnumerator PopTutorialNextFrame()
    {
        yield return null;
        foreach (Transform child in parentNode.GetComponentInChildren<SimpleTabScrollView>().items)
        {
            if (child != null && child.gameObject.activeSelf)
            {
                GearItemView item = child.GetComponent<GearItemView>();
                if (item == null)
                {
                    continue;
                }
                break;
            }
        }
    }
    /// <summary>
    /// Same filtering and sorting as ShowHeroEquipData, for weapons, with the equipped weapon
    /// removed in material mode.
    /// </summary>
    public void ShowWeaponEquipData()
    {
        List<WeaponItem> weaponList = new List<WeaponItem>(PlayerCharacters.Instance.PlayerBag.equipmentBag.WeaponBag.WeaponList);
        if (PlayerUpgrade.Instance.ItemCurrentHanle != null
            && CurrSelectType == SelectType.Select_Material)
        {
            weaponList.Remove(PlayerUpgrade.Instance.ItemCurrentHanle as WeaponItem);

            weaponList.Remove(PlayerCharacters.Instance.PlayerBag.equipmentBag.WeaponBag.curWeapon);

            weaponList.Sort(PlayerEquipmentBag.Compare_As_Material);
        }
        else if (CurrSelectType == SelectType.Select_Level_Up_Target)
        {
            weaponList.Sort(PlayerEquipmentBag.Compare_LevelUp);
        }
        else if (CurrSelectType == SelectType.Select_Upgrade_Target)
        {
            weaponList.Sort(PlayerEquipmentBag.Compare_Upgrade);
        }

        foreach (WeaponItem instance in weaponList)
        {
			stsvManager.ModelList.Add(instance);
        }

        PlayerUpgrade.Instance.CurMaterialType = GrowthType.Weapon;
    }

    /// <summary>
    /// Same as ShowHeroEquipData, for mounts, with the equipped mount removed in material mode.
    /// </summary>
    public void ShowMountEquipData()
    {
        List<MountItem> mountList = new List<MountItem>(PlayerCharacters.Instance.PlayerBag.equipmentBag.MountBag.MountList);
        if (PlayerUpgrade.Instance.ItemCurrentHanle != null
            && CurrSelectType == SelectType.Select_Material)
        {
            mountList.Remove(PlayerUpgrade.Instance.ItemCurrentHanle as MountItem);

            mountList.Remove(PlayerCharacters.Instance.PlayerBag.equipmentBag.MountBag.curMount);

            mountList.Sort(PlayerEquipmentBag.Compare_As_Material);
        }
        else if (CurrSelectType == SelectType.Select_Level_Up_Target)
        {
            mountList.Sort(PlayerEquipmentBag.Compare_LevelUp);
        }
        else if (CurrSelectType == SelectType.Select_Upgrade_Target)
        {
            mountList.Sort(PlayerEquipmentBag.Compare_Upgrade);
        }

        foreach (MountItem instance in mountList)
        {
			stsvManager.ModelList.Add(instance);
        }

        PlayerUpgrade.Instance.CurMaterialType = GrowthType.Mount;
    }

    /// <summary>
    /// Same as ShowHeroEquipData, for pets, with the equipped pet removed in material mode.
    /// </summary>
    public void ShowPetEquipData()
    {
        List<PetItem> petList = new List<PetItem>(PlayerCharacters.Instance.PlayerBag.equipmentBag.PetBag.PetList);

        if (PlayerUpgrade.Instance.ItemCurrentHanle != null
            && CurrSelectType == SelectType.Select_Material)
        {
            petList.Remove(PlayerUpgrade.Instance.ItemCurrentHanle as PetItem);

            petList.Remove(PlayerCharacters.Instance.PlayerBag.equipmentBag.PetBag.curPet);

            petList.Sort(PlayerEquipmentBag.Compare_As_Material);
        }
        else if (CurrSelectType == SelectType.Select_Level_Up_Target)
        {
            petList.Sort(PlayerEquipmentBag.Compare_LevelUp);
        }
        else if (CurrSelectType == SelectType.Select_Upgrade_Target)
        {
            petList.Sort(PlayerEquipmentBag.Compare_Upgrade);
        }

        foreach (PetItem instance in petList)
        {
			stsvManager.ModelList.Add(instance);
        }

        PlayerUpgrade.Instance.CurMaterialType = GrowthType.Pet;
    }

    /// <summary>
    /// Closes the panel and signals UpdateItemIcon, leaving the queued materials in PlayerUpgrade's
    /// list. The grid icons are reset only when that list exists and is empty.
    /// </summary>
    public void ButtonOkClick()
    {
        MenuController.GetInstance().PopPanel();
        EventManager.InvokeEventDelegate("UpdateItemIcon", null);

        List<MaterialMsg> nowMList = PlayerUpgrade.Instance.GetMaterialList();
        if (nowMList != null)
        {
            if (nowMList.Count == 0)
            {
                MaterialShowGrids.GetInstance().ResetMaterialIcons();
            }
        }
    }

    /// <summary>
    /// In upgrade-target mode it only closes the panel. Otherwise it also clears the materials
    /// grid, raises MaterialSelected and clears the selected counts in PlayerUpgrade.
    /// </summary>
    public void BackPrevious()
    {
        if (CurrSelectType == SelectType.Select_Upgrade_Target)
        {
            MenuController.GetInstance().PopPanel();

            return;
        }

        MenuController.GetInstance().PopPanel();

        EventManager.InvokeEventDelegate("ClearMaterialsGrid", null);

        // Reset MaterialList;
        EventManager.InvokeEventDelegate("MaterialSelected", null);

        PlayerUpgrade.Instance.ClearSelectedNums();
    }

    /// <summary>
    /// Undoes only what this menu added: it removes its own messages from PlayerUpgrade's list,
    /// unflags its items, clears the current target and empties both local lists. The lists are
    /// null only before Awake, and then it does nothing.
    /// </summary>
    public void BackAndClean()
    {
        if(tempMaterialList == null

            || baseItemList == null)
        {
            return;
        }

        foreach (MaterialMsg material in tempMaterialList)
        {
            PlayerUpgrade.Instance.GetMaterialList().Remove(material);
        }

        foreach (BaseEquipmentItem itemmaterial in baseItemList)
        {
            itemmaterial.isSelectToMaterial = false;
        }

        PlayerUpgrade.Instance.ItemCurrentHanle = null;

        baseItemList.Clear();
        tempMaterialList.Clear();
    }

    /// <summary>
    /// Toggles one clicked item. It ignores a null or non-item argument, an equipped item and the
    /// upgrade target itself, matched by seq. A selected item is removed from the queue, and an
    /// unselected one is added with a count of 1.
    /// </summary>
    public void MaterialSelect(object obj)
    {
        BaseEquipmentItem instance = obj as BaseEquipmentItem;
        if (instance == null || instance.isCurEquiped)
		{
            return;
        }

        if (instance.seq == PlayerUpgrade.Instance.ItemCurrentHanle.seq)
        { 
            return;
        }

        if (instance.isSelectToMaterial == true)
        {
            MaterialMsg msg = null;

            // Keeps the last matching message. Equipment matches on ID, type and seq; stacked
            // materials match on ID and type alone.
            foreach (MaterialMsg msg1 in PlayerUpgrade.Instance.GetMaterialList())
            {
                if (msg1.ID == instance.ID && (int)msg1.materialType == instance.itemType && msg1.seq == instance.seq)
                {
                    msg = msg1;
                }
                else if (instance.itemType == (int)GrowthType.Material && msg1.ID == instance.ID && msg1.materialType == GrowthType.Material)
                {
                    msg = msg1;
                }
            }

            if (msg != null)
            {
                GameDebug.Log("In Null");

                tempMaterialList.Remove(msg);

                PlayerUpgrade.Instance.RemoveIteminMaterialList(msg);

                instance.isSelectToMaterial = false;
            }


            // Cleared even when no message matched, so the item can be picked again.
            instance.isSelectToMaterial = false;

            return;
        }

        // Equipment carries its level into the message; materials use level 0. If PlayerUpgrade
        // rejects the message, nothing is recorded and the item is not flagged.
        if(instance.itemType != (int)GrowthType.Material)
        {
            MaterialMsg material = new MaterialMsg((GrowthType)instance.itemType, instance.ID, instance.iconName, instance.seq, instance.Level, 1);
            bool ret = PlayerUpgrade.Instance.AddMaterialToList(material, false);
            if(ret == false)
            {
                return;
            }
            tempMaterialList.Add(material);
            baseItemList.Add(instance);
            instance.isSelectToMaterial = true;
            GameDebug.Log(instance.seq);
        }
        else
        {
            MaterialMsg material = new MaterialMsg((GrowthType)instance.itemType, instance.ID, instance.iconName, instance.seq, 0, 1);
            bool ret = PlayerUpgrade.Instance.AddMaterialToList(material, false);
            if(ret == false)
            {
                return;
            }
            tempMaterialList.Add(material);
            baseItemList.Add(instance);
            instance.isSelectToMaterial = true;
            GameDebug.Log(instance.seq);
        }
    }

    /// <summary>
    /// Plays the confirm sound, only when a sound manager instance exists.
    /// </summary>
    public void PlayTabChangeSound()
    {
        if (UISoundManager.GetInstance())
        {
            UISoundManager.GetInstance().PlayConfirm();
        }

    }

    /// <summary>
    /// Same as the tab sound: confirm sound, only when a sound manager exists.
    /// </summary>
    public void PlayButtonSound()
    {
        if (UISoundManager.GetInstance())
        {
            UISoundManager.GetInstance().PlayConfirm();
        }
    }

    public void LookToLeft()
    {
        TurnTo(false);
    }

    public void LookToRight()
    {
        TurnTo(true);
    }

    /// <summary>
    /// Passes the flag to the scroll view's DragEnd: LookToLeft passes false and LookToRight true.
    /// It does nothing if no scroll view is found under parentNode.
    /// </summary>
    void TurnTo(bool left)
    {
        SimpleTabScrollView stsv = parentNode.GetComponentInChildren<SimpleTabScrollView>();

        if (stsv != null)
        {
            stsv.DragEnd(left);
        }
    }
}
