/*
 * Runs the market panel that lists gold or diamond purchase offers and sends the chosen purchase.
 * On enable it reads the shop's purchaseItemType, shows the matching title and creates one
 * MarketItemView per resource-table entry under marker, spaced ITEM_OFFSEX apart; index counts the
 * items placed. When there are more than MAX_SHOW_ITEM items, Update shows scroll arrows and
 * animates the scrollbar after ClickLeft or ClickRight. The SENDREQUEST event sends a request for
 * SelectedItem. The gold and diamond reply handlers write the server's currency totals into the
 * bag and show a success tip, or pass the error code on.
 */
using UnityEngine;
using System.Collections.Generic;

public class MarketMenuManager : MonoBehaviour
{
    public MarketItemView purchaseItemPrefeb;
    public Vipitem vipItemPrefab;

    public GameObject arrowLeft;
    public GameObject arrowRight;
    public GameObject marker;

    /// <summary>
    /// Event name that triggers SendRequst. It is registered in Start and removed in OnDestroy.
    /// </summary>
    public static string SENDREQUEST = "SendRequst";

    public UIScrollView scrollView;
    public GameObject goldTitle;
    public GameObject dimondTitle;

    public int successViewShowTime = 4;
    /// <summary>
    /// Number of items that fit without scrolling. Update shows arrows and scrolls only when index
    /// is greater than this.
    /// </summary>
    public int MAX_SHOW_ITEM = 4;
    /// <summary>
    /// Horizontal spacing between items in marker-local units. Item n sits at x = n * ITEM_OFFSEX,
    /// so with 200 the fourth item (index 3) is at x = 600.
    /// </summary>
    public int ITEM_OFFSEX = 200;

    public static string MARKETMENUNAME = "MarketMenu";

    private MarketItemView selectedItem;

    /// <summary>
    /// Set in OnEnable and cleared in OnDisable, so GetInstance returns null whenever the panel is
    /// inactive.
    /// </summary>
    static MarketMenuManager instance;

    public static MarketMenuManager GetInstance()
    {
        // Unity's bool conversion also treats a destroyed object as false. The method logs and
        // still returns the null.
        if (!instance)
        {
            GameDebug.Log("Can not find MarketMenuManager instance");
        }
        return instance;
    }

    /// <summary>
    /// Number of items placed since the last ResetItems. It sets each new item's position and gates
    /// the scrolling logic in Update.
    /// </summary>
    private int index;

    public MarketItemView SelectedItem
    {
        get { return this.selectedItem; }
        set { this.selectedItem = value; }
    }

    void Awake()
    {
     
    }

    // Use this for initialization
    void OnEnable()
    {
        instance = this;
        arrowLeft.SetActive(false);
        arrowRight.SetActive(false);
		EventManager.InvokeEventDelegate("DISABLE_TOP_COLLIDERS", null);

        // 0 shows gold offers and 1 shows diamond offers. Any other value leaves the titles and
        // items as they were.
        switch (DataManager.GetInstance().shop.purchaseItemType)
        {
            case 0:
                goldTitle.SetActive(true);
                dimondTitle.SetActive(false);
                ShowGoldOnly();
                break;
            case 1:
                goldTitle.SetActive(false);
                dimondTitle.SetActive(true);
                ShowDiamondOnly();
                break;
        }
    }
 
    // Update is called once per frame
    void Update()
    {
        // Example: with MAX_SHOW_ITEM 4 and five items, index is 5 and the arrows are managed.
        // With four items they stay hidden, as OnEnable left them.
        if (index > MAX_SHOW_ITEM)
        {
            // Both arrows show while the scrollbar is between 0.1 and 0.9. The left arrow hides
            // near 0 and the right arrow near 1.
            if (this.scrollView.horizontalScrollBar.value >= 0.1f)
            {
                arrowLeft.SetActive(true);
            }
            else
            {
                arrowLeft.SetActive(false);
            }

            if (this.scrollView.horizontalScrollBar.value <= 0.9f)
            {
                arrowRight.SetActive(true);
            }
            else
            {
                arrowRight.SetActive(false);
            }
		    if(moveDir == 1)
		    {
			    if(this.scrollView.horizontalScrollBar.value < 1f)
			    {
				    // timer grows by 2 per second, so the Lerp from moveStartPos reaches its end
				    // in half a second. Example: from 0.3, after 0.25 s timer is 0.5 and the value
				    // is 0.65. Mathf.Lerp clamps t at 1, so the value lands exactly on 1 and the
				    // next frame sets moveDir back to 0.
				    timer += Time.deltaTime * 2;
				    scrollView.horizontalScrollBar.value = Mathf.Lerp(moveStartPos,1,timer);
			    }
			    else
			    {
				    moveDir = 0;
			    }
		    }
		    if(moveDir == -1)
		    {
			    // Mirrors the rightward case, moving toward 0 and stopping once the value reaches
			    // it.
			    if(scrollView.horizontalScrollBar.value > 0f)
			    {
				    timer += Time.deltaTime * 2;
				    scrollView.horizontalScrollBar.value = Mathf.Lerp(moveStartPos,0,timer);
			    }
			    else
			    {
				    moveDir = 0;
			    }
		    }
        }
    }

    void OnDisable()
    {
        instance = null;
    }

    // Use this for initialization
    void Start()
    {
        NetworkManager.Instance.AddMsgReceiver((ushort)PKGMETA.SC_MSG_ID.S_C_PURCHASE_GOLD_RSP, BuyGoldReply);
        NetworkManager.Instance.AddMsgReceiver((ushort)PKGMETA.SC_MSG_ID.S_C_PURCHASE_DIAMOND_RSP, BuyDiamondReply);
        EventManager.RegisterHandler(SENDREQUEST, SendRequst);
    }

    /// <summary>
    /// Start registered these handlers once, so they are removed only when the object is destroyed,
    /// not when it is disabled.
    /// </summary>
    void OnDestroy()
    {
        EventManager.RemoveHandler(SENDREQUEST, SendRequst);
        NetworkManager.Instance.RemoveMsgReceiver((ushort)PKGMETA.SC_MSG_ID.S_C_PURCHASE_GOLD_RSP, BuyGoldReply);
        NetworkManager.Instance.RemoveMsgReceiver((ushort)PKGMETA.SC_MSG_ID.S_C_PURCHASE_DIAMOND_RSP, BuyDiamondReply);
    }

    public void EnterDirectly()
    {
    }

    public void Close()
    {
        // Destroys the listed items before popping the panel, so the next open rebuilds them from
        // the resource tables.
        ResetItems();
        MenuController.GetInstance().PopPanel();
        EventManager.InvokeEventDelegate("ACTIVE_ROLE_INFO", null);
		EventManager.InvokeEventDelegate("ENABLE_TOP_COLLIDERS",null);

		if(UISoundManager.GetInstance())
		{
			UISoundManager.GetInstance().PlayConfirm();
		}
    }

    /// <summary>
    /// Scroll animation state: moveDir is 1 toward the right end, -1 toward the left and 0 when
    /// idle. moveStartPos and timer feed the Lerp in Update.
    /// </summary>
    private int moveDir = 0;
    private float moveStartPos;
    private float timer = 0;

    public void ClickLeft()
	{
		moveDir = -1;
			
		timer = 0;
		// Each click restarts the animation from the current scrollbar value.
		moveStartPos = scrollView.horizontalScrollBar.value;

		if(UISoundManager.GetInstance())
		{
			UISoundManager.GetInstance().PlayConfirm();
		}
    }

    public void ClickRight()
	{
		moveDir = 1;

		timer = 0;
		moveStartPos = scrollView.horizontalScrollBar.value;

		if(UISoundManager.GetInstance())
		{
			UISoundManager.GetInstance().PlayConfirm();
		}
    }

    public void ResetItems()
    {
        index = 0;
        this.scrollView.ResetPosition();
        foreach (Transform child in this.marker.transform)
        {
            // Destroy takes effect at the end of the frame, so the old children still exist while
            // a Show method adds new ones in the same frame.
            GameObject.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Places an item under marker at position index and sets its currency icons, title and price
    /// label. goldCost is forced to 0, so costGold is always false here: non-diamond items show the
    /// diamond icon, while diamond items hide both currency icons and show the RMB one.
    /// </summary>
    public void InitPurchaseItem(MarketItemView marketItem, PKGMETA.ITEM_TYPE type, int index)
    {
        marketItem.transform.parent = marker.transform;
        marketItem.transform.localPosition = new Vector3(index * ITEM_OFFSEX, 0, 0);
        marketItem.transform.localScale = Vector3.one;
        marketItem.itemType = (int)type;
        marketItem.goldCost = 0;
        bool isTask = (marketItem.itemType == (int)PKGMETA.ITEM_TYPE.DIAMOND);

        marketItem.title.gameObject.SetActive(true);
        
        marketItem.costGold = marketItem.goldCost != 0;

        if (isTask)
        {
            marketItem.moneyTypeGold.SetActive(false);
            marketItem.moneyTypeDiamond.SetActive(false);
        }
        else
        {
            marketItem.moneyTypeGold.SetActive(marketItem.costGold ? true : false);
            marketItem.moneyTypeDiamond.SetActive(marketItem.costGold ? false : true);
        }
        

        string title = string.Empty;

        switch (type)
        {
            case PKGMETA.ITEM_TYPE.GOLD:
				// The localized format is filled with buyItemNum formatted as "N0"; for example,
				// 10000 becomes "10,000" under a culture that groups with commas. A type other
				// than the three listed leaves the title empty.
				title = string.Format(Localization.Get("MarketTitleGold"), marketItem.buyItemNum.ToString("N0"));
                break;
            case PKGMETA.ITEM_TYPE.DIAMOND:
				title = string.Format(Localization.Get("MarketTitleDiamond"), marketItem.buyItemNum.ToString("N0"));
                break;
            case PKGMETA.ITEM_TYPE.STAMINA:
				title = string.Format(Localization.Get("MarketTitleStamina"), marketItem.buyItemNum.ToString("N0"));
                break;
        }


        // The label shows diamondCost, which ShowDiamondOnly fills with the RMB price, so this one
        // field holds either currency.
        marketItem.price.text = marketItem.diamondCost.ToString("N0");
        marketItem.title.text = title;
        marketItem.iconSprite.MakePixelPerfect();

        marketItem.moneyTypeRMB.SetActive(isTask ? true : false);
    }


    public void ShowGoldOnly()
    {
        ResetItems();
        Dictionary<int, OvRes.ResGoldPurchase> goldPurchaseData = DataManager.GetInstance().resContainer.GetResGoldPurchaseDictionary();

        foreach (KeyValuePair<int, OvRes.ResGoldPurchase> item in goldPurchaseData)
        {
            // One view per table entry, in dictionary enumeration order. index advances after each
            // entry, so the items line up left to right.
            MarketItemView marketItem = (MarketItemView)Instantiate(purchaseItemPrefeb);
            marketItem.ID = item.Value.iID;
            marketItem.buyItemNum = (int)item.Value.dwGoldNum;
            marketItem.diamondCost = item.Value.dwDiamondNum;
            marketItem.MarketType = MarketSystemController.EMarketType.Gold;
            InitPurchaseItem(marketItem, PKGMETA.ITEM_TYPE.GOLD, index);
            // The icon is set after InitPurchaseItem, so MakePixelPerfect is called again to size
            // it to the new sprite.
            marketItem.iconSprite.spriteName = TdrHelper.ConvertTDRString(item.Value.szIcon);
            marketItem.iconSprite.MakePixelPerfect();
            index++;
        }
    }

    public void ShowDiamondOnly()
    {
        ResetItems();
        Dictionary<int,OvRes.ResDiamondPurchase> diamondPurchaseData = DataManager.GetInstance().resContainer.GetResDiamondPurchaseDictionary();

        foreach (KeyValuePair<int, OvRes.ResDiamondPurchase> item in diamondPurchaseData)
        {
            // Entries that grant zero diamonds are skipped and take no position.
            if (item.Value.dwDiamondNum == 0)
            {
                continue;
            }
            MarketItemView marketItem = (MarketItemView)Instantiate(purchaseItemPrefeb);
            if(marketItem != null)
            {
                marketItem.ID = item.Value.iID;
                marketItem.buyItemNum = (int)item.Value.dwDiamondNum;
                marketItem.diamondCost = item.Value.dwRMBNum;
                marketItem.MarketType = MarketSystemController.EMarketType.Diamond;
                InitPurchaseItem(marketItem, PKGMETA.ITEM_TYPE.DIAMOND, index);
                marketItem.iconSprite.spriteName = TdrHelper.ConvertTDRString(item.Value.szIcon);
                marketItem.iconSprite.MakePixelPerfect();
                index++;
            }
        }
    }

    /// <summary>
    /// Sends a purchase for SelectedItem and does nothing when none is selected. Gold and diamond
    /// requests carry a 10-second timeout tied to their reply id, which shows a timeout tip.
    /// Stamina requests carry no timeout, and any other item type sends nothing.
    /// </summary>
    private void SendRequst()
    {
        if (selectedItem == null)
        {
            return;
        }

        NetworkTimeOutManager.TimeoutMessage tmpTimeoutMsg = new NetworkTimeOutManager.TimeoutMessage();
        tmpTimeoutMsg.maxWaitTime = 10f;
        switch (selectedItem.itemType)
        {
            case 4://golds
                tmpTimeoutMsg.receiveMessageId = (ushort)PKGMETA.SC_MSG_ID.S_C_PURCHASE_GOLD_RSP;
                tmpTimeoutMsg.receiveTimeOut = () =>
                {
                    TipsWindow.TipWindowArgs tempArg = new TipsWindow.TipWindowArgs();
                    tempArg.title = Localization.Get("CommunicateTimeOut");
                    EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tempArg, (int)TipsWindow.Type.CLOSE_TIPTIME);

                };
                DataManager.GetInstance().shop.SendGoldPurchaseREQ(selectedItem.ID,tmpTimeoutMsg);
                break;
            case 3://diamonds
                tmpTimeoutMsg.receiveMessageId = (ushort)PKGMETA.SC_MSG_ID.S_C_PURCHASE_DIAMOND_RSP;
                tmpTimeoutMsg.receiveTimeOut = () =>
                {
                    TipsWindow.TipWindowArgs tempArg = new TipsWindow.TipWindowArgs();
                    tempArg.title = Localization.Get("CommunicateTimeOut");
                    EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tempArg, (int)TipsWindow.Type.CLOSE_TIPTIME);

                };
                DataManager.GetInstance().shop.SendDiamondPurchaseREQ(selectedItem.ID,tmpTimeoutMsg);
                break;
			case 2://stamina packs
				DataManager.GetInstance().shop.SendStaminaPurchase(selectedItem.ID);
				break;
        }
    }

    bool BuyGoldReply(PKGMETA.SCPkg pkg)
    {
        
        // iRet 0 is success. Gold offers are priced in diamonds (diamondCost comes from
        // dwDiamondNum), so the bag takes the server's totals for both gold and diamonds.
        if (pkg.stBody.stGoldPurchaseRsp.iRet == 0)
        {
            PlayerCharacters.Instance.PlayerBag.RoleMoney = pkg.stBody.stGoldPurchaseRsp.dwCurGoldNum;
            PlayerCharacters.Instance.PlayerBag.RoleDiamond = pkg.stBody.stGoldPurchaseRsp.dwCurDiamondNum;
            TipsWindow.TipWindowArgs tempArg = new TipsWindow.TipWindowArgs();
            tempArg.title = Localization.Get("BuySuccess");
            tempArg.fxType = (int)TipsWindow.fxType.moneyFx;
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tempArg, (int)TipsWindow.Type.CLOSE_TIPTIME);
            PlaySoundSucess();
            return true;
        }
        else
        {
            // Any non-zero code goes to ErrorMsgHandler, and the handler returns false.
            ErrorMsgHandler.HandleErrorMsg(pkg.stBody.stGoldPurchaseRsp.iRet);
        }

        return false;
    }

    bool BuyDiamondReply(PKGMETA.SCPkg pkg)
    {
        
        if (pkg.stBody.stPurchaseDiamondRsp.iRet == 0)
        {
            // Only the diamond total is taken from a diamond purchase reply.
            PlayerCharacters.Instance.PlayerBag.RoleDiamond = pkg.stBody.stPurchaseDiamondRsp.dwCurDiamondNum;
            TipsWindow.TipWindowArgs tempArg = new TipsWindow.TipWindowArgs();
            tempArg.title = Localization.Get("BuySuccess");
            tempArg.fxType = (int)TipsWindow.fxType.moneyFx;
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tempArg, (int)TipsWindow.Type.CLOSE_TIPTIME);
            PlaySoundSucess();
            return true;
        }
        else
        {
            ErrorMsgHandler.HandleErrorMsg(pkg.stBody.stPurchaseDiamondRsp.iRet);
        }
        return false;
    }

    void PlaySoundSucess()
    {
		// The sound manager may be missing, so the success sound is played only when an instance
		// exists.
		if(UISoundManager.GetInstance())
		{
			UISoundManager.GetInstance().PlayBuyComplete2();
		}
    }
}
