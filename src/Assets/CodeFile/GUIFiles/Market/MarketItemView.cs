/*
 * Holds one shop entry's display widgets and purchase data, and runs the first step of buying it.
 * ResureTipsWindow registers this item as the selection in whichever market is active, works out
 * how many the player can afford, then either opens an OK/Cancel confirm for gold or diamond
 * purchases or, for other markets, opens MarketEnsurePanel if the bag has room. Confirming raises
 * the market's send-purchase event, which reads the item through the selection set earlier.
 * Resource and bag checks show their own tip windows as well as returning a result.
 */
using UnityEngine;
using PKGMETA;

public class MarketItemView : MonoBehaviour
{
    public const int HERO_MAX_PROGRESS = 200;
    public const int WEAPON_MAX_PROGRESS = 140;
    public const int MOUNT_MAX_PROGRESS = 100;
    public UILabel title;
    public UILabel price;
    public UISprite iconSprite;
    public GameObject moneyTypeGold;
    public GameObject moneyTypeDiamond;
    public GameObject moneyTypeRMB;
    public UILabel numberLabel;
    public GameObject lockNode;


    public int itemType;
    public int itemID;
    public int marketType;
    public int itemIDorLevelID;
    public uint diamondCost;
    public uint goldCost;
    public int ID;
    public bool costGold;
    public int buyItemNum;//存储要购买数量
    public int goodsType;
    public int canBuyNumber;

    internal MarketSystemController.EMarketType MarketType;

    /// <summary>
    /// Write-only: setting it shows or hides the lock overlay.
    /// </summary>
    public bool Lock
    {
        set
        {
            lockNode.SetActive(value);
        }
    }


    #region 购买窗口逻辑

    internal string text;
    internal string description;
    internal string equipProperty;
    internal string equipSkill1;
    internal string equipSkill2;

    public void ResureTipsWindow()
    {
        if (MarketSystemController.UseOldMarket)
        {
            MarketMenuManager.GetInstance().SelectedItem = this;
        }
        else
        {
            MarketSystemController.GetInstance().SelectedItem = this;
        }
        // The selection must be stored before any window opens, since the send-purchase event
        // raised on OK reads the item back from the market controller.
        UISoundManager.GetInstance().PlayConfirm();

        int needResource = (int)(costGold ? goldCost : diamondCost);
        int playerResource = (int)(costGold ? PlayerCharacters.Instance.PlayerBag.RoleMoney : PlayerCharacters.Instance.PlayerBag.RoleDiamond);
        // A zero balance or zero price gives 0 rather than dividing by zero; otherwise it is whole
        // units affordable, e.g. 250 gold at a price of 100 gives 2.
        if (playerResource == 0 || needResource == 0)
            canBuyNumber = 0;
        else
            canBuyNumber = playerResource / needResource;
        if (MarketType == MarketSystemController.EMarketType.Diamond || MarketType == MarketSystemController.EMarketType.Gold)
        {
            switch (itemType)
            {
                case (int)EnumBuyType.BT_Gold:
                    // NoEnoughResource shows its own shortage tip and returns true, so the confirm
                    // window opens only when the player is not short; the diamond case below opens
                    // its confirm with no such check.
                    if (NoEnoughResource() == false)
                    {
                        string tip = string.Format(Localization.Get("BuyGold"), buyItemNum.ToString("N0"));
                        TipsWindow.TipWindowArgs twa = new TipsWindow.TipWindowArgs();
                        twa.title = tip;
                        EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", twa, (int)TipsWindow.WindowMode.OKCancel, ReadyTobuyWindowOkClick, null);
                    }
                    break;
                case (int)EnumBuyType.BT_Diamond:
                    {
                        string tip = string.Format(Localization.Get("BuyDiamond"), buyItemNum.ToString("N0"));
                        TipsWindow.TipWindowArgs twa = new TipsWindow.TipWindowArgs();
                        twa.title = tip;
                        EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", twa, (int)TipsWindow.WindowMode.OKCancel, ReadyTobuyWindowOkClick, null);
                    }
                    break;
                default:
                    break;
            }
        }
        else if (BagIsFull() == false)
        {
            // Items in other markets go to the ensure panel only when BagIsFull finds room; a full
            // bag shows the "NoMoreBags" tip instead.
            MarketEnsurePanel.ShowModual();
        }
    }

    #endregion

    #region 弹出消息框逻辑

    #region 判断资源是否足够
    /// <summary>
    /// True only when the held amount is strictly greater than the price, reading gold or diamonds
    /// according to costGold.
    /// </summary>
    public bool HasEnoughResource()
    {
        int needResource = (int)(costGold ? goldCost : diamondCost);
        int playerResource = (int)(costGold ? PlayerCharacters.Instance.PlayerBag.RoleMoney : PlayerCharacters.Instance.PlayerBag.RoleDiamond);
        if (playerResource > needResource)
        {
            return true;
        }
        return false;
    }

    public bool NoEnoughResource()
    {
        int needResource = (int)(costGold ? goldCost : diamondCost);
        int playerResource = (int)(costGold ? PlayerCharacters.Instance.PlayerBag.RoleMoney : PlayerCharacters.Instance.PlayerBag.RoleDiamond);
        // Strictly less than, so a player holding exactly the price (e.g. 100 of 100) is not short
        // and no tip is shown.
        if (playerResource < needResource)
        {
            string tip = Localization.Get(costGold ? "NotEnoughGold" : "NotEnoughDiamond");

            TipsWindow.TipWindowArgs twa = new TipsWindow.TipWindowArgs();
            twa.title = tip;
            if (costGold)
            {
                EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", twa, (int)TipsWindow.FX_TYPE.NOT_ENOUGH_GOLD, null, null);
            }
            else
            {
                EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", twa, (int)TipsWindow.FX_TYPE.NOT_ENOUGH_DIAMOND, null, null);
            }
            return true;
        }
        return false;
    }
    #endregion

    #region 判断背包是否已满
    bool BagIsFull()
    {
        if (PlayerCharacters.Instance.PlayerBag.IsFull)
        {
            TipsWindow.TipWindowArgs twa = new TipsWindow.TipWindowArgs();
            twa.title = Localization.Get("NoMoreBags");
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", twa, (int)TipsWindow.FX_TYPE.NOT_ENOUGH_GOLD, null, null);
            return true;
        }
        return false;
    }
    #endregion

    #region 弹出窗口确认（消耗货币、弹出购买确认框）
    /// <summary>
    /// Raised from the OK button of the confirm window; the event is chosen by the same
    /// UseOldMarket switch that picked where the selection was stored.
    /// </summary>
    void ReadyTobuyWindowOkClick()
    {
        if (MarketSystemController.UseOldMarket)
        {
            EventManager.InvokeEventDelegate(MarketMenuManager.SENDREQUEST);
        }
        else
        {
            EventManager.InvokeEventDelegate(MarketSystemController.SEND_PURCHASE_REQUEST);
        }
    }
    #endregion

    #endregion
    public class BuyItemArgs
    {
        public int buyId;
        public int buyType;
        public int buyItemId;
        public string messages;
        /// <summary>
        /// itemId is optional and defaults to -1 when not given.
        /// </summary>
        public BuyItemArgs(int id, int type, string msg, int itemId = -1)
        {
            this.buyId = id;
            this.buyItemId = itemId;
            this.buyType = type;
            this.messages = msg;
        }
    }
}
