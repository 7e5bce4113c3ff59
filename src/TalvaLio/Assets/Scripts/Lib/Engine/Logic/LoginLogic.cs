/*
 * Drives the client login as a state machine: SetState records the new state and runs the handlers
 * registered for it, and many handlers end by calling SetState again, so one call can chain
 * several steps. The flow goes from the directory server connect to the game host query, the game
 * server connect, account login, role login and finally InitData. Connects are not awaited, so
 * Update polls NetworkManager.IsConnected to move on from the two connect states. Server replies
 * come through receivers that CreateInstance registers; it must run before any login, and
 * ReleaseInstance undoes it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using TDRCS;
using PKGMETA;
using SocialPlatform;
using LogCollection;

public sealed class LoginLogic
{
	/// <summary>
	/// States of the login flow; entering a state through SetState runs its handler when
	/// processorMap has an entry for it.
	/// </summary>
	public enum LoginProcessState
	{
		None = 0,
		ResetSocket,
		CheckServerState,
		ConnectDirServer,
		QueryGameHost,
		ConnectServer,
		AccountLogin,
		LoginFail,
		PassWordError,
		Playernotexist,
		PlayerAlreadyExsit,
		RoleLogin,
		RoleDataError,
		LoginSuccess,
		CommunicateTimeOut,
	}
	/// <summary>
	/// Selects which shortcut-link tip to show after a guest or bound-account login;
	/// AccountLoginReply sets it.
	/// </summary>
	public enum EShortcutTipType
	{
		ETT_None,
		ETT_First,
		ETT_Second,
		ETT_SecondBind,
	}

	public bool enableDebug = false;
	public float maxNetworkTimeOut = 10;

	string userName = string.Empty;
	string passWord = string.Empty;

	/// <summary>
	/// Directory server endpoint used by ConnectDirServerHandler; Login and LoginDirServer
	/// overwrite these defaults before connecting.
	/// </summary>
	string dirServerIP = "203.0.113.10";
	int dirServerPort = 6298;

	public static string dirServerIP_QQ = "203.0.113.11";
	public static int dirServerPort_QQ = 6298;

	public static string dirServerIP_WeiXin = "203.0.113.12";
	public static int dirServerPort_WeiXin = 6298;

	/// <summary>
	/// Filled from the URL in QueryGameHostReply, then used by ConnectServerHandler and by the ping
	/// check.
	/// </summary>
	public string gameServerIP;
	public int  gameServerPort = 6299;
	PKGMETA.LOGIN_TYPE loginType;

	/// <summary>
	/// Maps each state to a multicast delegate of handlers; InitHandlers fills it and
	/// RegisterHandler extends it.
	/// </summary>
	Dictionary<LoginProcessState, Action> processorMap = new Dictionary<LoginProcessState, Action>();
    
	public EShortcutTipType shortcutTip ;
	/// <summary>
	/// Invoked without a null check when a guest's bound account is already logged in elsewhere, so
	/// it must be assigned before that reply can arrive.
	/// </summary>
	public System.Action delegateShowShortcutTip;

    public LoginProcessState CurrentState
    {
        get { return currentState; }
    }

	/// <summary>
	/// Lazy singleton: the nested class's static field creates the single instance on first access,
	/// and the private constructor blocks any other instance.
	/// </summary>
	public static LoginLogic Instance
	{
		get
		{
			return Nested.instance;
		}
	}

	public void     CreateInstance()
	{

		// InitHandlers uses Dictionary.Add, so calling CreateInstance a second time without
		// ReleaseInstance in between throws.
		NetworkManager.Instance.AddMsgReceiver((int)MessageLogin.ACC_LOGIN_RSP, new NetworkManager.ServerReplyHandler(this.AccountLoginReply));
		NetworkManager.Instance.AddMsgReceiver((int)MessageLogin.ROLE_LOGIN_RSP, new NetworkManager.ServerReplyHandler(this.RoleLoginReply));
		NetworkManager.Instance.AddMsgReceiver((int)MessageLogin.SET_ENCRYPT_KEY, new NetworkManager.ServerReplyHandler(this.SetKeyReply));
		if(Configuration.Instance.IsOpenLogReport)
		{
			// The log relay receiver is registered only while log reporting is on; ReleaseInstance
			// checks the same flag before removing it.
			NetworkManager.Instance.AddMsgReceiver((int)MessageLog.LOG_RSP, new NetworkManager.ServerReplyHandler(this.LogReply));
		}
		NetworkManager.Instance.AddMsgReceiver((int)MessageLogin.DIR_GET_THIRD_LOGIN_ADDR_RSP, new NetworkManager.ServerReplyHandler(this.QueryGameHostReply));
		InitHandlers();
	}

	public void     ReleaseInstance()
	{
		NetworkManager.Instance.RemoveMsgReceiver((int)MessageLogin.ACC_LOGIN_RSP, new NetworkManager.ServerReplyHandler(this.AccountLoginReply));
		NetworkManager.Instance.RemoveMsgReceiver((int)MessageLogin.ROLE_LOGIN_RSP, new NetworkManager.ServerReplyHandler(this.RoleLoginReply));
		NetworkManager.Instance.RemoveMsgReceiver((int)MessageLogin.SET_ENCRYPT_KEY, new NetworkManager.ServerReplyHandler(this.SetKeyReply));
		if(Configuration.Instance.IsOpenLogReport)
		{
			NetworkManager.Instance.RemoveMsgReceiver((int)MessageLog.LOG_RSP, new NetworkManager.ServerReplyHandler(this.LogReply));
		}
		NetworkManager.Instance.RemoveMsgReceiver((int)MessageLogin.DIR_GET_THIRD_LOGIN_ADDR_RSP, new NetworkManager.ServerReplyHandler(this.QueryGameHostReply));
		// Clearing the map lets a later CreateInstance register the handlers again.
		processorMap.Clear();
	}

	/// <summary>
	/// 登录流程的Update();
	/// beginTimer是计时器的开关，在某些阶段（PassWordError，RoleDataError，Playernotexist，CommunicateTimeOut，LoginSuccess）会关闭，在登陆阶段开启；
	/// 为了在手机最小化时仍能进行计时，使用了Time.realtimeSinceStartup；
	/// pingSender为ping阶段的专用变量，用于判断是否ping成功。
	/// </summary>
	public void Update()
	{
		// Moves the flow on once the socket reports connected: from the directory connect to the
		// host query, and from the game connect to account login. After the switch the condition
		// no longer holds, so later frames do nothing here.
		if (NetworkManager.Instance.IsConnected() && currentState == LoginProcessState.ConnectDirServer)
		{
			SetState(LoginProcessState.QueryGameHost);
		}
		else if (NetworkManager.Instance.IsConnected() && currentState == LoginProcessState.ConnectServer)
		{
			SetState(LoginProcessState.AccountLogin);
		}

		if (!beginTimer)
		{
			return;
		}

		// SetState resets realTimeRef, so timer counts real seconds since the current state began.
		timer += Time.realtimeSinceStartup - realTimeRef;
		realTimeRef = Time.realtimeSinceStartup;		
		// Ping.time is in milliseconds, so a finished ping under 10000 ms moves the flow to
		// ConnectServer. Clearing pingSender stops the check from repeating, and the check runs
		// only while the timer is on.
		if (pingSender != null && pingSender.isDone && pingSender.time < 10000)
		{
			SetState(LoginProcessState.ConnectServer);
			pingSender = null;
		}

	}

	/// <summary>
	/// 向Handler中注册
	/// </summary>
	public void RegisterHandler(LoginProcessState state, Action handler)
	{
		// Several handlers can share a state: a second registration is combined into the existing
		// delegate, and all of them run in registration order.
		if (processorMap.ContainsKey(state))
		{
			processorMap[state] += handler;
		}
		else
		{
			processorMap.Add(state, handler);
		}

	}

	/// <summary>
	/// 向Handler中结束
	/// </summary>
	public void RemoveHandler(LoginProcessState state, Action handler)
	{
		if (processorMap.ContainsKey(state))
		{
			processorMap[state] -= handler;
			// Removing the last handler leaves null, so the key is dropped; SetState then logs a
			// warning for that state instead of invoking null.
			if (processorMap[state] == null)
			{
				processorMap.Remove(state);
			}
		}
		else
		{
			GameDebug.Log("<color=blue>Invalid state</color>");
		}
	}


	/// <summary>
	/// 连接目录服务器
	/// </summary>
	public void LoginDirServer(PlatformType platformType)
	{
		// If platformType is empty, get platformType from TencentPlatform's login data.
		if (platformType == PlatformType.None)
		{
			// When platformType is None and the platform is not authenticated, only an error is
			// logged and the current directory endpoint is kept.
			if (TencentPlatform.Instance.IsAuthenticated()){
				platformType = TencentPlatform.Instance.Client.LoginData.platform;
			}else{
				Logger.e("LoginDirServer Unknwon platformType! (Is not Authenticated)");
			}
		}

		// Only the two platform types below take an endpoint from Configuration; any other type
		// keeps whatever dirServerIP and dirServerPort already hold.
		if (platformType == PlatformType.QQ)
		{
			dirServerIP = Configuration.Instance.DirServer_IP_QQ;
			dirServerPort = Configuration.Instance.DirServer_Port_QQ;
            Logger.d("LoginDirServer QQ");
        }
		else if (platformType == PlatformType.WeiXin)
		{
            dirServerIP = Configuration.Instance.DirServer_IP_WeChat;
            dirServerPort = Configuration.Instance.DirServer_Port_WeChat;
			Logger.d("LoginDirServer WeXin");
		}
							
		LogCollectionHelper.ip = dirServerIP;
		
		NetworkManager.Instance.CloseSocket();
		
		// If the flow is already in ConnectDirServer, SetState ignores this call and no new
		// connect happens; Login avoids that by resetting refState first.
		SetState(LoginProcessState.ConnectDirServer);
	}

    /// <summary>
    /// 连接账号服务器
    /// </summary>
	public void LoginGameServer()
	{
        NetworkManager.Instance.CloseSocket();

        SetState(LoginProcessState.ConnectServer);
	}

    /// <summary>
    /// 登录流程中的登录接口，LoginView传入信息后，在此处初始化。生成loginType和登陆用户名，密码；初始化一些重要变量。
    /// 开启stateUpdateFunc。
    /// </summary>
	public void Login(LOGIN_TYPE p_type, string p_userName, string p_passWord, string p_ipAddr)
	{
		loginType = p_type;
		userName = p_userName;
		passWord = p_passWord;
		// The given address replaces the directory IP, and the port goes back to its fixed
		// default, overriding any platform endpoint.
		dirServerIP = p_ipAddr;
		dirServerPort = 6298;
		
		LogCollectionHelper.ip = dirServerIP;
		
		currentState = LoginProcessState.None;

		// Resetting refState to None lets the following SetState(ConnectDirServer) run even when
		// that was the last state entered.
		refState = currentState;
	
		NetworkManager.Instance.CloseSocket();

		SetState(LoginProcessState.ConnectDirServer);
	}

    /// <summary>
    /// 返回开始场景，停止所有协程、计时器，在未登陆的状态下调用此方法。由MenuController中的AccountLoginPanel在接收到CONNECT_FAIL的时候处理
    /// </summary>
	public void BackToStart()
	{
        // A logout request is sent only while connected; ResetLoginState then closes the socket.
        if (NetworkManager.Instance.IsConnected())
        {
            PlayerCharacters.Instance.SendLogoutREQ();
        }

        TencentPlatform.Instance.SignOut();

        ResetLoginState ();
        
        // 全局Controller置为不可见状态
        if (MenuController.GetInstance())
        {
            MenuController.GetInstance().DisableMenuParentNode();
        }

        // DataManager's GameObject is destroyed immediately, and timeScale is set back to 1 so the
        // Start scene runs at normal speed.
        if (DataManager.GetInstance())
        {
            GameObject.DestroyImmediate(DataManager.GetInstance().gameObject);
        }

        Time.timeScale = 1;
        Application.LoadLevel("Start");
	}

    /// <summary>
    /// 角色登出，此方法不会断开socket，发送登出REQ
    /// 在登陆成功后才能调用此方法。进入Start场景的时候不能调用此方法。
    /// </summary>
	public void Logout()
    {
        if (NetworkManager.Instance.IsConnected())
        {
            PlayerCharacters.Instance.SendLogoutREQ();
        }
    }

    /// <summary>
    /// “返回”按钮的变量置位。关闭Socket，将状态变量恢复成None。
    /// 在接收到CONNECT_FAIL（UI界面显示“返回”按钮的时候会接收到此信号）调用此方法
    /// </summary>
	public void ResetLoginState()
	{
        NetworkManager.Instance.CloseSocket();
        currentState = LoginProcessState.None;
        // Clearing refState too means the next SetState runs its handler whatever state it names.
        refState = currentState;
	}


    #region Login Process Hanler

	/// <summary>
	/// Socket重连方法
	/// </summary>
	private void ResetSocketHandler()
	{
        NetworkManager.Instance.CloseSocket();

        SetState(LoginProcessState.ConnectServer);
	}

	/// <summary>
	/// 检测服务器心跳包
	/// </summary>
	private void CheckServerStateHandler()
	{
		// This handler is only reached through SetState(CheckServerState), so this inner call is
		// ignored as a repeat and the method only creates the Ping; Update completes the step.
		SetState(LoginProcessState.CheckServerState);
		pingSender = new Ping(gameServerIP);
	}

	/// <summary>
	/// 连接目录服务器
	/// </summary>
	private void ConnectDirServerHandler()
	{
		NetworkManager.Instance.CloseSocket();

        Logger.d("Connect to DirServer " + dirServerIP + ":" + dirServerPort);

		NetworkManager.Instance.Connect(dirServerIP, dirServerPort, true);

        // The first-setup record goes to the log server only while the FirstSetUp preference key
        // is absent, which is the first directory connect on that device.
        if(!PlayerPrefs.HasKey("FirstSetUp"))
        {
            PlayerPrefs.SetInt("FirstSetUp", 1);

            LogCollection.FirstSetUp fsu = new FirstSetUp();
            fsu.time = System.DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
            fsu.device = SystemInfo.deviceModel;
            fsu.imei = SystemInfo.deviceUniqueIdentifier;
            fsu.os_version = SystemInfo.operatingSystem;
            fsu.os_type = "0";
            fsu.os_type = "2";
            fsu.channel = "0";
            LogCollectionHelper.SendToLogServer(fsu.GetProtocolString());
        }
	}

	/// <summary>
	/// 发送查询目录服务器请求
	/// </summary>
	private void QueryGameHostHandler()
	{
        CSPkg stPkg = NetworkManager.Instance.sendPkg;
        if (stPkg != null)
        {
            Logger.d("QueryGameHost");

			// The account name sent is the platform login's openId, encoded with the default
			// encoding.
			LoginData loginData = TencentPlatform.Instance.Client.LoginData;

            stPkg.stHead.wMsgID = (ushort)PKGMETA.MessageLogin.DIR_GET_THIRD_LOGIN_ADDR_REQ;
            stPkg.stBody.stDirLoginReq = new CS_PKG_DIR_LOGIN_REQ();

            stPkg.stBody.stDirLoginReq.szAccountName = System.Text.Encoding.Default.GetBytes(loginData.openId);
            NetworkManager.Instance.SendPackage(null);

            Logger.d("Send Query game Server");			
        }
	}

	/// <summary>
	/// 查询目录服务器的回复
	/// </summary>
	private bool QueryGameHostReply(SCPkg pkg)
	{
		Logger.d("QueryGameHostReply");

		SC_PKG_DIR_LOGIN_RSP resp = pkg.stBody.stDirLoginRsp;
		if (resp != null && resp.iIRet == 0)
		{
			string url = TdrHelper.ConvertTDRString(resp.szURL);

			Logger.d(url);

			int IPStart = url.IndexOf("://") + 3;
			int IPEnd = url.IndexOf(":", IPStart);
			gameServerIP = url.Substring(IPStart, IPEnd-IPStart);
			int portStartIndex = IPEnd + 1;
			int pathBegin = url.IndexOf("?", portStartIndex);
			gameServerPort = int.Parse(url.Substring(portStartIndex, pathBegin - portStartIndex));

			Logger.d("gameServerIP:" + gameServerIP + " gameServerPort:" + gameServerPort);

            // The directory socket is closed first so that ConnectServerHandler can open the game
            // connection.
            NetworkManager.Instance.CloseSocket();

			SetState(LoginProcessState.ConnectServer);

			return true;
		}

		Logger.e("QueryGameHostReply error!" + (PKGMETA.ERROR_CODE)resp.iIRet);
		return false;

	}


	/// <summary>
	/// Socket连接方法
	/// </summary>
	private void ConnectServerHandler()
	{
		Logger.d("Connect to game server" + gameServerIP + ":" + gameServerPort);
		NetworkManager.Instance.Connect(gameServerIP, gameServerPort, true);
	}


	/// <summary>
	/// 账号登录方法，传入账号信息，发送包，注册验证次数信息到后端。
	/// </summary>
	private void AcountLoginHandler()
	{
		Logger.d("AcountLoginHandler");

		// If no ACC_LOGIN_RSP arrives within maxWaitTime (20), the callback moves the flow to
		// CommunicateTimeOut.
		NetworkTimeOutManager.TimeoutMessage tm = new NetworkTimeOutManager.TimeoutMessage();
		tm.maxWaitTime = 20;
	    tm.receiveMessageId = (int)PKGMETA.MessageLogin.ACC_LOGIN_RSP;
	    tm.receiveTimeOut = delegate() {
	        this.SetState(LoginProcessState.CommunicateTimeOut);
	    };

		PlayerCharacters.Instance.SendAccountLoginREQ(loginType, userName, passWord, tm);
		Logger.w("username:" + userName);
	}

	private bool SetKeyReply(SCPkg pkg)
	{
		SC_PKG_SET_KEY resp = pkg.stBody.stSetEncryptKey;
		NetworkManager.Instance.SetEncryptKey (resp.szKey);
		return true;
	}

	private bool LogReply(SCPkg pkg)
	{
		SC_PKG_LOG_RSP resp = pkg.stBody.stLogRsp;
		LogCollectionHelper.SendToLogServer(resp.szLog);
		Logger.w("Log bridge call");
		return true;
	}

	/// <summary>
	/// 账号登录的回复
	/// 根据error码进行处理
	/// </summary>
	private bool AccountLoginReply(SCPkg pkg)
	{
		Logger.d("AccountLoginReply");

		// Error codes arrive negated, so each error branch compares against 0 minus the ERROR_CODE
		// value.
		if (pkg.stBody.stAccountLoginRsp.iErrNo == 0)
		{
			// 快捷链接通知的参数 初始化

			if(loginType == LOGIN_TYPE.LOGIN_TYPE_GUEST)
			{
				// A successful guest login selects the second tip; other login types leave
				// shortcutTip as it was.
				this.shortcutTip = EShortcutTipType.ETT_Second;
			}
			PlayerCharacters.Instance.AccountLoginReply(pkg.stBody.stAccountLoginRsp);
			SetState(LoginProcessState.RoleLogin);
			return true;
		}
		else if (pkg.stBody.stAccountLoginRsp.iErrNo == 0-(int)ERROR_CODE.ERR_PASSWD)
		{
			// Password, missing-player and already-checked errors are tested before the login
			// type, so they map to their states for every login type.
			SetState(LoginProcessState.PassWordError);
		}
		else if (pkg.stBody.stAccountLoginRsp.iErrNo == 0-(int)ERROR_CODE.ERR_NOT_EXITE)
		{
			SetState(LoginProcessState.Playernotexist);
		}
		else if (pkg.stBody.stAccountLoginRsp.iErrNo == 0-(int)ERROR_CODE.ERR_ITEM_HAVE_CHECK)
		{
            SetState(LoginProcessState.PlayerAlreadyExsit);
		}
		// 处理游客绑定的账号 快捷链接TIP处理
		else if(loginType == LOGIN_TYPE.LOGIN_TYPE_GUEST)
		{
			// For guests, ERR_ROLE_ALREADY_LOGIN only shows the tip, while ERR_NOT_IN_INCLUDE_LIST
			// counts as an unbound guest and goes on into role login like a success.
			if(pkg.stBody.stAccountLoginRsp.iErrNo == 0-(int)PKGMETA.ERROR_CODE.ERR_ROLE_ALREADY_LOGIN)
			{
				// 绑定账号在其他手机已登录 需要提示
				this.shortcutTip = EShortcutTipType.ETT_SecondBind;
				this.delegateShowShortcutTip();
			}
			else if(pkg.stBody.stAccountLoginRsp.iErrNo == 0-(int)ERROR_CODE.ERR_NOT_IN_INCLUDE_LIST)
			{
				// 游客未绑定 登录进去;
				this.shortcutTip = EShortcutTipType.ETT_First;
				PlayerCharacters.Instance.AccountLoginReply(pkg.stBody.stAccountLoginRsp);
				SetState(LoginProcessState.RoleLogin);
				return true;
			}
		}
		else if(loginType == LOGIN_TYPE.LOGIN_TYPE_BIND && pkg.stBody.stAccountLoginRsp.iErrNo == 0-(int)ERROR_CODE.ERR_NOT_IN_INCLUDE_LIST)
		{
			// 绑定账号登录 绑定流程开始
			PlayerCharacters.Instance.AccountLoginReply(pkg.stBody.stAccountLoginRsp);
			SetState(LoginProcessState.RoleLogin);
			return true;
		}


		// Every other error only logs and returns false without a state change, so the flow stays
		// in AccountLogin with the timer running.
		Logger.w("Account login reply error,error code = " + (PKGMETA.ERROR_CODE)pkg.stBody.stAccountLoginRsp.iErrNo);
        

        return false;
	}
	
	

	/// <summary>
	/// 角色登录方法
	/// </summary>
	private bool RoleLoginReply(SCPkg pkg)
	{
        Logger.d("RoleLoginReply");

        COMMON_PKG_ROLE_LOGIN_RSP resp = pkg.stBody.stRoleLoginRsp;
		// Success needs both chResult 0 and ERR_SUCCESS from PlayerCharacters; any other outcome
		// falls through to RoleDataError.
		if (resp != null && resp.chResult == 0)
		{
            Logger.d("Receive the role information from server");

			int iRet = PlayerCharacters.Instance.RoleLoginReply(resp);

			if (iRet == (int)ERROR_CODE.ERR_SUCCESS)
			{
                // Entering LoginSuccess runs InitData through its registered handler and stops the
                // timer.
                SetState(LoginProcessState.LoginSuccess);
				return true;
			}

            Logger.e("Receive the role information from server error iRet = " + iRet);
		}

		Logger.e("RoleLoginReply error : " + resp.chResult);
		SetState(LoginProcessState.RoleDataError);

		return false;
	}

	/// <summary>
	/// InitHandlers方法用于初始化所有Handler，向Processor中添加各个Handler。
	/// 登陆成功时，调用InitData，实现一些登陆成功后的逻辑（登陆界面currentState改成LoginSuccess）
	/// </summary>
	private void InitHandlers()
	{
		PlayerCharacters chars = PlayerCharacters.Instance;

		// RoleLogin sends the role request straight through PlayerCharacters. LoginFail and the
		// error states have no handler, so SetState only logs a warning for them.
		processorMap.Add(LoginProcessState.ResetSocket, ResetSocketHandler);
		processorMap.Add(LoginProcessState.CheckServerState, CheckServerStateHandler);
		processorMap.Add(LoginProcessState.ConnectDirServer, ConnectDirServerHandler);
		processorMap.Add(LoginProcessState.QueryGameHost, QueryGameHostHandler);
		processorMap.Add(LoginProcessState.ConnectServer, ConnectServerHandler);
		processorMap.Add(LoginProcessState.AccountLogin, AcountLoginHandler);
		processorMap.Add(LoginProcessState.RoleLogin, chars.SendRoleLoginREQ);
		processorMap.Add(LoginProcessState.LoginSuccess, InitData);
	}

	private void InitData()
	{
        Logger.d("InitData");

        // Requests the task lists and chapter data the menus use; the chapter requests are skipped
        // when no DataManager exists.
        PlayerTask task = PlayerCharacters.Instance.task;

		// 初始化主线 书本第二章和特殊主线任务
		task.SendGetTaskListReq(TASK_TYPE.TASK_CHAPTER_2,null) ;
		task.SendGetTaskListReq(TASK_TYPE.TASK_HUNTING,null) ;
		task.SendGetTaskListReq(TASK_TYPE.TASK_SPECIAL_MAIN,null);
		task.SendGetTaskListReq(TASK_TYPE.TASK_ACTIVITY,null);

		// 刷新主线标记 显示章节特效
		MainLineTaskController.GetInstance().QuestTaskList();

        if (DataManager.GetInstance())
        {
            var storyModeManager = DataManager.GetInstance().storyModeManager;

			// 请求初始化书本第二章和特殊三章的任务数据
			storyModeManager.GetChapterDataRequest(TASK_TYPE.TASK_BOOK_CHAPTER_2, -1, null);
			storyModeManager.GetChapterDataRequest(TASK_TYPE.TASK_SPECIAL_CHAPTER_3, -1, null);
        }

		LoginLog loginLogToServer = new LoginLog();
		loginLogToServer.user_id = PlayerCharacters.Instance.RoleullUin.ToString();
		loginLogToServer.game_zone_id = "1";
		loginLogToServer.count_time = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
		loginLogToServer.first_login = false;
		LogCollectionHelper.SendToLogServer(loginLogToServer.GetProtocolString());

		// The movie scene loads until the RESET_MAP tutorial item is recorded as done; after that
		// the main menu loads.
		if (PlayerCharacters.Instance != null &&
		    !PlayerCharacters.Instance.doneTutorialItemIDs.Contains((int)TutorialLogicManager.TutorialItem.RESET_MAP))
		{
			Loader.LoadScene("MovieScene");
		}
		else
		{
			Loader.LoadScene("MainMenu");
		}
	   
	}
	#endregion


    /// <summary>
    /// 状态变更时调用，执行该状态对应的Handler。StartView在状态变化时调用。
    /// LoginSucess/RoleDataError/PassWordError/PlayerNotExist时关闭Timer(BeginTimer)。
    /// CommunicationTimeout关闭Timer。
    /// 其他状态开启Timer，设置当前时间为0.
    /// </summary>
    public void SetState(LoginProcessState state)
    {
        // Asking for the current state again, or for None, does nothing, so a handler that sets
        // its own state does not loop.
        if (refState == state || state == LoginProcessState.None)
        {
            return;
        }
        
        if (enableDebug)
        {
            GameDebug.Log(string.Format("<color=red>Login State changed from {0} to {1}</color>",refState, state));
        }

		// 记录原状态 调试用

        currentState = state;

        refState = currentState;

        realTimeRef = Time.realtimeSinceStartup;
        // Handlers run after currentState is set, so a handler that calls SetState again replaces
        // the state before this call resumes, and the timer logic below then reads that newer
        // state.
        if (processorMap.ContainsKey(currentState))
        {
            processorMap[currentState]();
        }
        else
        {
            GameDebug.LogWarning("<color=red>No handler to process this state</color>");
        }


        // The error states and LoginSuccess stop the timer; every other state, including
        // PlayerAlreadyExsit, restarts it from 0.
        if (currentState == LoginProcessState.PassWordError || currentState == LoginProcessState.RoleDataError || currentState == LoginProcessState.Playernotexist || currentState == LoginProcessState.CommunicateTimeOut)
		{
			beginTimer = false;
			return;
		}
		else if (currentState == LoginProcessState.LoginSuccess)
		{
			beginTimer = false;
			return;
		}

		beginTimer = true;
		timer = 0;
	}

	/// <summary>
	/// 计时器的相关变量
	/// </summary>
	private LoginProcessState currentState = LoginProcessState.None;//当前state的指向
	/// <summary>
	/// beginTimer gates both the timing and the ping check in Update.
	/// </summary>
	bool beginTimer;
	float timer;
	/// <summary>
	/// SetState compares against refState to skip repeats; Login and ResetLoginState reset it to
	/// None so that the next state always runs.
	/// </summary>
	LoginProcessState refState = LoginProcessState.None;// 上一个的state的指向
	float realTimeRef;	// 用于最小化时的计时器
	Ping pingSender = null;// ping

	private class Nested
	{
		internal static readonly LoginLogic instance = new LoginLogic();
	}
	private LoginLogic() { }
}
