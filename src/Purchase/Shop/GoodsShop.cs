/*
 * Builds the in-memory shop catalogues from resource tables and sends purchase requests to the
 * game server. Every Send method follows one pattern: it fills the shared
 * NetworkManager.Instance.sendPkg with a message ID and a fresh request body, then calls
 * SendPackage. Real-money top-ups take two steps: BuyDiamond asks the platform client to charge,
 * OnPayResult turns a completed charge into a pay-verify request, and OnRealPayResult applies the
 * server's reply. Diamond totals from both server replies overwrite the player's bag value instead
 * of adding to it.
 */
using UnityEngine;
using OvRes;
using System;
using System.Collections.Generic;
using System.Text;
using SocialPlatform;

/// <summary>
/// Purchase front end; instance methods send requests, while the static lists hold catalogue data
/// shared by every instance.
/// </summary>
public class GoodsShop {
	public int purchaseItemType;

	/// <summary>
	/// These lists stay null until InitShop runs, so readers must not use them before that call.
	/// </summary>
	public static List<Goods> goodsList;
	public static List<BasePurchaseItem> goldPurchaseMap;
	public static List<BasePurchaseItem> diamondPurchaseMap;
	public static List<BasePurchaseItem> staminaPurchaseMap;
	public static List<PurchaseLotteryItem> lotteryGoodsMap;

	/// <summary>
	/// Registers the two server-reply handlers; pay-verify replies are only processed while this
	/// registration is active, so call it before any top-up starts.
	/// </summary>
	public void Init() {
		NetworkManager.Instance.AddMsgReceiver((ushort)PKGMETA.MSG.SC_PAY_VERIFY_RSP_DEF_V1, OnRealPayResult);
		NetworkManager.Instance.AddMsgReceiver((ushort)PKGMETA.MSG.SC_DIAMOND_GET_RSP_DEF_V1, OnDiamondNotify);
	}

	/// <summary>
	/// Removes the same method delegates that Init added; a handler that is not removed keeps
	/// firing for this instance.
	/// </summary>
	public void Release() {
		NetworkManager.Instance.RemoveMsgReceiver((ushort)PKGMETA.MSG.SC_PAY_VERIFY_RSP_DEF_V1, OnRealPayResult);
		NetworkManager.Instance.RemoveMsgReceiver((ushort)PKGMETA.MSG.SC_DIAMOND_GET_RSP_DEF_V1, OnDiamondNotify);
	}

	/// <summary>
	/// Every call allocates new lists and replaces the old ones, so repeated calls do not duplicate
	/// entries. A table with no rows gives an empty list rather than null. Item order follows each
	/// dictionary's enumeration order.
	/// </summary>
	public static void InitShop() {
		goodsList = new List<Goods>();
		goldPurchaseMap = new List<BasePurchaseItem>();
		diamondPurchaseMap = new List<BasePurchaseItem>();
		staminaPurchaseMap = new List<BasePurchaseItem>();
		lotteryGoodsMap = new List<PurchaseLotteryItem>();

		var resGoodsShopMap = DataManager.GetInstance().resContainer.GetResGoodsShopDictionary();
		foreach (var pair in resGoodsShopMap) {
			goodsList.Add(new Goods(pair.Value));
		}

		var resGoldPurchaseMap = DataManager.GetInstance().resContainer.GetResGoldPurchaseDictionary();
		foreach (var pair in resGoldPurchaseMap) {
			goldPurchaseMap.Add(new BasePurchaseItem(pair.Value));
		}

		var resLotteryMap = DataManager.GetInstance().resContainer.GetResLotteryDictionary();
		foreach(var pair in resLotteryMap) {
			lotteryGoodsMap.Add(new PurchaseLotteryItem(pair.Value));
		}


		var resDiamondPurchaseMap = DataManager.GetInstance().resContainer.GetResDiamondPurchaseDictionary();
		foreach (var pair in resDiamondPurchaseMap) {
			diamondPurchaseMap.Add(new BasePurchaseItem(pair.Value));
		}

		var resHPPriceMap = DataManager.GetInstance().resContainer.GetResHPPriceDictionary();
		foreach(var pair in resHPPriceMap) {
			staminaPurchaseMap.Add(new BasePurchaseItem(pair.Value));
		}
    }
    /// <summary>
    /// Sending without a packet is a silent no-op: if sendPkg is null, nothing is sent and nothing
    /// reports it.
    /// </summary>
    public void SendGoldPurchaseREQ(int goldID, NetworkTimeOutManager.TimeoutMessage p_timeOutMessage = null) {
        var pkg = NetworkManager.Instance.sendPkg;
        if (pkg != null) {
            // The header ID must match the body field filled below, because SendPackage sends
            // whatever the shared packet holds.
            pkg.stHead.wMsgID = (ushort)PKGMETA.MSG.CS_GOLD_PURCHASE_REQ_DEF_V1;
            pkg.stBody.stGoldPurchaseReq = new PKGMETA.CS_PKG_GOLD_PURCHASE_REQ();
            pkg.stBody.stGoldPurchaseReq.dwGoldID = (uint)goldID;
            NetworkManager.Instance.SendPackage(p_timeOutMessage);
        }
    }

    /// <summary>
    /// An unknown ID throws before any charge starts, so no payment is made for an invalid entry.
    /// </summary>
    public void BuyDiamond(int diamondID) {
        OvResContainer resContainer = DataManager.GetInstance().resContainer;
        if(resContainer.HasResDiamondPurchase(diamondID)) {
            OvRes.ResDiamondPurchase resItem = resContainer.GetResDiamondPurchase(diamondID);
			int payAmount = (int)resItem.dwDiamondNum;
			// The charge result comes back asynchronously through OnPayResult rather than as a
			// return value.
			TencentPlatform.Instance.Client.Charge(payAmount, "release", false, true, OnPayResult);
        } else {
            throw new ArgumentException("invalid resDiamondPurchase ID : " + diamondID);
        }
    }

	// 充值回调  
	private void OnPayResult(SocialPlatform.PayResult payResult)
	{
		//表示充值完成
		if (payResult.resultCode == PayResultCode.AMOUNT_COMPLETED)
		{
			//可以确保充了钱，但是去服务器拿钻石
			var pkg = NetworkManager.Instance.sendPkg;
			// Only a completed charge reaches this point; every other result code is just logged,
			// and no request goes to the server.
			if (pkg != null)
			{
				pkg.stHead.wMsgID = (ushort)PKGMETA.MSG.CS_PAY_VERIFY_REQ_DEF_V1;
				pkg.stBody.stPayVerifyReq = new PKGMETA.CS_PKG_PAY_VERIFY_REQ();
				// The platform's saved amount and provide state are forwarded, so the server can
				// check the payment and report the new total.
				pkg.stBody.stPayVerifyReq.dwBuyDiamondNum = (uint)payResult.saveNum;
				pkg.stBody.stPayVerifyReq.iPayProvideState = (int)payResult.provideState;
				NetworkManager.Instance.SendPackage();
				SocialPlatform.Logger.e("Pay Vertify");
			}
		}
		else
		{
			SocialPlatform.Logger.e(payResult.resultCode.ToString());
		}
	}



	/// <summary>
	/// Handles the reply to the verify request sent by OnPayResult, and returns true only when the
	/// server reports success.
	/// </summary>
	private bool OnRealPayResult(PKGMETA.SCPkg pkg) {
		SocialPlatform.Logger.e("Pay Vertify reply");
		PKGMETA.SC_PKG_PAY_VERIFY_RSP rsp = pkg.stBody.stPayVerifyRsp;
		if ((PKGMETA.ERROR_CODE)rsp.iRet == PKGMETA.ERROR_CODE.ERROR_SUCCEED) {
			//成功充值
			SocialPlatform.Logger.e("Pay Vertify reply tips");
			// Takes the server's current total as authoritative and assigns it, rather than adding
			// the purchased amount.
			PlayerCharacters.Instance.PlayerBag.RoleDiamond = rsp.dwCurrentDiamond;

			TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();

			// A provide state of 0 shows the plain success title; any other value shows the longer
			// title, which warns that the diamonds may arrive later.
			if (rsp.iPayProvideState == 0) {
				args.title = "充值成功!";
				EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args);
			} else {
				args.title = "充值成功!\n充值可能会有延迟，钻石稍后回来。";
                EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args);
			}
			
			//充值成功
			return true;
		} else {
			//充值失败
			SocialPlatform.Logger.e("Pay Vertify reply null");
			return false;
		}
	}

	/// <summary>
	/// Handles server pushes of the diamond total, overwriting the bag value on success and logging
	/// the error code otherwise.
	/// </summary>
	private bool OnDiamondNotify(PKGMETA.SCPkg pkg) {
		SocialPlatform.Logger.e("Diamond notify");
		PKGMETA.SC_PKG_DIAMOND_GET_RSP rsp = pkg.stBody.stDiamondGetRsp;
		if ((PKGMETA.ERROR_CODE)rsp.iRet == PKGMETA.ERROR_CODE.ERROR_SUCCEED) {
			PlayerCharacters.Instance.PlayerBag.RoleDiamond = rsp.dwCurDiamond;
			return true;
		} else {
			SocialPlatform.Logger.e("get Diamond error : " + (PKGMETA.ERROR_CODE)rsp.iRet);
			return false;
		}
	}

	/// <summary>
	/// Sends the catalogue ID as a signed int, unlike the gold request, which casts its ID to uint.
	/// </summary>
	public void SendDiamondPurchaseREQ(int diamondID, NetworkTimeOutManager.TimeoutMessage p_timeOutMessage = null) {
		var pkg = NetworkManager.Instance.sendPkg;
		if (pkg != null) {
			pkg.stHead.wMsgID = (ushort)PKGMETA.MSG.CS_PURCHASE_DIAMOND_REQ_DEF_V1;
			pkg.stBody.stPurchaseDiamondReq = new PKGMETA.CS_PKG_PURCHASE_DIAMOND_REQ();
			pkg.stBody.stPurchaseDiamondReq.iID = diamondID;
			NetworkManager.Instance.SendPackage(p_timeOutMessage);
		}
	}

	/// <summary>
	/// The quantity is fixed at one item for each call.
	/// </summary>
	public void SendPropPurchase(int propID) {
		var pkg = NetworkManager.Instance.sendPkg;
		if (pkg != null) {
			pkg.stHead.wMsgID = (ushort)PKGMETA.MSG.CS_ITEM_BUY_REQ_DEF_V1;
			pkg.stBody.stItemBuyReq = new PKGMETA.CS_PKG_ITEM_BUY_REQ();
			pkg.stBody.stItemBuyReq.iItemId = propID;
			pkg.stBody.stItemBuyReq.iItemNum = 1;
			GameDebug.Log("buy prop");
			NetworkManager.Instance.SendPackage();
		}
	}

	public void SendStaminaPurchase(int staminaID) {
		var pkg = NetworkManager.Instance.sendPkg;
		if (pkg != null) {
			pkg.stHead.wMsgID = (ushort)PKGMETA.MSG.CS_BUY_HP_REQ_DEF_V1;
			pkg.stBody.stBuyHPReq = new PKGMETA.CS_PKG_BUY_HP_REQ();
			pkg.stBody.stBuyHPReq.iID = staminaID;
			GameDebug.Log("buy stamina");
			NetworkManager.Instance.SendPackage();
		}
	}

	//神秘商店
	public void SendMistryInfo() {
		var pkg = NetworkManager.Instance.sendPkg;
		if (pkg != null) {
			pkg.stHead.wMsgID = (ushort)PKGMETA.MSG.CS_MYSTERY_INFO_REQ_DEF_V1;
			pkg.stBody.stMysteryInfoReq = new PKGMETA.CS_PKG_MYSTERY_INFO_REQ();
			// The request body carries no real data; only the padding byte is set to 0.
			pkg.stBody.stMysteryInfoReq.bPad = 0;
			GameDebug.Log("request Mystery Info");
			NetworkManager.Instance.SendPackage();
		}
	}

	public void SendRefreshTimeMistryInfo(int refreshTime) {
		var pkg = NetworkManager.Instance.sendPkg;
		if (pkg != null) {
			pkg.stHead.wMsgID = (ushort)PKGMETA.MSG.CS_TIME_MYSTERY_FRESH_REQ_DEF_V1;
			pkg.stBody.stTimeMysteryFreshReq = new PKGMETA.CS_PKG_TIME_MYSTERY_FRESH_REQ();
			pkg.stBody.stTimeMysteryFreshReq.iNum = refreshTime;
			GameDebug.Log("request refresh Time Mystery Info");
			NetworkManager.Instance.SendPackage();
		}
	}

	/// <summary>
	/// Negative arguments wrap when cast to uint, for example -1 becomes 4294967295.
	/// </summary>
	public void SendMistryLimitNumberPurchase(int id, int type, int cnt, NetworkTimeOutManager.TimeoutMessage p_timeOutMessage = null) {
		var pkg = NetworkManager.Instance.sendPkg;
		if (pkg != null) {
			pkg.stHead.wMsgID = (ushort)PKGMETA.MSG.CS_CNT_MYSTERY_BUY_REQ_DEF_V1;
			pkg.stBody.stCntMysteryBuyReq = new PKGMETA.CS_PKG_CNT_MYSTERY_BUY_REQ();
			pkg.stBody.stCntMysteryBuyReq.dwId = (uint)id;
			pkg.stBody.stCntMysteryBuyReq.dwType = (uint)type;
			pkg.stBody.stCntMysteryBuyReq.dwCnt = (uint)cnt;
			GameDebug.Log("buy LimitNumber goods");
			NetworkManager.Instance.SendPackage(p_timeOutMessage);
		}
		
	}

	public void SendMistryLimitTimePurchase(int id, int shopID, int type, int cnt, NetworkTimeOutManager.TimeoutMessage p_timeOutMessage = null) {
		var pkg = NetworkManager.Instance.sendPkg;
		if (pkg != null) {
			pkg.stHead.wMsgID = (ushort)PKGMETA.MSG.CS_TIME_MYSTERY_BUY_REQ_DEF_V1;
			pkg.stBody.stTimeMysteryBuyReq = new PKGMETA.CS_PKG_TIME_MYSTERY_BUY_REQ();
			pkg.stBody.stTimeMysteryBuyReq.dwId = (uint)id;
			// The shop ID is cast to ushort, so values above 65535 wrap around, for example 65536
			// becomes 0.
			pkg.stBody.stTimeMysteryBuyReq.wIndex = (ushort)shopID;
			pkg.stBody.stTimeMysteryBuyReq.dwType = (uint)type;
			pkg.stBody.stTimeMysteryBuyReq.dwCnt = (uint)cnt;
			GameDebug.Log("buy LimitTime goods");
			NetworkManager.Instance.SendPackage(p_timeOutMessage);
		}
	}

	/// <summary>
	/// Wraps one purchase in the multi-buy format: itemID 5, shopID 2 and cnt 3 become the
	/// one-element lists [5], [2] and [3] with dwCount 1.
	/// </summary>
	public void SendMaterialPurchase(int itemID, int shopID, int cnt, NetworkTimeOutManager.TimeoutMessage p_timeOutMessage = null) {
		var pkg = NetworkManager.Instance.sendPkg;
		if (pkg != null) {
			pkg.stHead.wMsgID = (ushort)PKGMETA.MSG.CS_MARKET_SHOP_MULTIBUY_REQ_DEF_V1;
			pkg.stBody.stMarketShopMultiBuyReq = new PKGMETA.CS_PKG_MARKET_SHOP_MULTIBUY_REQ();
			pkg.stBody.stMarketShopMultiBuyReq.ItemIdList = new uint[]{(uint)itemID};
			pkg.stBody.stMarketShopMultiBuyReq.ShopIdList = new uint[]{(uint)shopID};
			pkg.stBody.stMarketShopMultiBuyReq.ItemCntList = new uint[]{(uint)cnt};
			pkg.stBody.stMarketShopMultiBuyReq.dwCount = 1;
			GameDebug.Log("buy Material goods");
			NetworkManager.Instance.SendPackage(p_timeOutMessage);
		}
	}
}

/// <summary>
/// Flattened copy of one shop table row, used for display and pricing.
/// </summary>
public class Goods {
	public int ShiftID;
	public int IconID;
	public string GoodsDesc;
	public int GoodsType;
	public int GoodsID;
	public byte MoneyType;
	public int GoodsCost;
	public string icon;

	public Goods() {
	}

	public Goods(ResGoodsShop goodsInShop) {
		this.GoodsID = goodsInShop.iGoodsID;
		this.ShiftID = goodsInShop.iShelfID;
		// The description is stored as raw bytes and decoded as UTF-8; the icon string goes
		// through the TDR helper instead.
		this.GoodsDesc = Encoding.UTF8.GetString(goodsInShop.szDesc);
		this.GoodsType = goodsInShop.bGoodsType;
		this.MoneyType = goodsInShop.bMoneyType;
		this.GoodsCost = goodsInShop.iMoneyCost;
		this.icon = TdrHelper.ConvertTDRString(goodsInShop.szIconID);
	}

}

/// <summary>
/// Shared shape for three price tables, where Num is the amount received and Cost is the amount
/// paid.
/// </summary>
public class BasePurchaseItem {
    public int ID;
    public uint Num;
    public uint Cost;

    /// <summary>
    /// A gold row receives gold and pays diamonds.
    /// </summary>
    public BasePurchaseItem(ResGoldPurchase gold) {
        ID = gold.iID;
        Num = gold.dwGoldNum;
        Cost = gold.dwDiamondNum;
    }

    /// <summary>
    /// A diamond row receives diamonds, and Cost holds the row's RMB amount.
    /// </summary>
    public BasePurchaseItem(ResDiamondPurchase diamond) {
        ID = diamond.iID;
        Num = diamond.dwDiamondNum;
        Cost = diamond.dwRMBNum;
    }

    /// <summary>
    /// A stamina row receives HP and pays diamonds.
    /// </summary>
    public BasePurchaseItem(ResHPPrice stamina) {
        ID = stamina.iID;
        Num = stamina.dwHPNum;
        Cost = stamina.dwDiamondNum;
    }
}

/// <summary>
/// Lottery entry that links a lottery ID to the goods type and goods ID it awards.
/// </summary>
public class PurchaseLotteryItem
{
	public int ID;
	public byte GoodsType;
	public int GoodsID;

	public PurchaseLotteryItem(ResLottery item)
	{
		ID = item.iID;
		GoodsID = item.iGoodsID;
		GoodsType = item.bGoodsType;
	}
}
