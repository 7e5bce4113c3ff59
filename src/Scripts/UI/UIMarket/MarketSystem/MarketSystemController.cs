/*
 * Central controller for the market screen. It holds the selected item, owns four store panels,
 * sends purchase requests and handles the server's replies. OnEnable registers it as the static
 * instance and initialises the stores once. Start registers five network reply handlers plus the
 * SEND_PURCHASE_REQUEST event, and OnDestroy removes them all. When the confirm dialog raises that
 * event, SendRequst chooses a request from the selected item's goods type and attaches a timeout
 * that waits for the matching reply id. Reply handlers update gold and diamonds, show a tip, play
 * a sound and, for mystery purchases, add items to the bag and refresh the mystery store.
 * JumpToStore only sets static flags, and the toggle switch happens in the next Update.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Growth;
using OvRes;

public class MarketSystemController : MonoBehaviour
{
    #region 测试代码
    /// <summary>
    /// These panels are put into m_pItemViewList on the first OnEnable, in the order Mistry, Gold,
    /// Diamond, Material.
    /// </summary>
    public BaseStorePanel GoldStore;
    public BaseStorePanel DiamondStore;
    public BaseStorePanel MistryStore;
    public BaseStorePanel MaterialStore;
    #endregion

    #region 全局接口
    /// <summary>
    /// Event that the confirm dialog raises and that Start binds to SendRequst.
    /// </summary>
    public static string SEND_PURCHASE_REQUEST = "SendPurchaseRequst";
    public static string MARKETSYSTEMNAME = "MarketSystem";
    #endregion
    /// <summary>
    /// Item whose purchase is pending. SendRequst does nothing while it is null.
    /// </summary>
    private MarketItemView selectedItem;
    /// <summary>
    /// Ensures that Initial runs on the store panels only once across repeated enables.
    /// </summary>
    private bool hasInitial = false;
    static public bool UseOldMarket;
    public static MarketSystemController GetInstance()
    {
		// Logs the problem and returns null when no controller has been enabled yet, so callers
		// must handle null.
		if (!instance)
		{
			GameDebug.Log("Can not find MarketMenuManager instance");
		}
        return instance;
    }
    public MarketItemView SelectedItem
    {
        get { return selectedItem; }
        set { selectedItem = value; }
    }
    /// <summary>
    /// Filled in OnEnable, which Unity runs before Start, so Start's Regist loop and OnDestroy's
    /// Unregist loop both see all four panels.
    /// </summary>
    private List<BaseStorePanel> m_pItemViewList = new List<BaseStorePanel>();
	void Update()
	{
		// Consumes the jump request set by the static JumpToStore once this controller is
		// updating.
		if (panelMustJump)
		{
			// The EMarketType value is used as the toggle index, e.g. JumpToStore(Gold) sets
			// StoreToggles[2], so the toggle order must match the enum order.
			int index = (int)selectMarketType;
            StoreToggles[index].Set(true);
			panelMustJump = false;
		}
	}

    /// <summary>
    /// Indexed by EMarketType: Mistycal 0, Material 1, Gold 2, Diamond 3.
    /// </summary>
    public UIToggle[] StoreToggles;

    [System.Serializable]
    public enum EMarketType
    {
        Mistycal,
        Material,
        Gold,
        Diamond
    }
    /// <summary>
    /// Stored as an int in MarketItemView.goodsType and cast back in SendRequst.
    /// </summary>
    public enum EGoodsType
    {
        Mistry_Limit_Number,    //神秘商店 数量限购
        Mistry_Limit_Time,      //神秘商店 时间限购
        Material_Strength,      //材料商店 强化
        Material_UpStar,        //材料商店 升星
        Gold,                   //金币商店
        Diamond                 //钻石商店
    };
    #region 请求逻辑
    private static MarketSystemController instance;
    /// <summary>
    /// Static so that JumpToStore can be called before any controller is enabled.
    /// </summary>
    private static MarketSystemController.EMarketType selectMarketType;
	private static bool panelMustJump;
	static private System.Action ml;
	public static void JumpToStore(EMarketType type)
	{
		panelMustJump = true;
		selectMarketType = type;
		MenuController controller = MenuController.GetInstance();
		// The panel is pushed only if it is not already active; either way Update applies the
		// toggle.
		if (!controller.GetPanel(MARKETSYSTEMNAME).activeInHierarchy)
		{
			controller.PushPanel(MARKETSYSTEMNAME, MenuController.PanelMode.Modal);
		}
	}

    // Use this for initialization
    void Start()
    { 
        // Each reply id here matches the receiveMessageId that SendRequst sets for that goods
        // type.
        NetworkManager.Instance.AddMsgReceiver(1027, BuyGoldReply);
        NetworkManager.Instance.AddMsgReceiver(1029, BuyDiamondReply);
        NetworkManager.Instance.AddMsgReceiver(1225, BuyMistryLimitCntReply);
        NetworkManager.Instance.AddMsgReceiver(1221, BuyMistryLimitTimeReply);
        NetworkManager.Instance.AddMsgReceiver(1227, BuyMatrialReply);
        EventManager.RegisterHandler(SEND_PURCHASE_REQUEST, SendRequst);
        foreach (var i in m_pItemViewList)
        {
            i.Regist();
        }
    }
    void OnDestroy()
    {
        EventManager.RemoveHandler(SEND_PURCHASE_REQUEST, SendRequst);
        NetworkManager.Instance.RemoveMsgReceiver(1027, BuyGoldReply);
        NetworkManager.Instance.RemoveMsgReceiver(1029, BuyDiamondReply);
        NetworkManager.Instance.RemoveMsgReceiver(1225, BuyMistryLimitCntReply);
        NetworkManager.Instance.RemoveMsgReceiver(1221, BuyMistryLimitTimeReply);
        NetworkManager.Instance.RemoveMsgReceiver(1227, BuyMatrialReply);

        foreach (var i in m_pItemViewList)
        {
            i.Unregist();
        }
    }
    #region socket 回调
	private void OnEnable()
	{
		// The most recently enabled controller becomes the instance.
		instance = this;
        // The count check keeps re-enabling from adding the panels a second time.
        if(m_pItemViewList.Count == 0)
        {
            m_pItemViewList.Add(MistryStore);
            m_pItemViewList.Add(this.GoldStore);
            m_pItemViewList.Add(this.DiamondStore);
            m_pItemViewList.Add(this.MaterialStore);
        }
	    if (!hasInitial)
	    {
	        foreach (var storePanel in m_pItemViewList)
	        {
	            storePanel.Initial();
	        }
	        hasInitial = true;
	    }


	}

    public void RefreshMistry()
    {
        ((MistryStorePanel)MistryStore).RefreshMistry();
    }

	/// <summary>
	/// Linear scan that returns the first market entry matching both item type and item id, or null
	/// if none matches.
	/// </summary>
	private OvRes.ResBussinessMarket GetMarkeItem(int type, int id)
	{
		var dic = DataManager.GetInstance().resContainer.GetResBussinessMarketDictionary();
		foreach (var item in dic)
		{
            if (item.Value.iItemType == type && item.Value.dwItemID == id)
			{
				return item.Value;
			}
		}
		return null;
	}
    
    private void SendRequst()
    {
        if(selectedItem == null)
        {
            return;
        }
        // A new timeout object is built for each request.
        NetworkTimeOutManager.TimeoutMessage timeoutMessage = new NetworkTimeOutManager.TimeoutMessage();
        timeoutMessage.maxWaitTime = 10;
        // Goods types not listed fall to default, and nothing is sent.
        switch ((EGoodsType)selectedItem.goodsType)
        {
            case EGoodsType.Gold:
                setTimeoutMsg(timeoutMessage, 1027);

                DataManager.GetInstance().shop.SendGoldPurchaseREQ(
				selectedItem.ID,
				timeoutMessage
                );
                break;
            case EGoodsType.Diamond:
                setTimeoutMsg(timeoutMessage, 1029);
                
                // Only on QQ does the diamond request carry the timeout message; other platforms
                // call BuyDiamond with just the ID, even though setTimeoutMsg has already run.
                if (SocialPlatform.TencentPlatform.Instance.PlatformType == SocialPlatform.PlatformType.QQ)
                {
                    DataManager.GetInstance().shop.SendDiamondPurchaseREQ(
                        selectedItem.ID,
                        timeoutMessage
                    );
                }
                else
                {
                    DataManager.GetInstance().shop.BuyDiamond(selectedItem.ID);
                }
                break;
            // Number-limited mystery purchases send item id, item type and quantity; time-limited
            // ones also send the market entry ID.
            case EGoodsType.Mistry_Limit_Number:
                setTimeoutMsg(timeoutMessage, 1225);
                DataManager.GetInstance().shop.SendMistryLimitNumberPurchase(
                    selectedItem.itemIDorLevelID,
                    selectedItem.itemType,
                    selectedItem.buyItemNum,
                    timeoutMessage
                    );
                break;
            case EGoodsType.Mistry_Limit_Time:
                setTimeoutMsg(timeoutMessage, 1221);
                DataManager.GetInstance().shop.SendMistryLimitTimePurchase(
                    selectedItem.itemIDorLevelID,
                    selectedItem.ID,
                    selectedItem.itemType,
                    selectedItem.buyItemNum,
                    timeoutMessage
                    );
                break;
            // Both material goods types share one request and reply id.
            case EGoodsType.Material_Strength:
            case EGoodsType.Material_UpStar:
                setTimeoutMsg(timeoutMessage, 1227);
                DataManager.GetInstance().shop.SendMaterialPurchase(
                    selectedItem.itemIDorLevelID,
                    selectedItem.ID,
                    selectedItem.buyItemNum,
                    timeoutMessage
                    );
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sets the reply id to wait for and a callback that shows the localized timeout tip.
    /// </summary>
    private void setTimeoutMsg(NetworkTimeOutManager.TimeoutMessage timoutMessage, ushort msgID)
    {
        timoutMessage.receiveMessageId = msgID;
        timoutMessage.receiveTimeOut = () =>
        {
            var args = new TipsWindow.TipWindowArgs();
            args.title = Localization.Get("CommunicateTimeOut");
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 260, null, null);
        };
    }

    private bool BuyGoldReply(PKGMETA.SCPkg pkg)
    {
        // iRet 0 means success. The server's current gold and diamond totals overwrite the local
        // values rather than the price being subtracted.
        if (pkg.stBody.stGoldPurchaseRsp.iRet == 0)
        {
            PlayerCharacters.Instance.PlayerBag.RoleMoney = pkg.stBody.stGoldPurchaseRsp.dwCurGoldNum;
            PlayerCharacters.Instance.PlayerBag.RoleDiamond = pkg.stBody.stGoldPurchaseRsp.dwCurDiamondNum;
            var args = new TipsWindow.TipWindowArgs();
            args.title = Localization.Get("BuySuccess"); args.fxType = 2;
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 260, null, null);
            PlaySoundSucess();
            // Listeners are notified after gold, diamond and material purchases, but not after
            // mystery purchases.
            EventManager.InvokeEventDelegate("NEW_BUY_MARKET_MATERIAL", null);
            return true;
        }
        else
        {
            // Nonzero codes are passed to ErrorMsgHandler and the handler returns false.
            ErrorMsgHandler.HandleErrorMsg(pkg.stBody.stGoldPurchaseRsp.iRet);
            return false;
        }
    }

    private bool BuyDiamondReply(PKGMETA.SCPkg pkg)
    {
        if (pkg.stBody.stPurchaseDiamondRsp.iRet == 0)
        {
            PlayerCharacters.Instance.PlayerBag.RoleDiamond = pkg.stBody.stPurchaseDiamondRsp.dwCurDiamondNum;
            var args = new TipsWindow.TipWindowArgs();
            args.title = Localization.Get("BuySuccess"); args.fxType = 2;
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 260, null, null);
            PlaySoundSucess();
            EventManager.InvokeEventDelegate("NEW_BUY_MARKET_MATERIAL", null);
            return true;
        }
        else
        {
            ErrorMsgHandler.HandleErrorMsg(pkg.stBody.stPurchaseDiamondRsp.iRet);
            return false;
        }
    }

    private bool BuyMistryLimitCntReply(PKGMETA.SCPkg pkg)
    {
        if (pkg.stBody.stCntMysteryBuyRsp.iRet == 0)
        {
            var rsp = pkg.stBody.stCntMysteryBuyRsp;
            PlayerCharacters.Instance.PlayerBag.RoleDiamond = rsp.dwCurDiamond;
            PlayerCharacters.Instance.PlayerBag.RoleMoney = rsp.dwCurGold;
            buyReceiveCorrect(rsp.stItemList);
            RefreshMistry();
            MistryStorePanel.needRefresh = true;
            return true;
        }
        else if (pkg.stBody.stCntMysteryBuyRsp.iRet == -93)
        {
            // For -93 the mystery list is reloaded and the tip "购买失败！物品已刷新，请重试。" (purchase failed,
            // items refreshed, retry) is shown; control then still reaches HandleErrorMsg, as it
            // does for every nonzero code.
            RefreshMistry();
            MistryStorePanel.needRefresh = true;
            var args = new TipsWindow.TipWindowArgs();
            args.title = "购买失败！\n物品已刷新，请重试。";
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 260, null, null);
        }
        ErrorMsgHandler.HandleErrorMsg(pkg.stBody.stCntMysteryBuyRsp.iRet);
        return false;
    }
    private bool BuyMistryLimitTimeReply(PKGMETA.SCPkg pkg)
    {
        if (pkg.stBody.stTimeMysteryBuyRsp.iRet == 0)
        {
            var rsp = pkg.stBody.stTimeMysteryBuyRsp;
            PlayerCharacters.Instance.PlayerBag.RoleDiamond = rsp.dwCurDiamond;
            PlayerCharacters.Instance.PlayerBag.RoleMoney = rsp.dwCurGold;
            buyReceiveCorrect(rsp.stItemList);
            RefreshMistry();
            MistryStorePanel.needRefresh = true;
            return true;
        }
        // -82 refreshes silently and -94 also shows the retry tip; every nonzero code then reaches
        // HandleErrorMsg.
        if (pkg.stBody.stTimeMysteryBuyRsp.iRet == -82)
        {
            RefreshMistry();
            MistryStorePanel.needRefresh = true;
        }
        else if (pkg.stBody.stTimeMysteryBuyRsp.iRet == -94)
        {
            RefreshMistry();
            MistryStorePanel.needRefresh = true;
            var args = new TipsWindow.TipWindowArgs();
            args.title = "购买失败！\n物品已刷新，请重试。";
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 260, null, null);
        }
        ErrorMsgHandler.HandleErrorMsg(pkg.stBody.stTimeMysteryBuyRsp.iRet);
        return false;
    }
    private bool BuyMatrialReply(PKGMETA.SCPkg pkg)
    {
        // A material success shows the tip and notifies listeners, but updates no balances or bag
        // here.
        if (pkg.stBody.stMarketMultiBuyRsp.iRet == 0)
        {
            var args = new TipsWindow.TipWindowArgs();
            args.title = Localization.Get("BuySuccess"); args.fxType = 2;
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 260, null, null);
            PlaySoundSucess();
            EventManager.InvokeEventDelegate("NEW_BUY_MARKET_MATERIAL", null);
            return true;
        }
        ErrorMsgHandler.HandleErrorMsg(pkg.stBody.stMarketMultiBuyRsp.iRet);
        return false;
    }
    /// <summary>
    /// Success path shared by both mystery replies: it adds the returned item list to the bag, then
    /// shows the tip and plays the sound.
    /// </summary>
    private void buyReceiveCorrect(PKGMETA.DT_BUY_RSP_LIST list)
    {
        var bag = PlayerBagManager.GetInstance();
        bag.AddItems(list);
        var args = new TipsWindow.TipWindowArgs();
        args.title = Localization.Get("BuySuccess"); args.fxType = 2;
        EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 260, null, null);
        PlaySoundSucess();
    }

    private void PlaySoundSucess()
    {
        // If no sound manager exists, the sound is skipped.
        if (UISoundManager.GetInstance())
        {
            UISoundManager.GetInstance().PlayBuyComplete2();
        }
    }
    

    #endregion
    #endregion
    #region 界面测试逻辑
    public void Close()
    {
        // Pops whichever panel is on top of the menu stack.
        MenuController.GetInstance().PopPanel();
        if (UISoundManager.GetInstance())
        {
            UISoundManager.GetInstance().PlayConfirm();
        }
    }
    #endregion
}
