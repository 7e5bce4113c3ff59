/*
 * Drives the main menu's start-game flow and opens its detail, shop and sell panels. StartGame
 * checks stamina and bag space and may show a tip window whose confirm callback is
 * EnsureStartGame; the START_GAME event also reaches EnsureStartGame. EnsureStartGame hands
 * StartFlyAnimation to the stamina object as its staminaDeleted callback, begins a stamina count
 * with a timeout, saves the menu memento and raises a full-screen collider. When the fly animation
 * ends, StartLoadLevel either enters the PVP search menu or sends the start-game request and loads
 * the level. On the next Start, the saved memento and camera node are restored.
 */
using System.Collections.Generic;
using OvRes;
using PKGMETA;
using UnityEngine;

public class MenuStateManager : MonoBehaviour
{
	/// <summary>
	/// Cached by GetInstance and cleared in OnDisable, so after a disable the next GetInstance call
	/// searches the scene again.
	/// </summary>
	private static MenuStateManager instance;

	public bool enableDebug;

	public StaminaItemView maniBgAndTopStaminaView;

	public GameObject fullScreenCollider;

	/// <summary>
	/// While true, Update polls the stamina object each frame; the flag is cleared only once entry
	/// is allowed and the fly animation has been started.
	/// </summary>
	internal bool startGameFlag;

	/// <summary>
	/// Unity's overloaded bool test also treats a destroyed instance as missing; if the scene
	/// search fails too, it logs and returns null.
	/// </summary>
	public static MenuStateManager GetInstance()
	{
		if (!instance)
		{
			instance = (FindObjectOfType(typeof(MenuStateManager)) as MenuStateManager);
			if (!instance)
			{
				GameDebug.Log("Can not find MenuStateManager instance");
			}
		}
		return instance;
	}

	private void Awake()
	{
		EventManager.RegisterHandler("START_GAME", EnsureStartGame);
	}

	private void OnDestroy()
	{
		EventManager.RemoveHandler("START_GAME", EnsureStartGame);
		// Clearing staminaDeleted stops the stamina object from calling StartFlyAnimation on this
		// destroyed manager.
		fullScreenCollider = null;
		if (PlayerCharacters.Instance.stamina != null)
		{
			PlayerCharacters.Instance.stamina.staminaDeleted = null;
		}
	}

	private void Start()
	{
		if (!(DataManager.GetInstance() == null))
		{
			// EnsureStartGame stores this memento before leaving, so returning to the menu
			// restores the panel state and snaps the camera to the saved node.
			MenuController.Memento menuMemento = DataManager.GetInstance().menuMemento;
			if (menuMemento != null)
			{
				MenuController.GetInstance().SetMemento(menuMemento);
			}
			if (MenuSceneController.GetInstance() != null)
			{
				MenuSceneController.GetInstance().SwitchTarget(DataManager.GetInstance().cameraNodeIndex, snap: true);
			}
		}
	}

	private void OnDisable()
	{
		instance = null;
	}

	private void Update()
	{
		if (!(DataManager.GetInstance() == null) && !(PlayerCharacters.Instance == null) && startGameFlag)
		{
			// In the IsServerRely branch the flag stays set, so polling continues on later frames.
			if (PlayerCharacters.Instance.stamina.CanEnterGame)
			{
				StaminaItem flyItem = maniBgAndTopStaminaView.flyItem;
				if (flyItem != null)
				{
					flyItem.gameObject.SetActive(value: true);
					flyItem.FlyEnd += StartLoadLevel;
					flyItem.Fly();
				}
				startGameFlag = false;
			}
			else if (PlayerCharacters.Instance.stamina.IsServerRely)
			{
				// The reply flag is reset and the collider lowered, giving input back to the menu.
				PlayerCharacters.Instance.stamina.IsServerRely = false;
				if (fullScreenCollider != null)
				{
					fullScreenCollider.SetActive(value: false);
				}
			}
		}
	}

	public void AddFriend()
	{
		MenuController.GetInstance().PushPanel("AddFriendView", MenuController.PanelMode.Modal);
	}

	public void PurchaseGold()
	{
		// Gold uses 0 and diamonds use 1 for the same PurchaseMenu entry.
		DataManager.GetInstance().shop.purchaseItemType = 0;
		MenuController.GetInstance().EnterMenu("PurchaseMenu");
	}

	public void PurchaseDiamond()
	{
		DataManager.GetInstance().shop.purchaseItemType = 1;
		MenuController.GetInstance().EnterMenu("PurchaseMenu");
	}

	public void PurchaseStamina()
	{
		// The price comes from HP price row 1; if the player has fewer diamonds than that price,
		// only a warning tip is shown.
		ResHPPrice resHPPrice = DataManager.GetInstance().resContainer.GetResHPPrice(1);
		TipsWindow.TipWindowArgs tipWindowArgs = new TipsWindow.TipWindowArgs();
		if (PlayerCharacters.Instance.PlayerBag.RoleDiamond < resHPPrice.dwDiamondNum)
		{
			tipWindowArgs.title = Localization.Get("NotEnoughDiamond");
			EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tipWindowArgs, 34, null, null);
			return;
		}
		tipWindowArgs.title = Localization.Get("BuyStamina");
		// "N0" adds group separators and no decimals, so 1234 becomes "1,234" (exact separator
		// depends on culture).
		string text = string.Format(Localization.Get("RemainTime"), PlayerCharacters.Instance.PlayerBag.BuyStaminaTimeRemain.ToString("N0"));
		tipWindowArgs.title += text;
		tipWindowArgs.costNum = (int)resHPPrice.dwDiamondNum;
		tipWindowArgs.costType = "icon_zuanshi";
		// Confirming the window calls ReadyTobuyWindowOkClick, which sends the stamina purchase
		// request.
		EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tipWindowArgs, 264, ReadyTobuyWindowOkClick, null);
	}

	public void StartGame()
	{
		// Checks run in order: no stamina, full bag at capacity 200 (confirm or cancel only), full
		// bag with expand row 0 (confirm or expand), otherwise start at once. A full bag without
		// row 0 shows nothing and does not start.
		if (PlayerCharacters.Instance.stamina.StaminaData <= 0)
		{
			TipsWindow.TipWindowArgs tipWindowArgs = new TipsWindow.TipWindowArgs();
			tipWindowArgs.title = Localization.Get("NoMoreStamina");
			EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tipWindowArgs, 260, null, null);
		}
		else if (PlayerCharacters.Instance.PlayerBag.IsFull && PlayerBag.curBagCapacity == 200)
		{
			TipsWindow.TipWindowArgs tipWindowArgs2 = new TipsWindow.TipWindowArgs();
			tipWindowArgs2.title = Localization.Get("EnterGameWitBagfull");
			// The collider is lowered before the prompt; confirming raises it again through
			// EnsureStartGame, and cancelling leaves it down.
			fullScreenCollider.SetActive(value: false);
			EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tipWindowArgs2, 258, EnsureStartGame, CancellStartGame);
		}
		else if (PlayerCharacters.Instance.PlayerBag.IsFull)
		{
			if (DataManager.GetInstance().resContainer.HasResBagExpand(0))
			{
				TipsWindow.ExpandTipWndArgs expandTipWndArgs = new TipsWindow.ExpandTipWndArgs();
				Dictionary<int, ResBagExpand> resBagExpandDictionary = DataManager.GetInstance().resContainer.GetResBagExpandDictionary();
				expandTipWndArgs.diamondNum = (int)resBagExpandDictionary[0].dwDiamondPrice;
				expandTipWndArgs.title = Localization.Get("EnterGameWitBagfull");
				fullScreenCollider.SetActive(value: false);
				expandTipWndArgs.type = TipsWindow.ExpandTipWndArgs.eType.preStarGame;
				// The first callback continues the start and the second expands the bag.
				EventManager.InvokeEventDelegate("INIT_EXPAND_BAG", expandTipWndArgs, EnsureStartGame, PlayerBag.ExpandBag);
				PlayerBag.expandTipWndArgsType = TipsWindow.ExpandTipWndArgs.eType.preStarGame;
			}
		}
		else
		{
			EnsureStartGame();
		}
	}

	/// <summary>
	/// Receives the stamina object's result through staminaDeleted. True plays the fly item and
	/// chains the statistics start and StartLoadLevel on FlyEnd. False shows an out-of-stamina tip
	/// whose OK lowers the collider.
	/// </summary>
	public void StartFlyAnimation(bool flag)
	{
		if (flag)
		{
			StaminaItem flyItem = maniBgAndTopStaminaView.flyItem;
			if (flyItem != null)
			{
				flyItem.gameObject.SetActive(value: true);
				flyItem.FlyEnd += DataStatistics.GetInstance().EndlessStart;
				flyItem.FlyEnd += StartLoadLevel;
				flyItem.Fly();
			}
		}
		else
		{
			TipsWindow.TipWindowArgs tipWindowArgs = new TipsWindow.TipWindowArgs();
			tipWindowArgs.title = Localization.Get("NoMoreStamina");
			EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tipWindowArgs, 260, (System.Action)delegate
			{
				if (fullScreenCollider != null)
				{
					fullScreenCollider.SetActive(value: false);
				}
			}, null);
		}
	}

	private void CancellStartGame()
	{
		if (fullScreenCollider != null)
		{
			fullScreenCollider.SetActive(value: false);
		}
	}

	private void EnsureStartGame()
	{
		// Records the rank before the run begins.
		PlayerCharacters.Instance.oldRankNum = PlayerCharacters.Instance.OwnerInfor.rankNum;
		NetworkTimeOutManager.TimeoutMessage timeoutMessage = new NetworkTimeOutManager.TimeoutMessage();
		// If message 1018 does not arrive within 15 seconds, the timeout callback lowers the
		// collider so the menu is usable again.
		timeoutMessage.maxWaitTime = 15f;
		timeoutMessage.receiveMessageId = 1018;
		timeoutMessage.receiveTimeOut = delegate
		{
			if (fullScreenCollider != null)
			{
				fullScreenCollider.SetActive(value: false);
			}
		};
		// The callback is set before BeginCount so it is already in place when the count reports
		// back.
		PlayerCharacters.Instance.stamina.staminaDeleted = StartFlyAnimation;
		PlayerCharacters.Instance.stamina.BeginCount(3, timeoutMessage);
		DataManager.GetInstance().menuMemento = MenuController.GetInstance().GetMemento();
		if (fullScreenCollider != null)
		{
			// Raised last, blocking menu input while the server reply is awaited.
			fullScreenCollider.SetActive(value: true);
		}
	}

	public void ShowHandbook()
	{
		MenuController.GetInstance().PushPanel("HandBook", MenuController.PanelMode.Modal);
	}

	public void ShowSellNumBox(ISellNumBoxCaller caller, string icon = "", string name = "")
	{
		// The panel is pushed first so that GetPanel can find it.
		MenuController.GetInstance().PushPanel("SellNumBox", MenuController.PanelMode.Modeless);
		GameObject panel = MenuController.GetInstance().GetPanel("SellNumBox");
		SellNumBox component = panel.GetComponent<SellNumBox>();
		component.SetCaller(caller);
		component.SetInfo(icon, name);
	}

	public void ShowSkillDetailPanel(SkillObj obj)
	{
		MenuController.GetInstance().PushPanel(SkillDetailPanel.GAMEOBJ_NAME, MenuController.PanelMode.Modal);
		GameObject panel = MenuController.GetInstance().GetPanel(SkillDetailPanel.GAMEOBJ_NAME);
		SkillDetailPanel component = panel.GetComponent<SkillDetailPanel>();
		component.SetSkill(obj);
	}

	public void ShowSuitSkillDetailPanel(int suitSkillID)
	{
	}

	public void ShowItemDetailPanel(BaseEquipmentItem item, bool isFriend = false)
	{
		// Items of type 12 open the pet detail panel instead of the generic item view.
		if (item.itemType == 12)
		{
			ShowPetDetalPanel(item);
		}
		else
		{
			ShowAndGetItemDetailView().SetItemDetail(item, isFriend);
		}
	}

	public void ShowPetDetalPanel(BaseEquipmentItem pet)
	{
		ShowPetDetailView().Init(pet);
	}

	/// <summary>
	/// Pushes the modal panel and then returns its component so the caller can fill it in.
	/// </summary>
	private ItemDetailView ShowAndGetItemDetailView()
	{
		MenuController.GetInstance().PushPanel("ItemDetailView", MenuController.PanelMode.Modal);
		GameObject panel = MenuController.GetInstance().GetPanel("ItemDetailView");
		return panel.GetComponent<ItemDetailView>();
	}

	private PetDetail ShowPetDetailView()
	{
		MenuController.GetInstance().PushPanel("PetDetailPanel", MenuController.PanelMode.Modal);
		GameObject panel = MenuController.GetInstance().GetPanel("PetDetailPanel");
		return panel.GetComponent<PetDetail>();
	}

	private void StartLoadLevel()
	{
		// Clears the reply flag so Update stops treating the stamina request as pending.
		PlayerCharacters.Instance.stamina.IsServerRely = false;
		// A start from the PVP menu goes to the search menu and does not send the start request or
		// load a level.
		if (PlayerCharacters.Instance.pvpManager.IsFromPVPMenu)
		{
			MenuController.GetInstance().EnterMenu(MenuItemEnum.PVPSearchMenu);
			return;
		}
		PlayerCharacters.Instance.SendStartGame(CHAPTER_TYPE.CHT_NORMAL);
		EventManager.InvokeEventDelegate("SHOW_LOADING", null);
		MenuSceneController.GetInstance().LoadGameLevel();
	}

	private void LoadLevel()
	{
	}

	private void ReadyTobuyWindowOkClick()
	{
		// Requests the purchase through the shop; the price was checked in PurchaseStamina.
		DataManager.GetInstance().shop.SendStaminaPurchase(1);
	}
}
