/*
 * Runs the client side of a PVP match over the network. Each request method fills the shared
 * NetworkManager send package with a message ID and a body, then sends it, usually with a timeout
 * entry naming the reply it waits for. Each matching RSP handler is registered in Init; it reads
 * the server reply and raises the public callbacks. A match flows in order: PVPStartMatchREQ
 * deducts startGroundData's cost locally and asks for a match, PVPStartMatchRSP stamps the start
 * time, and PVPEndGameREQ reports groundDone plus elapsed seconds. Init and Release must be
 * paired, since Release removes the same delegates Init added.
 */
using System;
using UnityEngine;


public class PVPManager
{
	/// <summary>
	/// Event key under which Init registers PVPStartMatchREQ with EventManager; it is only a string
	/// that shares the method's name.
	/// </summary>
	public const string PVPStartMatch = "PVPStartMatchREQ";

	/// <summary>
	/// Settings of the current ground: its id is sent as bType in both the start and end requests,
	/// its costs are deducted on start, and its startTime is set when a match starts.
	/// </summary>
	public StartGroundItem startGroundData;
	/// <summary>
	/// Result of the current run, read field by field by PVPEndGameREQ.
	/// </summary>
	public GroundDone groundDone;
	public bool IsFromPVPMenu;
	
//	以下事件回调, B表示对战的时候触发, N表示非对战时触发
 	public Action<string,string> PVPStartMatchSuccess;			// B
	/// <summary>
	/// Raised by PVPEndGameRSP with the server's game result: Success when the peer finished and
	/// bIsWin is 1, Fail when the peer finished otherwise, and UnDone when bIsPeerFinish is 0.
	/// </summary>
	public Action<PKGMETA.DT_PVPGAME_TABLE> PVPChallengeSuccess; 	// B
	public Action<PKGMETA.DT_PVPGAME_TABLE> PVPChallengeFail; 	    // B
	public Action<PKGMETA.DT_PVPGAME_TABLE> PVPChallengeUnDone; 	// B

	/// <summary>
	/// Receives the unfinished games array together with the server's separate count
	/// bNotFinishGameCnt.
	/// </summary>
	public Action<PKGMETA.DT_PVPGAME_TABLE[],int> PVPGetInfoSuccess;		// N
	public Action PVPLogoutSuccess;											// N
	public Action PVPLogoutFail;											// N

	/// <summary>
	/// Creates fresh ground and result objects, so any earlier settings are dropped, then
	/// subscribes the start-match event and five reply handlers.
	/// </summary>
	public void Init()
	{
		startGroundData = new StartGroundItem();
		groundDone = new GroundDone();
		EventManager.RegisterHandler(PVPStartMatch, PVPStartMatchREQ);

		NetworkManager.Instance.AddMsgReceiver(NetworkManager.WMessageId.PVPGetInfoRSP, PVPGetInfoRSP);
		NetworkManager.Instance.AddMsgReceiver(NetworkManager.WMessageId.PVPStartMatchRSP, PVPStartMatchRSP);
		NetworkManager.Instance.AddMsgReceiver(NetworkManager.WMessageId.PVPEndGameRSP, PVPEndGameRSP);
		NetworkManager.Instance.AddMsgReceiver(NetworkManager.WMessageId.PVPLogoutRSP, PVPLogoutRSP);
		NetworkManager.Instance.AddMsgReceiver(NetworkManager.WMessageId.PVPUsePropRSP, PVPUsePropRSP);
	}

	/// <summary>
	/// Unsubscribes the same method groups Init added; it leaves startGroundData and groundDone as
	/// they are.
	/// </summary>
	public void Release()
	{
		EventManager.RemoveHandler(PVPStartMatch, PVPStartMatchREQ);
		
		NetworkManager.Instance.RemoveMsgReceiver(NetworkManager.WMessageId.PVPGetInfoRSP, PVPGetInfoRSP);
		NetworkManager.Instance.RemoveMsgReceiver(NetworkManager.WMessageId.PVPStartMatchRSP, PVPStartMatchRSP);
		NetworkManager.Instance.RemoveMsgReceiver(NetworkManager.WMessageId.PVPEndGameRSP, PVPEndGameRSP);
		NetworkManager.Instance.RemoveMsgReceiver(NetworkManager.WMessageId.PVPLogoutRSP, PVPLogoutRSP);
		NetworkManager.Instance.RemoveMsgReceiver(NetworkManager.WMessageId.PVPUsePropRSP, PVPUsePropRSP);
	}

	/*********************** 退出pvp（当在对战中退出时会触发该相应） **************************/

	public void PVPLogoutREQ()
	{
		// Every request writes into this single shared package, so a null package means nothing
		// can be sent, and the method logs and returns.
		PKGMETA.CSPkg sendPkg = NetworkManager.Instance.sendPkg;
		if(sendPkg == null) {
			GameDebug.LogError("Network manager's sendPkg pointer is null");
			return;
		}

		sendPkg.stHead.wMsgID = (ushort)NetworkManager.C_MESSID.PVPLogoutREQ;
		sendPkg.stBody.stPvpLogoutReq = new PKGMETA.CS_PKG_PVP_LOGOUT_REQ();

		NetworkTimeOutManager.TimeoutMessage timeoutMsg = new NetworkTimeOutManager.TimeoutMessage();
		timeoutMsg.receiveMessageId = NetworkManager.WMessageId.PVPLogoutRSP;
		timeoutMsg.maxWaitTime = (int)NetworkTimeOutManager.WAINTIME.WAIT;	// 时限(秒/s)
		timeoutMsg.waitEnableTime = (int)NetworkTimeOutManager.WAINTIME.ENABLE;		// 精准延时(秒/s)
		// Of the requests here, logout is the one whose timeout shows a tip, titled from the
		// localization key CommunicateTimeOut.
		timeoutMsg.receiveTimeOut = delegate() {
			TipsWindow.TipWindowArgs tipWindowArguments = new TipsWindow.TipWindowArgs();
			tipWindowArguments.title = Localization.Get("CommunicateTimeOut");
			EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tipWindowArguments);
		};
	
		NetworkManager.Instance.SendPackage(timeoutMsg);

	}

	/// <summary>
	/// Calls the success callback if one is attached, then returns the player to the PVP menu
	/// whatever the reply holds, since the body is not read and PVPLogoutFail is not raised here.
	/// </summary>
	public bool PVPLogoutRSP(PKGMETA.SCPkg pkg)
	{
		if(PVPLogoutSuccess != null) {
			PVPLogoutSuccess();
		}

		MenuController.GetInstance().EnterMenu(MenuItemEnum.PVPMenu);
		return true;
	}

	/***************************** Get PVP info ***************************/

	public void PVPGetInfoREQ()
	{
		PKGMETA.CSPkg sendPkg = NetworkManager.Instance.sendPkg;
		if(sendPkg == null) {
			GameDebug.LogError("Network manager's sendPkg pointer is null");
			return;
		}
		
		sendPkg.stHead.wMsgID = (ushort)NetworkManager.C_MESSID.PVPGetInfoREQ;
		sendPkg.stBody.stPvpGetInfoReq = new PKGMETA.CS_PKG_PVP_GET_INFO_REQ();

		NetworkTimeOutManager.TimeoutMessage timeoutMsg = new NetworkTimeOutManager.TimeoutMessage();
		timeoutMsg.receiveMessageId = NetworkManager.WMessageId.PVPGetInfoRSP;
		timeoutMsg.maxWaitTime = (int)NetworkTimeOutManager.WAINTIME.WAIT;	// 时限(秒/s)
		timeoutMsg.waitEnableTime = (int)NetworkTimeOutManager.WAINTIME.ENABLE;		// 精准延时(秒/s)
		timeoutMsg.receiveTimeOut = delegate() {
		};

		NetworkManager.Instance.SendPackage(timeoutMsg);
	}

	public bool PVPGetInfoRSP(PKGMETA.SCPkg pkg)
	{
		PKGMETA.SC_PKG_PVP_GET_INFO_RSP sData = pkg.stBody.stPvpGetInfoRsp;
		// Only a zero iRet counts as success; any other code ends without a callback.
		if((int)sData.iRet == 0) {
			PKGMETA.DT_PVPGAME_TABLE[] tmp = sData.stInfo.astNotFinishGame;
			PVPGetInfoSuccess(tmp, sData.stInfo.bNotFinishGameCnt);
		}

		return true;
	}

	/************************* 开始匹配对手 *************************/
	
	public void PVPStartMatchREQ()
	{
		PKGMETA.CSPkg sendPkg = NetworkManager.Instance.sendPkg;
		if(sendPkg == null) {
			GameDebug.LogError("Network manager's sendPkg pointer is null");
			return;
		}

		// local pvp data update
		PlayerCharacters.Instance.PlayerBag.RoleMoney -= this.startGroundData.costGold;
		PlayerCharacters.Instance.PlayerBag.RoleDiamond -= this.startGroundData.costDiamond;

		sendPkg.stHead.wMsgID = (ushort)NetworkManager.C_MESSID.PVPStartMatchREQ;
		sendPkg.stBody.stPvpStartMatchReq = new PKGMETA.CS_PKG_PVP_START_MATCH_REQ();
		sendPkg.stBody.stPvpStartMatchReq.bType = (byte)startGroundData.id;
		sendPkg.stBody.stPvpStartMatchReq.dwCurGold = PlayerCharacters.Instance.PlayerBag.RoleMoney;
		sendPkg.stBody.stPvpStartMatchReq.dwCurDiamond = PlayerCharacters.Instance.PlayerBag.RoleDiamond;

		NetworkTimeOutManager.TimeoutMessage timeoutMsg = new NetworkTimeOutManager.TimeoutMessage();
		timeoutMsg.receiveMessageId = NetworkManager.WMessageId.PVPStartMatchRSP;
		timeoutMsg.maxWaitTime = (int)NetworkTimeOutManager.WAINTIME.WAIT;	// 时限(秒/s)
		timeoutMsg.waitEnableTime = (int)NetworkTimeOutManager.WAINTIME.ENABLE;		// 精准延时(秒/s)
		timeoutMsg.receiveTimeOut = delegate() {
		};
	
		NetworkManager.Instance.SendPackage(timeoutMsg);
	}

	public bool PVPStartMatchRSP(PKGMETA.SCPkg pkg)
	{
		GameDebug.LogWarning("PVPStartMatchRSP success............................");
		PKGMETA.SC_PKG_PVP_START_MATCH_RSP sData = pkg.stBody.stPvpStartMatchRsp;
		// startTime is stamped only when the reply succeeds and a listener is attached; it is
		// truncated to whole seconds.
		if((int)sData.iRet == 0 && PVPStartMatchSuccess != null) {
			this.startGroundData.startTime = (int)Time.realtimeSinceStartup;
			// The TDR peer name and picture fields are converted to strings before they reach the
			// callback.
			PVPStartMatchSuccess(TdrHelper.ConvertTDRString(sData.szPeerName), TdrHelper.ConvertTDRString(sData.szPic));
		}

		return true;
	}

	/********************** 对战结束 ***************************/
	
	public void PVPEndGameREQ()
	{
		PKGMETA.CSPkg sendPkg = NetworkManager.Instance.sendPkg;
		if(sendPkg == null) {
			GameDebug.LogError("Network manager's sendPkg pointer is null");
			return;
		}

		sendPkg.stHead.wMsgID = (ushort)NetworkManager.C_MESSID.PVPEndGameREQ;
		sendPkg.stBody.stPvpEndGameReq = new PKGMETA.CS_PKG_PVP_ENDGAME_REQ();
		sendPkg.stBody.stPvpEndGameReq.bType = (byte)this.startGroundData.id;
		// The finished flag travels as 1 or 0.
		sendPkg.stBody.stPvpEndGameReq.stResult.bIsFinished = (byte)(this.groundDone.isFinish ? 1 : 0);
		sendPkg.stBody.stPvpEndGameReq.stResult.dwScore = (uint)this.groundDone.score;
		sendPkg.stBody.stPvpEndGameReq.stResult.dwZdl = (uint)this.groundDone.fightCapacity;
		// Elapsed seconds since the match started: a start stamped at 120 with the clock at 185.7
		// gives 65.7, and the cast makes it 65.
		sendPkg.stBody.stPvpEndGameReq.stResult.dwUsedTime = (uint)(Time.realtimeSinceStartup - startGroundData.startTime);

		NetworkTimeOutManager.TimeoutMessage timeoutMsg = new NetworkTimeOutManager.TimeoutMessage();
		timeoutMsg.receiveMessageId = NetworkManager.WMessageId.PVPEndGameRSP;
		timeoutMsg.maxWaitTime = (int)NetworkTimeOutManager.WAINTIME.WAIT;	// 时限(秒/s)
		timeoutMsg.waitEnableTime = (int)NetworkTimeOutManager.WAINTIME.ENABLE;		// 精准延时(秒/s)
		timeoutMsg.receiveTimeOut = delegate() {
		};
		
		NetworkManager.Instance.SendPackage(timeoutMsg);
	}

	public bool PVPEndGameRSP(PKGMETA.SCPkg pkg)
	{
		PKGMETA.SC_PKG_PVP_ENDGAME_RSP sData = pkg.stBody.stPvpEndGameRsp;
		if((int)sData.iRet == 0) {
			// Gold and diamonds are replaced with the server's totals, so these values override
			// the local deduction made at start.
			PlayerCharacters.Instance.PlayerBag.RoleMoney = sData.dwCurGold;
			PlayerCharacters.Instance.PlayerBag.RoleDiamond = sData.dwCurDiamond;
			// The peer-not-finished case is checked first, and bIsWin is read only when
			// bIsPeerFinish is nonzero.
			if(sData.bIsPeerFinish == 0) {
				if(PVPChallengeUnDone != null) {
					PVPChallengeUnDone(sData.stGameResult);
				}
			} else {
				if(sData.bIsWin == 1) {
					if(PVPChallengeSuccess != null) {
						PVPChallengeSuccess(sData.stGameResult);
					}
				} else {
					if(PVPChallengeFail != null) {
						PVPChallengeFail(sData.stGameResult);
					}
				}
			}
		}

		return true;
	}

	/**************************** PVP use propers ************************/

	public void PVPUsePropReq()
	{
		PKGMETA.CSPkg sendPkg = NetworkManager.Instance.sendPkg;
		if(sendPkg == null) {
			GameDebug.LogError("Network manager's sendPkg pointer is null");
			return;
		}
		
		sendPkg.stHead.wMsgID = (ushort)NetworkManager.C_MESSID.PVPUsePropREQ;
		sendPkg.stBody.stPvpUsePropReq = new PKGMETA.CS_PKG_PVP_USEPROP_REQ();

		// Each entry in propsUsedData becomes one item with a count of 1, so an id listed twice is
		// sent as two entries.
		System.Collections.Generic.List<int> propsUsed = GameData.GetInstance().propsUsedData;
		sendPkg.stBody.stPvpUsePropReq.wItemCount = (ushort)propsUsed.Count;
		for (int i=0; i<propsUsed.Count; ++i) {
			sendPkg.stBody.stPvpUsePropReq.astItems[i].dwItemId = (uint)propsUsed[i];
			sendPkg.stBody.stPvpUsePropReq.astItems[i].dwItemNum = 1;
		}
		// This send passes no timeout entry, unlike the other requests here.
		NetworkManager.Instance.SendPackage();
	}

	/// <summary>
	/// For each returned item id, the bag entry is consumed by one if it exists, and unknown ids
	/// are skipped. The handler returns false on a nonzero iRet, whereas the other handlers here
	/// always return true.
	/// </summary>
	public bool PVPUsePropRSP(PKGMETA.SCPkg pkg)
	{
		PKGMETA.SC_PKG_PVP_USEPROP_RSP sData = pkg.stBody.stPvpUsePropRsp;
		if(sData.iRet == 0) {
			System.Collections.Generic.Dictionary<int, PropItem> props = PlayerCharacters.Instance.PlayerBag.props;
			uint id = 0;
			for(int i=0; i<(int)sData.wItemCount; ++i) {
				id = sData.astResults[i].wItemId;
				if(props.ContainsKey((int)id)) {
					props[(int)id].PropConsumed(1);
				}
			}
			// 抽奖道具
			PlayerCharacters.Instance.PlayerBag.lotteryProp = null;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Per-ground match settings; id and the two costs feed the requests, and startTime holds whole
	/// seconds of Time.realtimeSinceStartup.
	/// </summary>
	public class StartGroundItem
	{
		public uint id = 0;
		public uint costDiamond = 0;
		public uint costGold = 0;
		public uint awardDiamond = 0;
		public uint awardGold = 0;
		public int startTime = 0;

		public int enemyLevelScale = 0;
		public int enemyInitLevel = 0;
		public int enemyMaxLevel = 99;
	}

	/// <summary>
	/// PVPEndGameREQ sends isFinish, score and fightCapacity, but it computes used time from
	/// startGroundData.startTime rather than from useTime.
	/// </summary>
	public class GroundDone
	{
		public bool isFinish = false;
		public uint score = 0;
		public uint fightCapacity = 0;
		public uint useTime = 0;

		/// <summary>
		/// Sets every field back to its initial value.
		/// </summary>
		public void Reset()
		{
			this.isFinish = false;
			this.score = 0;
			this.fightCapacity = 0;
			this.useTime = 0;
		}
	}




}
