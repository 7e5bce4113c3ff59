/*
 * Renders one row of a friend ranking: rank icon or number, name, avatar, best score, level, and
 * the stamina-gift button with its cooldown. Setting FriendData picks the layout for the player's
 * own row or a friend's row and calls Init. Update polls the shared mail state to start the
 * one-hour cooldown after a send and to re-enable the button after a reply. It shows the remaining
 * sendTimer as hh:mm:ss. On the player's own row, the button toggles the player's stamina setting
 * and sends the switch to the server.
 */
using UnityEngine;
using System.Collections;
using System;

public class FriendItem : MonoBehaviour {
	
	public const string REFESHSENDSWITCH = "REFESHSENDSWITCH";
	[Serializable]
	public class RankIcon
	{
		public GameObject[] rankIcon;
		
		/// <summary>
		/// Ranks 1 to Length light only their matching icon, for example rank 2 lights the second.
		/// Rank 0 or less turns all icons off, and ranks above Length leave the icons unchanged.
		/// </summary>
		public void RankIconInit(int rank)
		{
			if (rank > rankIcon.Length)
				return;
			
			for (int i=1; i<=rankIcon.Length; i++)
			{
				NGUITools.SetActive(rankIcon[i-1], rank == i);
			}
		}
	}
	
	public RankIcon rankIcon;                 //排名数
	public UILabel 	rankNum;                  //排名
	public UILabel 	playerName;               //玩家名
	public UILabel 	playerScore;              //最大积分
	public UILabel 	playerScoreLast;          //上次积分
	
	public GameObject lastText;
	public UILabel 	playerLevel;              //玩家级别
	
	public GameObject 	timeLableBG;		        //倒计时 背景
	public UILabel 	recoverTimeLable;         //恢复时间
	public BoxCollider 	sendButtonClider;         //发送马蹄 按钮
	public RoleAvatarView 	roleAvatarView;           //玩家头像
	public GameObject 		selfeHilight;             //玩家自已
	public GameObject 		state_On;		            //马蹄开关打开 灰色
	public GameObject 		state_Off;	              //马蹄开关关闭 灰色
	public GameObject 		state_Normal;	            //正常情况 提交橙色
	public GameObject 		state_Refuse;	            //正常情况 提交橙色
    public int              lastSend;

	internal FriendInforData friendData;
    private int oldRankNum;     //旧的排名
	private bool timeOut;       //马蹄时间到
	/// <summary>
	/// One hour, in seconds.
	/// </summary>
	private float recoverTime = 60 * 60f;    //马蹄 恢复时间 CD
	
	public FriendInforData FriendData
	{
		get
		{
			return friendData;
		}
		set
		{
			if(value == null)
			{
				GameDebug.LogWarning("FriendData:set value = null");
				return;
			}
			friendData = value;

			//设置玩家卡片 显示作用1
			if(friendData.isConvertFromPlayer)         //是玩家自己
			{
				roleAvatarView.isPlayer = true;
				
				NGUITools.SetActive(selfeHilight, true);        //设置玩家自已卡片高亮显示 
			}
			else                                       //其他玩家
			{
				roleAvatarView.isPlayer = false;
				NGUITools.SetActive(selfeHilight, false);
				
				// A friend still on cooldown shows the countdown at once.
				if(friendData.sendTimer > 0)
				{
					timeLableBG.SetActive(true);
					recoverTimeLable.gameObject.SetActive(true);
				}
			}
			
			Init();
		}
	}
	
	void Awake()
	{
		state_On.SetActive(false);
		state_Off.SetActive(false);
		state_Normal.SetActive(false);
		state_Refuse.SetActive(false);
		timeLableBG.SetActive(false);
		recoverTimeLable.gameObject.SetActive(false);
		EventManager.RegisterHandler(REFESHSENDSWITCH, RefreshSwitcher);
	}
	
	void OnDestroy()
	{
		EventManager.RemoveHandler(REFESHSENDSWITCH, RefreshSwitcher);
	}
	
	void Update()
	{

		if(DataManager.GetInstance() == null)
			return;
		//马蹄发送成功
		if(DataManager.GetInstance().mail.mailSendSuccess && DataManager.GetInstance().mail.ullToUin == friendData.uin)
		{
			var friends = PlayerCharacters.Instance.Friends;
			int count = friends.Count;
			for(int i = 0; i < count; i ++)
			{
				if(friends[i].uin == friendData.uin)
				{
					friends[i].sendTimer = recoverTime;
				}
			}
			DataManager.GetInstance().mail.mailSendSuccess = false;
			state_Normal.SetActive(false);
			recoverTimeLable.gameObject.SetActive(true);
			timeLableBG.SetActive(true);
			timeOut = false;
		}
		//等待回复
		if(DataManager.GetInstance().mail.mailSendReplyed && DataManager.GetInstance().mail.ullToUin == friendData.uin)
		{
			DataManager.GetInstance().mail.mailSendReplyed = false;
			sendButtonClider.enabled = true;
		}
		
		//倒计时时间

		if(timeOut || friendData.isConvertFromPlayer)
			return;
		// Example: 3725 seconds gives hour 1, min 2, second 5, shown as "01:02:05".
		int timer = (int)friendData.sendTimer;
		if(timer > 0)
		{
			int hour = timer/3600;
			int min = (timer - hour*60*60)/60;
			int second = timer - hour*60*60 - min*60;
			
			string hourStr = hour >=10 ? hour.ToString() : "0"+hour.ToString();
			string minStr = min >= 10 ? min.ToString() : "0"+min.ToString();
			string secondStr = second >= 10 ? second.ToString() : "0"+second.ToString();
			
			NGUITools.SetActive(recoverTimeLable.gameObject, true);
			recoverTimeLable.text = hourStr+":"+minStr+":"+secondStr;
		}
		else
		{
			timeOut = true;
			NGUITools.SetActive(recoverTimeLable.gameObject, false);
		}
	}
	
	void Init()
	{
		// Ranks 1 to 3 are shown by icons, so their number label is blank.
		rankNum.text = friendData.RankNum > 3 ? friendData.RankNum.ToString() : string.Empty;
		playerName.text = friendData.name;
		roleAvatarView.url = friendData.avatarUrl;
		roleAvatarView.DownloadImg();
		playerScore.text = friendData.historyMaxScore.ToString();
		playerScore.gameObject.SetActive(true);
		playerScoreLast.gameObject.SetActive(false);
		lastText.SetActive(false);
		playerLevel.text = "[ffa800]LV.[-][ffffff]" + friendData.level.ToString() + "[-]";
		// The gift button shows only on a friend's row with the switch on and no cooldown; the
		// refuse state shows when the friend's switch is off.
		NGUITools.SetActive(state_Normal, !friendData.isConvertFromPlayer && friendData.bHPSwitch && friendData.sendTimer <= 0);
		NGUITools.SetActive(state_Refuse, !friendData.isConvertFromPlayer && !friendData.bHPSwitch);

        // oldRankNum starts at 0, so the icons are set on the first non-zero rank and after that
        // only when the rank changes.
        if (oldRankNum != friendData.RankNum)
        {
            oldRankNum = friendData.RankNum;
            rankIcon.RankIconInit(friendData.RankNum);
        }
	}
	
	/// <summary>
	/// 发送马蹄
	/// </summary>
	public void SendButton()
	{
		// The check covers both rows, so the player's own row also does nothing while its
		// bHPSwitch is off.
		if(!friendData.bHPSwitch)
			return;
		if(!friendData.isConvertFromPlayer)
		{
			if(state_Normal.activeInHierarchy)
			{
				DataManager.GetInstance().mail.SendStaminaREQ(PlayerCharacters.Instance.RoleName, PlayerCharacters.Instance.RoleullUin, 
				                                              friendData.name, friendData.uin, "送你一个马蹄，你懂的");
				// Stays disabled until Update sees a reply for this friend.
				sendButtonClider.enabled = false;
			}
		}
		else
		{
			// Turning stamina off goes through a confirmation tip that calls ColseStamina. Turning
			// it on happens directly and sends bValue 1.
			if (DataManager.GetInstance().playerSetting.Stamina)
			{
				TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs ();
				EventManager.InvokeEventDelegate ("INIT_TIPSWINDOW", args, 16384, ColseStamina, null);
			}
			else
			{
				DataManager.GetInstance().playerSetting.SetStamina(true);
				PKGMETA.CSPkg sendPkg = NetworkManager.Instance.sendPkg;
				if (null == sendPkg)
				{
					GameDebug.LogError("Network manager's sendPkg pointer is null");
					return;
				}
				
				sendPkg.stHead.wMsgID = 1172;
				sendPkg.stBody.stSetHpSwitchReq = new PKGMETA.CS_PKG_SET_HPSWITCH_REQ();
				sendPkg.stBody.stSetHpSwitchReq.bValue = 1;
				NetworkManager.Instance.SendPackage(null);
			}
		}
	}
	
	/// <summary>
	/// 显示某玩家详细信息
	/// </summary>
	public void ShowRoleInfo()
	{
		// The player's own row shows the owner's info; any other row passes this friend's data.
		MenuController.GetInstance().PushPanel("RoleInfoSNS", MenuController.PanelMode.Modal);
		var go = MenuController.GetInstance().GetPanel("RoleInfoSNS");
		RoleinfoMenuSNS roleCtrl = go.GetComponent<RoleinfoMenuSNS>();
		if (friendData.isConvertFromPlayer)
		{
			roleCtrl.RoleInfoData = PlayerCharacters.Instance.OwnerInfor;
		}
		else
		{
			roleCtrl.RoleInfoData = friendData;
		}
	}
	
	
	private IEnumerator setRoleInfo()
	{
		yield return new WaitForFixedUpdate();
		RoleinfoMenuSNS roleCtrl = GameObject.FindObjectOfType<RoleinfoMenuSNS>();
		if (roleCtrl != null)
		{
			if (friendData.isConvertFromPlayer)
			{
				roleCtrl.RoleInfoData = PlayerCharacters.Instance.OwnerInfor;
			}
			else
			{
				roleCtrl.RoleInfoData = friendData;
			}
			GameDebug.LogWarning("set friendData :"+friendData.name);
		}
	}
	
	private void ColseStamina()
	{
		DataManager.GetInstance().playerSetting.SetStamina(false);
		//上行
		PKGMETA.CSPkg sendPkg = NetworkManager.Instance.sendPkg;
		if (null == sendPkg)
		{
			GameDebug.LogError("Network manager's sendPkg pointer is null");
			return;
		}
		
		// Same request as the enable path in SendButton, with bValue 0.
		sendPkg.stHead.wMsgID = 1172;
		sendPkg.stBody.stSetHpSwitchReq = new PKGMETA.CS_PKG_SET_HPSWITCH_REQ();
		sendPkg.stBody.stSetHpSwitchReq.bValue = 0;
		NetworkManager.Instance.SendPackage(null);
	}
	public void PlayButtonSound()
	{
		if(UISoundManager.GetInstance())
		{
			UISoundManager.GetInstance().PlayConfirm();
		}
	}
	
	
	private void RefreshSwitcher()
	{
		// Only the player's own row reacts, by hiding its countdown label.
		if(friendData.isConvertFromPlayer)
		{
			NGUITools.SetActive(recoverTimeLable.gameObject, false);
		}
	}
}
