/*
 * Drives the login screen: it restores the saved account, password and server from PlayerPrefs,
 * checks input for normal login and registration, and hands each attempt to LoginLogic together
 * with the chosen server address. Awake fills the server list, reloads the saved values and
 * registers the result handlers with LoginLogic. Start then runs AutoLogin, which may replay the
 * last successful login type using the reloaded inputs. Failure handlers show a tips window and
 * reset LoginLogic's state. On success the TUTOR task list is requested, and its reply leads to
 * LoadMainMenu, which loads the next scene at most once; the PlayerPrefs flags LastLogin, Logout
 * and LoginType carry the auto-login decision between launches.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;

public class LoginMenu : MonoBehaviour
{
    public enum SERVER
    {
        BILL,
        YXF,
        ZHHAO,
        LZKE,
        SERVER
    }

    /// <summary>
    /// Server choices shown in the popup; Awake makes this list the popup's items before ReadConfig
    /// selects the saved address.
    /// </summary>
    public List<string> IPAdress;

    public GUISkin skin;
    public float timer = 0;

    public UIInput AccountInput;
    public UIInput PasswdInput;
    public UILabel ErrorTipsLabel;
    public UIPopupList popupList;
    public UIButton loginButton;

    public AudioClip confirm;
    public AudioClip bgm;
    
    private AudioSource audioSource;
    private Time time;

    public UIInput RegisterName;
    public UIInput RegisterPwd;
    public UIInput RegisterConfirmPwd;
    public GameObject LoginObject;
    public GameObject RegisterObject;

    public UIButton ShortcutBtn;
    public GameObject ShortcutTipPrefab;

    /// <summary>
    /// Address passed to every LoginLogic.Login call and saved by SaveConfig; within this class it
    /// is reassigned only in OnServerChange.
    /// </summary>
    private string IPAddr = "203.0.113.10";

    /// <summary>
    /// Credentials of the latest attempt; SaveConfig writes these fields rather than the inputs, so
    /// every login path assigns them before calling it.
    /// </summary>
    private string userName = "Enter your name";
    private string passWord = "Enter password";
    private string errorTips = string.Empty;


#region 控件大小

    private float controlWidth;
    private float controlHeight;
    private float controlSpace;

#endregion

    /// <summary>
    /// Set by LoadMainMenu so that any later call on this instance loads nothing.
    /// </summary>
    private bool menuLoaded;

    void Awake()
    {
        // The items must be in place before ReadConfig assigns the saved address as the popup
        // value.
        popupList.items = IPAdress;
        ReadConfig();

        audioSource = gameObject.GetComponent<AudioSource>();

        // Handlers are registered here, before Start's AutoLogin can begin a login, and removed
        // again in OnDestroy.
        RegisterCallBack();

        LoginLogic.Instance.ResetLoginState();
    }

    // Use this for initialization
    void Start()
    {
        bool istpublic = DataManager.GetInstance().IsPublic;

        // Public builds hide server selection and pin the popup to a fixed entry; other builds
        // keep the popup visible so a server can be picked.
        popupList.gameObject.SetActive(!istpublic);

        if (istpublic)
        {
            popupList.value = "203.0.113.10";
        }

        // Runs after Awake's ReadConfig, so a replayed normal login reads the saved account and
        // password from the input fields.
        AutoLogin();
    }

    /// <summary>
    /// 尝试读取登录信息
    /// </summary>
    private void ReadConfig()
    {
        // PlayerPrefs.GetString returns an empty string for a missing key, so a fresh install
        // shows empty inputs, and an empty saved ip leaves the popup value unchanged.
        AccountInput.value = PlayerPrefs.GetString("account");
        PasswdInput.value = PlayerPrefs.GetString("passwd");

        string ip = PlayerPrefs.GetString("ip");
        if(ip != null && ip != string.Empty)
        {
            popupList.value = ip;
        }
    }

    private void AutoLogin()
    {
        bool firstEnterGame = false;
        // LoginType is written only by SaveConfig, so this branch runs on every start until a
        // login button has been pressed once; it seeds the flags and rules out auto-login for that
        // start.
        if (!PlayerPrefs.HasKey("LoginType"))
        {
            PlayerPrefs.SetInt("FirstEnterGame", 0);
            PlayerPrefs.SetString("UUID", SystemInfo.deviceUniqueIdentifier);
            PlayerPrefs.SetInt("Logout", 0);
            PlayerPrefs.SetInt("Bound", 0);
            PlayerPrefs.SetInt("LastLogin", 0);
            firstEnterGame = true;
        }

        //有登出或者上次登录不成功直接登录界面
        bool logout = System.Convert.ToBoolean(PlayerPrefs.GetInt("Logout"));
        bool lastLogin = System.Convert.ToBoolean(PlayerPrefs.GetInt("LastLogin"));
        // Auto-login needs a previous run that reached LoginSuccess (LastLogin 1) without logging
        // out. For example, after a successful shortcut login the prefs hold LoginType SHORTCUT,
        // LastLogin 1 and Logout 0, so the next start calls ButtonShortcutLogin. A type value
        // matching no case starts no login.
        if (!firstEnterGame && !logout && lastLogin)
        {
            PKGMETA.LOGIN_TYPE type = (PKGMETA.LOGIN_TYPE)PlayerPrefs.GetInt("LoginType");
            switch(type)
            {
                case PKGMETA.LOGIN_TYPE.SHORTCUT:
                    ButtonShortcutLogin();
                    break;
                case PKGMETA.LOGIN_TYPE.NORMAL:
                case PKGMETA.LOGIN_TYPE.REGISTER:
                    ButtonLogin();
                    break;
            }

            NetworkTimeOutManager.GetInstance().InstantiateWaitPrefab();
        }

        // Both flags are cleared after the decision, so the next start auto-logs in only if
        // LoginSuccess sets LastLogin again during this run; after a failed attempt the player
        // gets the manual login screen.
        PlayerPrefs.SetInt("Logout", 0);
        PlayerPrefs.SetInt("LastLogin", 0);

        // Bound 1 disables the shortcut button; any other value enables it.
        if(System.Convert.ToBoolean(PlayerPrefs.GetInt("Bound")))
        {
            //已绑定,隐藏快速登录
            ShortcutBtn.isEnabled = false;
        }
        else
        {
            //没有绑定,可以使用快速登录
            ShortcutBtn.isEnabled = true;
        }
    }

    private void OnEnable()
    {
        errorTips = string.Empty;

        // Refreshes the localized messages that PassWordError, RoleDataError and
        // CommunicateTimeOut display.
        OnLocalize();

        // audioSource was fetched in Awake, which runs before the first OnEnable.
        if (DataManager.GetInstance().playerSetting.Bgm)
            audioSource.PlayOneShot(bgm);
    }


    void OnDestroy()
    {
        RemoveCallBack();
    }

    void OnLocalize()
    {
        communicateTimeOut = Localization.Get("CommunicateTimeOut");
        passWordError = Localization.Get("PassWordError");
        roleDataError = Localization.Get("RoleDataError");
    }

    public void EnterLevelRoot()
    {
        GameDebug.Log("Load Debug Menu");
        Application.LoadLevel("DebugMenu");
    }

    public void ButtonLogin()
    {
        // Reading from the inputs is what lets AutoLogin reuse this method with the values
        // ReadConfig restored.
        userName = AccountInput.value;
        passWord = PasswdInput.value;

        if(DataManager.GetInstance().playerSetting.Sound)
            audioSource.PlayOneShot(confirm);
        
        // The username is checked before the password, so with both empty only the username tip
        // appears; in either case no login is sent and nothing is saved.
        if (userName == string.Empty)
        {
            ErrorTipsLabel.text = "empty username";

            TipsWindow.TipWindowArgs argsSelf = new TipsWindow.TipWindowArgs();
            argsSelf.title = "请输入用户名！";
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", argsSelf, 260);

            return;
        }

        if (passWord == string.Empty)
        {
            ErrorTipsLabel.text = "empty password";

            TipsWindow.TipWindowArgs argsSelf = new TipsWindow.TipWindowArgs();
            argsSelf.title = "请输入密码！";
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", argsSelf, 260);

            return;
        }

        EventManager.InvokeEventDelegate("SHOW_LOADING", null);

        // The login starts before SaveConfig, which stores the fields assigned above together with
        // the NORMAL type that AutoLogin replays.
        LoginLogic.Instance.Login(PKGMETA.LOGIN_TYPE.NORMAL, userName, passWord, IPAddr);
        SaveConfig(PKGMETA.LOGIN_TYPE.NORMAL);
    }

    public void ButtonRegister()
    {
        // Switches to the registration panel and clears all three fields, so text from an earlier
        // visit never carries over.
        LoginObject.SetActive(false);
        RegisterObject.SetActive(true);
        RegisterName.value = string.Empty;
        RegisterPwd.value = string.Empty;
        RegisterConfirmPwd.value = string.Empty;
    }

    public void ButtonRegisterCommit()
    {
        // Account and password share one rule: the whole string must be 6 to 20 letters, digits or
        // underscores. For example, "abc" (3 characters) fails and "player_01" passes.
        Regex regex = new Regex(@"^[a-zA-Z0-9_]{6,20}$");
        if (!regex.IsMatch(RegisterName.value))
        {
            ErrorTipsLabel.text = "帐号不符合规则";
            TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
            args.title = Localization.Get("AccountErr");
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 260);
            return;
        }

        // The confirmation is compared before the password format is checked, so a mismatch is
        // reported even when the password is also invalid.
        if (RegisterPwd.value != RegisterConfirmPwd.value)
        {
            TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
            args.title = Localization.Get("PwdErr1");
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 260);

            return;
        }

        if (!regex.IsMatch(RegisterPwd.value))
        {
            ErrorTipsLabel.text = "密码不符合规则";
            TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
            args.title = Localization.Get("PwdErr2");
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 260);

            return;
        }

        userName = RegisterName.value;
        // After the equality check above, the confirm field holds the same text as the password
        // field.
        passWord = RegisterConfirmPwd.value;
        LoginLogic.Instance.Login(PKGMETA.LOGIN_TYPE.REGISTER, userName, passWord, IPAddr);
        SaveConfig(PKGMETA.LOGIN_TYPE.REGISTER);
    }

    public void ButtonShortcutLogin()
    {
        // Shortcut login sends no credentials, and clearing the fields makes SaveConfig store an
        // empty account and password alongside the SHORTCUT type.
        userName = string.Empty;
        passWord = string.Empty;
        LoginLogic.Instance.Login(PKGMETA.LOGIN_TYPE.SHORTCUT, string.Empty, string.Empty, IPAddr);
        SaveConfig(PKGMETA.LOGIN_TYPE.SHORTCUT);
    }

    public void ButtonBack()
    {
        LoginObject.SetActive(true);
        RegisterObject.SetActive(false);
    }

    private void SaveConfig(PKGMETA.LOGIN_TYPE type)
    {
        // Writes what ReadConfig and AutoLogin read back on the next start; once LoginType exists,
        // AutoLogin skips its first-run branch.
        PlayerPrefs.SetString("account", this.userName);
        PlayerPrefs.SetString("passwd", this.passWord);
        PlayerPrefs.SetString("ip", IPAddr);

        PlayerPrefs.SetInt("LoginType", (int)type);
    }

    //服务器选择变化，将ip地址保存到缓存
    public void OnServerChange()
    {
        // Reads the selection from UIPopupList.current, so this has to run as the popup's change
        // callback. The open socket is closed so that later logins use the new address, and
        // DataManager receives the same address when it exists.
        IPAddr = UIPopupList.current.value;
        NetworkManager.Instance.CloseSocket();
        if (DataManager.GetInstance() != null)
            DataManager.GetInstance().ipAddr = IPAddr;
    }

    /// <summary>
    /// 注册所有事件的回调函数
    /// </summary>
    private void RegisterCallBack()
    {
        // Each LoginLogic state maps to one handler; RemoveCallBack passes the same method groups,
        // so every registration has a matching removal.
        LoginLogic.Instance.RegisterHandler(LoginLogic.LoginProcessState.ConnectServer, this.ConnectServer);
        LoginLogic.Instance.RegisterHandler(LoginLogic.LoginProcessState.LoginSuccess, this.LoginSuccess);
        LoginLogic.Instance.RegisterHandler(LoginLogic.LoginProcessState.PassWordError, this.PassWordError);
        LoginLogic.Instance.RegisterHandler(LoginLogic.LoginProcessState.Playernotexist, this.PlayerNotExist);
        LoginLogic.Instance.RegisterHandler(LoginLogic.LoginProcessState.PlayerAlreadyExsit, this.PlayerAlreadyExsit);
        LoginLogic.Instance.RegisterHandler(LoginLogic.LoginProcessState.RoleDataError, this.RoleDataError);
        LoginLogic.Instance.RegisterHandler(LoginLogic.LoginProcessState.CommunicateTimeOut, this.CommunicateTimeOut);

        // Plain assignment replaces any delegate already set; RemoveCallBack sets it back to null.
        LoginLogic.Instance.delegateShowShortcutTip = ShowShortcutTip;
    }

    /// <summary>
    /// 移除所有事件的回调函数
    /// </summary>
    private void RemoveCallBack()
    {
        LoginLogic.Instance.RemoveHandler(LoginLogic.LoginProcessState.ConnectServer, this.ConnectServer);
        LoginLogic.Instance.RemoveHandler(LoginLogic.LoginProcessState.LoginSuccess, this.LoginSuccess);
        LoginLogic.Instance.RemoveHandler(LoginLogic.LoginProcessState.PassWordError, this.PassWordError);
        LoginLogic.Instance.RemoveHandler(LoginLogic.LoginProcessState.Playernotexist, this.PlayerNotExist);
        LoginLogic.Instance.RemoveHandler(LoginLogic.LoginProcessState.PlayerAlreadyExsit, this.PlayerAlreadyExsit);
        LoginLogic.Instance.RemoveHandler(LoginLogic.LoginProcessState.RoleDataError, this.RoleDataError);
        LoginLogic.Instance.RemoveHandler(LoginLogic.LoginProcessState.CommunicateTimeOut, this.CommunicateTimeOut);

        LoginLogic.Instance.delegateShowShortcutTip = null;
    }

    /// <summary>
    /// 登录成功
    /// </summary>
    private void LoginSuccess()
    {
        // LastLogin 1 is what lets AutoLogin replay this login type on the next start.
        PlayerPrefs.SetInt("LastLogin", 1);

        // 登录成功之后拉取下任务信息
        KnightInstituteManager knightInstituteManager = DataManager.GetInstance().knightInstituteManager;
        knightInstituteManager.GetTaskListReq(PKGMETA.TASK_TYPE.TUTOR);
        // TutorialTaskReply continues the flow to LoadMainMenu once the task list arrives.
        knightInstituteManager.tutorialTaskUpdated = TutorialTaskReply;
    }

    /// <summary>
    /// 连接服务器
    /// </summary>
    private void ConnectServer()
    {
        ErrorTipsLabel.text = "Connect server";
    }

    /// <summary>
    /// 密码错误
    /// </summary>
    private void PassWordError()
    {
        // Each failure handler resets LoginLogic so that another attempt can start from this
        // screen.
        LoginLogic.Instance.ResetLoginState();
        ErrorTipsLabel.text = this.passWordError;

        TipsWindow.TipWindowArgs argsSelf = new TipsWindow.TipWindowArgs();
        argsSelf.title = this.passWordError;
        EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", argsSelf, 260);
    }

    private void PlayerNotExist()
    {
        LoginLogic.Instance.ResetLoginState();
        TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
        args.title = Localization.Get("PlayerNotExist");
        EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 260);
    }

    private void PlayerAlreadyExsit()
    {
        LoginLogic.Instance.ResetLoginState();
        TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
        args.title = "用户已存在";
        EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 260);
    }

    /// <summary>
    /// 角色数据错误
    /// </summary>
    private void RoleDataError()
    {
        LoginLogic.Instance.ResetLoginState();
        ErrorTipsLabel.text = this.roleDataError;

        TipsWindow.TipWindowArgs argsSelf = new TipsWindow.TipWindowArgs();
        argsSelf.title = this.roleDataError;
        EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", argsSelf, 260);
    }

    /// <summary>
    /// 通信超时
    /// </summary>
    private void CommunicateTimeOut()
    {
        LoginLogic.Instance.ResetLoginState();
        ErrorTipsLabel.text = this.communicateTimeOut;

        TipsWindow.TipWindowArgs argsSelf = new TipsWindow.TipWindowArgs();
        argsSelf.title = this.communicateTimeOut;
        EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", argsSelf, 260);       
    }


    /// <summary>
    /// Filled by OnLocalize on every enable and null before the first one.
    /// </summary>
    private string passWordError;
    private string communicateTimeOut;
    private string roleDataError;

    /// <summary>
    /// 教程任务回包
    /// </summary>
    private void TutorialTaskReply()
    {
        KnightInstituteManager knightInstituteManager = DataManager.GetInstance().knightInstituteManager;

        KnightInstituteController.TutorialTask[] taskList = knightInstituteManager.GetTutorialTaskList();

        // Clearing the callback stops later task-list updates from re-entering this flow.
        knightInstituteManager.tutorialTaskUpdated = null;

        bool loadTutorial = false;
        // The flag is true only when a first task exists and is unfinished; an empty list gives
        // false.
        if (taskList.Length > 0)
        {
            if (taskList[0].finished == false)
            {
                loadTutorial = true;
            }
        }

        LoadMainMenu(loadTutorial);
    }

    //拉取主菜单scene
    private void LoadMainMenu(bool loadTutorial = false)
    {
        // A second call returns here, so at most one scene load starts per instance.
        if (menuLoaded)
            return;

        menuLoaded = true;    

        //增加一个首次快捷登录成功弹板
        if (LoginLogic.Instance.shortcutTip != LoginLogic.EShortcutTipType.ETT_None
           && !System.Convert.ToBoolean(PlayerPrefs.GetInt("ShowFastTip")))
        {
            // The first time a shortcut tip is pending and ShowFastTip is unset, this screen hides
            // and shows the tip instead of loading a scene; setting ShowFastTip to 1 sends later
            // runs to the scene branch.
            gameObject.SetActive(false);
            ShowShortcutTip();
            PlayerPrefs.SetInt("ShowFastTip", 1);
        }
        else
        {
            // Players without the RESET_MAP tutorial item go to MovieScene; MainMenu loads when
            // that item is done or when PlayerCharacters.Instance is null.
            if (PlayerCharacters.Instance != null && !PlayerCharacters.Instance.doneTutorialItemIDs.Contains((int)TutorialLogicManager.TutorialItem.RESET_MAP))
                Loader.LoadScene("MovieScene");
            else
                Loader.LoadScene("MainMenu");
        }
    }

    public void ShowShortcutTip()
    {
        // Attaches the tip prefab under the first UIRoot found and destroys it after 3 seconds;
        // LoginLogic can also call this through delegateShowShortcutTip.
        UIRoot parent = (UIRoot)FindObjectOfType(typeof(UIRoot));
        GameObject tipObj = NGUITools.AddChild(parent.gameObject, ShortcutTipPrefab);
        Destroy(tipObj, 3);
    }
}
