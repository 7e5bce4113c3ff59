/*
 * Keeps one scene-surviving component that owns the game's shared client state and ticks the
 * network, login and player-character singletons each frame. Awake loads the resource container
 * first, because the story mode manager is built from it and the prefab name helpers read it. It
 * then initializes the other singletons and managers. OnDisable tears the same pieces down and
 * clears the static instance, so GetInstance searches again. The equipment helpers turn the
 * current loadout into prefab names and change flags, InitPlayerAbility rebuilds the skill
 * dictionaries in PlayerInfo, and the nested types hold per-run statistics and task data.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// 发送心跳包的间隔时间
    /// </summary>
    public const float heartBeatInterval = 60;
    /// <summary>
    /// 每帧连接服务器的次数
    /// </summary>
    public const int connectInterval = 10;

    public PlayerInfo playerInfo;
    public MenuController.Memento menuMemento;
    public int cameraNodeIndex;
    public StatisticUnit statisticData;
    public OvResContainer resContainer;
    public GoodsShop shop;
	public PlayerMail mail;
    public PlayerSetting playerSetting;
    public AchieveTaskData taskData;
    /// <summary>
    /// Read by QuitApplication to choose between the quit prompt and the in-game menu.
    /// </summary>
    internal ScenceState scenceState = ScenceState.ExternalScene;
    internal DailyTaskData dailyTaskData = new DailyTaskData();
    internal TutorialTaskData tutorialTaskData = new TutorialTaskData();
    internal ChallengeTaskData challengeTaskData = new ChallengeTaskData();
    public KnightInstituteManager knightInstituteManager;
    public KnightInstituteMenuController.ETabPage knightInstituteDefault;
    public bool enableHeartBeat = true;
        
    internal string ipAddr;
    internal int port = 6299;
    
    internal LevelManager.LevelMode currentLevelMode;
    internal StoryModeController.LevelNode levelChallengeData;
    internal StoryModeManager storyModeManager;
    internal FightCapacityControl capacityControl;
    internal GameSetting gameSetting;
    internal string sceneName;
    internal int jumpLevel = -1;
    internal PetSkillManager petSkillManager;

    // Singleton is the first instance, and it can't determine by C# GC.
    private static DataManager instance;
    /// <summary>
    /// Keeps GetInstance to one scene search. If that search found nothing, GetInstance keeps
    /// returning null until Awake assigns the instance or OnDisable resets this flag.
    /// </summary>
    private static bool instanceInitialized = false;

    /// <summary>
    /// Always false.
    /// </summary>
    public bool IsPublic
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Searches the loaded scenes for the component on the first call after startup, and again
    /// after OnDisable. Every later call returns the cached reference.
    /// </summary>
    public static DataManager GetInstance()
    {
        if (!instanceInitialized)
        {
            instanceInitialized = true;
            instance = FindObjectOfType(typeof(DataManager)) as DataManager;
        }
        return instance;
    }
    
    /// <summary>
    /// Holds the last seen seq and grade for each slot. CheckEquipNeedRefresh compares against it
    /// and overwrites it, so each change is reported once.
    /// </summary>
    private EquipSeqUnit equipSeqUnit = new EquipSeqUnit();
    /// <summary>
    /// Shared by both refresh checks. It starts at 0, so the first check with a hero whose ID is
    /// not 0 reports a full refresh.
    /// </summary>
    private int lastHeroID = 0;
    /// <summary>
    /// Only the first instance takes the static slot. A second instance still runs the whole
    /// initialization below.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // Restores normal game speed whenever this component wakes.
        Time.timeScale = 1;
        // Keeps this object across scene loads, so the state it holds outlives level changes.
        DontDestroyOnLoad(gameObject);

        //Init ressource map
        resContainer = new OvResContainer();
        // Must run before storyModeManager is created below, because that manager is handed this
        // container.
        resContainer.Load();
        // Init network
        NetworkManager.Instance.InitInstance();
        // Init player bag manager
        PlayerCharacters.Instance.InitInstance();

        LoginLogic.Instance.CreateInstance();

        this.playerSetting = new PlayerSetting();
        this.taskData = new AchieveTaskData();
        // The static config maps for bag, shop and achievements are built before the shop instance
        // is created and initialized further down.
        PlayerBag.InitConfigMap();
        GoodsShop.InitShop();
        PlayerAchieve.InitAchieveMap();

        MainLineTaskController.GetInstance().Init();
        Growth.PlayerBagManager.GetInstance().Init();
        Growth.StrengthenController.GetInstance().Init();

        shop = new GoodsShop();
        shop.Init();

        mail = new PlayerMail();

		statisticData = new StatisticUnit();

        NetworkManager.Instance.OnLocalize();

        // Starts the quit-key cooldown at half a second from now. A key held during startup is
        // therefore ignored for that long.
        this.buttonTimerRef = Time.realtimeSinceStartup;
        this.buttonTimer = 0.5f;

        this.knightInstituteManager = new KnightInstituteManager();
        this.storyModeManager = new StoryModeManager(this.resContainer);
        this.capacityControl = new FightCapacityControl();

        this.petSkillManager = new PetSkillManager();
    }



    /// <summary>
    /// Undoes Awake: it clears the static slot and flag, releases managers and singletons, drops
    /// the resource container and forces a garbage collection. knightInstituteManager,
    /// storyModeManager and petSkillManager are dereferenced without checks, so Awake must have
    /// created them.
    /// </summary>
    void OnDisable()
    {
        instance = null;
        instanceInitialized = false;
        PlayerCharacters.Instance.Clean();

        this.knightInstituteManager.Release();
        this.knightInstituteManager = null;
        this.storyModeManager.Release();
        MainLineTaskController.GetInstance().Release();
        Growth.PlayerBagManager.GetInstance().Release();
        Growth.StrengthenController.GetInstance().Release();

        this.storyModeManager = null;
        this.statisticData = null;

        // The null check is needed because OnApplicationQuit, which Unity calls before OnDisable,
        // may already have released and cleared the shop.
        if (this.shop != null)
        {
            this.shop.Release();
            this.shop = null;
        }

        this.petSkillManager.Clean();
        this.petSkillManager = null;

        NetworkManager.Instance.ReleaseAllReciever();
        EventManager.ReleaseAllEvent();
        LoginLogic.Instance.ReleaseInstance();
        resContainer = null;

        System.GC.Collect();
    }

	/// <summary>
	/// Ticks network, login and character state in that order each frame, then polls the quit key.
	/// </summary>
	void Update()
	{
        NetworkManager.Instance.Update();
        LoginLogic.Instance.Update();
        PlayerCharacters.Instance.Update();
        QuitApplication();
    }

    /// <summary>
    /// Logs out only after a successful login, then destroys the network manager and releases the
    /// shop.
    /// </summary>
    void OnApplicationQuit()
    {
        if (LoginLogic.Instance.CurrentState == LoginLogic.LoginProcessState.LoginSuccess)
        {
            LoginLogic.Instance.Logout();
        }

        //退出应用程序的时候也向frontserver发送成功退出请求
        if(NetworkManager.Instance != null)
        {
            NetworkManager.Instance.Destroy();
        }

		if (this.mail != null) {
			this.mail = null;
		}

		if (this.shop != null) {
			this.shop.Release();
			this.shop = null;
		}

    }

    /// <summary>
    /// Rebuilds skill state from scratch. PlayerInfo is created on first use and both of its
    /// dictionaries are emptied before being refilled from the current loadout. Returns early when
    /// GetInstance finds no manager.
    /// </summary>
    public void InitPlayerAbility()
    {
        if (GetInstance() == null)
            return;

        if (playerInfo == null)
            playerInfo = new PlayerInfo();

        playerInfo.ResetData();

        ApplySkillEffect();
    }

    /// <summary>
    /// Pushes the equipped hero's skills and the bag's suit skill into skillEffects. Weapon, mount
    /// and ornament skills go into equipSkills. Only the hero and suit skill are null-checked, so
    /// the weapon, mount and ornament must be set.
    /// </summary>
    private void ApplySkillEffect()
    {        
        Growth.PlayerBagManager bagManager = Growth.PlayerBagManager.GetInstance();
        List<SkillObj> skillList = new List<SkillObj>();

        if (bagManager.currentHero != null)
            skillList.AddRange(bagManager.currentHero.skills);
        if (PlayerCharacters.Instance.PlayerBag.SuitSkill != null)
            skillList.Add(PlayerCharacters.Instance.PlayerBag.SuitSkill);

        foreach (SkillObj s in skillList)
        {
            s.PushSkillEffect(playerInfo.skillEffects);
        }

        foreach (EquipmentSkillObj skill in bagManager.currentWeapon.skills)
        {
            skill.AddSkillToPlayerInfo(playerInfo.equipSkills);
        }

        foreach (EquipmentSkillObj skill in bagManager.currentMount.skills)
        {
            skill.AddSkillToPlayerInfo(playerInfo.equipSkills);
        }

        foreach (EquipmentSkillObj skill in bagManager.currentOrnament.skills)
        {
            skill.AddSkillToPlayerInfo(playerInfo.equipSkills);
        }
    }

    /// <summary>
    /// Reads the equipment bag instead of Growth.PlayerBagManager. It gathers each present hero,
    /// weapon and mount skillObj plus the suit skill, and pushes them all into skillEffects only.
    /// </summary>
    private void ApplySkillEffect_deprecate()
    {        
        List<SkillObj> skillList = new List<SkillObj>();
        PlayerBag playerbag = PlayerCharacters.Instance.PlayerBag;

        HeroItem hero = playerbag.equipmentBag.HeroBag.curHero;
        if (hero != null && hero.skillObj != null)
            skillList.Add(hero.skillObj);

        WeaponItem weapon = playerbag.equipmentBag.WeaponBag.curWeapon;
        if (weapon != null && weapon.skillObj != null)
            skillList.Add(weapon.skillObj);

        MountItem mount = playerbag.equipmentBag.MountBag.curMount;
        if (mount != null && mount.skillObj != null)
            skillList.Add(mount.skillObj);

        if (playerbag.SuitSkill != null)
            skillList.Add(playerbag.SuitSkill);

        foreach (SkillObj s in skillList)
        {
            s.PushSkillEffect(playerInfo.skillEffects);
        }
    }

    /// <summary>
    /// Collects model names for the current loadout. A missing hero gives an empty name and skill
    /// level 0; otherwise the level is the hero's CurrentColor cast to int. Mount, weapon and
    /// ornament are read without null checks.
    /// </summary>
    public EquipmentIndex GetEquipmentIndex()
    {
        EquipmentIndex equipmentIndex = new EquipmentIndex();
        Growth.PlayerBagManager bagManager = Growth.PlayerBagManager.GetInstance();
        equipmentIndex.heroPrefabName = (bagManager.currentHero == null) ? string.Empty : bagManager.currentHero.modelName;
        equipmentIndex.mountPrefabName = bagManager.currentMount.modelName;
        equipmentIndex.weaponPrefabName = bagManager.currentWeapon.modelName;
        equipmentIndex.accessoryPrefabName = bagManager.currentOrnament.modelName;
        equipmentIndex.heroSkillLevel = (bagManager.currentHero == null) ? 0 : (int)bagManager.currentHero.CurrentColor;
        return equipmentIndex;
    }

    /// <summary>
    /// Returns 15, the same all-slots mask as CheckEquipNeedRefresh (1|2|4|8), once per hero ID
    /// change. Otherwise it returns 0. Example: hero 7 equipped after hero 3 gives 15, then 0 on
    /// the next call. With no hero it returns 0 and leaves lastHeroID alone.
    /// </summary>
    public byte CheckEquipNeedRefreshNew()
    {
        Growth.PlayerBagManager bagManager = Growth.PlayerBagManager.GetInstance();
        byte ret = 0;

        if (bagManager.currentHero == null)
        {
            return ret;
        }

        if (lastHeroID != bagManager.currentHero.ID)
        {
            lastHeroID = bagManager.currentHero.ID;
            return 15;
        }

        return ret;
    }

    /// <summary>
    /// Returns a mask of the slots whose seq or grade changed since the last call: 1 hero, 2 mount,
    /// 4 weapon, 8 pet. Example: only the weapon's grade changed gives 4. A new hero ID returns 15
    /// at once without updating equipSeqUnit, so the next call still flags each slot whose stored
    /// values differ.
    /// </summary>
    public byte CheckEquipNeedRefresh()
    {
        PlayerEquipmentBag bag = PlayerCharacters.Instance.PlayerBag.equipmentBag;
        byte ret = 0;

        // Returns 0 without touching the stored state if the bag or the hero, mount or weapon is
        // missing. The pet slot is optional.
        if (bag == null ||
            bag.HeroBag.curHero == null ||
            bag.MountBag.curMount == null ||
            bag.WeaponBag.curWeapon == null)
        {
            return ret;
        }

        if (lastHeroID != bag.HeroBag.curHero.ID)
        {
            lastHeroID = bag.HeroBag.curHero.ID;
            return 15;
        }

        // New values are stored as soon as they are seen, so each change is reported by one call
        // only.
        if (bag.HeroBag.curHero.seq != equipSeqUnit.heroSeq
            || bag.HeroBag.curHero.gradeColor != equipSeqUnit.heroGrade)
        {
            equipSeqUnit.heroSeq = bag.HeroBag.curHero.seq;
            equipSeqUnit.heroGrade = bag.HeroBag.curHero.gradeColor;
            ret |= 1;
        }

        if (bag.MountBag.curMount.seq != equipSeqUnit.mountSeq
            || bag.MountBag.curMount.gradeColor != equipSeqUnit.mountGrade)
        {
            equipSeqUnit.mountSeq = bag.MountBag.curMount.seq;
            equipSeqUnit.mountGrade = bag.MountBag.curMount.gradeColor;
            ret |= 2;
        }

        if (bag.WeaponBag.curWeapon.seq != equipSeqUnit.weaponSeq
            || bag.WeaponBag.curWeapon.gradeColor != equipSeqUnit.weaponGrade)
        {
            equipSeqUnit.weaponSeq = bag.WeaponBag.curWeapon.seq;
            equipSeqUnit.weaponGrade = bag.WeaponBag.curWeapon.gradeColor;
            ret |= 4;
        }

        // Checked only when a pet is equipped, so removing the pet sets no bit.
        if (bag.PetBag.curPet != null)
        {
            if (bag.PetBag.curPet.seq != equipSeqUnit.petSeq
                || bag.PetBag.curPet.gradeColor != equipSeqUnit.petGrade)
            {
                equipSeqUnit.petSeq = bag.PetBag.curPet.seq;
                equipSeqUnit.petGrade = bag.PetBag.curPet.gradeColor;
                ret |= 8;
            }
        }

        return ret;
    }


    /// <summary>
    /// Returns null when the hero table has no entry for the ID. Otherwise the grade picks the
    /// green, blue or purple icon name and sets heroSkillLevel from 1 to 4. White and green share
    /// the green name but give levels 1 and 2. An unlisted grade returns an empty string with level
    /// 1.
    /// </summary>
    public string GetHeroPrefabName(BaseEquipmentItem item, ref int heroSkillLevel)
    {
        string prefabName = string.Empty;

        if (!this.resContainer.HasResHero(item.ID))
        {
            return null;
        }

        switch (item.gradeColor)
        {
            case BaseEquipmentItem.GradeColor.White_Grade:
                prefabName = TdrHelper.ConvertTDRString(this.resContainer.GetResHero(item.ID).szGreenIcon);
                heroSkillLevel = 1;
                break;
            case BaseEquipmentItem.GradeColor.Green_Grade:
                prefabName = TdrHelper.ConvertTDRString(this.resContainer.GetResHero(item.ID).szGreenIcon);
                heroSkillLevel = 2;
                break;

            case BaseEquipmentItem.GradeColor.Blue_Grade:
            case BaseEquipmentItem.GradeColor.Blue_Grade1:
            case BaseEquipmentItem.GradeColor.Blue_Grade2:
            case BaseEquipmentItem.GradeColor.Blue_Grade3:
                prefabName = TdrHelper.ConvertTDRString(this.resContainer.GetResHero(item.ID).szBlueIcon);
                heroSkillLevel = 3;
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade:
            case BaseEquipmentItem.GradeColor.Purple_Grade1:
            case BaseEquipmentItem.GradeColor.Purple_Grade2:
            case BaseEquipmentItem.GradeColor.Purple_Grade3:
                prefabName = TdrHelper.ConvertTDRString(this.resContainer.GetResHero(item.ID).szPurpleIcon);
                heroSkillLevel = 4;
                break;
            default:
                heroSkillLevel = 1;
                break;
        }

        return prefabName;
    }

    /// <summary>
    /// Uses the same grade-to-name mapping as the hero version, with no level. The result is null
    /// when the ID is absent, the green name for white or green, the blue or purple name for every
    /// variant of those grades, and an empty string for any other grade.
    /// </summary>
    public string GetMountPrefabName(BaseEquipmentItem item)
    {
        string prefabName = string.Empty;

        if (!this.resContainer.HasResMount(item.ID))
        {
            return null;
        }

        switch (item.gradeColor)
        {
            case BaseEquipmentItem.GradeColor.White_Grade:
            case BaseEquipmentItem.GradeColor.Green_Grade:
                prefabName = TdrHelper.ConvertTDRString(this.resContainer.GetResMount(item.ID).szGreenIcon);
                break;

            case BaseEquipmentItem.GradeColor.Blue_Grade:
            case BaseEquipmentItem.GradeColor.Blue_Grade1:
            case BaseEquipmentItem.GradeColor.Blue_Grade2:
            case BaseEquipmentItem.GradeColor.Blue_Grade3:
                prefabName = TdrHelper.ConvertTDRString(this.resContainer.GetResMount(item.ID).szBlueIcon);
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade:
            case BaseEquipmentItem.GradeColor.Purple_Grade1:
            case BaseEquipmentItem.GradeColor.Purple_Grade2:
            case BaseEquipmentItem.GradeColor.Purple_Grade3:
                prefabName = TdrHelper.ConvertTDRString(this.resContainer.GetResMount(item.ID).szPurpleIcon);
                break;
            default:
                break;
        }

        return prefabName;
    }

    /// <summary>
    /// Same mapping over the weapon table.
    /// </summary>
    public string GetWeaponPrefabName(BaseEquipmentItem item)
    {
        string prefabName = string.Empty;

        if (!this.resContainer.HasResWeapon(item.ID))
        {
            return null;
        }

        switch (item.gradeColor)
        {
            case BaseEquipmentItem.GradeColor.White_Grade:
            case BaseEquipmentItem.GradeColor.Green_Grade:
                prefabName = TdrHelper.ConvertTDRString(this.resContainer.GetResWeapon(item.ID).szGreenIcon);
                break;

            case BaseEquipmentItem.GradeColor.Blue_Grade:
            case BaseEquipmentItem.GradeColor.Blue_Grade1:
            case BaseEquipmentItem.GradeColor.Blue_Grade2:
            case BaseEquipmentItem.GradeColor.Blue_Grade3:
                prefabName = TdrHelper.ConvertTDRString(this.resContainer.GetResWeapon(item.ID).szBlueIcon);
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade:
            case BaseEquipmentItem.GradeColor.Purple_Grade1:
            case BaseEquipmentItem.GradeColor.Purple_Grade2:
            case BaseEquipmentItem.GradeColor.Purple_Grade3:
                prefabName = TdrHelper.ConvertTDRString(this.resContainer.GetResWeapon(item.ID).szPurpleIcon);
                break;
            default:
                break;
        }

        return prefabName;
    }

    /// <summary>
    /// Same mapping over the pet table.
    /// </summary>
    public string GetPetPrefabName(BaseEquipmentItem item)
    {
        string prefabName = string.Empty;

        if (!this.resContainer.HasResPet(item.ID))
        {
            return null;
        }

        switch (item.gradeColor)
        {
            case BaseEquipmentItem.GradeColor.White_Grade:
            case BaseEquipmentItem.GradeColor.Green_Grade:
                prefabName = TdrHelper.ConvertTDRString(this.resContainer.GetResPet(item.ID).szGreenIcon);
                break;

            case BaseEquipmentItem.GradeColor.Blue_Grade:
            case BaseEquipmentItem.GradeColor.Blue_Grade1:
            case BaseEquipmentItem.GradeColor.Blue_Grade2:
            case BaseEquipmentItem.GradeColor.Blue_Grade3:
                prefabName = TdrHelper.ConvertTDRString(this.resContainer.GetResPet(item.ID).szBlueIcon);
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade:
            case BaseEquipmentItem.GradeColor.Purple_Grade1:
            case BaseEquipmentItem.GradeColor.Purple_Grade2:
            case BaseEquipmentItem.GradeColor.Purple_Grade3:
                prefabName = TdrHelper.ConvertTDRString(this.resContainer.GetResPet(item.ID).szPurpleIcon);
                break;
            default:
                break;
        }

        return prefabName;
    }

    /// <summary>
    /// Cooldown in seconds for the quit key. Each frame, QuitApplication subtracts the real time
    /// elapsed since buttonTimerRef.
    /// </summary>
    private float buttonTimer = 0.5f;
    private float buttonTimerRef;

    /// <summary>
    /// Uses real time since startup, so the cooldown runs even when timeScale is 0. A press acts
    /// only once the cooldown is at or below 0, which then resets it to 0.5. Example: a key held
    /// for 1.2 s from a spent cooldown acts at about 0, 0.5 and 1.0 s.
    /// </summary>
    void QuitApplication()
    {
        this.buttonTimer -= (Time.realtimeSinceStartup - this.buttonTimerRef);
        this.buttonTimerRef = Time.realtimeSinceStartup;

        // Escape counts only on Android; the A key counts on every platform.
        if (((Input.GetKey(KeyCode.Escape) && Application.platform == RuntimePlatform.Android) || Input.GetKey(KeyCode.A)))
        {
            if (this.buttonTimer > 0.0f)
                return;
            this.buttonTimer = 0.5f;
            // Outside gameplay this asks Yes/No with DoQuitApplication as the handler. In gameplay
            // it clicks the in-game menu's button, or does nothing if that menu is not found. In
            // the None state nothing happens.
            if (scenceState == ScenceState.ExternalScene)
            {
                TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
                args.title = Localization.Get("Quit");
                EventManager.InvokeEventDelegate(EventIDDefine.INIT_TIPSWINDOW, args, TipsWindow.eBtnType.BtnYesNo, DoQuitApplication, null);
            }
            else if (scenceState == ScenceState.GamePlay)
            {
                GameObject obj = MenuController.GetInstance().GetMenu("InGameMenu");
                if (obj == null)
                    return;

                InGameMenu menu = obj.GetComponent<InGameMenu>();
                menu.ClickButton();
            }
        }
    }

    void DoQuitApplication()
    {
        Application.Quit();
    }

    /// <summary>
    /// Holds skill effects keyed by effect type and equipment skills keyed by skill type. Both
    /// dictionaries stay null until ResetData runs, so InitPlayerAbility must be called before the
    /// getters. A missing key gives 0 or null.
    /// </summary>
    public class PlayerInfo
    {
        internal Dictionary<SkillEffectType, SkillObj.SkillEffectValeUnit> skillEffects;
        internal Dictionary<EquipmentSkillObj.SkillType, EquipmentSkillObj> equipSkills;
        public float GetSkillEffectValue(SkillEffectType type)
        {
            if (skillEffects.ContainsKey(type))
                return skillEffects[type].value;
            return 0;
        }

        public SkillObj.SkillEffectValeUnit GetSkillEffectUnit(SkillEffectType type)
        {
            if (skillEffects.ContainsKey(type))
                return skillEffects[type];
            return null;
        }

        public bool HasSkillEffectType(SkillEffectType type)
        {
            return skillEffects.ContainsKey(type);
        }

        public bool CanManualBoost
        {
            // An absent ManualBoostCost effect reads as 0, so this is true only when that effect
            // is present with a nonzero value.
            get { return (GetSkillEffectValue(SkillEffectType.ManualBoostCost) != 0); }
        }

        public void ResetData()
        {
            skillEffects = new Dictionary<SkillEffectType, SkillObj.SkillEffectValeUnit>();
            equipSkills = new Dictionary<EquipmentSkillObj.SkillType,EquipmentSkillObj>();
        }

        public bool HasEquipSkill(EquipmentSkillObj.SkillType type)
        {
            return equipSkills.ContainsKey(type);
        }

        public EquipmentSkillObj GetEquipSkillObj(EquipmentSkillObj.SkillType type)
        {
            if (equipSkills.ContainsKey(type))
                return equipSkills[type];
            return null;
        }

        public float GetEquipSkillValue(EquipmentSkillObj.SkillType type)
        {
            if (equipSkills.ContainsKey(type))
                return equipSkills[type].SkillValue;
            return 0;
        }
    }

    /// <summary>
    /// Starts at zero and default grades until CheckEquipNeedRefresh records the first loadout.
    /// </summary>
    public class EquipSeqUnit
    {
        public int heroSeq;
        public int weaponSeq;
        public int mountSeq;
        public int petSeq;
        public BaseEquipmentItem.GradeColor heroGrade;
        public BaseEquipmentItem.GradeColor weaponGrade;
        public BaseEquipmentItem.GradeColor mountGrade;
        public BaseEquipmentItem.GradeColor petGrade;
    }

    public class EquipmentIndex
    {
        public string heroPrefabName;
        public string mountPrefabName;
        public string weaponPrefabName;
        public string accessoryPrefabName;
		public int heroSkillLevel;
    }

	/// <summary>
	/// ResetData nulls the four dictionaries and zeroes most counters. It leaves energyScore,
	/// goldScale, scoreScale, mainTasks and the two main-line dictionaries untouched.
	/// </summary>
	public class StatisticUnit 
    {
		public Dictionary<int, int> bossIdList;
		public Dictionary<int, int> boxNumList;
		public PKGMETA.DT_TASK_MSG mainTasks;
		internal Dictionary<int, Dictionary<int, int>> boxIDList;
		public Dictionary<BaseEnemy.EnemyID, GameData.ScoreUnit> momsterNum;
		public int comboScore;
		public int coinNumber;
		public int energyNumber;
		public int energyScore;
		public int distance;
		public int score;
		public int comboNum;
		public int levelID;
        public float goldScale;
        public float scoreScale;
        public int starNum;

        //主线任务所需的相关参数;
        public Dictionary<BaseEnemy.EnemyType, Dictionary<DamageActionType, int>> mainLineEnemyKilled = new Dictionary<BaseEnemy.EnemyType, Dictionary<DamageActionType, int>>();
        public Dictionary<SpecialItem.SpecialItemType, int> mainLineCollecttions = new Dictionary<SpecialItem.SpecialItemType, int>();

        public void ResetData()
        {
            bossIdList = null;
            boxNumList = null;
            boxIDList = null;
            momsterNum = null;
            comboScore = 0;
            coinNumber = 0;
            energyNumber = 0;
            distance = 0;
            score = 0;
            comboNum = 0;
            levelID = 0;
            starNum = 0;
        }
    }


    public class DailyTaskData
    {
        public string taskName;
        public int taskRemainingCount;
        public KnightInstituteController.Reward reward;
        public bool succeed;

        //carried by KnightInstituteController._selectedNode.
        public int condId;
        public uint timeStamp;
        public int[] paraList;
        public int[] equipmentLevelID;
        public uint monsterLv;
        public ChallengeConditionData.ConditionUnit[] unit;
    }

    public class TutorialTaskData
    {
        public string taskName;
        public bool succeed;
        public int score;
        public int combo;
        public int coinNumber;

        public enum EntryPoint
        {
            Story,
            Challenge
        }

        public EntryPoint entryPoint = EntryPoint.Challenge;
    }

    public class ChallengeTaskData
    {
        public int taskId;
        public int title;
        public string detailInfo;
        public string taskName;
        public uint monsterLv;
        public bool succeed;

        internal ChallengeConditionData conditionData;
        internal List<ChallengeConditionData.ConditionUnit> conditionList;

        /// <summary>
        /// Passes this task to the new ChallengeConditionData, so the condition data is bound to
        /// this instance from construction.
        /// </summary>
        public ChallengeTaskData()
        {
            this.conditionData = new ChallengeConditionData(this);
        }
    }

    /// <summary>
    /// Only GamePlay and ExternalScene change what QuitApplication does.
    /// </summary>
    public enum ScenceState
    {
        None,
        GamePlay,
        ExternalScene
    }
}
