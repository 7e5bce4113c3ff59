/*
 * Sends pet purchase and pet upgrade requests and applies the server replies to the local player
 * bag. Init must run first so BuyPetItemReply and Result are registered for their response IDs,
 * and Clear unregisters them. A purchase records the requested item ID in buyPetID so the reply
 * can be matched against it. The one-shot buySuccess and UpGradeSuccess callbacks run on success
 * and are then cleared. Both requests fill NetworkManager's shared sendPkg and send it inside a
 * timeout message that waits for the matching response ID.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using OvRes;

/// <summary>
/// 购买宠物管理器.
/// </summary>
public class PetItemManager
{
	/// <summary>
	/// Message IDs for the shop purchase exchange. The response ID is registered in Init and is
	/// also the ID the purchase timeout waits for.
	/// </summary>
	private const ushort MARKET_SHOP_BUY_REQ_ID = 1208;
	private const ushort MARKET_SHOP_BUY_RSP_ID = 1214;
	private const ushort PET_UPGRADE_RSP_ID = 1215;

	/// <summary>
	/// Item ID of the purchase in flight. BuyPetItemRequest sets it and BuyPetItemReply compares it
	/// with the first item of the reply.
	/// </summary>
	int buyPetID = 0;
	int upGradePetID = 0;
	/// <summary>
	/// Runs once after a matching successful purchase. BuyPetItemReply then sets it to null, so
	/// callers must assign it again before each purchase.
	/// </summary>
	public Action buySuccess;
	public Action UpGradeSuccess;

	public class ShopItemInfo
	{
		/// <summary>
		/// ShopItem's ID.
		/// </summary>
		public int id;
		public PKGMETA.ITEM_TYPE type;
		public uint coinPrices;
		public uint diamondPrices;
		public uint reducedCoinPrices;
		public uint reducedDiamondPrice;
	}

	public void Init()
	{
		buyPetID = 0;
		NetworkManager.Instance.AddMsgReceiver(MARKET_SHOP_BUY_RSP_ID, BuyPetItemReply);
		NetworkManager.Instance.AddMsgReceiver(PET_UPGRADE_RSP_ID, Result);
	}

	/// <summary>
	/// 清理资源
	/// </summary>
	public void Clear()
	{
		buyPetID = 0;
		buySuccess = null;

		NetworkManager.Instance.RemoveMsgReceiver(MARKET_SHOP_BUY_RSP_ID, BuyPetItemReply);
		NetworkManager.Instance.RemoveMsgReceiver(PET_UPGRADE_RSP_ID, Result);
	}

	/// <summary>
	/// 发送购买宠物请求.
	/// </summary>
	/// <param name="shopID">Shop identifier.</param>
	/// <param name="petID">Pet identifier.</param>
	public void BuyPetItemRequest(PKGMETA.ITEM_TYPE type, int shopID, int petID, int leveID, Action timeOutAction = null)
	{
		// The shared outgoing package is reused for every request, so its header and body are
		// overwritten here. When it is null the method only logs, nothing is sent, and
		// timeOutAction never runs.
		PKGMETA.CSPkg package = NetworkManager.Instance.sendPkg;
		if (package == null)
		{
			GameDebug.LogError("Network manager's sendPkg pointer is null");
			return;
		}

		// leveID, not petID, is sent as dwItemId and kept for matching the reply.
		buyPetID = leveID;
		
		package.stHead.wMsgID = MARKET_SHOP_BUY_REQ_ID;
		package.stBody.stMarketShopBuyReq = new PKGMETA.CS_PKG_MARKET_SHOP_BUY_REQ();
		package.stBody.stMarketShopBuyReq.dwShopId = (uint)shopID;
		package.stBody.stMarketShopBuyReq.dwItemId = (uint)leveID;

		// If no purchase response arrives within maxWaitTime (30), timeOutAction runs when one was
		// given.
		NetworkTimeOutManager.TimeoutMessage timeoutMessage = new NetworkTimeOutManager.TimeoutMessage();
		timeoutMessage.receiveMessageId = MARKET_SHOP_BUY_RSP_ID;
		timeoutMessage.maxWaitTime = 30.0f;
		timeoutMessage.waitEnableTime = 0;
		timeoutMessage.receiveTimeOut = () => {
			if (timeOutAction != null) {
				timeOutAction();
			}
		};
		NetworkManager.Instance.SendPackage(timeoutMessage);
	}

	/// <summary>
	/// 购买宠物回复
	/// </summary>
	public bool BuyPetItemReply(PKGMETA.SCPkg pkg)
	{
		PKGMETA.SC_PKG_MARKET_SHOP_BUY_NEW_RSP replyMarketShopBuyRsp = pkg.stBody.stMarketShopBuyRspNew;
		if (replyMarketShopBuyRsp.iRet == 0)
		{
			PKGMETA.DT_BUY_ITEM_PAIR pairs = replyMarketShopBuyRsp.astItemList[0];

			// A reply for a different item returns false before anything changes. buySuccess then
			// stays set for a later matching reply.
			if ((int)pairs.iId != buyPetID)
			{
				return false;
			}

			// Server totals replace the local diamond and gold values; no price is subtracted
			// locally.
			PlayerCharacters.Instance.PlayerBag.RoleDiamond = replyMarketShopBuyRsp.dwCurDiamond;
			PlayerCharacters.Instance.PlayerBag.RoleMoney = replyMarketShopBuyRsp.dwCurGold;

			PlayerCharacters.Instance.PlayerBag.equipmentBag.PetBag.AddItem((int)pairs.dwSeq, pairs.iId);

			EventManager.InvokeEventDelegate("NEW_ITEM_NOTIFY", (int)pairs.dwSeq);

            // buySuccess runs after the pet is in the bag and before ADDITEM and the tip window.
            if (buySuccess != null)
            {
                buySuccess();
            }

			EventManager.InvokeEventDelegate("ADDITEM", null);

			TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
			args.title = Localization.Get("BuySuccess");
			EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 260, null, null);
		}
		else if (replyMarketShopBuyRsp.iRet == -34)	//钻石不足
		{
			TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
			args.title = Localization.Get("NotEnoughDiamond");
			EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 34, null, null);
		}
		else if (replyMarketShopBuyRsp.iRet == -33) //金豆不足
		{
			TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
			args.title = Localization.Get("NotEnoughGold");
			EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 18, null, null);
		}

        // Cleared for success, for both shortage codes and for any other code. Other codes show
        // nothing.
        buySuccess = null;

		return true;
	}

	/// <summary>
	/// 检测宠物的商店信息，并将信息返回；
	/// 数据未加载时返回null
	/// </summary>
	/// <returns>The shop item info.</returns>
	/// <param name="petID">宠物ID.</param>
	public PetItemManager.ShopItemInfo CheckPetItemShopInfo(int petID)
	{
		if ((DataManager.GetInstance() == null) ||
		    (DataManager.GetInstance().resContainer == null))
		{
			return null;
		}
		
		PetItemManager.ShopItemInfo info = new PetItemManager.ShopItemInfo();
		
		Dictionary<int, ResBussinessMarket> markets = DataManager.GetInstance().resContainer.GetResBussinessMarketDictionary();
		
		// Scans every market row, and the first pet-typed row whose dwItemID equals petID wins.
		// With no match the result keeps id 0 and zero prices. The reduced prices are never
		// filled.
		foreach (ResBussinessMarket market in markets.Values)
		{
			if ((market.iItemType == (int)PKGMETA.ITEM_TYPE.ITEM_TYPE_PET) && (market.dwItemID == petID))
			{
				info.id = market.iID;
				info.type = (PKGMETA.ITEM_TYPE)market.iItemType;
				info.coinPrices = market.dwPrice;
				info.diamondPrices = market.dwDiamondPrice;

				break;
			}
		}

		return info;
	}

	/// <summary>
	/// Sends an upgrade request for the pet with this sequence number. Nothing is sent when sendPkg
	/// is null, and a timeout shows the CommunicateTimeOut tip.
	/// </summary>
	public void ClickUpgrad(int petSeq)
	{
		PKGMETA.CSPkg package = NetworkManager.Instance.sendPkg;
		if (package != null)
		{
			package.stHead.wMsgID = (ushort)PKGMETA.PKG_ID.CS_PKG_PET_UPGRADE_REQ;
			package.stBody.stPetUpgradeReq = new PKGMETA.CS_PKG_PET_UPGRADE_REQ();
			package.stBody.stPetUpgradeReq.dwSeq = (uint)petSeq;
			
			NetworkTimeOutManager.TimeoutMessage timeoutMessage = new NetworkTimeOutManager.TimeoutMessage();
			timeoutMessage.maxWaitTime = 10.0f;
			timeoutMessage.receiveMessageId = PET_UPGRADE_RSP_ID;
			timeoutMessage.receiveTimeOut = () => {
				TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
				args.title = Localization.Get("CommunicateTimeOut");
				EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 260, null, null);
			};
			NetworkManager.Instance.SendPackage(timeoutMessage);
		}
	}

	private bool Result(PKGMETA.SCPkg pkg)
	{
		if (pkg.stBody.stPetUpgradeRspNew.iRet == 0)
		{
			PKGMETA.SC_PKG_PET_UPGRADE_NEW_RSP upgradeRsp = pkg.stBody.stPetUpgradeRspNew;
			PlayerCharacters.Instance.PlayerBag.RoleDiamond = upgradeRsp.dwCurDiamond;
			PlayerCharacters.Instance.PlayerBag.RoleMoney = upgradeRsp.dwCurGold;
			
			PlayerBag bag = PlayerCharacters.Instance.PlayerBag;
			
			// A sequence missing from petRecord, or a pet already at level 60, leaves the bag
			// unchanged and skips the sound, UpGradeSuccess and the attribute refresh.
			if (bag.equipmentBag.PetBag.petRecord.ContainsKey((int)upgradeRsp.dwSeq))
			{
				PetItem oldPet = bag.equipmentBag.PetBag.petRecord[(int)upgradeRsp.dwSeq];
				if (oldPet.Level < 60)
				{
					// The record is replaced rather than edited: only ID and level carry over, so
					// level 12 becomes a new item at 13, with seq copied next.
					PetItem pet = new PetItem(oldPet.ID, oldPet.Level + 1, -1, 0, 0);
					pet.seq = (int)upgradeRsp.dwSeq;
					bag.equipmentBag.PetBag.petRecord[(int)upgradeRsp.dwSeq] = pet;
					EventManager.InvokeEventDelegate("UpdateItem");
					if (UISoundManager.GetInstance())
					{
						UISoundManager.GetInstance().PlayPetUpgrade();
					}

                    if (UpGradeSuccess != null)
                    {
                        UpGradeSuccess();
                    }

					// Must run after the swap so the equipped pet can be pointed at the new
					// object.
					UpdatePetAttribute(pet.seq);
				}
			}
		}
		else if (pkg.stBody.stPetUpgradeRspNew.iRet == -34)	//钻石不足
		{
			TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
			args.title = Localization.Get("NotEnoughDiamond");
			EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 34, null, null);
		}
		else if (pkg.stBody.stPetUpgradeRspNew.iRet == -33) //金豆不足
		{
			TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
			args.title = Localization.Get("NotEnoughGold");
			EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 18, null, null);
		}
		else
		{
			ErrorMsgHandler.HandleErrorMsg(pkg.stBody.stPetUpgradeRspNew.iRet);
		}

        UpGradeSuccess = null;

		return true;
	}

	/// <summary>
	/// If the upgraded pet is equipped, curPet still refers to the replaced PetItem. This clears
	/// the flag on the old object, points curPet at the new record, marks it equipped and refreshes
	/// GameConfig.
	/// </summary>
	private void UpdatePetAttribute(int seq)
	{
		if (GameConfig.GetInstance() == null)
		{
			return;
		}
		PlayerPetBag petBag = PlayerCharacters.Instance.PlayerBag.equipmentBag.PetBag;
		if (petBag.curPet != null)
		{
			if (petBag.curPet.seq == seq)
			{
				petBag.curPet.isCurEquiped = false;
				petBag.curPet = petBag.petRecord[seq];
				petBag.curPet.isCurEquiped = true;
				
				GameConfig.GetInstance().Refresh();
			}
		}

	}
}
