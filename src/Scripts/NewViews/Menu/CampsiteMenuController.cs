/*
 * Runs the campsite hero market. It lets the player browse the market's hero entries, see each
 * one's price or equip state, buy or equip it, and preview its 3D model, which a dedicated camera
 * renders into a texture. Awake wires up the render texture, the server reply handler and event
 * handlers, then Init_New collects the market's hero rows into heroItems. Each time the menu is
 * enabled it selects the equipped hero's entry and, one frame later, shows it through ChangeHero,
 * which fills prices and buttons (SetState), swaps the avatar model, and passes the shown Hero to
 * CharactorView and the star row. A purchase goes from BuyHero to PlayerBagManager, and the
 * server's reply lands in BuyHeroReply. Leaving through ClickOnBack or ExitCurrentMenu puts the
 * player's equipped hero, pet, mount, weapon and accessory back on the shared avatar.
 */
using System;
using System.Collections.Generic;
using Growth;
using OvRes;
using UnityEngine;
using PKGMETA;

/// <summary>
/// Campsite main view. The main funtion is change hero avatar, strengthen
/// propertys
/// </summary>
public class CampsiteMenuController : MonoBehaviour, IMenuAnimatorGetter
{
    public UITexture setPainting;
    public UISprite nameSprite;
    public UILabel fightTxt;
    public UILabel item_goldPrice;
    public UILabel item_dimondPrice;

    /// <summary>
    /// Panel shown by InitBuySuccess and hidden again by CloseSuccess.
    /// </summary>
    public GameObject shopBuySuccess;
    public UISprite buySuccessIcon;
    public UILabel buySuccessNameWhite;
    public UILabel buySuccessNameGreen;
    public UILabel buySuccessNameBlue;
    public UILabel buySuccessNamePurple;
    /// <summary>
    /// Star objects in display order; SetStars turns on as many as the shown hero has, from the
    /// first.
    /// </summary>
    public GameObject[] stars;
    public HeroStrengthen heroStrengthen;
    public CharactorView charactorView;

    /// <summary>
    /// This camera draws into the RenderTexture created in Awake, and canvas displays that same
    /// texture.
    /// </summary>
    public Camera avatarCamera;
    public UITexture canvas;

    public LegacyAnimationPlayer animationPlayer;

    public Animator animator;
    /// <summary>
    /// Read in two ways: ChangeHeroInfo indexes it by the avatar's knightType, and SetState
    /// searches it by texture name.
    /// </summary>
    public Texture[] bigBgs;

    private float timer;
    private float maxHeroHP;

    /// <summary>
    /// Describes the market entry currently on screen: SetState fills marketID, gold and diamond,
    /// and ChangeHero fills hero; BuyHero and EquipHero act on it.
    /// </summary>
    public class MarketHeroItem
    {
        public Hero hero;
        public int marketID;

        public int gold;
        public int diamond;
    }

    [Header("Menu Animator root")]
    public GameObject animatorRoot;
    /// <summary>
    /// Market rows whose item type is Hero, in the market dictionary's enumeration order; heroIndex
    /// indexes into this list.
    /// </summary>
    private List<ResBussinessMarket> heroItems = new List<ResBussinessMarket>();
    private MarketHeroItem marketHeroItem = new MarketHeroItem();

    /// <summary>
    /// Cached by GetInstance and cleared in OnDisable, so the next lookup after the menu is hidden
    /// searches again.
    /// </summary>
    private static CampsiteMenuController instance;

    /// <summary>
    /// To register a display texure to camera
    /// </summary>
    private void Awake()
    {
        // Width 568, height 320, with a 16-bit depth buffer; OnDestroy releases it.
        var renderTexture = new RenderTexture(568, 320, 16);
        avatarCamera.targetTexture = renderTexture;
        canvas.mainTexture = renderTexture;

        // This receiver, the HERO_CHANGE handler and the events subscribed in Init_New are removed
        // only in OnDestroy, so they keep firing while the menu is disabled.
        NetworkManager.Instance.AddMsgReceiver(1050, BuyHeroReply);

        Init_New();

        EventManager.RegisterHandler("HERO_CHANGE", Refresh);
    }

    void OnDestroy()
    {
        // Frees the GPU memory of the texture made in Awake, which the camera still references.
        var renderTexture = avatarCamera.targetTexture;
        if (renderTexture != null)
        {
            renderTexture.DiscardContents();
            renderTexture.Release();
        }

        NetworkManager.Instance.RemoveMsgReceiver(1050, BuyHeroReply);
        EventManager.RemoveHandler("HERO_CHANGE", Refresh);
        // The singletons are checked first because they may already be destroyed when this object
        // is torn down.
        if (PlayerAvatar.GetInstance())
            PlayerAvatar.GetInstance().AvatarChanged -= ChangeHeroInfo;
        if (DataManager.GetInstance())
            DataManager.GetInstance().capacityControl.capacityUpdated -= this.FightCapacityInvalid;
    }

    public static CampsiteMenuController GetInstance()
    {
        // Looks up the component on the menu object named "CampsiteMenu"; if it is not there, the
        // failure is logged and null is returned.
        if (!instance)
        {
            GameObject campsiteMenu = MenuController.GetInstance().GetMenu("CampsiteMenu");

            instance = campsiteMenu.GetComponent<CampsiteMenuController>();
            if (!instance)
            {
                GameDebug.Log("Can not find CampsiteMenuController instance");
            }
        }

        return instance;
    }

    public static void SetMode(bool showHeroNode)
    {
    }
    
    private void OnEnable()
    {
        // motionClip is played forward here and in reverse by ClickOnBack.
        animationPlayer.PlayForward(motionClip);

        EventManager.InvokeEventDelegate("MOVE_DOWN", null);

        // These handlers are removed again in OnDisable, so they are only active while the menu is
        // shown.
        EventManager.RegisterHandler("NEW_BAGMENU_UPDATE", ChangeCurrentAvatar);
        EventManager.RegisterHandler("HERO_STRENGTHEN_CHANGE", HeroChangeCallBack);
        EventManager.RegisterHandler("BUY_HERO_SUCCESS_TIPS", new System.Action<object>(ShowBuyHeroSuccessTips));

        ObjectStorage.SetActive("MainLine", false);
        ObjectStorage.SetActive("PetButton", false);

        fightTxt.text = ((int)DataManager.GetInstance().capacityControl.FightCapacity).ToString();

        if (MenuSceneController.GetInstance() != null)
            MenuSceneController.GetInstance().SwitchTarget(0, true);

        // Starts browsing at the entry of the currently equipped hero, or at entry 0 if none
        // matches.
        heroIndex = equipedHeroIndex;

        // ChangeHero(0) adds no offset, so after one frame it redraws the entry chosen on the line
        // above.
        StartCoroutine(DelayChangeHero());
    }

    private System.Collections.IEnumerator DelayChangeHero()
    {
        yield return null;
        ChangeHero(0);
    }

    private void OnDisable()
    {
        EventManager.RemoveHandler("NEW_BAGMENU_UPDATE", ChangeCurrentAvatar);
        EventManager.RemoveHandler("HERO_STRENGTHEN_CHANGE", HeroChangeCallBack);
        EventManager.RemoveHandler("BUY_HERO_SUCCESS_TIPS", new System.Action<object>(ShowBuyHeroSuccessTips));

        ObjectStorage.SetActive("MainLine", true);
        ObjectStorage.SetActive("PetButton", true);
        // Forces GetInstance to look the component up again the next time it is called.
        instance = null;
    }

    #region Animation
    
    public void ClickOnPackage()
    {
        // The bag panel is pushed first so that it exists when it receives the mode event.
        MenuController.GetInstance().PushPanel("BagMenuNew", MenuController.PanelMode.Modal);
        EventManager.InvokeEventDelegate("NEW_BAGMENU_MODE", (object)EquipmentMaterialBagView.Mode.all);
    }

    public void ClickOnStreath()
    {
        EnterMenu("UpgradeMenu");
    }

    public void ClickOnBack()
    {
        // The callback is assigned before the reverse animation starts so that it is in place when
        // the animation finishes; it restores the equipped avatar and then leaves the menu.
        animationPlayer.revertFinishCallBack = () =>
        {
            ChangeCurrentAvatar();
            MenuController.GetInstance().ExitMenu();
        };

        animationPlayer.PlayRevert(motionClip);
        // MOVE_UP pairs with the MOVE_DOWN raised in OnEnable.
        EventManager.InvokeEventDelegate("MOVE_UP", null);
    }

    public void CloseSuccess()
    {
        shopBuySuccess.SetActive(false);
    }


    #endregion

    #region Utilities
    private void ExitMenu()
    {
        StartCoroutine(ExitCurrentMenu(0));
    }

    /// <summary>
    /// Switch menu
    /// </summary>
    /// <param name="name">Name of next menu.</param>
    private void EnterMenu(string name)
    {
        // Does nothing if the target menu is already active; otherwise it plays Exit and enters
        // the target after a delay equal to the length of the layer-0 state read at this moment.
        if (!MenuController.GetInstance().GetMenu(name).activeInHierarchy)
        {
            // Campsite exit animation
            PlayExitAni();

            // The start time of the next menu is after the animation finished
            StartCoroutine(EnterNextMenu(name, animator.GetCurrentAnimatorStateInfo(0).length));
        }
    }

    /// <summary>
    /// Returns true whenever the item count has reached the capacity, even if no tip is shown. A
    /// tip appears only when IsFull is also true: at capacity 200 the player is told no more
    /// expansions exist, otherwise, if expansion row 0 exists, an expansion offer is shown.
    /// </summary>
    private bool isBagFull()
    {
        if (PlayerCharacters.Instance.PlayerBag.AllItemCount >= PlayerBag.curBagCapacity)
        {
            if (PlayerCharacters.Instance.PlayerBag.IsFull && PlayerBag.curBagCapacity == 200)
            {
                TipsWindow.TipWindowArgs argsFull = new TipsWindow.TipWindowArgs();
                argsFull.title = Localization.Get("NoMoreBags");
                EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", argsFull, 260, null, null);
            }
            else if (PlayerCharacters.Instance.PlayerBag.IsFull && DataManager.GetInstance().resContainer.HasResBagExpand(0))
            {
                TipsWindow.ExpandTipWndArgs expandArgs = new TipsWindow.ExpandTipWndArgs();
                var resBaseBag = DataManager.GetInstance().resContainer.GetResBagExpandDictionary();
                // The diamond price always comes from expansion row 0, and PlayerBag.ExpandBag is
                // passed as the confirm callback.
                expandArgs.diamondNum = (int)resBaseBag[0].dwDiamondPrice;

                expandArgs.title = Localization.Get("EnterGameWitBagfull");
                expandArgs.type = TipsWindow.ExpandTipWndArgs.eType.normal;

                EventManager.InvokeEventDelegate("INIT_EXPAND_BAG", expandArgs, null, PlayerBag.ExpandBag);
            }
            return true;
        }
        return false;
    }

    private System.Collections.IEnumerator ExitCurrentMenu(float time)
    {
        // With time 0 the wait still lasts until a later frame before the avatar is restored and
        // the menu is exited.
        yield return new WaitForSeconds(time);

        ChangeCurrentAvatar();
        MenuController.GetInstance().ExitMenu();
    }

    private System.Collections.IEnumerator EnterNextMenu(string name, float time)
    {
        yield return new WaitForSeconds(time);

        MenuController.GetInstance().EnterMenu(name);
    }

    private void PlayExitAni()
    {
        animator.Play("Exit");
    }

    #endregion

    #region IMenuAnimatorGetter implementation

    public Animator GetAnimator()
    {
        // Returns null when no animator root is assigned.
        if (animatorRoot == null)
        {
            return null;
        }

        return animatorRoot.GetComponent<Animator>();
    }

    /// <summary>
    /// Clip name shared by OnEnable's forward play and ClickOnBack's reverse play.
    /// </summary>
    public string motionClip = "CampsiteMenuMotion";

    #endregion

    #region Network messages
    
    /// <summary>
    /// Handles the server's hero purchase reply. It returns true only when iRet is 0; any other
    /// code goes to ErrorMsgHandler and the method returns false.
    /// </summary>
    bool BuyHeroReply(SCPkg pkg)
    {
        SC_PKG_HERO_BUY_RSP msg = pkg.stBody.stHeroBuyRsp;

        if (msg.iRet == 0)
        {
            PlaySoundSucess();
            // The gold and diamond totals are replaced with the server's values, not computed
            // locally.
            PlayerCharacters.Instance.PlayerBag.RoleMoney = msg.dwCurGold;
            PlayerCharacters.Instance.PlayerBag.RoleDiamond = msg.dwCurDiamond;
            DT_HERO hero = msg.stHero;
            //加入玩家背包中

            PlayerCharacters.Instance.PlayerBag.AddItem(hero);
            ResHero heroInfo = DataManager.GetInstance().resContainer.GetResHero(hero.iHeroID);
            // The level row ID is the hero's start ID plus its level minus one, e.g. start ID 100
            // at level 3 gives row 102.
            ResHeroLevel heroLevelInfo = DataManager.GetInstance().resContainer.GetResHeroLevel(heroInfo.iStartID + (int)hero.iHeroLevel - 1);

            //弹出物品获得
            TipsWindow.LotteryTipArgs itemArg = new TipsWindow.LotteryTipArgs();

            Dictionary<ITEM_TYPE, KeyValuePair<string, string>> lotteOprations = new Dictionary<ITEM_TYPE, KeyValuePair<string, string>>();
            string heroIconName = TdrHelper.ConvertTDRString(heroLevelInfo.szHeroIcon);
            lotteOprations.Add(ITEM_TYPE.HERO, new KeyValuePair<string, string>(heroIconName, (1).ToString()));
            itemArg.title = Localization.Get("BuySuccess");
            itemArg.values = lotteOprations;
            itemArg.fxType = 4;
            EventManager.InvokeEventDelegate("INIT_LOTTERYTIPS", itemArg, null, null);

            // dwSeq identifies the new hero instance that was just added to the bag.
            EventManager.InvokeEventDelegate("NEW_ITEM_NOTIFY", (int)msg.stHero.dwSeq);
            return true;
        }
        else
        {
            ErrorMsgHandler.HandleErrorMsg(msg.iRet);
        }
        return false;
    }

    private void ShowBuyHeroSuccessTips(object obj)
    {
        // If obj is not a LotteryTipArgs, the as cast passes null on to the coroutine.
        StartCoroutine(ShowBuyHeroSuccessTips(obj as TipsWindow.LotteryTipArgs));
    }

    private System.Collections.IEnumerator ShowBuyHeroSuccessTips(TipsWindow.LotteryTipArgs args)
    {
        // Raises INIT_LOTTERYTIPS about 0.1 s later instead of immediately.
        yield return new WaitForSeconds(0.1f);
        EventManager.InvokeEventDelegate("INIT_LOTTERYTIPS", args, null, null);
    }

    /// <summary>
    /// Shows the purchase success panel and sets each name label and the icon to empty strings. The
    /// grade's color decides which of the four name labels stay visible; the success sound plays in
    /// every case.
    /// </summary>
    void InitBuySuccess(GrowthType type, int id, int grade, int level)
    {
        if (shopBuySuccess != null)
        {
            shopBuySuccess.SetActive(true);
        }
        //获取显示文字
        string strWhite = string.Empty;
        string strGreen = string.Empty;
        string strBlue = string.Empty;
        string strPurple = string.Empty;
        string strIconName = string.Empty;

        //判断grade获取颜色
        BaseEquipmentItem.GradeColor color = ConvertItemGrade(grade);
        bool isWhite = false, isGreen = false, isBlue = false, isPurple = false;
        isWhite = color == BaseEquipmentItem.GradeColor.White_Grade;
        isGreen = color == BaseEquipmentItem.GradeColor.Green_Grade;
        isBlue = color >= BaseEquipmentItem.GradeColor.Blue_Grade && color <= BaseEquipmentItem.GradeColor.Blue_Grade3;
        isPurple = color >= BaseEquipmentItem.GradeColor.Purple_Grade && color <= BaseEquipmentItem.GradeColor.Purple_Grade;

        //应用
        if (buySuccessNameWhite != null)
        {
            buySuccessNameWhite.text = strWhite;
            buySuccessNameGreen.text = strGreen;
            buySuccessNameBlue.text = strBlue;
            buySuccessNamePurple.text = strPurple;
            buySuccessIcon.spriteName = strIconName;

            //颜色开关
            buySuccessNameWhite.gameObject.SetActive(isWhite);
            buySuccessNameGreen.gameObject.SetActive(isGreen);
            buySuccessNameBlue.gameObject.SetActive(isBlue);
            buySuccessNamePurple.gameObject.SetActive(isPurple);
        }

        //成功音效
        PlaySoundSucess();
    }

    /// <summary>
    /// Maps grade 1 to white, 2 to green and 3 through 6 to blue, and everything else, including 0
    /// and negative values, to purple; e.g. 4 gives blue and 7 gives purple.
    /// </summary>
    private BaseEquipmentItem.GradeColor ConvertItemGrade(int grade)
    {
        BaseEquipmentItem.GradeColor result;
        if (grade == 1)
        {
            result = BaseEquipmentItem.GradeColor.White_Grade;
        }
        else if (grade == 2)
        {
            result = BaseEquipmentItem.GradeColor.Green_Grade;
        }
        else if (grade >= 3 && grade <= 6)
        {
            result = BaseEquipmentItem.GradeColor.Blue_Grade;
        }
        else
        {
            result = BaseEquipmentItem.GradeColor.Purple_Grade;
        }
        return result;
    }

    void PlaySoundSucess()
    {
        if (UISoundManager.GetInstance())
        {
            UISoundManager.GetInstance().PlayBuyComplete2();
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

    #region Changing hero

    /// <summary>
    /// Scans heroItems in order and returns the first index whose item ID resolves to the current
    /// hero's ID, or 0 when there is no match.
    /// </summary>
    private int equipedHeroIndex
    {
        get
        {
            int currHeroID = PlayerBagManager.GetInstance().currentHero.ID;
            for (int i = 0; i < heroItems.Count; i++)
            {
                HeroLevelInfo heroInfo = new HeroLevelInfo((int)heroItems[i].dwItemID);
                if (heroInfo.heroID == currHeroID)
                {
                    return i;
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// Hero most recently set by ChangeHero, either owned or a generated preview.
    /// </summary>
    public Hero ShowHero
    {
        get
        {
            return marketHeroItem.hero;
        }
    }

    private int heroShowIndex;
    /// <summary>
    /// The setter wraps by only one step: below 0 becomes the last index and Count or more becomes
    /// 0. With 5 entries, -1 gives 4, 5 gives 0 and 7 also gives 0.
    /// </summary>
    public int heroIndex
    {
        get
        {
            return heroShowIndex;
        }

        set
        {
            heroShowIndex = value;

            if (heroShowIndex < 0)
                heroShowIndex = heroItems.Count - 1;
            else if (heroShowIndex >= heroItems.Count)
                heroShowIndex = 0;
        }
    }

    /// <summary>
    /// Called once from Awake; heroItems is only filled here, so later changes to the market table
    /// are not picked up.
    /// </summary>
    private void Init_New()
    {
        PlayerAvatar.GetInstance().AvatarChanged += ChangeHeroInfo;
        DataManager.GetInstance().capacityControl.capacityUpdated += this.FightCapacityInvalid;

        fightTxt.text = ((int)DataManager.GetInstance().capacityControl.FightCapacity).ToString();

        //market show
        foreach (var item in DataManager.GetInstance().resContainer.GetResBussinessMarketDictionary())
        {
            // Only rows whose iItemType converts to GrowthType.Hero are kept.
            GrowthType type = (GrowthType)item.Value.iItemType;
            if (type == GrowthType.Hero)
            {
                heroItems.Add(item.Value);
            }
        }
    }

    public void LookLeft()
    {
        ChangeHero(-1);
    }

    public void LookRight()
    {
        ChangeHero(+1);
    }

    /// <summary>
    /// refresh showHero, mainlly refresh when 
    /// equipmentchange
    /// </summary>
    public void Refresh(object obj)
    {
        ChangeHero(0);
    }

    /// <summary>
    /// Also fires when this controller itself raises HERO_STRENGTHEN_CHANGE in HeroStrengthen,
    /// which redraws the shown entry.
    /// </summary>
    private void HeroChangeCallBack(object obj)
    {
        ChangeHero(0);
    }

    /// <summary>
    /// Moves heroIndex by offset (with wraparound) and redraws that entry: prices and buttons,
    /// avatar model, CharactorView and stars. It needs at least one entry in heroItems; with none,
    /// heroItems[0] throws ArgumentOutOfRangeException.
    /// </summary>
    private void ChangeHero(int offset)
    {
        heroIndex += offset;
        int id = (int)heroItems[heroIndex].dwItemID;
        HeroLevelInfo heroInfo = new HeroLevelInfo(id);
        int heroID = heroInfo.heroID;
        //mainview show
        SetState(heroItems[heroIndex], heroID);

        Hero showHeroTemp;
        //avatar show
        showHeroTemp = PlayerBagManager.GetInstance().heroContainer.GetByID(heroID);
        if (showHeroTemp != null)
        {
            ChangeAvatar(showHeroTemp.modelName);
        }
        else
        {
            // A hero the player does not own is previewed as a Hero built by GetHero from its base
            // star count.
            HeroBaseInfo baseHero = new HeroBaseInfo(heroInfo.heroID);
            showHeroTemp = Hero.GetHero(0, heroID, 1, baseHero.originalStar, 1);
            ChangeAvatar(showHeroTemp.modelName);
        }
        // BuyHero, EquipHero and HeroStrengthen all act on this value.
        marketHeroItem.hero = showHeroTemp;
        //characterView show
        charactorView.Hero = showHeroTemp;

        SetStars(showHeroTemp);
    }

    /// <summary>
    /// Turns on the first min(CurrentStar, stars.Length) objects and turns the rest off; e.g. 3
    /// stars on a 5-slot row lights slots 0 to 2 and hides 3 and 4.
    /// </summary>
    private void SetStars(Hero hero)
    {
        int i = 0;
        for (; (i < hero.CurrentStar) && (i < stars.Length); i++)
        {
            stars[i].SetActive(true);
        }

        for (; i < stars.Length; i++)
        {
            stars[i].SetActive(false);
        }
    }

    /// <summary>
    /// Runs on PlayerAvatar.AvatarChanged. knightType must be a valid index into bigBgs, and it is
    /// also appended to "yd_text_" to form the sprite name.
    /// </summary>
    private void ChangeHeroInfo()
    {
        int heroType = (int)PlayerAvatar.GetInstance().knightType;
        setPainting.mainTexture = bigBgs[heroType];
        nameSprite.spriteName = "yd_text_" + heroType;
        nameSprite.MakePixelPerfect();
    }

    private void ChangeAvatar(string modelName)
    {
        PlayerAvatar.GetInstance().ChangeKnight(modelName);
    }

    /// <summary>
    /// Puts the player's equipped pet (only if one exists), knight, mount, weapon and accessory
    /// back on the shared avatar, replacing any preview.
    /// </summary>
    private void ChangeCurrentAvatar()
    {
        if (PlayerCharacters.Instance.PlayerBag.equipmentBag.PetBag.curPet != null)
        {
            PlayerAvatar.GetInstance().ChangePet(PlayerCharacters.Instance.PlayerBag.equipmentBag.PetBag.curPet.whilteIcon);
        } 
        PlayerAvatar.GetInstance().ChangeKnight(PlayerBagManager.GetInstance().currentHero.modelName);
        PlayerAvatar.GetInstance().ChangeMount(PlayerBagManager.GetInstance().currentMount.modelName);
        PlayerAvatar.GetInstance().ChangeWeapon(PlayerBagManager.GetInstance().currentWeapon.modelName);
        PlayerAvatar.GetInstance().ChangeAccessory(PlayerBagManager.GetInstance().currentOrnament.modelName);
    }

    /// <summary>
    /// Copies the entry's ID and prices into marketHeroItem, shows the background whose texture
    /// name equals szBigBG (the painting stays unchanged if none matches), and chooses which
    /// buttons to show.
    /// </summary>
    private void SetState(ResBussinessMarket item, int heroID)
    {
        marketHeroItem.marketID = item.iID;
        marketHeroItem.gold = (int)item.dwPrice;
        marketHeroItem.diamond = (int)item.dwDiamondPrice;

        for (int i = 0; i < bigBgs.Length; i++)
        {
            if (bigBgs[i] != null && bigBgs[i].name == TdrHelper.ConvertTDRString(item.szBigBG))
            {
                setPainting.mainTexture = bigBgs[i];
                break;
            }
        }

        Hero hero = PlayerBagManager.GetInstance().heroContainer.GetByID(heroID);
        if (hero != null)
        {
            // For an owned hero both buy buttons are hidden, and either the equip button or the
            // equipped tip is shown, depending on isCurrent.
            btn_buy_gold.SetActive(false);
            btn_buy_diamond_new.SetActive(false);
            btn_equip.SetActive(!hero.isCurrent);
            tip_equiped.SetActive(hero.isCurrent);
        }
        else
        {
            btn_equip.SetActive(false);
            tip_equiped.SetActive(false);

            // A diamond price of 0 means the entry is sold for gold, so only the gold button and
            // price are shown; otherwise only the diamond button is shown, even if a gold price is
            // also set.
            if (item.dwDiamondPrice == 0)
            {
                item_goldPrice.text = item.dwPrice.ToString();
                btn_buy_gold.SetActive(true);
                btn_buy_diamond_new.SetActive(false);
            }
            else
            {
                item_dimondPrice.text = item.dwDiamondPrice.ToString();
                btn_buy_gold.SetActive(false);
                btn_buy_diamond_new.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Buttons toggled by SetState.
    /// </summary>
    public GameObject btn_buy_gold;
    public GameObject btn_buy_diamond_new;
    public GameObject btn_equip;
    public GameObject tip_equiped;

    public int successViewShowTime = 0x4;
    /// <summary>
    /// Throws if no hero is shown or the shown hero's ID is already owned. Gold is checked before
    /// diamond, so only one tip appears, and a buy request is only sent when both totals cover the
    /// price; the result arrives in BuyHeroReply.
    /// </summary>
    public void BuyHero()
    {
        if (marketHeroItem.hero == null)
        {
            throw new NullReferenceException("buy hero : showHero is null");
        }

        if (PlayerBagManager.GetInstance().heroContainer.ContainsID(marketHeroItem.hero.ID))
        {
            throw new ArgumentException("buy hero: hero is haven");
        }
        // 金币判定
        if (marketHeroItem.gold > PlayerCharacters.Instance.PlayerBag.RoleMoney)
        {
            // The trailing numbers passed with INIT_TIPSWINDOW are forwarded as they are.
            TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
            args.title = Localization.Get("NotEnoughGold");

            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 18);
        }
        else if (marketHeroItem.diamond > PlayerCharacters.Instance.PlayerBag.RoleDiamond)
        {
            TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
            args.title = Localization.Get("NotEnoughDiamond");

            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 34);
        }
        else
        {
            // Only marketID is sent; the server's reply updates the currency totals.
            PlayerBagManager.GetInstance().BuyHero(marketHeroItem.marketID);
        }
    }

    /// <summary>
    /// Ownership is checked by seq here, while BuyHero checks by ID; a generated preview hero fails
    /// this check and causes an ArgumentException.
    /// </summary>
    public void EquipHero()
    {
        if (marketHeroItem.hero == null)
        {
            throw new NullReferenceException("equip hero : showHero is null");
        }

        if (!PlayerBagManager.GetInstance().heroContainer.ContainsSeq(marketHeroItem.hero.seq))
        {
            throw new ArgumentException("equip hero : not has hero");
        }

        PlayerBagManager.GetInstance().SelectHero(marketHeroItem.hero.seq);
    }

    /// <summary>
    /// Raising the event first lets listeners, including this controller's HeroChangeCallBack,
    /// receive the hero before the Strengthen panel opens.
    /// </summary>
    public void HeroStrengthen()
    {
        EventManager.InvokeEventDelegate("HERO_STRENGTHEN_CHANGE", marketHeroItem.hero);
        MenuController.GetInstance().PushPanel("Strengthen", MenuController.PanelMode.Modal);
    }

    /// <summary>
    /// diff is ignored; the label is refreshed from the total, truncated to an int.
    /// </summary>
    public void FightCapacityInvalid(float diff)
    {
        fightTxt.text = ((int)DataManager.GetInstance().capacityControl.FightCapacity).ToString();
    }

    #endregion
}
