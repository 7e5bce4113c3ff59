/*
 * Keeps one persistent root object that starts the game's managers once config has loaded, runs an
 * Escape-key quit flow, and draws an optional debug window over saved data. Awake first removes
 * duplicate copies, keeps the survivor across scene loads, and adds SaveDataManager. When
 * ConfigLoader raises the event subscribed in OnEnable, StartUP adds UIManager and child objects
 * for PropSystem, SaveDate and audio. Update uses the saved "IsOut" value so one Escape press
 * starts the quit flow. That flow differs by whether the main town or battle UI exists and by the
 * SDK package type, with a null BaseSingleton<T>.Instance meaning that screen is absent.
 */
using UnityEngine;
using System;
using gamedef;
using SocialPlatform;

public class GameMain : BaseSingleton<GameMain>
{

    /// <summary>
    /// Prefab that StartUP clones and parents under this object for audio.
    /// </summary>
    public GameObject audioObj;
    public bool usedProp;
    /// <summary>
    /// Set only by pressing S in Update, and nothing in this class clears it; while it is true,
    /// OnGUI draws the debug window every frame.
    /// </summary>
    public bool isShowDebug;
    
    /// <summary>
    /// Position and size of the debug window. Awake sets it to 200x400 at (620, 30), and OnGUI
    /// stores back the rect that GUI.Window returns, so a dragged position is kept.
    /// </summary>
    public Rect windowRect;
    /// <summary>
    /// Id passed to GUI.Window; it stays at its default of 0 unless set from the inspector.
    /// </summary>
    public int windowID;
    public bool hasOpen = true;
    /// <summary>
    /// Set by DontDestroyOnLoadThis when another GameMain already exists, so Awake stops before
    /// this copy initialises anything.
    /// </summary>
    private bool isDuplicate;

    void Awake()
    {
        // Runs before base.Awake so that a copy already queued for destruction never runs
        // base.Awake or adds a second SaveDataManager.
        DontDestroyOnLoadThis();
        if (isDuplicate)
        {
            return;
        }
        base.Awake();
        // Keeps the game updating while the application is not focused.
        Application.runInBackground = true;

        // Added in Awake rather than StartUP, so it exists before config loading completes; Update
        // and the debug window read it through its singleton.
        gameObject.AddComponent<SaveDataManager>();

        windowRect = new Rect(new Vector2(620, 30), new Vector2(200, 400));
    }

    void DontDestroyOnLoadThis()
    {
        // The result includes this object itself, so a count above one means another GameMain is
        // already present. In that case this copy destroys itself; otherwise it becomes the
        // persistent instance.
        GameMain[] instance = FindObjectsOfType<GameMain>();
        
        if(instance.Length > 1)
        {
            isDuplicate = true;
            // Destroy only takes effect at the end of the frame, which is why Awake still checks
            // isDuplicate and returns early.
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    void OnEnable()
    {
        // Paired with the removals in OnDisable, so a disabled or destroyed instance stops
        // receiving these static events; a config load completion leads to StartUP.
        ConfigLoader.ConfigLoadFinish += ConfigLoadFinish;
        GlobalEvent.GameStarType += GameStarType;
    }
    void OnDisable()
    {
        ConfigLoader.ConfigLoadFinish -= ConfigLoadFinish;
        GlobalEvent.GameStarType -= GameStarType;
    }

    /// <summary>
    /// Stops the background music whenever a level type is chosen, in either branch.
    /// </summary>
    void GameStarType(LevelType type)
    {
        if (type == LevelType.MainTownScene)
        {
            BaseSingleton<AudioController>.Instance.Music.Stop();
        }
        else
        {
            BaseSingleton<AudioController>.Instance.Music.Stop();
        }
    }

    /// <summary>
    /// 每次配置读取完毕调用
    /// </summary>
    void ConfigLoadFinish()
    {
        // Runs on every config load completion, so each completion calls StartUP again and adds
        // its components and children again.
        StartUP();
    }

    /// <summary>
    /// 开始启动游戏
    /// </summary>
    void StartUP()
    {
        // UIManager goes on this object itself, while PropSystem and SaveDate each get a new child
        // object that is looked up again by name right after being parented.
        gameObject.AddComponent<UIManager>();
        UITools.AddChild(new GameObject("PropSystem"), transform);
        // FindChild returns the first child with that name, so if several children share the name,
        // the first one gets the component.
        transform.FindChild("PropSystem").gameObject.AddComponent<PropSystem>();
        UITools.AddChild(new GameObject("CurrentDate"), transform);
        transform.FindChild("CurrentDate").gameObject.AddComponent<SaveDate>();

        // The clone is parented here, so it persists across scene loads along with this object.
        UITools.AddChild(Instantiate(audioObj), transform);
    }


    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The quit flow only starts while the saved "IsOut" value is 0. The flow saves 1
            // below, so later Escape presses are ignored until that value is set back to 0.
            bool isOut = BaseSingleton<SaveDataManager>.Instance.Get<int>("IsOut") == 0 ? true : false;
            if (isOut)
            {
                // Escape does nothing unless a main town or battle screen exists.
                if(BaseSingleton<MainTownController>.Instance == null && 
                   BaseSingleton<BattleUIPackage>.Instance == null)
                {
                    return;
                }

                if(BaseSingleton<BattleUIPackage>.Instance != null)
                {
                    // In battle, Escape is ignored while the mask panel is even slightly visible
                    // (alpha 0.05 or more) or while the guide object is active.
                    float alpha = BaseSingleton<BattleUIPackage>.Instance.mask.GetComponent<UIPanel>().alpha;
                    if(alpha >= 0.05f)
                    {
                        return;
                    }

                    if(BaseSingleton<BattleUIPackage>.Instance.newGuide.activeSelf)
                    {
                        return;
                    }
                }
                // In the main town an active guide blocks Escape. An open recharge or package
                // screen is closed and its pending buyCall cleared before the quit flow opens new
                // UI.
                if(BaseSingleton<MainTownController>.Instance != null)
                {
                    if(BaseSingleton<NewGuideController>.Instance != null)
                    {
                        return;
                    }
                    if(BaseSingleton<RechargePackageController>.Instance != null || 
                       BaseSingleton<UIPackageManager>.Instance != null)
                    {
                        BaseSingleton<UIManager>.Instance.Close();

                        if(BaseSingleton<MainTownController>.Instance.buyCall != null)
                        {
                            BaseSingleton<MainTownController>.Instance.buyCall = null;
                        }
                    }
                }
                // In battle, any open package is closed with its buyCall cleared, then the game is
                // frozen by setting timeScale to 0.
                if (BaseSingleton<BattleUIPackage>.Instance != null)
                {
                    if(BaseSingleton<BattleUIPackage>.Instance.HasPackage())
                    {
                        if (BaseSingleton<BattleUIPackage>.Instance.buyCall != null)
                        {
                            BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                        }

                        BaseSingleton<BattleUIPackage>.Instance.CloseUI();
                    }

                    Time.timeScale = 0;
                }

                // Saved only after every early return, so a blocked press leaves "IsOut" at 0 and
                // a later press can still start the flow.
                BaseSingleton<SaveDataManager>.Instance.Save(1, "IsOut");

                #region 主城操作
                if (BaseSingleton<MainTownController>.Instance != null)
                {
                    // The package type chooses the sequence. MoreDialog shows package 10013; its
                    // buy callback opens package 10001; buying or closing that one opens QuitGame.
                    // LessDialog shows package 10013, and buying opens QuitGame. NormalDialog
                    // opens QuitGame at once.
                    switch (BaseSingleton<SDKManager>.Instance.PackageType)
                    {
                        #region 双提示
                        case SDKManager.PackageTypeEnum.MoreDialog:
                            BaseSingleton<UIManager>.Instance.OpenUI("Package", 10013);    //不提示
                            // Captured by both nested delegates, so they act on the package that
                            // the outer callback opened; each step nulls the callbacks it used so
                            // it fires only once.
                            UIPackageManager mainPackage = null;
                            BaseSingleton<MainTownController>.Instance.buyCall = delegate ()
                            {
                                mainPackage = BaseSingleton<UIManager>.Instance.OpenUI("Package", 10001).GetComponent<UIPackageManager>();     //点击礼包按钮
                                BaseSingleton<MainTownController>.Instance.buyCall = null;
                                // buyCall replaces itself from inside its own body, so the next
                                // buy click goes to the quit step instead of reopening package
                                // 10001.
                                BaseSingleton<MainTownController>.Instance.buyCall = delegate ()
                                {
                                    BaseSingleton<UIManager>.Instance.OpenUI("QuitGame");   //点击继续游戏按钮
                                    BaseSingleton<MainTownController>.Instance.buyCall = null;
                                    mainPackage.closeCall = null;
                                };

                                mainPackage.closeCall = null;
                                // Closing package 10001 instead of buying also leads to QuitGame,
                                // and each of the two paths clears the other's callback.
                                mainPackage.closeCall = delegate ()
                                {
                                    BaseSingleton<UIManager>.Instance.OpenUI("QuitGame");
                                    BaseSingleton<MainTownController>.Instance.buyCall = null;
                                    mainPackage.closeCall = null;
                                };
                            };
                            break;
                        #endregion
                        #region 单提示
                        case SDKManager.PackageTypeEnum.LessDialog:
                            BaseSingleton<UIManager>.Instance.OpenUI("Package", 10013);    //不提示
                            BaseSingleton<MainTownController>.Instance.buyCall = delegate ()
                            {
                                BaseSingleton<UIManager>.Instance.OpenUI("QuitGame");   //点击继续游戏按钮
                                BaseSingleton<MainTownController>.Instance.buyCall = null;
                            };
                            break;
                        #endregion
                        #region 无广告
                        case SDKManager.PackageTypeEnum.NormalDialog:
                            BaseSingleton<UIManager>.Instance.OpenUI("QuitGame");
                            break;
                        #endregion
                    }
                }
                #endregion
                #region 战斗场景操作
                else
                {
                    // Reached only when BattleUIPackage exists, since the earlier check returned
                    // if neither screen did. It uses the same sequences as the main town branch,
                    // but the callbacks sit on BattleUIPackage, and the MoreDialog quit steps set
                    // timeScale to 0 again after opening QuitGame.
                    switch (BaseSingleton<SDKManager>.Instance.PackageType)
                    {
                        #region 双提示
                        case SDKManager.PackageTypeEnum.MoreDialog:
                            BaseSingleton<UIManager>.Instance.OpenUI("Package", 10013);    //不提示
                            UIPackageManager mainPackage = null;
                            BaseSingleton<BattleUIPackage>.Instance.buyCall = delegate ()
                            {
                                mainPackage = BaseSingleton<UIManager>.Instance.OpenUI("Package", 10001).GetComponent<UIPackageManager>();     //点击礼包按钮
                                BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                                BaseSingleton<BattleUIPackage>.Instance.buyCall = delegate ()
                                {
                                    BaseSingleton<UIManager>.Instance.OpenUI("QuitGame");   //点击继续游戏按钮
                                    Time.timeScale = 0;
                                    BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                                    mainPackage.closeCall = null;
                                };

                                mainPackage.closeCall = null;
                                mainPackage.closeCall = delegate ()
                                {
                                    BaseSingleton<UIManager>.Instance.OpenUI("QuitGame");
                                    Time.timeScale = 0;
                                    BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                                    mainPackage.closeCall = null;
                                };
                            };
                            break;
                        #endregion
                        #region 单提示
                        case SDKManager.PackageTypeEnum.LessDialog:
                            BaseSingleton<UIManager>.Instance.OpenUI("Package", 10013);    //不提示
                            BaseSingleton<BattleUIPackage>.Instance.buyCall = delegate ()
                            {
                                BaseSingleton<UIManager>.Instance.OpenUI("QuitGame");   //点击继续游戏按钮
                                BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                            };
                            break;
                        #endregion
                        #region 无广告
                        case SDKManager.PackageTypeEnum.NormalDialog:
                            BaseSingleton<UIManager>.Instance.OpenUI("QuitGame");
                            break;
                        #endregion
                    }
                }
                #endregion
            }
        }

        // Pressing S shows the debug window for the rest of the session; no key hides it.
        if (Input.GetKeyDown(KeyCode.S))
        {
            isShowDebug = true;
        }
    }

    void GamePause(string pause)
    {
        // Acts only on the exact string "Pause", and only while a battle UI exists, by clicking
        // the InGameMenu found by name under the MenuController object.
        bool isPause = pause == "Pause" ? true : false;
        if (isPause && BaseSingleton<BattleUIPackage>.Instance != null)
        {
            InGameMenu m = GameObject.Find("MenuController").transform.FindChild("InGameMenu").GetComponent<InGameMenu>();
            m.ClickButton();
        }
    }

    void OnGUI()
    {
        if (isShowDebug)
        {
            // The window content ignores the id it is given.
            windowRect = GUI.Window(windowID, windowRect, id => BaseInfoDebugWindow(), "Debug");
        }
    }

    void OnApplicationQuit()
    {
        // Removes the "LoadAll" preference on quit, so it does not carry over into the next
        // launch.
        PlayerPrefs.DeleteKey("LoadAll");
        Logger.Log("游戏退出");
    }


    /// <summary>
    /// 基础信息删除
    /// </summary>
    void BaseInfoDebugWindow()
    {
        // Each row pairs buttons that delete saved keys with boxes showing current values; a
        // deletion shows up in the boxes on the next repaint.
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("清空所有数据"))
        {
            BaseSingleton<SaveDataManager>.Instance.DeleteAll();
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        // Saves 15 under "NewGuide", clears both actor keys, and closes the current UI.
        if (GUILayout.Button("一键完成新手引导"))
        {
            BaseSingleton<SaveDataManager>.Instance.DeleteKey("Actor");
            BaseSingleton<SaveDataManager>.Instance.DeleteKey("CurrentActor");
            BaseSingleton<SaveDataManager>.Instance.Save(15, "NewGuide");

            BaseSingleton<UIManager>.Instance.Close();
        }
        if (GUILayout.Button("清空新手引导"))
        {
            BaseSingleton<SaveDataManager>.Instance.DeleteKey("NewGuide");
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        int cur = BaseSingleton<SaveDataManager>.Instance.Get<int>("CurrentActor");
        ActorDefine curA = ActorConfigHelper.Instance.Get((uint)cur);
        // If no actor config matches the saved id, the method returns here. The rows below and
        // DragWindow are then skipped that frame, so the window cannot be dragged.
        if (curA == null)
        {
            return;
        }
        GUILayout.Box("当前角色:" + curA.Name);
        if (GUILayout.Button("删除当前角色"))
        {
            BaseSingleton<SaveDataManager>.Instance.DeleteKey("CurrentActor");
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Box("拥有角色:" + BaseSingleton<SaveDataManager>.Instance.Get<string>("Actor"));
        if (GUILayout.Button("删除拥有角色"))
        {
            BaseSingleton<SaveDataManager>.Instance.DeleteKey("Actor");
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("清除玩家货币体力信息"))
        {
            BaseSingleton<SaveDataManager>.Instance.DeleteKey("Energy");
            BaseSingleton<SaveDataManager>.Instance.DeleteKey("Gold");
            BaseSingleton<SaveDataManager>.Instance.DeleteKey("Diamond");
        }
        GUILayout.Box("体力:" + BaseSingleton<SaveDataManager>.Instance.Get<int>("Energy"));
        GUILayout.Box("铜钱:" + BaseSingleton<SaveDataManager>.Instance.Get<int>("Gold"));
        GUILayout.Box("元宝:" + BaseSingleton<SaveDataManager>.Instance.Get<int>("Diamond"));
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("清除背包数据"))
        {
            BaseSingleton<SaveDataManager>.Instance.DeleteKey("Bag");
        }
        // An empty saved string is shown as "空"; otherwise the value is read a second time for
        // display.
        GUILayout.Box("背包数据:" + (BaseSingleton<SaveDataManager>.Instance.Get<string>("Bag") == string.Empty ? "空" : BaseSingleton<SaveDataManager>.Instance.Get<string>("Bag")));
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("清除装备数据"))
        {
            BaseSingleton<SaveDataManager>.Instance.DeleteKey("Equip");
        }
        GUILayout.Box("拥有的装备数据:" + (BaseSingleton<SaveDataManager>.Instance.Get<string>("Equip") == string.Empty ? "空" : BaseSingleton<SaveDataManager>.Instance.Get<string>("Equip")));
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("清除人物属性数据"))
        {
            BaseSingleton<SaveDataManager>.Instance.DeleteKey("RoleLvl");
        }
        GUILayout.Box("查看人物属性数据:" + BaseSingleton<SaveDataManager>.Instance.Get<string>("RoleLvl"));
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("清空日期"))
        {
            BaseSingleton<SaveDataManager>.Instance.DeleteKey("Date");
        }
        string date = BaseSingleton<SaveDataManager>.Instance.Get<string>("Date");
        GUILayout.Box("当前日期" + date);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("清除任务数据"))
        {
            BaseSingleton<SaveDataManager>.Instance.DeleteKey("Task");
        }
        string task = BaseSingleton<SaveDataManager>.Instance.Get<string>("Task");
        string task_ = string.Empty;
        // Task data is shown only when it splits into more than five '/'-separated parts;
        // otherwise the box shows the label alone. The parts are joined without '/', with a line
        // break after each even index, so "a/b/c/d/e/f" becomes a, bc, de and f on four lines.
        if(task.Split('/').Length > 5)
        {
            string[] ss = task.Split('/');
            for(int i = 0;i < ss.Length;i++)
            {
                task_ += ss[i];
                if(i % 2 == 0)
                {
                    task_ += "\n";
                }
            }
        }
        
        GUILayout.Box("查看任务数据:" + task_);
        GUILayout.EndHorizontal();

        // Called last so the whole window works as a drag handle.
        GUI.DragWindow();
    }
}
