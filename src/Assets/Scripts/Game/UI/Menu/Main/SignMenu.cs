/*
 * Drives the daily sign-in panel: each time it opens it reads the stored sign count from
 * PlayerPrefs and fills seven reward slots from the sign-award table, and SendSignRequest sends a
 * request whose reply, message 1141, is handled by DailySignReply. A successful reply stores the
 * server's count, repaints the slots, adds hero, equipment or pet rewards to the bag and applies
 * currency or stamina through NotifyPalyerBag. ShowTips, called from SignedAnimation, builds the
 * reward tip from the static count and the last reply's type. On disable it opens the nickname
 * panel or resumes the tutorial.
 */
using UnityEngine;
using System.Collections.Generic;
using PKGMETA;
using OvRes;
using Growth;

public class SignMenu : MonoBehaviour 
{
	public const string MENU_NAME = "SignMenu";

    /// <summary>
    /// Number of slots in the grid; a stored count equal to this means the previous cycle is
    /// complete.
    /// </summary>
    public const int MAX_SIGNINDEX = 7;


    public SignItem[] items;
	public GameObject sign;
	public GameObject signed;

	bool isSigned = false;
	public bool IsSigned
	{
		get{return isSigned;}
		set
		{
			// Marking the panel signed also clears the player's need-to-sign flag, so OnEnable and
			// SendSignRequest treat later openings as already signed.
			if(value == true)
			{
				sign.SetActive(false);
				signed.SetActive(true);
				PlayerCharacters.Instance.isNeedSigned = false;

			}
			else
			{
				sign.SetActive(true);
				signed.SetActive(false);
			}


			isSigned = value;
		}

	}

	static bool signNotify = false;

	public static bool SignNotify
	{
		get{return signNotify;}
		set{signNotify = value;}
	}

	/// <summary>
	/// Count of days signed in the current cycle, reloaded from PlayerPrefs in InitItems; slot i
	/// counts as signed when i is below this value, so a count of 3 marks slots 0 to 2.
	/// </summary>
	static int signedIndex = 28;

	static string SIGN_INDEX = "SignIndex";


    void Awake()
    {
        EventManager.RegisterHandler("LOTTERY_ITEM_TWEEN_FINISHED", LotteryTweenFinish);
        NetworkManager.Instance.AddMsgReceiver(1141, DailySignReply);

        signAwarDic = DataManager.GetInstance().resContainer.GetResSignAwardDictionary();
    }

    void OnDestroy()
    {
        EventManager.RemoveHandler("LOTTERY_ITEM_TWEEN_FINISHED", LotteryTweenFinish);
        NetworkManager.Instance.RemoveMsgReceiver(1141, DailySignReply);
    }

    void OnEnable()
    {
        if (PlayerCharacters.Instance.isNeedSigned == true)
        {
            IsSigned = false;
        }
        else IsSigned = true;

        InitItems();
    }

	void OnDisable()
	{
		if(!PlayerCharacters.Instance.hasNickName)
		{
			MenuController.GetInstance().PushPanel(NickNameController.NAME,MenuController.PanelMode.Modeless);
		}
		else 
		{
			EventManager.InvokeEventDelegate("EventManage_ActiveTutorial", null);
		}
	}

	public void SendSignRequest()
	{
		if(!PlayerCharacters.Instance.isNeedSigned)return;

        // A full bag blocks signing only when the slot at the current count, the next day's
        // reward, is a weapon, pet, hero or mount; other rewards go straight to the request.
        if (PlayerCharacters.Instance.PlayerBag.IsFull && (items[signedIndex].awardType == GrowthType.Weapon || items[signedIndex].awardType == GrowthType.Pet || items[signedIndex].awardType == GrowthType.Hero || items[signedIndex].awardType == GrowthType.Mount))
        {
            // When a bag-expansion entry with key 0 exists, the player is offered an expansion at
            // its diamond price; otherwise only a failure tip is shown, whose callback closes the
            // panel.
            if (DataManager.GetInstance().resContainer.HasResBagExpand(0))
            {
                TipsWindow.ExpandTipWndArgs expandArgs = new TipsWindow.ExpandTipWndArgs();

                Dictionary<int, ResBagExpand> bagExpandRes = DataManager.GetInstance().resContainer.GetResBagExpandDictionary();

                expandArgs.diamondNum = (int)bagExpandRes[0].dwDiamondPrice;

                expandArgs.title = Localization.Get("SignFailed");
                expandArgs.type = TipsWindow.ExpandTipWndArgs.eType.normal;

                EventManager.InvokeEventDelegate("INIT_EXPAND_BAG", expandArgs,null,PlayerBag.ExpandBag);
            }
            else
            {
                TipsWindow.TipWindowArgs tip = new TipsWindow.TipWindowArgs();
                tip.title = Localization.Get("SignFailed");
                EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tip, 260, Close, null);

            }
        }
        else
        {
            CSPkg pkg = NetworkManager.Instance.sendPkg;
            pkg.stHead.wMsgID = 1140;

            pkg.stBody.stDailySignReq = new CS_PKG_DAILY_SIGN_REQ();

            NetworkTimeOutManager.TimeoutMessage tMsg = new NetworkTimeOutManager.TimeoutMessage();
            tMsg.maxWaitTime = 15;
            tMsg.receiveMessageId = 1141;
            tMsg.waitEnableTime = 0.5f; //动画时间，防止按钮在动画未结束时按下

            NetworkManager.Instance.SendPackage(tMsg);
        }
	}

	public static void SetSignedIndex(int index)
	{
		PlayerPrefs.SetInt(SIGN_INDEX,index);
		signedIndex = index;
	}

    Dictionary<int, ResSignAward> signAwarDic;

	string lotteryIconName;
	string subTitle;

    string desc;

	public void ShowTips()
	{
		TipsWindow.LotteryTipArgs tips = new TipsWindow.LotteryTipArgs();

		Dictionary<PKGMETA.ITEM_TYPE, KeyValuePair<string, string>> param = new Dictionary<PKGMETA.ITEM_TYPE, KeyValuePair<string, string>>();

        // Icon and amount come from the table row keyed by the stored count, which after a
        // successful reply is the day just claimed; the item type comes from that reply.
        string icon = TdrHelper.ConvertTDRString(signAwarDic[signedIndex].szAwardIcon);
        subTitle = signAwarDic[signedIndex].iAwardNum.ToString();

		param.Add(awardType, new KeyValuePair<string, string>(icon, subTitle));

		tips.title = Localization.Get("SignSuccess");
		tips.values = param;
	
		tips.fxType = (int)TipsWindow.fxType.lotteryFx;
        
        EventManager.InvokeEventDelegate("INIT_LOTTERYTIPS", tips, null, null);
	}

	public void Close()
	{
		MenuController.GetInstance().PopPanel();
	}

	void InitItems(bool isNotify = true)
	{
		// With isNotify true a stored count of 7 wraps to 0 so a finished cycle starts fresh; the
		// reply path passes false, keeping 7 so all seven slots show as signed.
		signedIndex = PlayerPrefs.GetInt(SIGN_INDEX);
        if (isNotify && signedIndex == MAX_SIGNINDEX) 
        {
            signedIndex = 0;
        }
		for(int i = 0 ; i < MAX_SIGNINDEX ; i++)
		{
            // The latest signed day's slot enables its animator; with isNotify true the
            // DisableAnimation call below turns it off again, so only the reply path leaves it
            // running.
            if (signedIndex - 1 == i)
            {
                items[i].anim.EnableAnimation();
            }
            
			items[i].signed.SetActive(signedIndex - 1 >= i );
			items[i].mask.SetActive(signedIndex - 1 >= i);

			if(isNotify)
			{
				items[i].icon.spriteName = TdrHelper.ConvertTDRString(signAwarDic[ i + 1 ].szAwardIcon);
                items[i].awardType = (GrowthType)signAwarDic[i + 1].iAwardType;
				items[i].icon.MakePixelPerfect();
                items[i].desc.text = TdrHelper.ConvertTDRString(signAwarDic[i + 1].szDesc);

                items[i].anim.DisableAnimation();
                items[i].awardLevelID = signAwarDic[i+1].iAwardID;
			}

		}
	}

	void LotteryTweenFinish()
	{
		var bottom = GetComponent<MainMenuBottom>();
	}

	uint NumbersOfAward;

	PKGMETA.ITEM_TYPE awardType;

	/// <summary>
	/// Returns true only on a zero result code; the reward type and amount are kept in fields for
	/// NotifyPalyerBag and ShowTips.
	/// </summary>
	bool DailySignReply(SCPkg pkg)	
	{
		SC_PKG_DAILY_SIGN_RSP msg = pkg.stBody.stDailySignRsp;

		ERROR_CODE awardCode = (ERROR_CODE)msg.iRet; 

		if( msg.iRet == 0)	
		{
			IsSigned = true;

			SetSignedIndex(msg.iSignedNum);

			InitItems(false);
            Growth.PlayerBagManager pbm = PlayerBagManager.GetInstance();

			NumbersOfAward = (uint)msg.iAwardNum;
			awardType = (PKGMETA.ITEM_TYPE)msg.iAwardType;

			if (msg.stAwardEquip.stHero != null)
			{
				pbm.AddHero(msg.stAwardEquip.stHero);
			}

			if (msg.stAwardEquip.stWeapon != null)
			{
				pbm.AddWeapon(msg.stAwardEquip.stWeapon);
			}

			if (msg.stAwardEquip.stMount != null)
			{
				pbm.AddMount(msg.stAwardEquip.stMount);
			}

			if (msg.stAwardEquip.stTrinket != null)
			{
				pbm.AddOrnament(msg.stAwardEquip.stTrinket);
			}

            DT_NEW_PET stAwardPet = msg.stAwardEquip.stPet;
            if (stAwardPet != null)
            {
                PlayerCharacters.Instance.PlayerBag.equipmentBag.PetBag.AddItem((int)stAwardPet.dwSeq, (int)stAwardPet.iLevel);
            }

			NotifyPalyerBag();

			return true;
		}
		else
		{
			// Only the bag-full code is handled here, with a tip whose callback closes the panel;
			// other codes just return false.
			switch(awardCode)
			{
				
			case ERROR_CODE.ERROR_BAG_IS_FULL:
			{
                TipsWindow.TipWindowArgs tip = new TipsWindow.TipWindowArgs();
				tip.title = Localization.Get("SignFailed");
				EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tip, 260, Close, null);
			}
				break;
			}
		}

		return false;
	}

	void NotifyPalyerBag()
	{
		// Talent rewards change nothing here and unlisted types only log a warning; the amount is
		// cleared afterwards in every case.
		switch(awardType)
		{
		case PKGMETA.ITEM_TYPE.ITEM_TYPE_MONEY:
			PlayerCharacters.Instance.PlayerBag.RoleMoney += NumbersOfAward;
			break;
		case PKGMETA.ITEM_TYPE.ITEM_TYPE_DIAMOND:
			PlayerCharacters.Instance.PlayerBag.RoleDiamond += NumbersOfAward;
			break;
		case PKGMETA.ITEM_TYPE.ITEM_TYPE_TALENT:
			break;
		case PKGMETA.ITEM_TYPE.ITEM_TYPE_STAMINA:
			PlayerCharacters.Instance.stamina.Setstamina(PlayerCharacters.Instance.stamina.StaminaData + (int)NumbersOfAward);
			break;
		default:
			GameDebug.LogWarning("unknown award type");
			break;
		}

		NumbersOfAward = 0;
	}

	public void PopTutorial()

    {

        EventManager.InvokeEventDelegate("EventManage_ActiveTutorial", null);

    }
}
