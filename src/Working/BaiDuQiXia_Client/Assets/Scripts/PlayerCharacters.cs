/*
 * Keeps the logged-in player's state on the client: identity, level, experience, scores, stamina,
 * bag, friends and rank list, tutorial and unlock progress. It also builds the login, settlement,
 * friend, rank, heartbeat and tutorial requests, and handles the server replies to them.
 * InitInstance must run first: it creates the sub-objects and registers the reply handlers, and
 * Clean releases them and unregisters the same handlers. Login runs in order: AccountLoginReply
 * stores the uin, SendRoleLoginREQ sends it, and RoleLoginReply sets the server time before
 * SetRoleInfor unpacks the role data that later handlers read. Each sender fills the shared
 * NetworkManager.sendPkg in place, so only one request is built at a time.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using SocialPlatform;

/// <summary>
/// Single shared instance reached through Instance. As an IGameSettingModifier, it also adds the
/// current title's bonuses to game settings.
/// </summary>
public sealed class PlayerCharacters : IGameSettingModifier
{

	/// <summary>
	/// Set from the userName argument of SendAccountLoginREQ, even when the platform branch sends
	/// an openId as the account name instead.
	/// </summary>
	public string loginID;
	public bool hasDoneBillBaordSeq;
	public bool friendInfoUpdated;
	/// <summary>
	/// Set true by CommitDataReply once a chapter-type-1 settlement reply has been handled,
	/// whatever its iRet. Nothing in this class resets it.
	/// </summary>
	public bool commitDataSuccess;
	/// <summary>
	/// Set true only when a settlement reply raises historyMaxScore. This class never sets it back
	/// to false.
	/// </summary>
	public bool historyMaxScoreUpdate;
	public PlayerStamina stamina;

    /// <summary>
    /// Backing field for OwnerInfor. Only the setter assigns it.
    /// </summary>
    private FriendInforData ownerInfor;
    public FriendInforData OwnerInfor
    {
        // While the field is null, each read logs a warning and returns a new FriendInforData
        // built from this player. That object is not stored, so changes to it are lost on the next
        // read. When the field is set, it is refreshed from the player's data before it is
        // returned.
        get
        {
            if (ownerInfor == null)
            {
                GameDebug.LogWarning("OwnerInfor is null");
                return new FriendInforData(this);
            }
            ownerInfor.RefreshOwnself();

            return ownerInfor;
        }
        set
        {
            ownerInfor = value;
        }
    }

    public PlayerAchieve achieve;
	public PlayerTask task;
	public PlayerActivity activities;
	public Challenge challenge;
	/// <summary>
	/// Called after an experience notify and also after a level-up notify, so listeners can reread
	/// both RoleExp and RoleLevel.
	/// </summary>
	public Action expChanged;
	public Action titleChanged;
	public Action<string> nickNameChanged;

	public int oldRankNum;
	/// <summary>
	/// Optional callback that CommitDataReply invokes with the settlement reply's iRet, after the
	/// scores and ranks have been updated.
	/// </summary>
	public Action<int> commitDataReply;
	public bool hasGetScoreRankPrize;
	/// <summary>
	/// Set true by WeekPrizeNotify. hasGetScoreRankPrize, in contrast, comes from the role data
	/// flag unpacked at login.
	/// </summary>
	public bool hasScoreRankPrize;

	public PVPManager pvpManager;

    /// <summary>
    /// Title id taken from the misc blob at login and from TitleNotify. Modify uses it as a
    /// resource id to look up bonus parameters.
    /// </summary>
    int currentTitle;
    public int CurrentTitle
    {
        get { return currentTitle; }
    }
    private string roleName;
    private string roleAvatarUrl;
    private uint roleLevel;
    private ulong roleullUin;
    private uint roleScore;
    EnemyKillStastic enemyKillStastic;
    public EnemyKillStastic EnemyKillStastic
    {
        get { return enemyKillStastic; }
    }
    private uint curWeekMaxScore;
    public uint CurWeekMaxScore
    {
        get { return curWeekMaxScore; }
    }
    private uint lastWeekMaxScore;
    public uint LastWeekMaxScore
    {
        get { return lastWeekMaxScore; }
    }
    private uint historyMaxScore;
    private uint roleExp;
    private uint roleMaxDistance;
    ParkourCollect parkourCollect;
    private int lastEndlessRank;
    private int goldPrizeNum;
    private int silverPrizeNum;
    private int copperPrizeNum;
    private PlayerTime lastLoginTime;
    PlayerTime curWeekTime;
    public PlayerTime CurWeekTime
    {
        get { return curWeekTime; }
    }
    PlayerTime lastWeekTime;
    public PlayerTime LastWeekTime
    {
        get { return lastWeekTime; }
    }
    /// <summary>
    /// Server clock from the role login reply. SetRoleInfor and both list replies subtract stored
    /// times from it, so it must be set before they run.
    /// </summary>
    private PlayerTime serverTime;
    /// <summary>
    /// Token from the role login reply. SendReconnectREQ sends it back with the uin.
    /// </summary>
    private uint onlieTokenID;
    private uint friendsNum;
    /// <summary>
    /// Rebuilt whole by both FriendListReply and RankListReply. Whichever reply arrives last
    /// decides what the list holds. RankScore sorts it and numbers the entries.
    /// </summary>
    private List<FriendInforData> friends;
    public List<FriendInforData> Friends
    {
        get { return friends; }
    }
    private FriendInforData currentFriend;
    /// <summary>
    /// Starts true. SendHeartBeatREQ clears it, and only a heartbeat reply with no error sets it
    /// again, so a false value means a sent heartbeat has had no good answer yet.
    /// </summary>
    bool isHeartBeatRSP = true;

    public string RoleName
    {
        get { return roleName; }
    }
    public string RoleAvatarUrl
    {
		get { return roleAvatarUrl; }
		set { roleAvatarUrl = value; }
    }
    public uint RoleLevel
    {
        get { return roleLevel; }
    }
    public uint RoleExp
    {
        get { return roleExp; }
    }
    public PlayerTime LastLoginTime 
    {
        get { return lastLoginTime; }
    }

    public ulong RoleullUin
    {
        get { return roleullUin; }
    }
    public uint RoleMaxDistance
    {
        get { return roleMaxDistance; }
    }
    public ParkourCollect ParkourCollect
    {
        get { return parkourCollect; }
    }
    public int LastEndlessRank
    {
        get { return lastEndlessRank; }
    }
    public int GoldPrizeNum
    {
        get { return goldPrizeNum; }
    }
    public int SilverPrizeNum
    {
        get { return silverPrizeNum; }
    }
    public int CopperPrizeNum
    {
        get { return copperPrizeNum; }
    }

    public bool IsHeartBeatRSP
    {
        get { return isHeartBeatRSP; }
    }

    public uint RoleScore
    {
        get { return roleScore; }
        set { roleScore = value; }
    }
    public FriendInforData CurrentFriend
    {
        get { return currentFriend; }
        set { currentFriend = value; }
    }
    /// <summary>
    /// Set true by RankScore after a re-sort. Clean clears it.
    /// </summary>
    internal bool dataUpdated;
    internal bool shareDataReplyFlag;

    PlayerBag playerBag;
    internal PlayerBag PlayerBag
    {
        get { return playerBag; }
        set { playerBag = value; }
    }
    public uint HistoryMaxScore
    {
        get { return historyMaxScore; }
        set { historyMaxScore = value; }
    }

    public TutorialManage.TutorialDoneStep tutorialCurrentStep = TutorialManage.TutorialDoneStep.NoneBegin;
    /// <summary>
    /// Last mail send time per friend uin, rebuilt from the misc blob in SetRoleInfor. The list
    /// replies use it to set each friend's sendTimer.
    /// </summary>
    public Dictionary<ulong, PlayerTime> sendMailTimeDic;
    /// <summary>
    /// Positions in the misc blob's unlock record whose byte equals UNLOCK_SYS_DONE.
    /// </summary>
    public List<int> doneUnlockSystem;
    /// <summary>
    /// Bit positions set in the tutorial bitmap. ParseBMP refills this list.
    /// </summary>
    public List<int> doneTutorialItemIDs;
    public bool isShowFightIncreasePanel;
    public bool tutorialDailyTaskDone;
    public bool isNeedSigned;
    public bool launchTutorial;
    public bool hasNickName;

    /// <summary>
    /// Private so that the nested holder class is the only place an instance is created.
    /// </summary>
    private PlayerCharacters()
    {
    }

    /// <summary>
    /// Returns the single object held in Nested.instance. The CLR runs that class's static
    /// initialiser once.
    /// </summary>
    public static PlayerCharacters Instance
    {
        get { return Nested.instance; }
    }

    /// <summary>
    /// Each message id below is paired with the handler that parses its reply. Clean removes the
    /// same pairs, so any handler added here must also be removed there, or it would stay
    /// registered after logout.
    /// </summary>
    void MessageRecvInit()
    {
        NetworkManager.Instance.AddMsgReceiver(PKGMETA.MSGID.MSG_SETLLE_ACOUNT_RSP, CommitDataReply);
        NetworkManager.Instance.AddMsgReceiver(PKGMETA.MSGID.MSG_FRIEND_SHARE_DATA_RSP, AddFriendReply);
        NetworkManager.Instance.AddMsgReceiver(PKGMETA.MSGID.MSG_GET_FRIEND_LIST_RSP, FriendListReply);
        NetworkManager.Instance.AddMsgReceiver(PKGMETA.MSGID.MSG_REPLACE_ROLE, ReplaceRoleReply);
        NetworkManager.Instance.AddMsgReceiver(PKGMETA.MSGID.MSG_SHAREDATA_MODIFIED, PlayerShareDataSYNC);

        NetworkManager.Instance.AddMsgReceiver(PKGMETA.MSGID.MSG_SIGN_NOTIFY, DailySignNotify);
        NetworkManager.Instance.AddMsgReceiver(PKGMETA.MSGID.GET_MONTH_DIAMOND_NTF, VipNotify);
        NetworkManager.Instance.AddMsgReceiver(PKGMETA.MSGID.MSG_LEVELUP_NOTIFY, LevelUpNotify);
        NetworkManager.Instance.AddMsgReceiver(PKGMETA.MSGID.MSG_EXP_NOTIFY, ExpNotifyReply);
        NetworkManager.Instance.AddMsgReceiver(PKGMETA.MSGID.MSG_TITLE_NOTIFY, TitleNotify);
        NetworkManager.Instance.AddMsgReceiver(PKGMETA.MSGID.MSG_SCORERANK_PRIZE_NOTIFY, WeekPrizeNotify);
        NetworkManager.Instance.AddMsgReceiver(PKGMETA.MSGID.MSG_TUTOR_RSP, TutorialReply);

        NetworkManager.Instance.AddMsgReceiver(PKGMETA.MSGID.MSG_UPPER_LOWER_RANKING_RSP, RankListReply);

		NetworkManager.Instance.AddMsgReceiver(PKGMETA.MSGID.MSG_HEART_BEAT, HeartBeatReply);
	}

    /// <summary>
    /// Resets the player for a new login. It zeroes identity, scores and times, releases the
    /// sub-objects and sets them to null, then unregisters every handler. Once Clean has run,
    /// InitInstance must run again before Update, a login reply or any list reply, because those
    /// read the nulled objects.
    /// </summary>
    public void Clean()
    {
        dataUpdated = false;
        shareDataReplyFlag = false;

        roleName = null;
        roleLevel = 0;
        roleScore = 0;
        curWeekMaxScore = 0;
        lastWeekMaxScore = 0;
        roleullUin = 0;
        roleExp = 0;
        roleMaxDistance = 0;
        lastLoginTime = null;
        curWeekTime = null;
        lastWeekTime = null;
        serverTime = null;
        onlieTokenID = 0;
        friendsNum = 0;
		currentFriend = null;

        // Each sub-object is released or cleaned before its reference is dropped. These calls need
        // the objects that InitInstance created.
        stamina.Clean();
        stamina = null;

        friends.Clear();
        friends = null;
        
        playerBag.Release();
        playerBag = null;

        enemyKillStastic = null;
        parkourCollect = null;

		achieve.Release ();
		achieve = null;
		challenge = null;

		task.Release();
		task = null;

		activities.Release();
		activities = null;

		pvpManager.Release ();
		pvpManager = null;

		// Heartbeat state is cleared here. InitInstance sets it back to true.
		isHeartBeatRSP = false;


        NetworkManager.Instance.RemoveMsgReceiver(PKGMETA.MSGID.MSG_SETLLE_ACOUNT_RSP, CommitDataReply);
        NetworkManager.Instance.RemoveMsgReceiver(PKGMETA.MSGID.MSG_FRIEND_SHARE_DATA_RSP, AddFriendReply);
        NetworkManager.Instance.RemoveMsgReceiver(PKGMETA.MSGID.MSG_GET_FRIEND_LIST_RSP, FriendListReply);
        NetworkManager.Instance.RemoveMsgReceiver(PKGMETA.MSGID.MSG_SHAREDATA_MODIFIED, PlayerShareDataSYNC);
        NetworkManager.Instance.RemoveMsgReceiver(PKGMETA.MSGID.MSG_REPLACE_ROLE, ReplaceRoleReply);
        NetworkManager.Instance.RemoveMsgReceiver(PKGMETA.MSGID.MSG_SIGN_NOTIFY, DailySignNotify);
        NetworkManager.Instance.RemoveMsgReceiver(PKGMETA.MSGID.GET_MONTH_DIAMOND_NTF, VipNotify);
        NetworkManager.Instance.RemoveMsgReceiver(PKGMETA.MSGID.MSG_LEVELUP_NOTIFY, LevelUpNotify);
        NetworkManager.Instance.RemoveMsgReceiver(PKGMETA.MSGID.MSG_EXP_NOTIFY, ExpNotifyReply);
        NetworkManager.Instance.RemoveMsgReceiver(PKGMETA.MSGID.MSG_TITLE_NOTIFY, TitleNotify);
        NetworkManager.Instance.RemoveMsgReceiver(PKGMETA.MSGID.MSG_SCORERANK_PRIZE_NOTIFY, WeekPrizeNotify);
        NetworkManager.Instance.RemoveMsgReceiver(PKGMETA.MSGID.MSG_TUTOR_RSP, TutorialReply);
        NetworkManager.Instance.RemoveMsgReceiver(PKGMETA.MSGID.MSG_UPPER_LOWER_RANKING_RSP, RankListReply);
        NetworkManager.Instance.RemoveMsgReceiver(PKGMETA.MSGID.MSG_HEART_BEAT, HeartBeatReply);
    }

    /// <summary>
    /// Creates every per-session object that later methods use without null checks: stamina,
    /// friends, bag, statistics, achievements, tasks, activities, the unlock and tutorial lists and
    /// the PVP manager. It then registers the reply handlers, so replies arriving after this point
    /// find these objects ready.
    /// </summary>
    public void InitInstance()
    {
        stamina = new PlayerStamina();
        friends = new List<FriendInforData>();

        this.PlayerBag = new PlayerBag();

        enemyKillStastic = new EnemyKillStastic();
        parkourCollect = new ParkourCollect();

		achieve = new PlayerAchieve();

		challenge = new Challenge ();
		 
		task = new PlayerTask();
		activities = new PlayerActivity();

        doneUnlockSystem = new List<int>();
        doneTutorialItemIDs = new List<int>();
        // Sets the upgrade screen's material type back to Hero at the start of each session.
        PlayerUpgrade.Instance.CurMaterialType = GrowthType.Hero;
        pvpManager = new PVPManager();
        pvpManager.Init();
        MessageRecvInit();

        launchTutorial = false;
        isShowFightIncreasePanel = false;
		isHeartBeatRSP = true;
    }

    /// <summary>
    /// Per-frame tick. It advances stamina recovery and then each friend entry, so it needs
    /// InitInstance to have run.
    /// </summary>
    public void Update()
    {
        stamina.TickUpdate();
        foreach (FriendInforData f in friends)
        {
            f.Update();
        }
    }

    /// <summary>
    /// Fills the player from the three blobs in the role login data: role info, misc info and share
    /// data. Each blob is copied into a buffer the size of its array, with only iLen bytes filled,
    /// and then unpacked. A blob that fails to unpack leaves its fields unchanged; only the
    /// share-data failure is logged. It uses serverTime, so RoleLoginReply must set that first. It
    /// ends by requesting the friend list and then the rank list.
    /// </summary>
    void SetRoleInfor(PKGMETA.DT_WHOLE_ROLE_DATA roleInfor)
    {
        roleLevel = roleInfor.stBaseInfo.bLevel;
        lastLoginTime = new PlayerTime(roleInfor.stBaseInfo.llLastLoginTime);

        PKGMETA.DT_ROLE_INFO roleData = new PKGMETA.DT_ROLE_INFO();
        byte[] mem = new byte[roleInfor.stRoleInfoBlob.szData.Length];
        Buffer.BlockCopy(roleInfor.stRoleInfoBlob.szData, 0, mem, 0, (int)roleInfor.stRoleInfoBlob.iLen);
        int count = 0;
        tsf4g_tdr_csharp.TdrError.ErrorType ret = roleData.unpack(ref mem, mem.Length, ref count);
        if (ret == tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            PlayerBag.RoleDiamond = roleData.dwDiamond;
            roleExp = roleData.dwExp;
            PlayerBag.RoleMoney = roleData.dwGold;
            // Stamina gets the uin from AccountLoginReply, which must already have stored it.
            stamina.ullUin = roleullUin;
			lastEndlessRank = roleData.wLastScoreRank;
			hasGetScoreRankPrize = roleData.bGetScoreRankPrizeFlag == 0 ? false : true;
			goldPrizeNum = roleData.wGoldPrizeNum;
			silverPrizeNum = roleData.wSilverPrizeNum;
			copperPrizeNum = roleData.wCopperPrizeNum;
			stamina.Setstamina((int)roleData.stHP.dwHPValue);
			hasNickName = roleData.bSetNickTimes > 0 ?  true : false;
            // Stamina's elapsed time is the server time minus the recover time point, or 0 when
            // that point is not in the past. Example: server 1000 and recover point 940 give 60; a
            // recover point of 1200 gives 0.
            if ((long)(ulong)roleData.stHP.dwRecoverTimePoint >= serverTime.timeInt64)
			    stamina.SetLastSpentTime(0);
            else
                stamina.SetLastSpentTime((uint)(serverTime.timeInt64 - (long)(ulong)roleData.stHP.dwRecoverTimePoint));
		}

		// misc 
		PKGMETA.DT_MISC_INFO roleMiscData = new PKGMETA.DT_MISC_INFO();
		mem = new byte[roleInfor.stMiscInfoBlob.szData.Length];
		Buffer.BlockCopy(roleInfor.stMiscInfoBlob.szData, 0, mem, 0, (int)roleInfor.stMiscInfoBlob.iLen);
		ret = roleMiscData.unpack(ref mem, mem.Length, ref count);
        // Rebuilt even when the misc blob fails to unpack, so the list replies always find a
        // dictionary, though it may be empty.
        sendMailTimeDic = new Dictionary<ulong, PlayerTime>();
		if (ret == tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			// Remaining stamina purchases are 3 minus the purchase count from the misc blob.
			// Example: 1 purchase leaves 2.
			Instance.PlayerBag.BuyStaminaTimeRemain = 3 - roleMiscData.dwHPPurchaseTimes;

            // If a uin appears more than once, the later entry's time replaces the earlier one.
            for (int i = 0; i < (int)roleMiscData.dwSendMailCount; i++)
            {
                PlayerTime sendMailLastTime = new PlayerTime((long)roleMiscData.astSendMailLastList[i].ullLastSendTime);
                if (sendMailTimeDic.ContainsKey(roleMiscData.astSendMailLastList[i].ullUin))
                {
                    sendMailTimeDic[roleMiscData.astSendMailLastList[i].ullUin] = sendMailLastTime;
                }
                else
                {
                    sendMailTimeDic.Add(roleMiscData.astSendMailLastList[i].ullUin, sendMailLastTime);
                }
            }
            int index = 0;
            // Records the index of each byte equal to UNLOCK_SYS_DONE. Example: a done marker at
            // positions 0 and 3 adds 0 and 3. The list is added to, not cleared, here.
            foreach (sbyte b in roleMiscData.szSysUnlockRecord)
            {
                if (b.Equals((sbyte)PKGMETA.ENUM_UNLOCK_SYS_RECORD.UNLOCK_SYS_DONE))
                {
                    doneUnlockSystem.Add(index);
                }
                index++;
            }

            ParseBMP(roleMiscData.ullTutorialRecordBmp);
            currentTitle = (int)roleMiscData.dwCurTitle;

            // Registers this object as a setting modifier and refreshes the config, so the title
            // just read feeds its bonuses into the game settings through Modify.
            if (GameConfig.GetInstance())
            {
                GameConfig.GetInstance().AddModifier(this);
                GameConfig.GetInstance().Refresh();
            }
		}

		PKGMETA.DT_PLAYER_SHARE_DATA shareData = new PKGMETA.DT_PLAYER_SHARE_DATA();
        mem = new byte[roleInfor.stShareDataBlob.szData.Length];
        Buffer.BlockCopy(roleInfor.stShareDataBlob.szData, 0, mem, 0, (int)roleInfor.stShareDataBlob.iLen);
        ret = shareData.unpack(ref mem, mem.Length, ref count);
        if (ret == tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
			// The name is decoded without the last byte of its array. The avatar URL is decoded
			// that way, then decoded again over the whole array, and the second value is the one
			// kept.
			roleName = System.Text.Encoding.UTF8.GetString(shareData.szName, 0, shareData.szName.Length - 1);
            roleAvatarUrl = System.Text.Encoding.UTF8.GetString(shareData.szPic, 0, shareData.szPic.Length - 1);
            SocialPlatform.Logger.d("roleAvatarUrl :" + roleAvatarUrl);
			roleAvatarUrl = System.Text.Encoding.UTF8.GetString(shareData.szPic);
            historyMaxScore = shareData.dwHistoryMaxScore;
            curWeekMaxScore = shareData.dwCurScore;
            curWeekTime = new PlayerTime((long)shareData.ullCurScoreTime);
            lastWeekMaxScore = shareData.dwLastScore;
            lastWeekTime = new PlayerTime((long)shareData.ullCurScoreTime);
        }
        else
        {
            SocialPlatform.Logger.e("DT_PLAYER_SHARE_DATA  unpack error! " + ret);
        }

        // The two requests are sent back to back. Their replies each replace the friends list, so
        // its final contents depend on which reply arrives last.
        SendFriendListREQ();
        SendRankListREQ();
    }

	/// <summary>
	/// Applies a new nickname only the first time. Once hasNickName is true, whether from login
	/// data or an earlier call, later names are ignored.
	/// </summary>
	public void SetNickNameSuccess(string nickName)
	{
		if (!hasNickName) 
		{
			roleName = nickName;
			hasNickName = true;
		}
	}

    /// <summary>
    /// Turns each set bit of the bitmap into its bit index by taking the low bit and halving until
    /// nothing is left. Example: 5 (binary 101) gives 0 and 2, and 0 leaves the list empty. The
    /// list is cleared first, so it always matches the latest bitmap.
    /// </summary>
    public void ParseBMP(ulong bmp)
    {
        doneTutorialItemIDs.Clear();
        int index = 0;
        ulong tempBmp = bmp;
        while (tempBmp != 0)
        {
            ulong quot = tempBmp % 2;
            tempBmp = tempBmp / 2;
            if (quot == 1)
            {
                doneTutorialItemIDs.Add(index);
            }
            index++;
        }
    }
    /// <summary>
    /// Refreshes only diamonds, experience and gold from a role-info blob. It logs roleScore but
    /// does not change it.
    /// </summary>
    void SetUpdatedInfor(PKGMETA.DT_WHOLE_ROLE_DATA roleInfor)
    {
        PKGMETA.DT_ROLE_INFO roleData = new PKGMETA.DT_ROLE_INFO();
        byte[] mem = new byte[roleInfor.stRoleInfoBlob.szData.Length];
        Buffer.BlockCopy(roleInfor.stRoleInfoBlob.szData, 0, mem, 0, (int)roleInfor.stRoleInfoBlob.iLen);
        int count = 0;
        tsf4g_tdr_csharp.TdrError.ErrorType ret = roleData.unpack(ref mem, mem.Length, ref count);
        if (ret == tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            PlayerBag.RoleDiamond = roleData.dwDiamond;
            roleExp = roleData.dwExp;
            PlayerBag.RoleMoney = roleData.dwGold;

            GameDebug.Log("Score:" + roleScore);
        }
    }

    /// <summary>
    /// Server push of changed share data. It copies the avatar and scores, then asks again for the
    /// friend and rank lists so their entries show the new values.
    /// </summary>
    bool PlayerShareDataSYNC(PKGMETA.SCPkg pkg)
    {
        SocialPlatform.Logger.d("<color=red>PlayerShareDataSYNC</color>");
        PKGMETA.DT_PLAYER_SHARE_DATA sharedata = pkg.stBody.stPlayerShareData.stShareData;
        roleAvatarUrl = System.Text.Encoding.UTF8.GetString(sharedata.szPic);
        historyMaxScore = sharedata.dwHistoryMaxScore;
        curWeekMaxScore = sharedata.dwCurScore;
        curWeekTime = new PlayerTime((long)sharedata.ullCurScoreTime);
        lastWeekMaxScore = sharedata.dwLastScore;
        lastWeekTime = new PlayerTime((long)sharedata.ullCurScoreTime);

        SendFriendListREQ();
        SendRankListREQ();
        return true;
    }

    /// <summary>
    /// Handles the add-friend reply by iRet. With 11 it returns false and shows nothing. With 0 it
    /// appends the new friend, re-ranks the list and raises REFRESH_FRIEND. With -3 it opens a tips
    /// window with the PlayerNotExist text. Any other value is only logged.
    /// </summary>
    bool AddFriendReply(PKGMETA.SCPkg pkg)
    {
        if (pkg.stBody.stAddFriendRsp.iRet == 11)
        {
            GameDebug.Log("Add fail");
            return false;
        }
        if (pkg.stBody.stAddFriendRsp.iRet == 0)
        {
            GameDebug.Log("Add success");
            FriendInforData f = new FriendInforData();
            PKGMETA.DT_PLAYER_SHARE_DATA_BLOB tompPlayer = new PKGMETA.DT_PLAYER_SHARE_DATA_BLOB();
            tompPlayer = pkg.stBody.stAddFriendRsp.stShareDataBlob;
            f.SetFriendInfor(tompPlayer);
            friends.Add(f);
            friendsNum++;
            friendInfoUpdated = true;

            RankScore();
            EventManager.InvokeEventDelegate("REFRESH_FRIEND", true);
            return true;
        }
        else if (pkg.stBody.stAddFriendRsp.iRet == -3)
        {
            GameDebug.Log("NonExist friend name");
            TipsWindow.TipWindowArgs tw = new TipsWindow.TipWindowArgs();
            tw.title = Localization.Get("PlayerNotExist");

            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tw, 260, null, null);
        }
        else
        {
            GameDebug.Log("Unrecognizable error " + pkg.stBody.stAddFriendRsp.iRet);
        }
        return false;

    }

    /// <summary>
    /// Rebuilds the list with this player's own entry first, then one entry per shared-data blob up
    /// to wCount. It then sorts and renumbers it with RankScore and raises REFRESH_FRIEND.
    /// </summary>
    bool FriendListReply(PKGMETA.SCPkg pkg)
    {
        SocialPlatform.Logger.w("call FriendListReply");
        friends.Clear();
        friends.Add(new FriendInforData(Instance));
        {
            ushort datalen = pkg.stBody.stGetFriendInfoRsq.wCount;
            PKGMETA.DT_PLAYER_SHARE_DATA_BLOB[] datablob = new PKGMETA.DT_PLAYER_SHARE_DATA_BLOB[datalen];
            for (int i = 0; i < datalen; i++)
            {
                FriendInforData f = new FriendInforData();
                datablob[i] = pkg.stBody.stGetFriendInfoRsq.astShareDataBlob[i];
                f.SetFriendInfor(datablob[i]);
                // For a friend with a recorded mail time, sendTimer is 3600 minus the whole
                // seconds since that time; a tick is 100 ns, so 10,000,000 ticks make one second.
                // Example: a mail sent 600 s ago gives 3000, and one sent 4000 s ago gives -400.
                foreach (KeyValuePair<ulong, PlayerTime> sendMailTime in sendMailTimeDic)
                {
                    PlayerTime sendMailLastTime = sendMailTime.Value;
                    long sendMailTick = sendMailLastTime.timeWholeInfor.Ticks;
                    long currentTick = new PlayerTime(serverTime.timeInt64).timeWholeInfor.Ticks;
                    if (sendMailTime.Key == f.uin)
                    {
                        int timer = (int)((currentTick - sendMailTick) / 10000000);
                        f.sendTimer = 3600 - timer;
                    }
                }

                friends.Add(f);
                friendsNum++;
            }
        }
        friendInfoUpdated = true;

        RankScore();
        EventManager.InvokeEventDelegate("REFRESH_FRIEND", true);
        return true;
    }

    /// <summary>
    /// Same rebuild as FriendListReply, but from the ranking reply's wNum items. It adds no
    /// separate entry for this player and resets friendsNum first.
    /// </summary>
    bool RankListReply(PKGMETA.SCPkg pkg)
    {
        SocialPlatform.Logger.w("call RankListReply");
        friends.Clear();
        friendsNum = 0;
        {
            ushort datalen = pkg.stBody.stGetEndlessRankRsp.stRankItem.wNum;
            PKGMETA.DT_PLAYER_SHARE_DATA[] datablob = new PKGMETA.DT_PLAYER_SHARE_DATA[datalen];
            for (int i = 0; i < datalen; i++)
            {
                FriendInforData f = new FriendInforData();
                datablob[i] = pkg.stBody.stGetEndlessRankRsp.stRankItem.astItems[i];
                f.SetRankInfor(datablob[i]);
                foreach (KeyValuePair<ulong, PlayerTime> sendMailTime in sendMailTimeDic)
                {
                    PlayerTime sendMailLastTime = sendMailTime.Value;
                    long sendMailTick = sendMailLastTime.timeWholeInfor.Ticks;
                    long currentTick = new PlayerTime(serverTime.timeInt64).timeWholeInfor.Ticks;
                    if (sendMailTime.Key == f.uin)
                    {
                        int timer = (int)((currentTick - sendMailTick) / 10000000);
                        f.sendTimer = 3600 - timer;
                    }
                }
                friends.Add(f);
                friendsNum++;
            }
        }
        friendInfoUpdated = true;

        RankScore();
        EventManager.InvokeEventDelegate("REFRESH_FRIEND", true);
        return true;

    }

    /// <summary>
    /// Another login has replaced this role. It pauses the game with timeScale 0, shows a tip whose
    /// callback is BackToMainMenu, and resets the login state.
    /// </summary>
    bool ReplaceRoleReply(PKGMETA.SCPkg pkg)
    {
        TipsWindow.TipWindowArgs tw = new TipsWindow.TipWindowArgs();
        tw.title = Localization.Get("ReplaceRoleTitle");
        tw.firstSubDesc = Localization.Get("ReplaceRole");
        Time.timeScale = 0;
        EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tw, 68, this.BackToMainMenu, null);
        LoginLogic.Instance.ResetLoginState();
        return true;
    }

    /// <summary>
    /// Closes the socket first. When already in LoginScene it stops there. Otherwise it destroys
    /// the DataManager object, sets time back to normal speed and loads Start asynchronously.
    /// </summary>
    void BackToMainMenu()
    {
        NetworkManager.Instance.CloseSocket();
        if (Application.loadedLevelName == "LoginScene")
        {
            return;
        }
        if (DataManager.GetInstance())
        {
            UnityEngine.GameObject.Destroy(DataManager.GetInstance().gameObject);
        }
        Time.timeScale = 1;
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Start");
    }

    /// <summary>
    /// Stores the uin that the role login, reconnect and role-info requests send, and that stamina
    /// and the friend lookups compare against.
    /// </summary>
    public void AccountLoginReply(PKGMETA.SC_PKG_ACCOUNT_LOGIN_RSP reply)
    {
        roleullUin = reply.ullUin;
    }

    /// <summary>
    /// Returns 0 on success and -1 if unpacking the role data throws. Otherwise it returns chResult
    /// plus iErrNo. Example: chResult 0 and iErrNo 5 return 5. serverTime and the token are stored
    /// before the role data is parsed because SetRoleInfor reads serverTime.
    /// </summary>
    public int RoleLoginReply(PKGMETA.COMMON_PKG_ROLE_LOGIN_RSP roleInfor)
    {
        if (roleInfor != null && roleInfor.chResult == 0)
        {
            GameDebug.Log("Receive the role information from server");
            serverTime = new PlayerTime(roleInfor.stServerTime.llSec);

            onlieTokenID = roleInfor.dwOnlineTokenID;
            if (roleInfor.stRspData.iErrNo == 0)
            {
                try
                {
                    SetRoleInfor(roleInfor.stRspData.stWholeRoleData);
                    achieve.SetAchieveInfor(roleInfor.stRspData.stWholeRoleData.stTaskInfoBlob);

                    return 0;
                }
                catch (Exception e)
                {
                    NGUIDebug.Log(e);
                    return -1;
                }
            }
        }
        NGUIDebug.Log("Role login reply error,error code = " + roleInfor.chResult + roleInfor.stRspData.iErrNo);
        return roleInfor.chResult + roleInfor.stRspData.iErrNo;
    }

    /// <summary>
    /// Handles settlement replies for chapter type 1 only. Score records change only when iRet is
    /// 0. Gold, used items, ranking and the callback are handled whatever iRet is. It compares
    /// against roleScore, which SendSettleAccoutREQ set when the request was built.
    /// </summary>
    bool CommitDataReply(PKGMETA.SCPkg pkg)
    {
        PKGMETA.SC_PKG_SETTLE_ACOUNT_RSP reply = pkg.stBody.stSettleAcountRSP;
        if(reply.dwChapterType !=1)
            return false;
        if (reply.iRet == 0)
        {
            // Weekly best becomes the larger of the old best and this run. Example: best 300 and
            // run 450 give 450. History is raised only on a strictly higher score.
            curWeekMaxScore = curWeekMaxScore > roleScore ? curWeekMaxScore : roleScore;

            if (historyMaxScore < roleScore)
            {
                historyMaxScore = roleScore;
                historyMaxScoreUpdate = true;
            }
        }

        PlayerBag.RoleMoney = reply.dwCurGold;
        PlayerBag.lotteryProp = null;

        // Uses up one of each item that the reply marks as ok (iIsOk 0) and that the bag holds.
        // Other ids are only logged.
        for (int i = 0; i < (int)reply.wCount; i++)
        {
            if (reply.astResults[i].iIsOk == 0 && PlayerBag.props.ContainsKey((int)reply.astResults[i].wItemId))
            {
                PlayerBag.props[(int)reply.astResults[i].wItemId].PropConsumed(1);
            }
            GameDebug.Log((int)reply.astResults[i].wItemId + " " + (int)reply.astResults[i].wDeledNum);
        }

        commitDataSuccess = true;

        // Pushes the new weekly best into this player's list entry before re-sorting.
        UpdateMyScoreInFriend();
        RankScore();

        if (commitDataReply != null)
            commitDataReply.Invoke(reply.iRet);

        return true;
    }

    /// <summary>
    /// Builds the account login request. It resets the network key, fills the account, password and
    /// device fields, and for a platform login replaces the account name with the openId and adds
    /// that platform's verification fields. For other platform types, only the plain fields are
    /// sent.
    /// </summary>
    public void SendAccountLoginREQ(PKGMETA.LOGIN_TYPE type, string userName, string passWord, NetworkTimeOutManager.TimeoutMessage message = null)
    {
        loginID = userName;
        NetworkManager.Instance.ResetKey();
        PKGMETA.CSPkg pkg = NetworkManager.Instance.sendPkg;

        pkg.stHead.wMsgID = PKGMETA.MSGID.MSG_ACCOUNT_LOGIN;
        pkg.stBody.stAccountLoginReq = new PKGMETA.CS_PKG_ACCOUNT_LOGIN_REQ();
        pkg.stBody.stAccountLoginReq.szAccountName = System.Text.Encoding.UTF8.GetBytes(userName);
        pkg.stBody.stAccountLoginReq.szPassword = System.Text.Encoding.UTF8.GetBytes(passWord);

        pkg.stBody.stAccountLoginReq.wType = (ushort)type;
        pkg.stBody.stAccountLoginReq.wMaxVersion = (ushort)PKGMETA.ENUM_VERSION_CONTROL.VC_MAXVERTION;
        pkg.stBody.stAccountLoginReq.szImei = Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier);
        // The OS type is always sent as VT_IOS, whatever device runs the code.
        pkg.stBody.stAccountLoginReq.bOsType = (byte)PKGMETA.VERSION_TYPE.VT_IOS;
        pkg.stBody.stAccountLoginReq.szOsVersion = Encoding.UTF8.GetBytes(SystemInfo.operatingSystem);
        pkg.stBody.stAccountLoginReq.szDevice = Encoding.UTF8.GetBytes(SystemInfo.deviceModel);
        pkg.stBody.stAccountLoginReq.bChannel = (byte)0;

        LoginData loginData = TencentPlatform.Instance.Client.LoginData;
        if (loginData.platform == PlatformType.QQ)
        {
            SocialPlatform.Logger.d("CS_MSG_ACCOUNT_LOGIN_REQ QQ");

            pkg.stBody.stAccountLoginReq.szAccountName = Encoding.UTF8.GetBytes(loginData.openId);

            pkg.stBody.stAccountLoginReq.iUserPf = (int)SocialPlatform.PlatformType.QQ;
            pkg.stBody.stAccountLoginReq.stQQLoginVerify.iAppid = TencentPlatform.QQAppId;
            pkg.stBody.stAccountLoginReq.stQQLoginVerify.szAppkey = Encoding.Default.GetBytes(TencentPlatform.QQAppKey);
            pkg.stBody.stAccountLoginReq.stQQLoginVerify.szOpenid = Encoding.Default.GetBytes(loginData.openId);
            pkg.stBody.stAccountLoginReq.stQQLoginVerify.szOpenkey = Encoding.Default.GetBytes(loginData.qqAccessToken);
            pkg.stBody.stAccountLoginReq.stQQLoginVerify.szPf = Encoding.Default.GetBytes(loginData.pf);
            pkg.stBody.stAccountLoginReq.stQQLoginVerify.szPfkey = Encoding.Default.GetBytes(loginData.pfKey);
            pkg.stBody.stAccountLoginReq.stQQLoginVerify.szPaytoken = Encoding.Default.GetBytes(loginData.payToken);
            pkg.stBody.stAccountLoginReq.stQQLoginVerify.llExpire = loginData.payTokenExpire;
        }
        else if (loginData.platform == PlatformType.WeiXin)
        {
            SocialPlatform.Logger.d("CS_MSG_ACCOUNT_LOGIN_REQ WeiXin");

            pkg.stBody.stAccountLoginReq.szAccountName = Encoding.UTF8.GetBytes(loginData.openId);

            pkg.stBody.stAccountLoginReq.iUserPf = (int)SocialPlatform.PlatformType.WeiXin;
            pkg.stBody.stAccountLoginReq.stWXLoginVerify.szAppid = Encoding.Default.GetBytes(TencentPlatform.WeiXinAppId);
            pkg.stBody.stAccountLoginReq.stWXLoginVerify.szAppkey = Encoding.Default.GetBytes(TencentPlatform.WeiXinAppKey);
            pkg.stBody.stAccountLoginReq.stWXLoginVerify.szOpenid = Encoding.Default.GetBytes(loginData.openId);
            pkg.stBody.stAccountLoginReq.stWXLoginVerify.szOpenkey = Encoding.Default.GetBytes(loginData.wxAccessToken);
            pkg.stBody.stAccountLoginReq.stWXLoginVerify.szPf = Encoding.Default.GetBytes(loginData.pf);
            pkg.stBody.stAccountLoginReq.stWXLoginVerify.szPfkey = Encoding.Default.GetBytes(loginData.pfKey);
            pkg.stBody.stAccountLoginReq.stWXLoginVerify.szAccessToken = Encoding.Default.GetBytes(loginData.wxAccessToken);
            pkg.stBody.stAccountLoginReq.stWXLoginVerify.llExpire = loginData.wxAccessTokenExpire;
        }

        NetworkManager.Instance.SendPackage(message);
    }

    /// <summary>
    /// Asks for role data for the stored uin. If no MSG_ROLE_LOGIN_RSP arrives within 20 s, the
    /// login state is set to CommunicateTimeOut.
    /// </summary>
    public void SendRoleLoginREQ()
    {
        PKGMETA.CSPkg pkg = NetworkManager.Instance.sendPkg;
        if (pkg == null)
        {
            return;
        }
        SocialPlatform.Logger.d("SendRoleLoginREQ");

        pkg.stHead.wMsgID = PKGMETA.MSGID.MSG_ROLE_LOGIN;
        pkg.stBody.stRoleLoginReq = new PKGMETA.COMMON_PKG_ROLE_LOGIN_REQ();
        pkg.stBody.stRoleLoginReq.ullUin = roleullUin;

        NetworkTimeOutManager.TimeoutMessage loginTimeOut = new NetworkTimeOutManager.TimeoutMessage();
        loginTimeOut.maxWaitTime = 20f;
        loginTimeOut.waitEnableTime = 0;
        loginTimeOut.receiveMessageId = PKGMETA.MSGID.MSG_ROLE_LOGIN_RSP;
        loginTimeOut.receiveTimeOut = () => 
        {
            LoginLogic.Instance.SetState(LoginLogic.LoginProcessState.CommunicateTimeOut);
        };
        NetworkManager.Instance.SendPackage(loginTimeOut);
    }

    /// <summary>
    /// Clears isHeartBeatRSP before sending, so the flag stays false until HeartBeatReply sees a
    /// reply with no error.
    /// </summary>
    public void SendHeartBeatREQ()
    {
        PKGMETA.CSPkg pkg = NetworkManager.Instance.sendPkg;
        if (pkg == null)
        {
            return;
        }
        isHeartBeatRSP = false;
        pkg.stHead.wMsgID = PKGMETA.MSGID.MSG_HEART_BEAT;
        pkg.stBody.stHeartBeat = new PKGMETA.CS_PKG_HEARTBEAT();
        pkg.stBody.stHeartBeat.chPad = 1;

        NetworkManager.Instance.SendPackage(null);
    }

	/// <summary>
	/// Sets the flag only for a non-null reply whose iErrNo is 0. It returns true in every case.
	/// </summary>
	public bool HeartBeatReply(PKGMETA.SCPkg pkg)
	{
        PKGMETA.SC_PKG_HEARTBEAT reply = pkg.stBody.stHeartBeat;

        if (reply != null
			&& reply.iErrNo == 0)
		{
			isHeartBeatRSP = true;
		}
		return true;
	}

    /// <summary>
    /// Sets the encryption key before building the request. The reconnect carries the uin, the
    /// online token from RoleLoginReply and RoleName, so it relies on a completed role login.
    /// </summary>
    public void SendReconnectREQ(NetworkTimeOutManager.TimeoutMessage message)
    {
        PKGMETA.CSPkg pkg = NetworkManager.Instance.sendPkg;
        if (pkg == null)
        {
            return;
        }
        NetworkManager.Instance.SetEncryptKey(Encoding.Default.GetBytes("<PKG_META_KEY>"));

        pkg.stHead.wMsgID = PKGMETA.MSGID.MSG_RECONNECT_REQ;
        pkg.stBody.stReconnectReq = new PKGMETA.CS_PKG_RECONNECT_REQ();
        pkg.stBody.stReconnectReq.ullUin = roleullUin;
        pkg.stBody.stReconnectReq.dwOnlineTokenID = onlieTokenID;

        pkg.stBody.stReconnectReq.szAccountName = System.Text.Encoding.UTF8.GetBytes(RoleName);

        NetworkManager.Instance.SendPackage(message);
        GameDebug.Log("Send reconnect message");
    }

    public void SendLogoutREQ()
    {
        PKGMETA.CSPkg pkg = NetworkManager.Instance.sendPkg;
        if (pkg == null)
        {
            return;
        }

        pkg.stHead.wMsgID = PKGMETA.MSGID.MSG_LOGOUT_REQ;
        pkg.stBody.stLogoutReq = new PKGMETA.CS_PKG_LOGOUT_REQ();
        pkg.stBody.stLogoutReq.chPad = (byte)1;
        NetworkManager.Instance.SendPackage(null);
    }

    /// <summary>
    /// Does nothing while the uin is 0, which is the case before AccountLoginReply and after Clean.
    /// </summary>
    public void SendUpdateRoleInforREQ()
    {
        if (roleullUin == 0)
        {
            return;
        }
        PKGMETA.CSPkg pkg = NetworkManager.Instance.sendPkg;
        if (pkg == null)
        {
            return;
        }
       
        pkg.stHead.wMsgID = PKGMETA.MSGID.MSG_ROLE_INFO_REQ;
        pkg.stBody.stRoleInfoReq = new PKGMETA.CS_PKG_ROLE_INFO_REQ();
        pkg.stBody.stRoleInfoReq.ullUin = roleullUin;
        NetworkManager.Instance.SendPackage(null);
    }

    public void QueryDiamond()
    {
        PKGMETA.CSPkg pkg = NetworkManager.Instance.sendPkg;
        if (pkg == null)
        {
            return;
        }
        pkg.stHead.wMsgID = PKGMETA.MSGID.MSG_GET_DIAMOND_REQ;
        pkg.stBody.stDiamondGetReq = new PKGMETA.CS_PKG_DIAMOND_GET_REQ();
        NetworkManager.Instance.SendPackage(null);
        SocialPlatform.Logger.e("QueryDiamond");
    }

    /// <summary>
    /// Builds the settlement request from DataManager statistics. It also stores the run's score in
    /// RoleScore, which CommitDataReply later compares with the saved bests.
    /// </summary>
    public void SendSettleAccoutREQ(NetworkTimeOutManager.TimeoutMessage message= null)
    {
        PKGMETA.CSPkg pkg = NetworkManager.Instance.sendPkg;
        if (pkg == null)
        {
            return;
        }

        pkg.stHead.wMsgID = PKGMETA.MSGID.MSG_SETLLE_ACOUNT_REQ;
        DataManager data = DataManager.GetInstance();
        // Score is (combo + energy) × scoreScale, truncated to an unsigned int. Example: (100 +
        // 50) × 1.2 gives 180.
        float score = (data.statisticData.comboScore + data.statisticData.energyScore) * data.statisticData.scoreScale;
        RoleScore = (uint)score;
        pkg.stBody.stSettleAcountReq = new PKGMETA.CS_PKG_SETTLE_ACOUNT_REQ();
        pkg.stBody.stSettleAcountReq.dwChapterType = 1;
        pkg.stBody.stSettleAcountReq.dwChapterId = (uint)DataManager.GetInstance().statisticData.levelID;
        pkg.stBody.stSettleAcountReq.dwGetGold = (uint)DataManager.GetInstance().statisticData.coinNumber;
        pkg.stBody.stSettleAcountReq.dwScore = RoleScore;

        pkg.stBody.stSettleAcountReq.dwTaskCount = 70;
        DataManager.GetInstance().taskData.GetAllTaskData(ref pkg.stBody.stSettleAcountReq.astTasks);

        // Sends one entry per used item id, each with a count of 1, in the order of propsUsedData.
        pkg.stBody.stSettleAcountReq.wItemCount = (ushort)playerBag.propsUsedData.Count;
        int index = 0;
        foreach (int id in playerBag.propsUsedData)
        {
            pkg.stBody.stSettleAcountReq.astItems[index].wItemId = (ushort)id;
            pkg.stBody.stSettleAcountReq.astItems[index].nNum = 1;
            index++;
        }

        NetworkManager.Instance.SendPackage(message);
        GameDebug.Log("Send statistic data to server");
    }


    public void SendAddFriendREQ(string name)
    {
        PKGMETA.CSPkg pkg = NetworkManager.Instance.sendPkg;
        if (pkg == null)
        {
            return;
        }

        pkg.stHead.wMsgID = PKGMETA.MSGID.MSG_ADD_FRIEND_REQ;
        pkg.stBody.stAddFriendReq = new PKGMETA.CS_PKG_ADD_FRIEND_REQ();
        pkg.stBody.stAddFriendReq.szAddedName = System.Text.Encoding.UTF8.GetBytes(name);
        pkg.stBody.stAddFriendReq.szAddName = System.Text.Encoding.UTF8.GetBytes(roleName);

        NetworkManager.Instance.SendPackage(null);
        GameDebug.Log("Add friend:" + name);
    }

    public void SendFriendListREQ()
    {
        PKGMETA.CSPkg pkg = NetworkManager.Instance.sendPkg;
        if (pkg == null)
        {
            return;
        }

        pkg.stHead.wMsgID = PKGMETA.MSGID.MSG_GET_FRIEND_LIST_REQ;
        pkg.stBody.stGetFriendInfoReq = new PKGMETA.CS_PKG_GET_FRIEND_LIST_REQ();
		pkg.stBody.stGetFriendInfoReq.chPad = 1;
        NetworkManager.Instance.SendPackage(null);
        GameDebug.Log("Send friends list REQ");
    }

    /// <summary>
    /// Asks for page 0 with a page size of 255, the largest a byte can hold.
    /// </summary>
    public void SendRankListREQ()
    {
        PKGMETA.CSPkg pkg = NetworkManager.Instance.sendPkg;
        if (pkg == null)
        {
            return;
        }

        pkg.stHead.wMsgID = PKGMETA.MSGID.MSG_UPPER_LOWER_RANKING_REQ;
        pkg.stBody.stGetEndlessRankReq = new PKGMETA.CS_PKG_GET_ENDLESS_RANK_REQ();
        pkg.stBody.stGetEndlessRankReq.bPageno = 0;
        pkg.stBody.stGetEndlessRankReq.bPagesize = (byte)255;
        NetworkManager.Instance.SendPackage(null);
        GameDebug.Log("Send Rank list REQ");
    }

    /// <summary>
    /// Finds the entry whose uin is this player's and raises its weekly score to at least
    /// CurWeekMaxScore. It never lowers that score.
    /// </summary>
    public void UpdateMyScoreInFriend()
    {
        if (friends != null)
        {
            for (int i = 0; i < friends.Count; i++)
            {
                if (friends[i].uin == roleullUin)
                {
                    friends[i].curWeekMaxScore = (uint)Mathf.Max(friends[i].curWeekMaxScore, Instance.CurWeekMaxScore);
                }
            }
        }


    }

    /// <summary>
    /// Sorts in descending order by historyMaxScore, then lastWeekRankNum, then FightAbility, then
    /// name, and numbers the entries from 1. Example: scores 500 and 800 give the 800 entry rank 1.
    /// </summary>
    public void RankScore()
    {
        if (friends != null)
        {
            friends.Sort((FriendInforData left, FriendInforData right) =>
            {
                int compareResult = right.historyMaxScore.CompareTo(left.historyMaxScore);
                if (compareResult == 0)
                    compareResult = right.lastWeekRankNum.CompareTo(left.lastWeekRankNum);
                if (compareResult == 0)
                    compareResult = right.FightAbility.CompareTo(left.FightAbility);
                if (compareResult == 0)
                    compareResult = right.name.CompareTo(left.name);
                return compareResult;
            });
            for (int i = 0; i < friends.Count; i++)
            {
                friends[i].RankNum = i + 1;
            }
            dataUpdated = true;
        }


    }

    public void HandlErrorMessage(int ErrorNum)
    {
    }



    private bool UpdateRoleExp(uint exp)
    {
        roleExp += exp;
        GameDebug.Log("<color=yellow>Update exp = </color>" + roleExp);
        return false;
    }

    /// <summary>
    /// Marks a pending sign-in and passes the signed count on to the sign menu.
    /// </summary>
    bool DailySignNotify(PKGMETA.SCPkg pkg)
    {
        PKGMETA.SC_PKG_DAILY_SIGN_NTF notify = pkg.stBody.stDailySignNotify;
        isNeedSigned = true;
        SignMenu.SignNotify = true;
        SignMenu.SetSignedIndex(notify.iSignedNum);
        return true;
    }

    /// <summary>
    /// A taken award also sets IsVip to true, even when the notify's iIsVip is 0.
    /// </summary>
    bool VipNotify(PKGMETA.SCPkg pkg)
    {
        PKGMETA.SC_PKG_GET_MONTHLY_DIAMOND_NTF notify = pkg.stBody.stGetMontlyDiamondNft;
        Vipitem.IsVip = (notify.iIsVip != 0);
        Vipitem.hasGetAward = (notify.iHasGetAward != 0);
        if(Vipitem.hasGetAward)
        {
            Vipitem.IsVip = true;
        }
        Vipitem.dayLeft = notify.iDayLeft;
        return true;
    }

    /// <summary>
    /// Stores the new level. Listeners are told through expChanged; there is no separate level
    /// callback.
    /// </summary>
    bool LevelUpNotify(PKGMETA.SCPkg pkg)
    {
        PKGMETA.SC_PKG_ROLE_LEVELUP_NTF notify = pkg.stBody.stRoleLevelupNotify;
        roleLevel = notify.dwLevel;
        //发信给前端
        if (expChanged != null)
        {
            expChanged();
        }
        return true;
    }

    /// <summary>
    /// Replaces experience with the server's total rather than adding to it, then calls expChanged.
    /// </summary>
    bool ExpNotifyReply(PKGMETA.SCPkg pkg)
    {
        PKGMETA.SC_PKG_ROLE_EXP_NTF notify = pkg.stBody.stRoleExpNotify;
        roleExp = notify.dwExp;
        GameDebug.Log(string.Format("[FF0000]role exp = {0}[-]", roleExp));
        if (expChanged != null)
        {
            expChanged();
        }
        return true;
    }

    bool WeekPrizeNotify(PKGMETA.SCPkg pkg)
    {
        hasScoreRankPrize = true;
        return true;
    }

    bool TitleNotify(PKGMETA.SCPkg pkg)
    {
        PKGMETA.SC_PKG_ROLE_TITLE_NTF notify = pkg.stBody.stRoleTitleNotify;
        currentTitle = (int)notify.dwTitle;

		if (titleChanged != null)
		{
			titleChanged();
		}
		return true;
	}

    /// <summary>
    /// Adds the current title's bonuses as fractions: Para[0] / 100 to the gold coin scale and
    /// Para[1] / 100 to the score scale. Example: Para[0] 20 adds 0.2. It does nothing when there
    /// is no DataManager or no resource for the title id.
    /// </summary>
    public void Modify(GameSetting setting)
    {
        if (DataManager.GetInstance() == null)
        {
            return;
        }
        GameDebug.Log("Modify title " + currentTitle);
        OvResContainer resContainer = DataManager.GetInstance().resContainer;
        OvRes.ResItem titleInfo = resContainer.HasResItem(currentTitle) ? resContainer.GetResItem(currentTitle) : null;
        if (titleInfo == null)
        {
            return;
        }
        setting.goldCoinScale += titleInfo.Para[0] / 100f;
        setting.scoreScale += titleInfo.Para[1] / 100f;
    }

    public void SendStartGame(PKGMETA.CHAPTER_TYPE chapterType)
    {
        PKGMETA.CSPkg pkg = NetworkManager.Instance.sendPkg;
        if (pkg == null)
        {
            return;
        }

        pkg.stHead.wMsgID = PKGMETA.MSGID.MSG_CHAPTER_START_REQ;
        pkg.stBody.stChapterStartReq = new PKGMETA.CS_PKG_CHAPTER_START_REQ();
        pkg.stBody.stChapterStartReq.dwChapterType = (uint)chapterType;
        NetworkManager.Instance.SendPackage(null);
    }

    /// <summary>
    /// Sends the step's enum value plus one as the id, so a step whose value is 2 is sent as 3.
    /// With timeout tracking on, it waits up to 30 s for MSG_TUTOR_RSP, and the timeout callback
    /// does nothing.
    /// </summary>
    public void TutorialStepDoneRequest(TutorialManage.TutorialDoneStep doneStep, bool isHasTimeOut=true)
    {
        PKGMETA.CSPkg pkg = NetworkManager.Instance.sendPkg;

        if (pkg == null)
        {
            GameDebug.LogError("Network manager's sendPkg pointer is null");
            return;
        }

        pkg.stHead.wMsgID = PKGMETA.MSGID.MSG_TUTOR_GUIDE_REQ;
        pkg.stBody.stTutorialReq = new PKGMETA.CS_PKG_TUTORIAL_REQ();
        pkg.stBody.stTutorialReq.bID = (byte)(doneStep + 1);
        NetworkTimeOutManager.TimeoutMessage tutoriaslMessage = new NetworkTimeOutManager.TimeoutMessage();
        tutoriaslMessage.receiveMessageId = PKGMETA.MSGID.MSG_TUTOR_RSP;
        tutoriaslMessage.maxWaitTime = 30f;
        tutoriaslMessage.waitEnableTime =  0 ;
        tutoriaslMessage.receiveTimeOut = () =>
        {
        };
        if (isHasTimeOut)
        {
            NetworkManager.Instance.SendPackage(tutoriaslMessage);
        }
        else
            NetworkManager.Instance.SendPackage(null);
    }

    /// <summary>
    /// Replaces the completed tutorial ids with those set in the reply's bitmap.
    /// </summary>
    public bool TutorialReply(PKGMETA.SCPkg pkg)
    {
        PKGMETA.SC_PKG_TUTORIAL_NOTIFY reply = pkg.stBody.stTutorialNotify;
        ParseBMP(reply.ullTutorialBmp);
        return false;
    }


    /// <summary>
    /// Holder class whose static readonly field creates the single instance behind Instance.
    /// </summary>
    private class Nested
    {
        internal static readonly PlayerCharacters instance = new PlayerCharacters();
    }
}
