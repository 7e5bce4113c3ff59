/*
 * Runs the main town screen. It finds its child buttons by name, routes their clicks to UIManager
 * panels, and listens to GlobalEvent open, close, current-actor and purchase events to keep the 3D
 * actor, background effect, music and paid buttons in step. Awake locates the UI, seeds task
 * records, and then either reopens level mode or runs the new-guide and package-offer flow. Start
 * wires the buttons, starts the arrow tweens and seeds default actors. The handlers share
 * isDialog, the actor held by switchActor and the buyCall chain, and SetData turns the chosen
 * actor into LocalMode's playerInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using System;
using gamedef;

public class MainTownController : BaseSingleton<MainTownController>
{
    /// <summary>
    /// Passed to OnClickArrow subscribers; Left is fixed at 0 and Right follows as 1.
    /// </summary>
    public enum Direction
    {
        Left = 0,
        Right,
    }

    /// <summary>
    /// Raised both by the arrow buttons wired in TownButtonInit and by DispatchOnClickArrow.
    /// </summary>
    public event Action<Direction> OnClickArrow;

    /// <summary>
    /// Lets other code raise the same event an arrow click would; with no subscribers the null
    /// check makes it a no-op.
    /// </summary>
    public void DispatchOnClickArrow(Direction dir)
    {
        if (OnClickArrow != null)
        {
            OnClickArrow(dir);
        }
    }

    /// <summary>
    /// Maps a clicked button's GameObject name to the panel OnClickButton opens. An empty value
    /// makes that button do nothing. Keys must match hierarchy names, because the final lookup in
    /// OnClickButton indexes this map directly and a missing name throws KeyNotFoundException.
    /// </summary>
    Dictionary<string, string> uiName = new Dictionary<string, string>
    {
        {"Shop", "Shop" },
        {"Package", "" },
        {"LevelIn", "LevelMode" },
        {"FirstRecharge", "RechargePackage" },
        {"Task", "Task" },
        {"Activity", "" },
        {"Actor", "Role" },
        {"Weapon", "WeaponList" },
        {"Ranking", "RankList" },
        {"Setting","Setting" },
        {"Endless","BattleReady" },
        {"Register","Register" },
    };

    /// <summary>
    /// Panels that count as dialogs: OpenUI sets isDialog when one of these opens, and CloseUI then
    /// does not restart the town music.
    /// </summary>
    List<string> uiNameDialog = new List<string>
    {
         "Dialog",
         "RechargePackage",
         "LevelMode",
         "RankList",
         "Task",
         "Role",
         "WeaponList",
         "Setting",
         "Register",
    };

    /// <summary>
    /// Set by FindUI; every method below that touches these needs FindUI to have run.
    /// </summary>
    GameObject shop;
    GameObject package;
    public GameObject firstRecharge;
    GameObject task;
    GameObject activity;
    GameObject actor;
    GameObject weapon;
    GameObject ranking;
    GameObject setting;
    private GameObject endless;
    private GameObject levelIn;
    public GameObject arrowLeft;
    private GameObject arrowRight;
    private GameObject lockBtn;
    private GameObject register;

    /// <summary>
    /// Located in FindUI and public so other code can reach it without it appearing in the
    /// inspector.
    /// </summary>
    [HideInInspector]
    public GameObject waitingCircle;

    /// <summary>
    /// Written by OpenUI and read by CloseUI to decide whether to restart the town music.
    /// </summary>
    bool isDialog = false;

    private GameObject pk_HHTG;
    private GameObject pk_WLZZ;
    private GameObject role_Max;
    private GameObject weapon_Max;

    public Dictionary<int, int> actorInfoDic = new Dictionary<int, int>();

    /// <summary>
    /// Holds the next step of the package offer chain built in CheckPackageType; each step replaces
    /// it.
    /// </summary>
    public System.Action buyCall;

    [HideInInspector]
    public SwitchActor3D switchActor;

    [HideInInspector]
    public bool canReceive;

    /// <summary>
    /// Child index 1 of Background; HideActorEffect hides it together with the actor, and CloseUI
    /// shows it again.
    /// </summary>
    private GameObject backgroundEffect;

    /// <summary>
    /// The order matters: references must be found before HideActorEffect or anything using
    /// switchActor runs, and task records are seeded before any panel opens.
    /// </summary>
    void Awake()
    {
        base.Awake();

        FindUI();

        InitAllTask();

        // Coming back from a level reopens LevelMode with the actor hidden. Guide step 11 is
        // excluded so that CheckNewGuide can handle that step instead.
        if (LocalMode.Instance.IsLevel && LocalMode.Instance.NewGuideID != 11)
        {
            HideActorEffect();

            UIManager.Instance.OpenUI("LevelMode", null);
        }
        else
        {
            CheckNewGuide();
        }

        // Unpauses audio for now; Start then applies the saved Music preference.
        AudioListener.pause = false;

    }

    // Use this for initialization
    void Start()
    {
        TownButtonInit();
        SetArrowButtonAnim();
        PayPlanInit();
        InitAllActor();

        // A stored 1 keeps audio playing and any other stored value pauses it; with no key, audio
        // stays on.
        if (!PlayerPrefs.HasKey("Music"))
        {
            AudioListener.pause = false;
        }
        else
        {
            int num = PlayerPrefs.GetInt("Music");
            AudioListener.pause = num == 1 ? false : true;
        }

        AudioController.Instance.PlayMusic(AudioController.SoundType.MainTown);

        // Cleared after Awake has used it, so a later town load does not jump to LevelMode again.
        LocalMode.Instance.IsLevel = false;

        GameMain.Instance.usedProp = false;

        SaveDataManager.Instance.Save<int>(0, "IsOut");
    }

    /// <summary>
    /// Subscribes to the static events while enabled; the matching removals in OnDisable stop a
    /// disabled or destroyed controller from still receiving them.
    /// </summary>
    void OnEnable()
    {
        GlobalEvent.CloseUI += CloseUI;
        GlobalEvent.OpenUI += OpenUI;
        GlobalEvent.MainTownCurrent += MainTownCurrent;
        GlobalEvent.BuySuccess += BuySuccess;
    }

    void OnDisable()
    {
        GlobalEvent.OpenUI -= OpenUI;
        GlobalEvent.CloseUI -= CloseUI;
        GlobalEvent.MainTownCurrent -= MainTownCurrent;
        GlobalEvent.BuySuccess -= BuySuccess;
    }

    /// <summary>
    /// Seeds five actor records at value 0 the first time only; once PlayerPrefs holds a RoleLvl
    /// key the method returns at once.
    /// </summary>
    void InitAllActor()
    {
        if (PlayerPrefs.HasKey("RoleLvl"))
        {
            return;
        }

        SaveDataManager.Instance.SaveActorData(new SaveDataManager.ActorData(1001001, 0));
        SaveDataManager.Instance.SaveActorData(new SaveDataManager.ActorData(1001061, 0));
        SaveDataManager.Instance.SaveActorData(new SaveDataManager.ActorData(1001101, 0));
        SaveDataManager.Instance.SaveActorData(new SaveDataManager.ActorData(1001141, 0));
        SaveDataManager.Instance.SaveActorData(new SaveDataManager.ActorData(1001171, 0));
    }

    /// <summary>
    /// Every lookup goes by child name, so renaming an object in the hierarchy means changing it
    /// here and, for buttons, in uiName too, since clicks are dispatched on go.name.
    /// </summary>
    void FindUI()
    {
        backgroundEffect = transform.FindChild("Background").GetChild(1).gameObject;

        shop = UITools.RecursiveSearch(this.transform, "Shop").gameObject;
        package = UITools.RecursiveSearch(this.transform, "Package").gameObject;
        firstRecharge = UITools.RecursiveSearch(this.transform, "FirstRecharge").gameObject;
        task = UITools.RecursiveSearch(this.transform, "Task").gameObject;
        activity = UITools.RecursiveSearch(this.transform, "Activity").gameObject;
        actor = UITools.RecursiveSearch(this.transform, "Actor").gameObject;
        weapon = UITools.RecursiveSearch(this.transform, "Weapon").gameObject;
        ranking = UITools.RecursiveSearch(this.transform, "Ranking").gameObject;
        setting = UITools.RecursiveSearch(this.transform, "Setting").gameObject;
        endless = UITools.RecursiveSearch(this.transform, "Endless").gameObject;
        levelIn = UITools.RecursiveSearch(this.transform, "LevelIn").gameObject;
        arrowLeft = UITools.RecursiveSearch(this.transform, "ArrowLeft").gameObject;
        arrowRight = UITools.RecursiveSearch(this.transform, "ArrowRight").gameObject;

        waitingCircle = UITools.RecursiveSearch(this.transform, "WaitingCircle").gameObject;

        // Many methods read the SwitchActor3D on the Actor3D child for the current actor ID and
        // model.
        switchActor = UITools.RecursiveSearch(this.transform, "Actor3D").GetComponent<SwitchActor3D>();

        lockBtn = UITools.RecursiveSearch(this.transform, "Lock").gameObject;
        register = UITools.RecursiveSearch(this.transform, "Register").gameObject;

        pk_HHTG = UITools.RecursiveSearch(transform, "Package_HHTG").gameObject;
        pk_WLZZ = UITools.RecursiveSearch(transform, "Package_WLZZ").gameObject;
        role_Max = UITools.RecursiveSearch(transform, "BuyRoleMax").gameObject;
        weapon_Max = UITools.RecursiveSearch(transform, "BuyWeaponMax").gameObject;
    }

    /// <summary>
    /// Runs from Start and again on every CloseUI, so the endless lock state is checked again each
    /// time a panel closes. onClick is assigned with '=', so repeated calls replace handlers
    /// instead of stacking them.
    /// </summary>
    void TownButtonInit()
    {
        // The first-recharge button stays visible until a FirstRecharge key exists in PlayerPrefs.
        if (!PlayerPrefs.HasKey("FirstRecharge"))
        {
            firstRecharge.SetActive(true);
        }
        else
        {
            firstRecharge.SetActive(false);
        }

        // Endless is locked when there is no current level data or when levelID minus 10000 is
        // below EndlessUnlock. For example, levelID 10005 with EndlessUnlock 10 gives 5 < 10, so
        // it stays locked. The null test short-circuits before the ID is read.
        if(SaveDataManager.Instance.GetCurrentLevelData() == null ||
            SaveDataManager.Instance.GetCurrentLevelData().levelID - 10000 < ConfigLoader.Config.GameConfig.Property[0].EndlessUnlock)
        {
            // The locked look tints the button and its first child black. A click then shows a
            // dialog whose confirm button hides the actor, closes the dialog and opens LevelMode.
            endless.GetComponent<Image>().color = Color.black;
            endless.transform.GetChild(0).GetComponent<Image>().color = Color.black;
            UIEventListenerForUGUI.Get(endless).onClick = delegate (GameObject go)
            {
                GameObject dialog = UIManager.Instance.OpenUI("Dialog", null);
                dialog.GetComponent<AllDialog>().Show(
                    string.Format("挑战模式解锁需要\n闯关模式解锁<color=#FF0000FF>{0}</color>关", ConfigLoader.Config.GameConfig.Property[0].EndlessUnlock),
                    AllDialog.DialogType.Normal, delegate
                    {
                        HideActorEffect();
                        UIManager.Instance.Close();
                        UIManager.Instance.OpenUI("LevelMode", null);
                        return;
                    }, AllDialog.BtnType.Sure, "提示");
                return;
            };
        }
        else
        {
            // Unlocked: the tint goes back to white and clicks go through the normal OnClickButton
            // path.
            endless.GetComponent<Image>().color = Color.white;
            endless.transform.GetChild(0).GetComponent<Image>().color = Color.white;
            UIEventListenerForUGUI.Get(endless).onClick = OnClickButton;
        }
        UIEventListenerForUGUI.Get(shop).onClick = OnClickButton;
        UIEventListenerForUGUI.Get(package).onClick = OnClickButton;
        UIEventListenerForUGUI.Get(firstRecharge).onClick = OnClickButton;
        UIEventListenerForUGUI.Get(task).onClick = OnClickButton;
        UIEventListenerForUGUI.Get(activity).onClick = OnClickButton;
        UIEventListenerForUGUI.Get(actor).onClick = OnClickButton;
        UIEventListenerForUGUI.Get(weapon).onClick = OnClickButton;
        UIEventListenerForUGUI.Get(ranking).onClick = OnClickButton;
        UIEventListenerForUGUI.Get(setting).onClick = OnClickButton;
        UIEventListenerForUGUI.Get(levelIn).onClick = OnClickButton;
        UIEventListenerForUGUI.Get(register).onClick = OnClickButton;

        // The arrows raise OnClickArrow directly instead of going through OnClickButton.
        UIEventListenerForUGUI.Get(arrowLeft).onClick = delegate (GameObject go)
        {
            if (OnClickArrow != null)
            {
                OnClickArrow(Direction.Left);
            }
        };

        UIEventListenerForUGUI.Get(arrowRight).onClick = delegate (GameObject go)
        {
            if (OnClickArrow != null)
            {
                OnClickArrow(Direction.Right);
            }
        };
    }

    /// <summary>
    /// Tints the button and its first child white when enabled and black otherwise, and sets
    /// raycastTarget to match so a disabled button takes no clicks.
    /// </summary>
    void SetDisableButton(GameObject go, bool isEnable = false)
    {
        go.GetComponent<Image>().color = isEnable ? Color.white : Color.black;
        go.transform.GetChild(0).GetComponent<Image>().color = isEnable ? Color.white : Color.black;

        go.GetComponent<Image>().raycastTarget = isEnable;
    }

    /// <summary>
    /// Dispatches on the clicked object's name. Special cases return early, and every other name
    /// falls through to the uiName lookup at the end.
    /// </summary>
    void OnClickButton(GameObject go)
    {
        // Buttons mapped to an empty panel name, such as Package and Activity, are ignored.
        if (uiName.ContainsKey(go.name) && uiName[go.name] == string.Empty)
        {
            return;
        }

        // Opens RechargePackage with the argument 80001 instead of the mapped call, which would
        // pass null arguments.
        if (go.name == "FirstRecharge")
        {
            UIManager.Instance.OpenUI("RechargePackage", new object[] {80001});
            return;
        }

        // The inner test leaves Endless out, so only Actor moves the 3D model here; Actor then
        // falls through and opens the Role panel.
        if (go.name == "Actor" || go.name == "Endless")
        {
            if (go.name != "Endless")
            {
                switchActor.SetActorPosition(go.name, false);
            }
        }

        // Endless and LevelIn proceed only if the player owns the current actor. Otherwise
        // RechargePackage opens with 80000 + (currentID - 1000); for example, currentID 1005 gives
        // 80005.
        if (go.name == "Endless")
        {
            if (SaveDataManager.Instance.HasPlayerActor((uint)switchActor.currentID))
            {
                HideActorEffect();
                UIManager.Instance.OpenUI("BattleReady", new object[] { LevelType.Endless });
            }
            else
            {
                UIManager.Instance.OpenUI("RechargePackage", new object[] { 80000 + (switchActor.currentID - 1000) });
            }
            
            return;
        }

        if(go.name == "LevelIn")
        {
            if (SaveDataManager.Instance.HasPlayerActor((uint)switchActor.currentID))
            {
                HideActorEffect();
                UIManager.Instance.OpenUI("LevelMode", null);
            }
            else
            {
                UIManager.Instance.OpenUI("RechargePackage", new object[] { 80000 + (switchActor.currentID - 1000) });
            }
            
            return;
        }

        // Every other mapped name opens its panel with no arguments.
        UIManager.Instance.OpenUI(uiName[go.name], null);
    }

     /// <summary>
     /// Handler for GlobalEvent.CloseUI, given the name of the panel that closed. It restarts the
     /// town music only when MainUI is current and the last opened panel was not in uiNameDialog.
     /// </summary>
     void CloseUI(string name)
    {

        TownButtonInit();

        if (UIManager.Instance.CurrentUIName == "MainUI" && !isDialog)
        {
            AudioController.Instance.PlayMusic(AudioController.SoundType.MainTown);
        }
        // Some panels return early and skip restoring the actor. LevelMode returns only while the
        // canvas still has more than three children, meaning other panels remain stacked.
        switch (name)
        {
            // Closing a RechargePackage opened over BattleReady puts the actor back at its Endless
            // position.
            case "RechargePackage":
                {
                    if (UIManager.Instance.CurrentUIName == "BattleReady")
                    {
                        switchActor.SetActorPosition("Endless", false);
                    }
                }
                return;
            // Closing BattleReady onto any panel other than MainUI keeps the actor out of view.
            case "BattleReady":
                {
                    if (UIManager.Instance.CurrentUIName != "MainUI")
                    {
                        HideActorEffect();
                    }
                }
                return;
            case "Shop": { return; }
            case "Dialog": { return; }
            case "LevelMode":
                {
                    if (UIManager.Instance.canvas.transform.childCount > 3)
                    {
                        return;
                    }
                }
                break;
        }

        // On return to MainUI, the actor's local position and rotation are reset, which undoes the
        // 1000-unit offset from HideActorEffect, and the max-level buttons are refreshed for the
        // current actor.
        backgroundEffect.SetActive(true);
        if (UIManager.Instance.CurrentUIName == "MainUI")
        {
            switchActor.transform.localPosition = new Vector3(3, -31, -292);
            switchActor.currentActor.transform.localRotation = Quaternion.identity;

            BuyRoleLevelMax(switchActor.currentID, role_Max);
            BuyWeaponLevelMax(switchActor.currentID, weapon_Max);
        }
        // Stops every coroutine on this behaviour before starting the idle loop, so repeated
        // closes do not leave several idle coroutines running.
        StopAllCoroutines();
        StartCoroutine(switchActor.PlayActorIdle(switchActor.currentActor));
    }

    /// <summary>
    /// Both arrows bob over 1.2 seconds, looping without end in yoyo mode with linear easing, and
    /// rise 4.5 units. The left arrow scales to 1.04 times its current scale; the right arrow's
    /// float overload targets a uniform scale of 1.04.
    /// </summary>
    void SetArrowButtonAnim()
    {
        Vector3 size = arrowLeft.transform.localScale;
        arrowLeft.transform.DOScale(size * 1.04f, 1.2f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        arrowLeft.transform.DOLocalMoveY(arrowLeft.transform.localPosition.y + 4.5f, 1.2f,false).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);


        arrowRight.transform.DOScale(1.04f, 1.2f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        arrowRight.transform.DOLocalMoveY(arrowLeft.transform.localPosition.y+4.5f, 1.2f, false).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Builds LocalMode.playerInfo for the current actor. Before a NewGuide key exists, it uses the
    /// fixed role level 1001060 and weapon 3001150 in place of saved data. ATK, Def and Crit add
    /// the role and weapon values, while HP comes from the role alone.
    /// </summary>
    public void SetData()
    {
        LocalMode.Instance.playerInfo = new LocalMode.PlayerInfo();
        SaveDataManager.ActorData actorData = SaveDataManager.Instance.GetActorData(switchActor.currentID.ToString());
        RoleLevelDefine roleLv = !PlayerPrefs.HasKey("NewGuide") ? RoleLevelConfigHelper.Instance.Get("1001060") : RoleLevelConfigHelper.Instance.Get(actorData.roleLvlID.ToString());
        SaveDataManager.EquipData equipData = SaveDataManager.Instance.GetUsedEquipData(switchActor.currentID);
        EquipLevelDefine weapon = EquipLevelConfigHelper.Instance.Get(!PlayerPrefs.HasKey("NewGuide") ? "3001150" : equipData.ID.ToString());
        LocalMode.Instance.playerInfo.ATK = roleLv.Atk + weapon.Atk;
        LocalMode.Instance.playerInfo.HP = roleLv.Hp;
        LocalMode.Instance.playerInfo.Def = roleLv.Def + weapon.Def;
        LocalMode.Instance.playerInfo.Crit = roleLv.Cri + weapon.Cri;
        LocalMode.Instance.playerInfo.WeaponID = weapon.ResID;
        // The actor type is parsed from the current model's GameObject name, so that name must be
        // an integer string.
        LocalMode.Instance.playerInfo.Actor = (LocalMode.ActorType)(int.Parse(switchActor.currentActor.name));
        // Skills is split on '|' and each entry on ':' into two integers for
        // SkillLevelConfigHelper.Get. Entry 0 sets ScoreAdd, entry 1 sets CoinAdd, and entries 3
        // to 5 go to UseOtherSkill, so at least six entries are needed or indexing throws.
        string[] skill = roleLv.Skills.Split('|');
        string[] item = skill[0].Split(':');
        SkillLevelDefine skillLv = SkillLevelConfigHelper.Instance.Get(int.Parse(item[0]), int.Parse(item[1]));
        LocalMode.Instance.playerInfo.ScoreAdd = skillLv.Property;
        item = skill[1].Split(':');
        skillLv = SkillLevelConfigHelper.Instance.Get(int.Parse(item[0]), int.Parse(item[1]));
        LocalMode.Instance.playerInfo.CoinAdd = skillLv.Property;
        item = skill[3].Split(':');
        UseOtherSkill(item);
        item = skill[4].Split(':');
        UseOtherSkill(item);
        item = skill[5].Split(':');
        UseOtherSkill(item);
    }

    /// <summary>
    /// A skill that is not found is skipped. HP and ATK grow multiplicatively in call order: HP 100
    /// with AddHpMaxValue 0.1 becomes 110, and a second 0.1 skill makes it 121.
    /// </summary>
    void UseOtherSkill(string[] data)
    {
        SkillLevelDefine skillTemp = SkillLevelConfigHelper.Instance.Get(int.Parse(data[0]), int.Parse(data[1]));
        if (skillTemp == null)
        {
            return;
        }
        LocalMode.Instance.playerInfo.HP += LocalMode.Instance.playerInfo.HP * skillTemp.AddHpMaxValue;
        LocalMode.Instance.playerInfo.Crit += skillTemp.AddCriValue;
        LocalMode.Instance.playerInfo.ATK += LocalMode.Instance.playerInfo.ATK * skillTemp.AddAtkValue;
        // AddPropCoolingTime and StartItem are read as "itemID/seconds". Fewer than two parts
        // leaves the existing value, and a later skill overwrites an earlier one.
        data = skillTemp.AddPropCoolingTime.Split('/');
        if (data.Length > 1)
        {
            LocalMode.Instance.playerInfo.AddCoolingTime.ItemID = uint.Parse(data[0]);
            LocalMode.Instance.playerInfo.AddCoolingTime.Timer = float.Parse(data[1]);
        }
        data = skillTemp.StartItem.Split('/');
        if (data.Length > 1)
        {
            LocalMode.Instance.playerInfo.StartUseItem.ItemID = uint.Parse(data[0]);
            LocalMode.Instance.playerInfo.StartUseItem.Timer = float.Parse(data[1]);
        }
    }

    /// <summary>
    /// Compares the saved Energy with EndlessConsume. If there is enough, it saves a bag change of
    /// minus that cost for item 101 and runs call. If not, it offers shop item 91010, and call is
    /// not run on that path.
    /// </summary>
    public void DeductionEnergy(System.Action call)
    {
        int energy = SaveDataManager.Instance.Get<int>("Energy");

        if (energy < ConfigLoader.Config.GameConfig.Property[0].EndlessConsume)
        {
            //Show Recharge
            AllDialog allDialog = UIManager.Instance.OpenUI("Dialog", null).GetComponent<AllDialog>();
            ShopDefine shop = ShopConfigHelper.Instance.Get(91010);
            float price = ShopController.GetItemPrice(shop);
            allDialog.Show("花费<color=#FF0000FF>" + price + UITools.ConverConsumeTypeToString((ConsumeType)shop.ConsumeType) + "</color>购买<color=#FF0000FF>" + shop.Count + "体力</color>?",
                AllDialog.DialogType.Normal, delegate ()
                {
                    UIManager.Instance.Close();
                    ShopController.CheckBuy(shop, ShopController.GetItemPrice(shop), (ConsumeType)shop.ConsumeType, delegate ()
                    {
                        // energy is the value read before the dialog opened, so the saved total is
                        // that value plus shop.Count.
                        energy += shop.Count;
                        SaveDataManager.Instance.Save<int>(energy, "Energy");
                        GlobalEvent.DispatchUpdatePlayerInfoUI();
                    });
                },AllDialog.BtnType.Buy, "体力不足",null,true);
        }
        else
        {
            SaveDataManager.Instance.SaveBagData(new SaveDataManager.BagData(101, -ConfigLoader.Config.GameConfig.Property[0].EndlessConsume));
            call();
        }
    }

    /// <summary>
    /// Moves the actor 1000 units to the left instead of deactivating it; CloseUI later restores
    /// its local position.
    /// </summary>
    public void HideActorEffect()
    {
        backgroundEffect.SetActive(false);
        switchActor.transform.position = Vector3.left * 1000;
    }

    /// <summary>
    /// Handler for GlobalEvent.MainTownCurrent. It shows the lock overlay, the parent of Lock, when
    /// the actor with this id is not owned, and it refreshes both max-level buttons for that actor.
    /// </summary>
    void MainTownCurrent(int id)
    {
        lockBtn.transform.parent.gameObject.SetActive(!SaveDataManager.Instance.HasPlayerActor((uint)id));

        BuyRoleLevelMax(id, role_Max);
        BuyWeaponLevelMax(id, weapon_Max);
    }

    /// <summary>
    /// After any purchase, runs the same refresh for the current actor so the lock and the buttons
    /// reflect the new ownership.
    /// </summary>
    void BuySuccess()
    {
        MainTownCurrent(switchActor.currentID);
    }

    /// <summary>
    /// Returns the local date as eight digits, year, month and day; InitAllTask compares it by
    /// string equality to spot a new day.
    /// </summary>
    public string GetCurrentDate()
    {
        return System.DateTime.Now.ToString("yyyyMMdd");
    }

    /// <summary>
    /// Daily tasks use IDs 2001 to 2000 + Count, so a Count of 3 gives 2001 to 2003. On a new date
    /// every daily task is reset to NotComplete, and so is any missing record, with LvlCount and
    /// BuyCount also zeroed. Lucky tasks, 1001 upward, are only created when missing and never
    /// reset by date.
    /// </summary>
    void InitAllTask()
    {
        int first = 2000;
        TaskMainDefine mainTask = TaskConfigHelper.Instance.Get(first);
        if(mainTask != null)
        {
            string last = SaveDataManager.Instance.Get<string>("Date");
            string current = GetCurrentDate();
            for (int i = 0; i < mainTask.Count; i++)
            {
                SaveDataManager.TaskData task = SaveDataManager.Instance.GetTaskData(first + 1 + i);
                if (task == null || last != current)
                {
                    SaveDataManager.Instance.Save<int>(0, "LvlCount");
                    SaveDataManager.Instance.Save<int>(0, "BuyCount");
                    SaveDataManager.Instance.SaveTaskData(new SaveDataManager.TaskData(first + 1 + i,
                        SaveDataManager.TaskData.TaskState.NotComplete));
                }
            }
            // A day change sets IsReceive to 1, which OpenRegister requires before it shows
            // Register.
            if (last != current)
            {
                SaveDataManager.Instance.Save<int>(1, "IsReceive");
            }

            SaveDataManager.Instance.Save<string>(current, "Date");
        }

        int second = 1000;
        TaskMainDefine luckTask = TaskConfigHelper.Instance.Get(second);
        if (luckTask != null)
        {
            for (int i = 0; i < luckTask.Count; i++)
            {
                SaveDataManager.TaskData task = SaveDataManager.Instance.GetTaskData(second + 1 + i);
                if (task == null)
                {
                    SaveDataManager.Instance.SaveTaskData(new SaveDataManager.TaskData(second + 1 + i,
                        SaveDataManager.TaskData.TaskState.NotComplete));
                }
            }
        }
    }

    /// <summary>
    /// Handler for GlobalEvent.OpenUI. It is ignored while the canvas has more than three children;
    /// otherwise isDialog becomes true only when the opened panel is in uiNameDialog.
    /// </summary>
    private void OpenUI(string obj)
    {
        if (UIManager.Instance.canvas.transform.childCount > 3)
        {
            return;
        }

        foreach (var item in uiNameDialog)
        {
            if (item == obj)
            {
                isDialog = true;
                return;
            }
        }
        isDialog = false;
    }

    /// <summary>
    /// With no NewGuide key, the guide starts at step 0. At step 11, MoreDialog reopens the guide,
    /// while LessDialog and NormalDialog advance to 12, save it and try Register. Any other step
    /// goes on to CheckPackageType.
    /// </summary>
    void CheckNewGuide()
    {
        if (!PlayerPrefs.HasKey("NewGuide"))
        {
            LocalMode.Instance.NewGuideID = 0;
            UIManager.Instance.OpenUI("NewGuide", null);
        }
        else
        {
            LocalMode.Instance.NewGuideID = (uint)SaveDataManager.Instance.Get<int>("NewGuide");
            if (LocalMode.Instance.NewGuideID == 11)
            {
                switch (SDKManager.Instance.PackageType)
                {
                    case SDKManager.PackageTypeEnum.MoreDialog:
                        UIManager.Instance.OpenUI("NewGuide", null);
                        break;

                    case SDKManager.PackageTypeEnum.LessDialog:
                        LocalMode.Instance.NewGuideID += 1;
                        SaveDataManager.Instance.Save<int>((int)LocalMode.Instance.NewGuideID, "NewGuide");
                        OpenRegister();
                        break;

                    case SDKManager.PackageTypeEnum.NormalDialog:
                        LocalMode.Instance.NewGuideID += 1;
                        SaveDataManager.Instance.Save<int>((int)LocalMode.Instance.NewGuideID, "NewGuide");
                        OpenRegister();
                        break;
                }
            }
            else
            {
                CheckPackageType();
            }
        }
    }

    /// <summary>
    /// Opens Register only when IsReceive is 1, GameMain.hasOpen is true and DayReward is below 7.
    /// It then clears hasOpen, so Register does not open again until that flag is set elsewhere.
    /// </summary>
    void OpenRegister()
    {
        bool isReceive = SaveDataManager.Instance.Get<int>("IsReceive") == 1;
        bool day = SaveDataManager.Instance.Get<int>("DayReward") < 7;
        if (isReceive && GameMain.Instance.hasOpen && day)
        {
            UIManager.Instance.OpenUI("Register", null);
            GameMain.Instance.hasOpen = false;
        }
    }

    /// <summary>
    /// MoreDialog opens Package 10006 with buyCall set to OpenRegister; the other two package types
    /// go straight to OpenRegister.
    /// </summary>
    void CheckPackageType()
    {
        switch (SDKManager.Instance.PackageType)
        {
            case SDKManager.PackageTypeEnum.MoreDialog:
                UIPackageManager packageManager = null;
                packageManager = UIManager.Instance.OpenUI("Package", new object[] { 10006 }).GetComponent<UIPackageManager>();
                buyCall = null;
                buyCall = delegate ()
                {
                    OpenRegister();
                };

                // With IsOpenTwice, closing the first package opens Package 10009, and its buyCall
                // reopens 10006. On that last package, either closing or buying clears the
                // callbacks and runs OpenRegister, which ends the chain.
                if (SDKManager.Instance.IsOpenTwice)
                {
                    packageManager.closeCall = delegate ()
                     {
                         buyCall = null;
                         UIManager.Instance.OpenUI("Package", new object[] { 10009 });

                         UIPackageManager manager = null;
                         buyCall = delegate ()
                        {
                            manager = UIManager.Instance.OpenUI("Package", new object[] { 10006 }).GetComponent<UIPackageManager>();
                            manager.closeCall = null;
                            manager.closeCall = delegate ()
                            {
                                buyCall = null;
                                manager.closeCall = null;
                                OpenRegister();
                            };

                            buyCall = delegate ()
                            {
                                buyCall = null;
                                manager.closeCall = null;
                                OpenRegister();
                            };
                        };
                     };
                }
                break;

            case SDKManager.PackageTypeEnum.LessDialog:
                OpenRegister();
                break;

            case SDKManager.PackageTypeEnum.NormalDialog:
                OpenRegister();
                break;
        }
    }

    /// <summary>
    /// The max-level buttons need switchActor, which FindUI set during Awake, so this must run
    /// after Awake.
    /// </summary>
    void PayPlanInit()
    {
        UIEventListenerForUGUI.Get(pk_HHTG).onClick = delegate (GameObject p)
        {
            UIManager.Instance.OpenUI("Package", new object[] { 10006 });
        };
        UIEventListenerForUGUI.Get(pk_WLZZ).onClick = delegate (GameObject p)
        {
            UIManager.Instance.OpenUI("RechargePackage", new object[] { 80005 });
        };

        BuyRoleLevelMax(switchActor.currentID, role_Max);
        BuyWeaponLevelMax(switchActor.currentID, weapon_Max);
    }
    /// <summary>
    /// Static so other code can drive a button for any actor. The button hides for an unowned actor
    /// or a weapon at MaxLvl. The base equip ID is |actorId % 1000 - 5| * 5 + WepId % 10 + 3000;
    /// for example, actorId 1001 with WepId 12 gives 20 + 2 + 3000 = 3022.
    /// </summary>
    public static void BuyWeaponLevelMax(int actorId, GameObject obj)
    {
        if (!SaveDataManager.Instance.HasPlayerActor((uint)actorId))
        {
            obj.SetActive(false);
            return;
        }

        SaveDataManager.EquipData data = SaveDataManager.Instance.GetUsedEquipData(actorId);
        ShopDefine equipShop = ShopConfigHelper.Instance.Get(13001);
        int weaponId = data.ID;
        gamedef.EquipLevelDefine weaponLvl = EquipLevelConfigHelper.Instance.Get(weaponId.ToString());
        int id = Mathf.Abs(actorId % 1000 - 5) * 5 + int.Parse(weaponLvl.WepId) % 10 + 3000;
        gamedef.EquipDefine weapon = EquipConfigHelper.Instance.Get((uint)id);
        Text needMoney = obj.transform.FindChild("Text").GetComponent<Text>();
        needMoney.text = ShopController.GetItemPrice(equipShop).ToString();

        if (weaponLvl.Level >= weapon.MaxLvl)
        {
            obj.SetActive(false);
        }
        else
        {
            obj.SetActive(true);
        }

        // On purchase the saved ID becomes weaponId - Level + MaxLvl; for example, 3001105 at
        // level 5 with MaxLvl 20 becomes 3001120. onClick is replaced each call.
        UIEventListenerForUGUI.Get(obj).onClick = delegate (GameObject p)
        {
            ShopController.CheckBuy(equipShop, ShopController.GetItemPrice(equipShop), (ConsumeType)equipShop.ConsumeType, delegate ()
            {
                weaponId -= weaponLvl.Level;
                weaponId += weapon.MaxLvl;
                SaveDataManager.Instance.SaveEquipData(new SaveDataManager.EquipData(weaponId, 1));
                obj.SetActive(false);
            });
        };
    }

    /// <summary>
    /// Same pattern for the role: hidden when the actor is unowned or already at its actor
    /// MaxLevel. The price comes from shop item 12001.
    /// </summary>
    public static void BuyRoleLevelMax(int actorId, GameObject obj)
    {
        if (!SaveDataManager.Instance.HasPlayerActor((uint)actorId))
        {
            obj.SetActive(false);
            return;
        }

        SaveDataManager.ActorData data = SaveDataManager.Instance.GetActorData(actorId.ToString());
        ShopDefine shop = ShopConfigHelper.Instance.Get(12001);
        int roleLvlId = data.roleLvlID;
        gamedef.RoleLevelDefine roleLvl = RoleLevelConfigHelper.Instance.Get(roleLvlId.ToString());
        Text needMoney = obj.transform.FindChild("Text").GetComponent<Text>();
        needMoney.text = ShopController.GetItemPrice(shop).ToString();

        if (roleLvl.Level >= ActorConfigHelper.Instance.Get((uint)actorId).MaxLevel)
        {
            obj.SetActive(false);
        }
        else
        {
            obj.SetActive(true);
        }

        // On purchase the role level ID becomes roleLvlId - Level + MaxLevel; for example, 1001005
        // at level 5 with MaxLevel 30 becomes 1001030, saved with value 0.
        UIEventListenerForUGUI.Get(obj).onClick = delegate (GameObject p)
        {
            ShopController.CheckBuy(shop, ShopController.GetItemPrice(shop), (ConsumeType)shop.ConsumeType, delegate ()
            {
                roleLvlId -= roleLvl.Level;
                roleLvlId += ActorConfigHelper.Instance.Get((uint)actorId).MaxLevel;
                SaveDataManager.Instance.SaveActorData(new SaveDataManager.ActorData(roleLvlId, 0));
                obj.SetActive(false);
            });
        };
    }
}
