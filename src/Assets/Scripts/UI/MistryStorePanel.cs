/*
 * Runs the mystery shop screen, which has three parts: a banner for one counted offer, a scrolling
 * list of limited-time goods, and a label giving the next automatic refresh hour. Regist
 * subscribes to two server replies and asks for shop info. Update then asks again every ten
 * seconds. The info reply stores the shop state and rebuilds the banner. It rebuilds the list only
 * while the static needRefresh flag is set, and OnEnable sets that flag. A paid refresh goes
 * through OnClickRefresh, a confirm tip and the refresh reply. That reply replaces the time-shop
 * state and the player's diamond and gold, then rebuilds the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using OvRes;
using System.Linq;
using PKGMETA;
using SocialPlatform;



public class MistryStorePanel : BaseStorePanel
{
    public static string SEND_MISTRY_REQUEST = "SendMistryRequest";
    /// <summary>
    /// Seconds gathered since the last automatic info request; Update compares this against
    /// MistryAutoRefreshInterval.
    /// </summary>
    private float m_currentAutoRefreshTime = 0f;
    private float MistryAutoRefreshInterval = 10f;
    /// <summary>
    /// Today's refresh times, rebuilt by updateBanner from the four configured update times, in
    /// configured order.
    /// </summary>
    private List<DateTime> m_dtRefreshList = new List<DateTime>();


    public UIScrollView scrollView;
    public UISprite TopBanner;
    public UILabel LeftNumber;
    public GameObject soldOutLock;
    public GameObject BuyOutLock;
    public MarketItemView TopItem;
    public UILabel NextUpdateTime;


    /// <summary>
    /// Latest counted-offer state from the info reply; updateBanner reads its bBuyCnt, so it must
    /// be assigned before RefreshBanner runs.
    /// </summary>
    internal DT_CNT_SHOP_INFO CurrentMistryInfo;
    internal DT_TIME_SHOP_INFO CurrentTimeShopInfo;
    /// <summary>
    /// Refresh price is m_iBaseRefreshPrice plus one m_iIncrementOfRefresh for each refresh already
    /// made; both values come from the banner resource.
    /// </summary>
    private int m_iBaseRefreshPrice;
    private int m_iIncrementOfRefresh;
    private int m_iBannerItemNumber;

    /// <summary>
    /// Shop item indexes behind the current list cells, kept so RefreshList can tell whether the
    /// server list changed.
    /// </summary>
    private List<uint> m_uItemIndexList = new List<uint>();
    /// <summary>
    /// Static, so it is shared by every panel instance; it lets the next info reply rebuild the
    /// list once and is then cleared.
    /// </summary>
    public static bool needRefresh;

    private List<MarketItemView> itemViews = new List<MarketItemView>();

    void OnEnable()
    {
        needRefresh = true;
        CheckResourceEnough();
    }


    //Regist events and request detail infomation from server.
    public override void Regist()
    {
        base.Regist();

        NetworkManager.Instance.AddMsgReceiver(CS_CMD_ID.CS_CMD_MYSTERY_SHOP_INFO,MistryInfoReply);
        NetworkManager.Instance.AddMsgReceiver(CS_CMD_ID.CS_CMD_MYSTERY_SHOP_REFRESH_LIM_TIME, RefreshTimeMistryReply);
        RefreshMistry();
    }

    public override void Unregist()
    {
        base.Unregist();
        NetworkManager.Instance.RemoveMsgReceiver(CS_CMD_ID.CS_CMD_MYSTERY_SHOP_INFO, MistryInfoReply);
        NetworkManager.Instance.RemoveMsgReceiver(CS_CMD_ID.CS_CMD_MYSTERY_SHOP_REFRESH_LIM_TIME, RefreshTimeMistryReply);
    }

    void Update()
    {
        m_currentAutoRefreshTime += Time.deltaTime;
        if (m_currentAutoRefreshTime >= MistryAutoRefreshInterval)
        {
            RefreshMistry();
            // Reset to zero instead of subtracting the interval, so any overshoot past ten seconds
            // is dropped.
            m_currentAutoRefreshTime = 0;
        }
    }

    /// <summary>
    /// Picks the first refresh time later than now, in list order. For example, with times 6:00,
    /// 12:00, 18:00, 21:00 and now 13:00, it shows 18 with the today text. At 22:00 nothing is
    /// later, so it falls back to the first entry with the tomorrow text. With an empty list, the
    /// label shows the current hour and an empty day text. Only the hour goes into the label.
    /// </summary>
    void updateNextRefreshTimeInfo()
    {
        DateTime Now = DateTime.Now;
        DateTime Next = DateTime.Now;
        bool bFind = false;
        string ndayinfo = string.Empty;
        foreach (DateTime dt in m_dtRefreshList)
        {
            if (Now < dt)
            {
                Next = dt;
                ndayinfo = Localization.Get("MarketDateTimeOfToday");
                bFind = true;
                break;
            }          
        }
        if (!bFind && m_dtRefreshList.Count > 0)
        {
            Next = m_dtRefreshList[0];
            ndayinfo = Localization.Get("MarketDateTimeOfTomorrow");
        }

        string status = string.Format(Localization.Get("MarketMistryNextAutoRefresh"),ndayinfo, Next.Hour);
        NextUpdateTime.text = status;
    }
    //Init all items in mistry store.
    public override void Initial()
    {
        MType = MarketSystemController.EMarketType.Mistycal;
        RefreshList();
    }


    //Get Refresh Items's Detailinfo
    public void RefreshMistry()
    {
        if (DataManager.GetInstance().shop != null)
        {
            DataManager.GetInstance().shop.SendMistryInfo();
        }
    }


    /// <summary>
    /// Builds today's date plus a time from dash-separated parts, zero-padding single-digit parts.
    /// For example, "6-0-0" becomes "&lt;today&gt; 06-00-00" before parsing. ParseExact throws
    /// FormatException when the result doesn't match "HH-mm-ss".
    /// </summary>
    DateTime getDateTime(DateTime now, string sDT)
    {
        string[] ds = sDT.Split('-');
        string sNow = now.ToString("yyyy-MM-dd ");
        int i = 0;
        foreach(string d in ds)
        {
            if (d.Length == 1)
                sNow += "0" + d;
            else
                sNow += d;
            if (i != ds.Length - 1)
            {
                sNow += "-";
            }
            i++;
        }
        return DateTime.ParseExact(sNow,"yyyy-MM-dd HH-mm-ss",null);
    }
    void updateBanner(OvRes.ResMysteryShop item)
    {
        m_iBaseRefreshPrice = (int)item.dwRefreshPrice;
        m_iIncrementOfRefresh = (int)item.dwPriceAdd;
        DateTime dtNow = DateTime.Now;
        getDateTime(dtNow, TdrHelper.ConvertTDRString(item.szUpdateTime1));
        // Cleared first so the list holds exactly the four entries added below.
        m_dtRefreshList.Clear();
        DateTime dtcur = DateTime.Now;
        m_dtRefreshList.Add(getDateTime(dtcur, TdrHelper.ConvertTDRString(item.szUpdateTime1)));
        m_dtRefreshList.Add(getDateTime(dtcur, TdrHelper.ConvertTDRString(item.szUpdateTime2)));
        m_dtRefreshList.Add(getDateTime(dtcur, TdrHelper.ConvertTDRString(item.szUpdateTime3)));
        m_dtRefreshList.Add(getDateTime(dtcur, TdrHelper.ConvertTDRString(item.szUpdateTime4)));

        TopItem.MarketType = MType;
        TopItem.ID = item.iID;
        // Banner goods use type 0, list cells use type 1.
        TopItem.goodsType = 0;
        TopItem.itemIDorLevelID = (int)item.dwCntShopId;
        TopItem.buyItemNum = (int)item.dwCntShopCnt;

        // Price type 1 means diamonds; any other value means gold.
        if (item.dwCntShopPriceType == 1)
        {
            TopItem.diamondCost = item.dwCntShopPrice;
        }
        else
        {
            TopItem.goldCost = item.dwCntShopPrice;
        }

        BaseStorePanel.ItemInfo info = BaseStorePanel.GetItem((ITEM_TYPE)item.dwCntShopType, (int)item.dwCntShopId);

        if (info != null)
        {
            TopItem.text = info.name;
            TopItem.iconSprite.spriteName = info.iconName;
            TopItem.iconSprite.MakePixelPerfect();
            TopItem.description = info.desc;

            TopItem.equipProperty = string.Format(info.itemValueDesc + ":" + info.itemValue);
            TopItem.equipSkill1 = info.skillDesc1;
            TopItem.equipSkill2 = info.skillDesc2;
        }

        LeftNumber.text = m_iBannerItemNumber.ToString();

        InitPurchaseItem(TopItem, (ITEM_TYPE)item.dwCntShopType, MType);
        // A nonzero bBuyCnt shows the bought-out lock. soldOutLock is set only when the offer
        // isn't bought, so it shows when the remaining count is zero and otherwise keeps its last
        // state.
        bool bIsCntShopBought = (CurrentMistryInfo.bBuyCnt == 0 ? false : true);
        BuyOutLock.SetActive(bIsCntShopBought);
        if (!bIsCntShopBought)
        {
            soldOutLock.SetActive(m_iBannerItemNumber == 0);
        }
    }
    /// <summary>
    /// Uses whichever entry the dictionary enumerator yields first. Nothing happens if the
    /// dictionary is empty or TopItem is unset.
    /// </summary>
    public void RefreshBanner()
    {
        Dictionary<int, OvRes.ResMysteryShop> dict = DataManager.GetInstance().resContainer.GetResMysteryShopDictionary();
        var enumer = dict.GetEnumerator();
        if (enumer.MoveNext() && TopItem != null)
        {
            KeyValuePair<int, OvRes.ResMysteryShop> item = enumer.Current;
            updateBanner(item.Value);

        }
    }

    MarketItemView addItem(OvRes.ResMysteryLimitTimeShop item)
    {
        // Goods with a zero count get no cell; the caller then skips them but still records their
        // index.
        if (item.dwGoodsCnt == 0)
            return null;
        MarketItemView it = ListView.AddCell().GetComponent<MarketItemView>();
        if (it != null)
        {
            it.MarketType = MType;
            it.ID = item.iID;
            it.goodsType = 1;
            it.buyItemNum = (int)item.dwGoodsCnt;

            it.numberLabel.text = it.buyItemNum.ToString();

            if (item.bPriceType == 1)
            {
                it.diamondCost = item.dwPrice;
            }
            else
            {
                it.goldCost = item.dwPrice;
            }
            it.itemIDorLevelID = (int)item.dwGoodsId;

            BaseStorePanel.ItemInfo info = BaseStorePanel.GetItem((ITEM_TYPE)item.wGoodsType, (int)item.dwGoodsId);

            if (info != null)
            {
                // Appends the count with group separators, so a count of 1200 gives "namex1,200"
                // under an English culture.
                it.text = info.name + "x{0}".Replace("{0}", it.buyItemNum.ToString("N0"));
                it.iconSprite.spriteName = info.iconName;
                it.iconSprite.MakePixelPerfect();
                it.description = info.desc;

                it.itemID = info.ID;
                it.equipProperty = string.Format(info.itemValueDesc + ":" + info.itemValue);
                it.equipSkill1 = info.skillDesc1;
                it.equipSkill2 = info.skillDesc2;
            }

            InitPurchaseItem(it, (ITEM_TYPE)item.wGoodsType, MType);

        }
        return it;
    }

    /// <summary>
    /// When the stored indexes and views match the server's item count, each position's lock is
    /// refreshed from szBuyLog. If every index also matches, the method returns without rebuilding.
    /// Otherwise all cells are cleared and the list is rebuilt from ItemList.
    /// </summary>
    public void RefreshList()
    {
        if (CurrentTimeShopInfo == null) return;
        ushort[] itemList = CurrentTimeShopInfo.ItemList;
        byte[] soldOutList = CurrentTimeShopInfo.szBuyLog;
        if (m_uItemIndexList.Count > 0 && m_uItemIndexList.Count == CurrentTimeShopInfo.wItemCnt && itemViews.Count == CurrentTimeShopInfo.wItemCnt)
        {
            int n = 0;
            for (int i = 0; i < m_uItemIndexList.Count; i++)
            {
                if (m_uItemIndexList[i] == itemList[i])
                {
                    n++;
                    itemViews[i].Lock = (soldOutList[i] == 0 ? false : true);
                }
            }
            if (n == m_uItemIndexList.Count)
            {
                return;
            }

        }
        m_uItemIndexList.Clear();
        itemViews.Clear();
        ListView.Clear();

        for (int k = 0; k < CurrentTimeShopInfo.wItemCnt; k++)
        {
            ushort idx = itemList[k];
            // Recorded before the resource lookup, so the index list stays as long as wItemCnt
            // even when a resource is missing.
            m_uItemIndexList.Add((uint)idx);

            var arg = DataManager.GetInstance().resContainer.GetResMysteryLimitTimeShop((int)idx);
            if (arg == null)
            {
                continue;
            }
            var itemView = addItem(arg);

            if (itemView != null)
            {
                // The view's ID is overwritten with its list position k, which also selects its
                // szBuyLog entry.
                itemView.ID = k;
                itemView.Lock = (soldOutList[k] == 0 ? false : true);

            }

        }
        // Scroll position is reset and price colors are checked again, because the cells were all
        // replaced.
        scrollView.ResetPosition();
        CheckResourceEnough();
    }

    /// <summary>
    /// Returns false and leaves all state untouched when iRet is nonzero. The banner count and
    /// counted-offer state are stored before RefreshBanner because updateBanner reads both.
    /// </summary>
    bool MistryInfoReply(SCPkg pkg)
    {
        if (pkg.stBody.stMysteryInfoRsp.iRet == 0)
        {
            CurrentMistryInfo = pkg.stBody.stMysteryInfoRsp.stCntMysteryInfo;
            m_iBannerItemNumber = (int)pkg.stBody.stMysteryInfoRsp.dwCntInfo;
            RefreshBanner();
            CurrentTimeShopInfo = pkg.stBody.stMysteryInfoRsp.stTimeMysteryInfo;
            if (needRefresh)
            {
                RefreshList();
                 needRefresh = false;
            }
            updateNextRefreshTimeInfo();
            return true;
        }
        return false;
    }

    bool RefreshTimeMistryReply(SCPkg pkg)
    {
        if (pkg.stBody.stTimeMysteryFreshRsp.iRet == 0)
        {
            // The new state and the currencies are stored before RefreshList, so the rebuilt cells
            // and the closing resource check run after the update.
            CurrentTimeShopInfo = pkg.stBody.stTimeMysteryFreshRsp.stTimeMysteryInfo;
            //update roleinfo
            PlayerCharacters.Instance.PlayerBag.RoleDiamond = pkg.stBody.stTimeMysteryFreshRsp.dwCurDiamond;
            PlayerCharacters.Instance.PlayerBag.RoleMoney = pkg.stBody.stTimeMysteryFreshRsp.dwCurGold;

            RefreshList();
            return true;
        }
        return false;
    }

    public void OnClickRefresh()
    {
        if (CurrentMistryInfo != null)
        {
            int iRefreshCnt = (int)CurrentTimeShopInfo.dwFreshCnt;
            // For example, a base of 20, an increment of 10 and 3 refreshes done give 20 + 3*10 =
            // 50.
            int iRefreshPrice = m_iBaseRefreshPrice + iRefreshCnt * m_iIncrementOfRefresh;

            if (!NoEnoughResource(false, 0, iRefreshPrice))
            {
                TipsWindow.TipWindowArgs arg = new TipsWindow.TipWindowArgs();
                arg.title = string.Format(Localization.Get("MarketRefreshMistry"), iRefreshPrice, iRefreshCnt);
                EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", arg, 258, () =>
                {
                    // Sends the refresh count captured at click time, not a value re-read when the
                    // player confirms.
                    DataManager.GetInstance().shop.SendRefreshTimeMistryInfo(iRefreshCnt);

                }, null);

            }
        }
    }

    /// <summary>
    /// After the base check, colors the banner price white when the player can pay and red when
    /// not.
    /// </summary>
    public override void CheckResourceEnough()
    {
        base.CheckResourceEnough();

        if (TopItem != null)
        {
            if (TopItem.HasEnoughResource())
            {
                TopItem.price.color = Color.white;
            }
            else
            {
                TopItem.price.color = Color.red;
            }

        }
    }

}
