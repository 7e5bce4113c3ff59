/*
 * Shows a reusable popup panel in the NGUI interface, driven by EventManager events rather than
 * direct calls. Awake registers four handlers by event name. Each of the three Init handlers
 * pushes the "TipsWindow" panel through MenuController, calls Reset to hide every widget and drop
 * stored callbacks, and turns on the glow effects. It then turns on the widgets chosen by its
 * arguments and keeps the callbacks. The public Click methods close the panel, run the matching
 * callback, clear isTipsWindowActive, raise "POP_FINISH" when pendingMainlinePop was set and play
 * a sound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PKGMETA;

public class TipsWindow : MonoBehaviour
{
	/// <summary>
	/// Settings for the INIT event. Which fields are read depends on the style mask sent with it:
	/// costNum and costType are read only under TS_WITHICON, and secondIconName only under
	/// TS_WITHTWOICON.
	/// </summary>
	public class TipWindowArgs
	{
		public string title;
		public string firstSubDesc;
		public	string secondSubDesc;
		public	string firstIconName;
		public string secondIconName;
		public	string costType;
		public int costNum;
		/// <summary>
		/// Bits from FxContainer (FX_YELLOW_GLOW = 2, FX_FLASH_GLOW = 4) handed to
		/// FxContainer.Show; 6 lights both glows, and 0 shows only the effect root.
		/// </summary>
		public int fxType;
		// Tipswindow might be hide Medialine Story Panel
		// Medialine Story panel will cover the tipswindow, make it looks like the tips window is gone
		public TipsWindowPriority priority;

		/// <summary>
		/// Defaults give empty texts, no cost, no glow and Normal priority, so a request that sets
		/// nothing is still accepted over a window recorded at Normal or Low.
		/// </summary>
		public TipWindowArgs()
		{
			this.title = string.Empty;
			this.firstSubDesc = string.Empty;
			this.secondSubDesc = string.Empty;
			this.firstIconName = string.Empty;
			this.secondIconName = string.Empty;
			this.costType = string.Empty;
			this.costNum = 0;
			this.fxType = 0;
			this.priority = TipsWindowPriority.Priority_Normal;
		}
	}

	/// <summary>
	/// Arguments for INIT_LOTTERYTIPS: values maps each reward item type to a pair of icon sprite
	/// name and description text, and InitLotteryTips builds one lottery item per entry.
	/// </summary>
	public class LotteryTipArgs
	{
		public string title;
		public Dictionary<PKGMETA.ITEM_TYPE,KeyValuePair<string,string>> values;
		public int fxType;

		public LotteryTipArgs()
		{
			this.title = string.Empty;
			// InitLotteryTips loops over values with no null check, so a caller must supply a
			// dictionary, even an empty one.
			this.values = null;
			this.fxType = 0;
		}
	}

	/// <summary>
	/// Arguments for INIT_EXPAND_BAG: preStarGame shows the start-game and close buttons, and
	/// normal shows the confirm button; both show expandBag.
	/// </summary>
	public class ExpandTipWndArgs
	{
		public enum eType
		{
			normal,
			preStarGame,
		}

		public eType type;
		public string title;
		public int diamondNum;
		public int fxType;

		public ExpandTipWndArgs()
		{
			this.type = eType.normal;
			this.title = string.Empty;
			this.diamondNum = 0;
			this.fxType = 0;
		}
	}

	// This value changes bwtween one frame to another
	// Use it carefully
	[System.NonSerialized]
	public bool isTipsWindowActive = false;
	/// <summary>
	/// Set from outside the window. The next Click handler raises "POP_FINISH" and clears it, so
	/// the waiting code is told once, after the window closes.
	/// </summary>
	[System.NonSerialized]
	public bool pendingMainlinePop = false;
	/// <summary>
	/// Filled lazily by GetInstance.
	/// </summary>
	private static TipsWindow instance;
	public UILabel titleWithoutSubDesc;
	public UnityEngine.GameObject OK = null;				// With out cost type
	public UnityEngine.GameObject okWithIcon = null;         // With cost type
	public UISprite okWithIconIcon = null;					// "Shell_Icon_Coin"/"Shell_Icon_Diamond"
	public UILabel okWithIconNum = null;						// cost diamond/shellcoin num
	public UnityEngine.GameObject cancell = null;			// cancell style
	public UnityEngine.GameObject okSucess = null;			// only show ok btn ,without cancell
	public UnityEngine.GameObject lotteryOK;
	public UnityEngine.GameObject tweenGroup = null;
	public UILabel titleWithSubDesc = null;					//title with sub desc,has tweo optional
	public UILabel firstSubDesc = null;
	public UILabel lotteryTitle;
	public UILabel secondSubDesc = null;
	public UISprite firstIcon = null;
	public UISprite secondIcon = null;
	public UnityEngine.GameObject lotteryContent;
	public UnityEngine.GameObject lotteryContentParent;
	public UnityEngine.GameObject lotteryTweenrParent;

	public UnityEngine.GameObject expandBag;
	public UnityEngine.GameObject startGame;
	public UnityEngine.GameObject confirm;
	public UILabel diamondNum;
	public UnityEngine.GameObject closeBtn;
	public UISprite levelupIcon;
	public UISprite upgradeIcon;
	public UILabel info;
	/// <summary>
	/// Used by the TS_TIPS_LOTTERY style, which moves contentTable to x = num * contenOffsetx; with
	/// the defaults that is 3 * -32 = -96.
	/// </summary>
	public int contenOffsetx = -32;
	/// <summary>
	/// Spacing used by InitLotteryTips, which places entry i at x = i * lotteryItemOffsetx, so
	/// three entries land at 0, 50 and 100.
	/// </summary>
	public int lotteryItemOffsetx = 50;

	/// <summary>
	/// Targets the lottery items fly to, picked by item type in InitLotteryTips.
	/// </summary>
	public Transform goldMarker;
	public Transform diamondMarker;
	public Transform staminaMarker;
	public Transform bagMarker;
	public Transform expMarker;
	public TipsWindowLotteryItem itemPrefeb;
	/// <summary>
	/// Number of items the TS_TIPS_LOTTERY style instantiates.
	/// </summary>
	public int num = 3;
	public UnityEngine.GameObject contentTable;
	public FxContainer fxContainer;
	public GameObject closeReceiveHP;


	/// <summary>
	/// Sprite names for TipWindowArgs.costType; the window assigns costType to okWithIconIcon as
	/// given.
	/// </summary>
	public const string COST_TYPE_GOLD = "icon_gold";
	public const string COST_TYPE_DIMOND = "icon_zuanshi";

	// Tips Style, use object & operator to set style
	public const int TS_NONE = (1 << 0);                                   //No style
	/// <summary>
	/// Each style is its own bit so callers OR them together; TS_NONE is bit 0 (value 1), not zero.
	/// InitTipsWindow tests the button bits in the order WITHCANCELL, WITHOUTCACELL, WITHICON,
	/// CLOSE_RECEVIE_HP and applies only the first one present.
	/// </summary>
	public const int TS_WITHCANCELL = (1 << 1);						// With cancell
	public const int TS_WITHOUTCACELL = (1 << 2);						// Without cancell
	public const int TS_WITHICON = (1 << 3);                       // With costtype
	public const int TS_NOENOUGHGOLD = (1 << 4);                 // No gold
	public const int TS_NOENOUGHDIAMOND = (1 << 5);             // No diamond
	public const int TS_TITLEWITHONESUB = (1 << 6);     		// Title With sub desc with 1 optional sub
	public const int TS_TITLEWITHTWOSUB = (1 << 7);				// Title With sub desc with 2 optional sub
	public const int TS_TITLEWITHOUTSUB = (1 << 8);				// Title With out sub
	public const int TS_WITHONEICON = (1 << 9);						// Use with TS_TITLEWITHSUB,1 or 2 icon
	public const int TS_WITHTWOICON = (1 << 10);						// Use with TS_TITLEWITHSUB,1 or 2 icon
	/// <summary>
	/// Makes InitTipsWindow add num items to contentTable.
	/// </summary>
	public const int TS_TIPS_LOTTERY = (1 << 11);
	public const int TS_LEVELUP_SUCCESS = (1 << 12);				// show the levelup icon and message in the window called upgrade
	public const int TS_UPGRADE_SUCCESS = (1 << 13);				// show the upgrade icon and message in the window called upgrade
	/// <summary>
	/// Shows only the closeReceiveHP object, with the OK and cancel buttons left hidden.
	/// </summary>
	public const int TS_CLOSE_RECEVIE_HP = (1 << 14);		//this style for  shell coin,close button recevied HP


	// Tips mask is initialised as TS_NONE, use it to operaotr with other mask to update mask itself
	private int tsMask = TS_NONE;

	// EVENT DELEGATION CONFIGURATION
	public const string INIT = "INIT_TIPSWINDOW";
	/// <summary>
	/// Each name is registered in Awake with a fixed delegate type, so a sender must pass arguments
	/// of exactly those types in that order.
	/// </summary>
	public const string INIT_LOTTERYTIPS = "INIT_LOTTERYTIPS";
	public const string LOTTERY_ITEM_TWEEN_FINISHED = "LOTTERY_ITEM_TWEEN_FINISHED";
	public const string INIT_EXPAND_BAG = "INIT_EXPAND_BAG";
	public const string INIT_TIPSWINDOW = INIT;

	// Style masks under the names the callers pass with INIT_TIPSWINDOW
	public const int TYPE_ERROR = TS_TITLEWITHOUTSUB | TS_WITHOUTCACELL;		// title and OK only
	public const int TYPE_GET_COIN = TS_NOENOUGHGOLD | TS_WITHCANCELL;			// OK goes to the gold store
	public const int TYPE_UPGRADE_SUCCESS = TS_LEVELUP_SUCCESS | TS_WITHOUTCACELL;
	public const int TYPE_AWARD = TS_UPGRADE_SUCCESS | TS_WITHOUTCACELL;
	/// <summary>
	/// These enums only name ready-made masks, and several members share a value. BtnOk, BtnYes,
	/// BtnFlag.BTN_CONFIRM and TipType.ONLY_OK_BUTTON all equal TYPE_ERROR, which is 256 | 4 = 260.
	/// </summary>
	public enum eBtnType { BtnOk = TYPE_ERROR, BtnYes = TYPE_ERROR, BtnYesNo = TS_TITLEWITHOUTSUB | TS_WITHCANCELL, BtnRecharge = TS_NOENOUGHDIAMOND | TS_WITHCANCELL }
	public enum BtnFlag { BTN_CONFIRM = TYPE_ERROR }
	public enum Type { CLOSE_TIPTIME = TYPE_ERROR, DOUBLECHOICE = TS_TITLEWITHOUTSUB | TS_WITHCANCELL }
	public enum TipModeId { OkId = TYPE_ERROR }
	public enum TipType { ONLY_OK_BUTTON = TYPE_ERROR, OK_CANCEL_BUTTON = TS_TITLEWITHOUTSUB | TS_WITHCANCELL }
	public enum WindowMode { OKCancel = TS_TITLEWITHOUTSUB | TS_WITHCANCELL }
	public enum TipWindowType { TWT_NotEnoughGold = TS_NOENOUGHGOLD | TS_WITHCANCELL, TWT_DiamondNotEnough = TS_NOENOUGHDIAMOND | TS_WITHCANCELL }
	public enum FX_TYPE { STAMINA = FxContainer.FX_YELLOW_GLOW, NOT_ENOUGH_GOLD = TS_NOENOUGHGOLD | TS_WITHCANCELL, NOT_ENOUGH_DIAMOND = TS_NOENOUGHDIAMOND | TS_WITHCANCELL }
	// Fx masks (TipWindowArgs.fxType, see FxContainer)
	public enum fxType { moneyFx = FxContainer.FX_YELLOW_GLOW, lotteryFx = FxContainer.FX_FLASH_GLOW }
	public enum FxType { SuccessType = FxContainer.FX_YELLOW_GLOW }

	/// <summary>
	/// Filled by the Init handlers and run by the Click methods. Reset clears all four, so a new
	/// window never fires the callbacks of the window before it.
	/// </summary>
	private System.Action OKActionHandler = null;
	private System.Action cancellActionHandler = null;
	private System.Action expandBagLeftActionHandler = null;
	private System.Action expandBagRightActionHandler = null;
	/// <summary>
	/// Priority of the window on screen; InitTipsWindow drops any request below it. Low (-1) means
	/// none is recorded, so every request passes.
	/// </summary>
	private TipsWindowPriority preTipsPriority = TipsWindowPriority.Priority_Low;
	// get singleton instance
	public static TipsWindow GetInstance()
	{
		// Unity's null test is also true once the cached object is destroyed, so the scene is
		// searched again. Returns null when no TipsWindow exists.
		if (instance == null)
			instance = FindObjectOfType(typeof(TipsWindow)) as TipsWindow;

		return instance;
	}

	void Awake()
	{
		// Handlers are looked up by event name; the delegate type fixes the parameter list a
		// sender must match.
		EventManager.RegisterHandler(INIT, new System.Action<TipWindowArgs, int, System.Action, System.Action>(InitTipsWindow));
		EventManager.RegisterHandler(INIT_LOTTERYTIPS, new System.Action<LotteryTipArgs, System.Action, System.Action>(InitLotteryTips));
		EventManager.RegisterHandler(LOTTERY_ITEM_TWEEN_FINISHED, new System.Action(LotteryTweenFinish));
		EventManager.RegisterHandler(INIT_EXPAND_BAG, new System.Action<ExpandTipWndArgs, System.Action, System.Action>(InitForExpandBag));
	}

	void OnDestroy()
	{
		// A new delegate for the same method and target compares equal to the registered one, so
		// this removal matches the registration in Awake.
		EventManager.RemoveHandler(INIT, new System.Action<TipWindowArgs, int, System.Action, System.Action>(InitTipsWindow));
		EventManager.RemoveHandler(INIT_LOTTERYTIPS, new System.Action<LotteryTipArgs, System.Action, System.Action>(InitLotteryTips));
		EventManager.RemoveHandler(LOTTERY_ITEM_TWEEN_FINISHED, new System.Action(LotteryTweenFinish));
		EventManager.RemoveHandler(INIT_EXPAND_BAG, new System.Action<ExpandTipWndArgs, System.Action, System.Action>(InitForExpandBag));

		// Dropping the callbacks releases the objects they captured.
		this.OKActionHandler = null;
		this.cancellActionHandler = null;
		this.expandBagLeftActionHandler = null;
		this.expandBagRightActionHandler = null;
	}

	// Init the tips window
	void InitTipsWindow(TipWindowArgs args, int styleMask, System.Action OKAction, System.Action cancellAction)
	{
		// new tipwindow may cover the old one
		// Hightest level tipwindow has the priority
		if (this.preTipsPriority > args.priority) {
			// Reset priority
			this.preTipsPriority = TipsWindowPriority.Priority_Low;
			// The request is dropped, not queued, and the record falls back to Low. Example: a
			// High (1) window is showing and a Normal (0) request is dropped; the next Normal
			// request passes, because -1 is not greater than 0.
			return;
		}

		MenuController.GetInstance().PushPanel("TipsWindow", MenuController.PanelMode.Modeless);
		this.isTipsWindowActive = true;
		// Reset must come first: it lowers the recorded priority and clears the mask and
		// callbacks, which the steps below then set for this request.
		Reset();
		tweenGroup.SetActive(true);

		// Show only turns effects on; the fxContainer.init call inside Reset has already turned
		// off those of the previous window.
		this.fxContainer.Show(args.fxType);

		// Update the tips style
		tsMask = styleMask;
		this.preTipsPriority = args.priority;

		// TYPE_GET_COIN (NOENOUGHGOLD | WITHCANCELL) takes this branch and gets OK plus cancel.
		if ((styleMask & TS_WITHCANCELL) == TS_WITHCANCELL)
		{
			OK.gameObject.SetActive(true);
			okWithIcon.SetActive(false);
			cancell.gameObject.SetActive(true);
			okSucess.gameObject.SetActive(false);
		}
		else if ((styleMask & TS_WITHOUTCACELL) == TS_WITHOUTCACELL)
		{
			OK.gameObject.SetActive(false);
			okWithIcon.SetActive(false);
			cancell.gameObject.SetActive(false);
			okSucess.gameObject.SetActive(true);
		}
		else if ((styleMask & TS_WITHICON) == TS_WITHICON)
		{   
			//if buy time used out, make the button gray and not clickable
			okWithIcon.SetActive(true);
			// Reset restores the normal sprite and the collider, so the grey state lasts only for
			// this window.
			if (PlayerCharacters.Instance.PlayerBag.BuyStaminaTimeRemain <= 0)
			{
				okWithIcon.GetComponent<UIButton>().normalSprite = "button_default_gary";
				okWithIcon.GetComponent<BoxCollider>().enabled = false;
			}
			okWithIconNum.text = args.costNum.ToString();
			okWithIconIcon.spriteName = args.costType;
			OK.gameObject.SetActive(false);
			cancell.gameObject.SetActive(true);
			okSucess.gameObject.SetActive(false);
		}
		else if((styleMask & TS_CLOSE_RECEVIE_HP)==TS_CLOSE_RECEVIE_HP)
		{
			// The other buttons stay hidden from Reset.
			closeReceiveHP.SetActive(true);
		}
		else
		{
			// Reached when no button bit is set, for example with a mask of only
			// TS_TITLEWITHONESUB, which then gets OK plus cancel.
			OK.gameObject.SetActive(true);
			okWithIcon.SetActive(false);
			cancell.gameObject.SetActive(true);
			okSucess.gameObject.SetActive(false);
		}

		// TITLEWITHONESUB wins if both sub bits are set. The not-enough gold and diamond bits also
		// use the plain title, and a mask with none of these bits shows no title.
		if ((styleMask & TS_TITLEWITHONESUB) == TS_TITLEWITHONESUB)
		{
			titleWithSubDesc.text = args.title;
			titleWithSubDesc.gameObject.SetActive(true);
			firstSubDesc.text = args.firstSubDesc;
			firstSubDesc.gameObject.SetActive(true);
		}
		else if ((styleMask & TS_TITLEWITHTWOSUB) == TS_TITLEWITHTWOSUB)
		{
			titleWithSubDesc.text = args.title;
			titleWithSubDesc.gameObject.SetActive(true);
			firstSubDesc.text = args.firstSubDesc;
			firstSubDesc.gameObject.SetActive(true);
			secondSubDesc.text = args.secondSubDesc;
			secondSubDesc.gameObject.SetActive(true);
		}
		else if ((styleMask & TS_TITLEWITHOUTSUB) == TS_TITLEWITHOUTSUB ||
			(styleMask & TS_NOENOUGHGOLD) == TS_NOENOUGHGOLD ||
			(styleMask & TS_NOENOUGHDIAMOND) == TS_NOENOUGHDIAMOND)
		{
			titleWithoutSubDesc.text = args.title;
			titleWithoutSubDesc.gameObject.SetActive(true);
		}

		// Icon bits are tested apart from the title bits, and TS_WITHTWOICON sets the first icon
		// as well.
		if ((styleMask & TS_WITHONEICON) == TS_WITHONEICON)
		{
			firstIcon.spriteName = args.firstIconName;
			firstIcon.gameObject.SetActive(true);
		}

		if ((styleMask & TS_WITHTWOICON) == TS_WITHTWOICON)
		{
			firstIcon.spriteName = args.firstIconName;
			firstIcon.gameObject.SetActive(true);
			secondIcon.spriteName = args.secondIconName;
			secondIcon.gameObject.SetActive(true);
		}

		// Update the action handler
		if (OKAction != null)
		{
			// A null callback leaves the field as Reset left it, so that button runs no extra
			// code.
			OKActionHandler = new System.Action(OKAction);
		}

		if (cancellAction != null)
		{
			cancellActionHandler = new System.Action(cancellAction);
		}

		if ((styleMask & TS_NOENOUGHGOLD) == TS_NOENOUGHGOLD ||
				(styleMask & TS_NOENOUGHDIAMOND) == TS_NOENOUGHDIAMOND)
		{
			// The sound manager may be missing, so the sound is skipped then.
			if (UISoundManager.GetInstance() != null)
			{
				UISoundManager.GetInstance().PlayNotEnough();
			}
		}

		if ((styleMask & TS_TIPS_LOTTERY) == TS_TIPS_LOTTERY)
		{
			// The table is shifted left by num offsets before items are added. Each item is
			// parented to it and set to local position zero and scale one.
			int oX = num * this.contenOffsetx;
			this.contentTable.transform.localPosition = new Vector3(oX, 0.0f, 0.0f);

			for (int i = 0; i < num; ++i)
			{
				TipsWindowLotteryItem item = GameObject.Instantiate<TipsWindowLotteryItem>(itemPrefeb);
				item.transform.parent = contentTable.transform;
				item.transform.localPosition = Vector3.zero;
				item.transform.localScale = Vector3.one;
			}


		}

		// Both success styles show their icon with args.firstSubDesc in the info label.
		if ((styleMask & TS_LEVELUP_SUCCESS) == TS_LEVELUP_SUCCESS)
		{
			this.levelupIcon.gameObject.SetActive(true);
			this.info.gameObject.SetActive(true);
			info.text = args.firstSubDesc;
		}

		if ((styleMask & TS_UPGRADE_SUCCESS) == TS_UPGRADE_SUCCESS)
		{
			this.upgradeIcon.gameObject.SetActive(true);
			this.info.gameObject.SetActive(true);
			info.text = args.firstSubDesc;
		}
	}

	/// <summary>
	/// Unlike InitTipsWindow there is no priority check, so this always replaces the current
	/// window. The OK callback is stored even when null.
	/// </summary>
	void InitLotteryTips(LotteryTipArgs args, System.Action OKAction, System.Action cancellAction)
	{
		MenuController.GetInstance().PushPanel("TipsWindow", MenuController.PanelMode.Modeless);
		this.isTipsWindowActive = true;

		// Reset the tipswindowactionhandler to avoid covering
		Reset();

		this.fxContainer.Show(args.fxType);

		OKActionHandler = OKAction;
		tweenGroup.SetActive (true);

		lotteryTitle.text = args.title;
		lotteryTitle.gameObject.SetActive(true);

		lotteryOK.SetActive(true);
		// Clearing onClick before adding ClickOK keeps repeated shows from stacking handlers on
		// the button.
		lotteryOK.GetComponent<UIButton>().onClick.Clear();
		EventDelegate.Add(lotteryOK.GetComponent<UIButton>()	.onClick, ClickOK);

		// The lottery items are laid out relative to contentTable, which is moved under
		// lotteryTweenrParent here.
		contentTable.transform.parent = lotteryTweenrParent.transform;

		int i = 0;
		Transform marker = null;

		contentTable.transform.localScale = Vector3.one;

		// Dictionary order sets each item's x slot. Types not listed in the switch fly back to the
		// window's own transform.
		foreach (KeyValuePair<PKGMETA.ITEM_TYPE,KeyValuePair<string,string>> pair in args.values)
		{
			TipsWindowLotteryItem item = GameObject.Instantiate<TipsWindowLotteryItem>(itemPrefeb);
			item.type = pair.Key;
			item.SetIcon(pair.Value.Key);
			item.SetDesc(pair.Value.Value);
			switch (pair.Key) {
			case PKGMETA.ITEM_TYPE.ITEM_TYPE_STAMINA : marker = staminaMarker ; break ;
			case PKGMETA.ITEM_TYPE.ITEM_TYPE_DIAMOND : marker = diamondMarker ; break ;
			case PKGMETA.ITEM_TYPE.ITEM_TYPE_GOLD : marker = goldMarker ; break ;
			case PKGMETA.ITEM_TYPE.ITEM_TYPE_BAG_SIZE :
			case PKGMETA.ITEM_TYPE.ITEM_TYPE_HP_BAG_SIZE :
			case PKGMETA.ITEM_TYPE.ITEM_TYPE_EQUIP_BAG_SIZE :
			case PKGMETA.ITEM_TYPE.ITEM_TYPE_ITEM :
				marker = bagMarker ; break ;
			case PKGMETA.ITEM_TYPE.ITEM_TYPE_PLAYER_EXP :
				marker = expMarker ; break ;
			default :
				marker = this.transform ; break ;

			}

			item.SetTweenMarker(marker);
			item.transform.parent = contentTable.transform;
			item.transform.localPosition = new Vector3(i * this.lotteryItemOffsetx, 0.0f, 0.0f);
			item.transform.localScale = Vector3.one;
			i++;
		}
	}

	/// <summary>
	/// Every item raises this event when its tween ends, so PopPanel runs once per finished item; a
	/// draw of three items leads to three pops.
	/// </summary>
	void LotteryTweenFinish()
	{
		MenuController.GetInstance().PopPanel();
	}

	/// <summary>
	/// There is no priority check here. lhsBtn and rhsBtn are kept for ClickExpandBagLeft and
	/// ClickExpandBagRight.
	/// </summary>
	void InitForExpandBag(ExpandTipWndArgs args, System.Action lhsBtn, System.Action rhsBtn)
	{
		MenuController.GetInstance().PushPanel("TipsWindow", MenuController.PanelMode.Modeless);
		this.isTipsWindowActive = true;

		Reset();

		this.fxContainer.Show(args.fxType);
		tweenGroup.SetActive(true);
		if (args.type == ExpandTipWndArgs.eType.preStarGame)
		{
			this.expandBag.SetActive(true);
			this.startGame.SetActive(true);
			this.closeBtn.SetActive(true);
		}
		else
		{
			this.expandBag.SetActive(true);
			this.confirm.SetActive(true);
		}

		this.diamondNum.text = args.diamondNum.ToString();
		this.titleWithoutSubDesc.text = args.title;
		this.titleWithoutSubDesc.gameObject.SetActive(true);
		expandBagLeftActionHandler = lhsBtn;
		expandBagRightActionHandler = rhsBtn;
	}

	/// <summary>
	/// Pops the panel and clears the priority before any store jump, so the store opens above what
	/// lay beneath. The gold bit in tsMask is tested before the diamond bit, and the OK callback
	/// runs after the store panel is pushed.
	/// </summary>
	public void ClickOK()
	{
		MenuController menuController = MenuController.GetInstance();
		menuController.PopPanel();
		this.preTipsPriority = TipsWindowPriority.Priority_Low;

		if ((tsMask & TS_NOENOUGHGOLD) != 0)
		{

			// On the old market the panel is pushed as modal only when it is not already active;
			// either way only the gold tab is shown.
			if(MarketSystemController.UseOldMarket)
			{
				if (!menuController.GetPanel(MarketMenuManager.MARKETMENUNAME).activeInHierarchy)
				{
					menuController.PushPanel(MarketMenuManager.MARKETMENUNAME, MenuController.PanelMode.Modal);
					MarketMenuManager.GetInstance().ShowGoldOnly();
				}
				else
				{
					MarketMenuManager.GetInstance().ShowGoldOnly();
				}
			}
			else
			{
				MenuController.GetInstance().PushPanel(MarketSystemController.MARKETSYSTEMNAME, MenuController.PanelMode.Modeless);
				MarketSystemController.JumpToStore(MarketSystemController.EMarketType.Gold);
			}
		}
		else if ((tsMask & TS_NOENOUGHDIAMOND) != 0)
		{

			if(MarketSystemController.UseOldMarket)
			{
				if (!menuController.GetPanel(MarketMenuManager.MARKETMENUNAME).activeInHierarchy)
				{
					menuController.PushPanel(MarketMenuManager.MARKETMENUNAME, MenuController.PanelMode.Modal);
					MarketMenuManager.GetInstance().ShowDiamondOnly();
				}
				else
				{
					MarketMenuManager.GetInstance().ShowDiamondOnly();
				}
			}
			else
			{
				MenuController.GetInstance().PushPanel(MarketSystemController.MARKETSYSTEMNAME, MenuController.PanelMode.Modeless);
				MarketSystemController.JumpToStore(MarketSystemController.EMarketType.Diamond);
			}
		}

		// Invoke the action
		if (OKActionHandler != null)
		{
			OKActionHandler();
		}

		this.isTipsWindowActive = false;

		// Raised after the callback, so the waiting code sees the window already closed.
		if (this.pendingMainlinePop)
		{
			EventManager.InvokeEventDelegate("POP_FINISH", null);
			this.pendingMainlinePop = false;
		}

		if (UISoundManager.GetInstance())
		{
			UISoundManager.GetInstance().PlayConfirm();
		}
	}
	/// <summary>
	/// Does not pop the panel. It starts every item's tween and hides tweenGroup, leaving the pops
	/// to LotteryTweenFinish. The callback runs once and is then cleared.
	/// </summary>
	public void ClickLotteryOK()
	{

		// the lottery weapon tween will be play there
		if(this.lotteryContent!=null&&this.lotteryContentParent!=null)
		{
			this.lotteryContent.transform.parent = lotteryContentParent.transform;
		}


		TipsWindowLotteryItem[] items = this.contentTable.GetComponentsInChildren<TipsWindowLotteryItem>();

		foreach (TipsWindowLotteryItem item in items)
		{
			item.ActiveTween();
		}

		if (OKActionHandler != null)
		{
			OKActionHandler();
		}

		OKActionHandler = null;

		this.tweenGroup.SetActive(false) ;

		this.isTipsWindowActive = false;

		if (this.pendingMainlinePop)
		{
			EventManager.InvokeEventDelegate("POP_FINISH", null);
			this.pendingMainlinePop = false;
		}

		if (UISoundManager.GetInstance())
		{
			UISoundManager.GetInstance().PlayConfirm();
		}
	}

	/// <summary>
	/// Works like ClickOK without the store routing, and plays the cancel sound instead.
	/// </summary>
	public void ClickCancel()
	{
		MenuController.GetInstance().PopPanel();
		this.preTipsPriority = TipsWindowPriority.Priority_Low;
		if (cancellActionHandler != null)
		{
			cancellActionHandler();
		}

		this.isTipsWindowActive = false;

		if (this.pendingMainlinePop)
		{
			EventManager.InvokeEventDelegate("POP_FINISH", null);
			this.pendingMainlinePop = false;
		}

		if (UISoundManager.GetInstance())
		{
			UISoundManager.GetInstance().PlayCancel();
		}
	}

	/// <summary>
	/// Clears only its own callback; the right one stays until the next Reset.
	/// </summary>
	public void ClickExpandBagLeft()
	{
		MenuController.GetInstance().PopPanel();
		if (expandBagLeftActionHandler != null)
		{
			expandBagLeftActionHandler();
		}
		this.expandBagLeftActionHandler = null;
		this.isTipsWindowActive = false;

		if (this.pendingMainlinePop)
		{
			EventManager.InvokeEventDelegate("POP_FINISH", null);
			this.pendingMainlinePop = false;
		}

		if (UISoundManager.GetInstance())
		{
			UISoundManager.GetInstance().PlayConfirm();
		}
	}

	public void ClickExpandBagRight()
	{
		MenuController.GetInstance().PopPanel();
		if (expandBagRightActionHandler != null)
		{
			expandBagRightActionHandler();
		}
		this.expandBagRightActionHandler = null;
		this.isTipsWindowActive = false;

		if (this.pendingMainlinePop)
		{
			EventManager.InvokeEventDelegate("POP_FINISH", null);
			this.pendingMainlinePop = false;
		}

		if (UISoundManager.GetInstance())
		{
			UISoundManager.GetInstance().PlayConfirm();
		}
	}
	// Reset the things to avoid covering when next TipsWindow emerage before current closed
	private void Reset()
	{
		// Runs at the start of every Init handler and returns the widgets, mask, priority,
		// callbacks and effects to their hidden default.
		preTipsPriority = TipsWindowPriority.Priority_Low;
		this.tsMask = TS_NONE;
		this.OKActionHandler = null;
		this.cancellActionHandler = null;
		this.expandBagLeftActionHandler = null;
		this.expandBagRightActionHandler = null;

		this.titleWithoutSubDesc.gameObject.SetActive(false);
		this.titleWithoutSubDesc.text = string.Empty;

		this.lotteryTitle.text = string.Empty;
		this.lotteryTitle.gameObject.SetActive(false);

		this.OK.SetActive(false);
		this.cancell.SetActive(false);
		this.okSucess.SetActive(false);
		this.lotteryOK.SetActive(false);

		this.expandBag.SetActive(false);
		this.closeBtn.SetActive(false);
		this.startGame.SetActive(false);
		this.confirm.SetActive(false);

		this.titleWithSubDesc.gameObject.SetActive(false);
		this.titleWithSubDesc.text = string.Empty;
		this.firstSubDesc.gameObject.SetActive(false);
		this.firstSubDesc.text = string.Empty;
		this.secondSubDesc.gameObject.SetActive(false);
		this.secondSubDesc.text = string.Empty;

		this.firstIcon.gameObject.SetActive(false);
		this.secondIcon.gameObject.SetActive(false);

		this.okWithIcon.gameObject.SetActive(false);
		// Undoes the grey, unclickable state the TS_WITHICON style may set.
		this.okWithIcon.GetComponent<UIButton>().normalSprite = "button_default_normal";
		okWithIcon.GetComponent<BoxCollider>().enabled = true;

		this.fxContainer.init();

		this.levelupIcon.gameObject.SetActive(false);
		this.upgradeIcon.gameObject.SetActive(false);
		this.info.gameObject.SetActive(false);
		closeReceiveHP.SetActive(false);

		// Unity destroys objects at the end of the frame, so old items are still under
		// contentTable while the calling Init adds new ones.
		foreach (Transform items in this.contentTable.transform)
		{
			DestroyObject(items.gameObject);
		}
	}

	/// <summary>
	/// Marks the first UIPanel found under the window dirty so NGUI rebuilds its widgets after the
	/// show tween.
	/// </summary>
	void OnMenuHasTweenShowComplete()
	{
		UIPanel pan = this.GetComponentInChildren<UIPanel>();
		if (pan)
		{
			pan.SetDirty();
		}
	}

	/// <summary>
	/// Serializable so its objects are set in the TipsWindow inspector. init hides the root and
	/// both glows; Show turns on the root and each glow whose bit is set.
	/// </summary>
	[System.Serializable]
	public class FxContainer
	{
		public const int FX_NONE = 0;
		public const int FX_YELLOW_GLOW = (1 << 1);
		public const int FX_FLASH_GLOW = (1 << 2);

		public GameObject root;
		public GameObject yellowGlow;
		public GameObject flashGlow;

		public void init()
		{
			if (this.root)
			{
				this.root.SetActive(false);
			}
			if (this.yellowGlow)
			{
				this.yellowGlow.SetActive(false);
			}
			if (this.flashGlow)
			{
				this.flashGlow.SetActive(false);
			}
		}

		public void Show(int agrs)
		{

			this.root.SetActive(true);

			if ((agrs & FX_YELLOW_GLOW) == FX_YELLOW_GLOW)
			{
				if (this.yellowGlow)
				{
					this.yellowGlow.SetActive(true);
				}
			}

			if ((agrs & FX_FLASH_GLOW) == FX_FLASH_GLOW)
			{
				if (this.flashGlow)
				{
					this.flashGlow.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// InitTipsWindow compares these numbers. Low sits below Normal, so an empty record blocks no
	/// request.
	/// </summary>
	public enum TipsWindowPriority
	{
		Priority_Low = (-1),
		Priority_Normal = 0,
		Priority_High = 1,
	}
}
