/*
 * Sends hero and equipment strengthening requests to the server and applies the matching responses
 * to the player's bag. Each public request method fills the shared outgoing package from
 * NetworkManager, sets up a timeout keyed to the expected response code, and sends it. The private
 * handlers registered in Init read the response. When iRet is zero they update hero or equipment
 * state, money and materials, then raise named events and the optional callback. Some requests
 * keep their inputs in fields (materialTemp, matsTmp, equipsTmp, equipmentTemp) so the later
 * handler knows what to take out of the bag, so one request of each kind should be answered before
 * the next is sent. Init must run before any response is handled, and Release removes the same
 * receivers; the static checks and GetEquipmentExpMat only read the bag to help choose what to
 * spend.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Growth
{
	public class StrengthenController
	{
		/// <summary>
		/// Used only as the waitEnableTime of each timeout built below; no gold or exp is
		/// calculated from it in this class.
		/// </summary>
		public const float EquipmentGoldVsExpRate = 0.1f;
		/// <summary>
		/// Created on the first GetInstance call and then reused for every later call.
		/// </summary>
		private static StrengthenController instance;

		/// <summary>
		/// Optional hooks run after a successful response, once the bag and events are updated; a
		/// null hook is skipped.
		/// </summary>
		public Action HeroAddExpCallBack;
		public Action HeroStarUpCallBack;
		public Action HeroColorUpCallBack;
		public Action EquipmentlevelUpCallBack;
		public Action EquipmentResolveCallBack;

		/// <summary>
		/// Material spent by the last HeroAddExp; an ID of -1 means nothing is pending, so
		/// HeroAddExpRSP deletes from the bag only after a request has set it.
		/// </summary>
		TinyMaterialData materialTemp = new TinyMaterialData(-1 , 0);
		/// <summary>
		/// Material ID to count, kept from EquipmentLevelUpNew until EquipmentLevelUpRspNew deletes
		/// those materials and sets the field back to null.
		/// </summary>
		Dictionary<int, int> matsTmp;
		/// <summary>
		/// Equipment seq to equipment type, kept and cleared in the same way as matsTmp.
		/// </summary>
		Dictionary<int, int> equipsTmp;
		/// <summary>
		/// Equipment sent for take-apart; EquipmentResolveRSP removes it from the bag by its seq
		/// and type.
		/// </summary>
		Equipment equipmentTemp;

		public static StrengthenController GetInstance()
		{
			if (instance == null)
			{
				instance = new StrengthenController();
			}
			return instance;
		}

		private StrengthenController()
		{
		}

		/// <summary>
		/// Fetched on each access rather than cached, so it reads whatever
		/// PlayerBagManager.GetInstance returns at that moment.
		/// </summary>
		private PlayerBagManager playerBagManager
		{
			get
			{
				return PlayerBagManager.GetInstance();
			}
		}


		/// <summary>
		/// Each handler returns true when the server reports success and false when it sends an
		/// error code.
		/// </summary>
		public void Init()
		{
			NetworkManager.Instance.AddMsgReceiver((ushort)PKGMETA.MSG_CODE.MSG_CODE_HERO_ADD_EXP_RSP, HeroAddExpRSP);
			NetworkManager.Instance.AddMsgReceiver((ushort)PKGMETA.MSG_CODE.MSG_CODE_HERO_STARUP_RSP, HeroStarUpRSP);
			NetworkManager.Instance.AddMsgReceiver((ushort)PKGMETA.MSG_CODE.MSG_CODE_HERO_COLORUP_RSP, HeroColorUpRSP);
			NetworkManager.Instance.AddMsgReceiver((ushort)PKGMETA.MSG_CODE.MSG_CODE_HERO_LVLUP_RSP, HeroLevelUpRSP);
			NetworkManager.Instance.AddMsgReceiver((ushort)PKGMETA.MSG_CODE.MSG_CODE_EQUIP_EAT_RSP, EquipmentLevelUpRspNew);
			NetworkManager.Instance.AddMsgReceiver((ushort)PKGMETA.MSG_CODE.MSG_CODE_EQUIP_UPGRADE_RSP, EquipmentlevelUpRSP);
			NetworkManager.Instance.AddMsgReceiver((ushort)PKGMETA.MSG_CODE.MSG_CODE_EQUIP_TAKEAPART_RSP, EquipmentResolveRSP);
		}

		/// <summary>
		/// Passes the same method groups as Init, so each removal matches the delegate that was
		/// registered.
		/// </summary>
		public void Release()
		{
			NetworkManager.Instance.RemoveMsgReceiver((ushort)PKGMETA.MSG_CODE.MSG_CODE_HERO_ADD_EXP_RSP, HeroAddExpRSP);
			NetworkManager.Instance.RemoveMsgReceiver((ushort)PKGMETA.MSG_CODE.MSG_CODE_HERO_STARUP_RSP, HeroStarUpRSP);
			NetworkManager.Instance.RemoveMsgReceiver((ushort)PKGMETA.MSG_CODE.MSG_CODE_HERO_COLORUP_RSP, HeroColorUpRSP);
			NetworkManager.Instance.RemoveMsgReceiver((ushort)PKGMETA.MSG_CODE.MSG_CODE_HERO_LVLUP_RSP, HeroLevelUpRSP);
			NetworkManager.Instance.RemoveMsgReceiver((ushort)PKGMETA.MSG_CODE.MSG_CODE_EQUIP_EAT_RSP, EquipmentLevelUpRspNew);
			NetworkManager.Instance.RemoveMsgReceiver((ushort)PKGMETA.MSG_CODE.MSG_CODE_EQUIP_UPGRADE_RSP, EquipmentlevelUpRSP);
			NetworkManager.Instance.RemoveMsgReceiver((ushort)PKGMETA.MSG_CODE.MSG_CODE_EQUIP_TAKEAPART_RSP, EquipmentResolveRSP);
		}



		public void HeroAddExp(int seq, TinyMaterialData material, Action<Hero> update = null)
		{
			// sendPkg is the shared outgoing package; when it is null nothing is sent and no state
			// is stored.
			PKGMETA.CSPkg pkg = NetworkManager.Instance.sendPkg;
			if (pkg != null)
			{
				pkg.stHead.wMsgID = (ushort)PKGMETA.MSG_CODE.MSG_CODE_HERO_ADD_EXP;
				pkg.stBody.stAddExpReq = new PKGMETA.CS_PKG_HERO_ADD_EXP_REQ();
				pkg.stBody.stAddExpReq.stFra = new PKGMETA.DT_NEW_FRAGMENT();
				pkg.stBody.stAddExpReq.dwSeq = (uint)seq;
				pkg.stBody.stAddExpReq.stFra.dwFraId = (UInt32)material.materialID;
				pkg.stBody.stAddExpReq.stFra.dwFraNum = (UInt32)material.number;


				// Logs the exp this request should give, expProvide times number; for example 50
				// per item with 3 items logs 150.
				GameDebug.LogWarning("********send :" + material.materialItem.expProvide*material.number);

				NetworkTimeOutManager.TimeoutMessage timeout = new NetworkTimeOutManager.TimeoutMessage();
				timeout.maxWaitTime = 10f;
				timeout.receiveMessageId = (ushort)PKGMETA.MSG_CODE.MSG_CODE_HERO_ADD_EXP_RSP;
				timeout.waitEnableTime = EquipmentGoldVsExpRate;
				// Stored so the response can take this material out of the bag; a second call
				// before the response overwrites it.
				materialTemp = material;
				NetworkManager.Instance.SendPackage(null);
			}
		}


		/// <summary>
		/// A response body without the add-exp part throws rather than returning false.
		/// </summary>
		bool HeroAddExpRSP(PKGMETA.SCPkg pkg)
		{
			PKGMETA.SC_PKG_HERO_ADD_EXP_RSP resp = pkg.stBody.stAddExpRsp;
			if (resp == null)
			{
				throw new NullReferenceException("SC_PKG_HERO_ADD_EXP_RSP is null");
			}

			if (resp.iRet == 0)
			{
				int seq = (int)resp.dwSeq;
				// The level is read before and after CurrentExp is set, so the level-up event
				// fires only when the new exp changes CurrentLevel.
				int oldLevel = playerBagManager.heroContainer[seq].CurrentLevel;
				GameDebug.LogWarning("******=======Hero.exp : " + playerBagManager.heroContainer[seq].CurrentExp);
				// The server's dwExp is assigned, not added, so it replaces the local value.
				playerBagManager.heroContainer[seq].CurrentExp = (int)resp.dwExp;
				GameDebug.LogWarning("******-------add exp : " + resp.dwExp);
				GameDebug.LogWarning("******=======Hero.exp : " + playerBagManager.heroContainer[seq].CurrentExp);
				int nowLevel = playerBagManager.heroContainer[seq].CurrentLevel;
				// Deletes the pending material once, then resets its ID to -1 so a repeated
				// response does not delete it again.
				if (materialTemp.materialID != -1)
				{
					playerBagManager.materialContainer.Delete(materialTemp);
					materialTemp.materialID = -1;
				}
				EventManager.InvokeEventDelegate("HERO_STRENGTHEN_CHANGE", playerBagManager.heroContainer[seq]);

				if (oldLevel != nowLevel)
				{
					EventManager.InvokeEventDelegate("HERO_STRENGTHEN_LEVEL_UP", playerBagManager.heroContainer[seq]);
				}
				
				if (HeroAddExpCallBack != null)
				{
					HeroAddExpCallBack();
				}
				return true;
			}
			else
			{
				GameDebug.LogError("hero add Exp error:" + (PKGMETA.ERROR_CODE)resp.iRet);
				return false;
			}
		}

		public void HeroLevelUp(int seq)
		{
			// Throws before anything is sent when seq is not in the container or the hero is
			// already at max level, so callers should check first.
			if (!playerBagManager.heroContainer.ContainsSeq(seq) || playerBagManager.heroContainer[seq].isMaxLevel)
			{
				throw new ArgumentException("hero not exist or 'hero is max star, do not enable level-up' ");
			}

			PKGMETA.CSPkg pkg = NetworkManager.Instance.sendPkg;
			if (pkg != null)
			{
				pkg.stHead.wMsgID = (ushort)PKGMETA.MSG_CODE.MSG_CODE_HERO_LVLUP;
				pkg.stBody.stHeroLvlUpReq = new PKGMETA.CS_PKG_HERO_LVLUP_REQ();
				pkg.stBody.stHeroLvlUpReq.dwSeq = (uint)seq;

				NetworkTimeOutManager.TimeoutMessage timeout = new NetworkTimeOutManager.TimeoutMessage();
				timeout.maxWaitTime = 10f;
				timeout.receiveMessageId = (ushort)PKGMETA.MSG_CODE.MSG_CODE_HERO_LVLUP_RSP;
				timeout.waitEnableTime = EquipmentGoldVsExpRate;

				NetworkManager.Instance.SendPackage(timeout);
			}

		}


		bool HeroLevelUpRSP(PKGMETA.SCPkg pkg)
		{
			PKGMETA.SC_PKG_HERO_LVLUP_RSP resp = pkg.stBody.stHeroLvlUpRsp;
			if (resp == null)
			{
				throw new NullReferenceException("SC_PKG_HERO_LVLUP_RSP is null");
			}

			if (resp.iRet == 0)
			{
				int seq = (int)resp.dwSeq;

				// Gold is not taken from the response here: the client subtracts NextLevelGold
				// before raising the level. For example RoleMoney 1000 and NextLevelGold 200
				// leaves 800.
				PlayerCharacters.Instance.PlayerBag.RoleMoney -= (uint)playerBagManager.heroContainer[seq].NextLevelGold;

				playerBagManager.heroContainer[seq].CurrentLevel++;
				EventManager.InvokeEventDelegate("HERO_STRENGTHEN_CHANGE", playerBagManager.heroContainer[seq]);


				EventManager.InvokeEventDelegate("HERO_STRENGTHEN_LEVEL_UP", playerBagManager.heroContainer[seq]);

				if (HeroColorUpCallBack != null)
				{
					HeroColorUpCallBack();
				}
				return true;
			}
			else
			{
				GameDebug.LogError("hero level up error:" + (PKGMETA.ERROR_CODE)resp.iRet);
				return false;
			}
		}



		public void HeroStarUp(int seq)
		{
			// Throws before sending when the hero is missing or already at max star.
			if (!playerBagManager.heroContainer.ContainsSeq(seq) || playerBagManager.heroContainer[seq].isMaxStar)
			{
				throw new ArgumentException("hero not exist or 'hero is max star, do not enable star-up' ");
			}

			PKGMETA.CSPkg pkg = NetworkManager.Instance.sendPkg;
			if (pkg != null)
			{
				pkg.stHead.wMsgID = (ushort)PKGMETA.MSG_CODE.MSG_CODE_HERO_STARUP;
				pkg.stBody.stStarupReq = new PKGMETA.CS_PKG_HERO_STARUP_REQ();
				pkg.stBody.stStarupReq.dwSeq = (uint)seq;

				NetworkTimeOutManager.TimeoutMessage timeout = new NetworkTimeOutManager.TimeoutMessage();
				timeout.maxWaitTime = 10f;
				timeout.receiveMessageId = (ushort)PKGMETA.MSG_CODE.MSG_CODE_HERO_STARUP_RSP;
				timeout.waitEnableTime = EquipmentGoldVsExpRate;
				NetworkManager.Instance.SendPackage(timeout);
			}
		}

		bool HeroStarUpRSP(PKGMETA.SCPkg pkg)
		{
			PKGMETA.SC_PKG_HERO_STARUP_RSP resp = pkg.stBody.stStarupRsp;
			if (resp == null)
			{
				throw new NullReferenceException("SC_PKG_HERO_STARUP_RSP is null");
			}

			if (resp.iRet == 0)
			{
				int seq = (int)resp.dwSeq;
				// Removes the hero's SoulStone material data from the bag before the star is
				// raised by one.
				playerBagManager.materialContainer.Delete(playerBagManager.heroContainer[seq].SoulStone);
				playerBagManager.heroContainer[seq].CurrentStar++;

				EventManager.InvokeEventDelegate("HERO_STRENGTHEN_CHANGE", playerBagManager.heroContainer[seq]);
				EventManager.InvokeEventDelegate("HERO_STRENGTHEN_STAR_UP", playerBagManager.heroContainer[seq]);

				if (HeroStarUpCallBack != null)
				{
					HeroStarUpCallBack();
				}

				return true;
			}
			else
			{
				GameDebug.LogError("Hero star up error:" + (PKGMETA.ERROR_CODE)resp.iRet);
				return false;
			}
		}


		public void HeroColorUp(int seq)
		{
			// Throws before sending when the hero is missing or already at max color.
			if (!playerBagManager.heroContainer.ContainsSeq(seq) || playerBagManager.heroContainer[seq].isMaxColor)
			{
				throw new ArgumentException("hero not exist or 'hero is max color, do not enable color-up' ");
			}

			PKGMETA.CSPkg pkg = NetworkManager.Instance.sendPkg;
			if (pkg != null)
			{
				pkg.stHead.wMsgID = (ushort)PKGMETA.MSG_CODE.MSG_CODE_HERO_COLORUP;
				pkg.stBody.stColorupReq = new PKGMETA.CS_PKG_HERO_COLORUP_REQ();
				pkg.stBody.stColorupReq.dwSeq = (uint)seq;

				NetworkTimeOutManager.TimeoutMessage timeout = new NetworkTimeOutManager.TimeoutMessage();
				timeout.maxWaitTime = 10f;
				timeout.receiveMessageId = (ushort)PKGMETA.MSG_CODE.MSG_CODE_HERO_COLORUP_RSP;
				timeout.waitEnableTime = EquipmentGoldVsExpRate;
				NetworkManager.Instance.SendPackage(timeout);
			}
		}

		bool HeroColorUpRSP(PKGMETA.SCPkg pkg)
		{
			PKGMETA.SC_PKG_HERO_COLORUP_RSP resp = pkg.stBody.stColorupRsp;
			if (resp == null)
			{
				throw new NullReferenceException("SC_PKG_HERO_COLORUP_RSP is null");
			}

			if (resp.iRet == 0)
			{
				int seq = (int)resp.dwSeq;
				// Only the first entry of upgradeMatarials is deleted from the bag here.
				TinyMaterialData tinyMat = playerBagManager.heroContainer[seq].upgradeMatarials[0];
				playerBagManager.materialContainer.Delete(tinyMat);
				Hero heroTmp = playerBagManager.heroContainer[seq];
				// Color moves one step through the enum by way of its int value, for example 2
				// becomes 3; the same response also raises the level by one.
				heroTmp.CurrentColor = (Hero.HeroColor)((int)heroTmp.CurrentColor + 1);
				playerBagManager.heroContainer[seq].CurrentLevel++;


				EventManager.InvokeEventDelegate("HERO_STRENGTHEN_CHANGE", playerBagManager.heroContainer[seq]);


				// This event carries the hero's lastUnlockSkill rather than the hero.
				SkillObj skill = playerBagManager.heroContainer[seq].lastUnlockSkill;
				EventManager.InvokeEventDelegate("HERO_STRENGTHEN_COLOR_UP ", skill);


				if (HeroColorUpCallBack != null)
				{
					HeroColorUpCallBack();
				}
				return true;
			}
			else
			{
				GameDebug.LogError("Hero color up error:" + (PKGMETA.ERROR_CODE)resp.iRet);
				return false;
			}
		}


		/// <summary>
		/// mats maps material ID to count and equips maps equipment seq to type; both are written
		/// into the request's fixed lists and kept until the response arrives.
		/// </summary>
		public void EquipmentLevelUpNew(Equipment equipment,Dictionary<int, int> mats,Dictionary<int,int> equips)
		{
			PKGMETA.CSPkg pkg = NetworkManager.Instance.sendPkg;

			if (pkg != null)
			{
				matsTmp = mats;
				equipsTmp = equips;
				
				pkg.stHead.wMsgID = (ushort)PKGMETA.MSG_CODE.MSG_CODE_EQUIP_EAT;
				pkg.stBody.stEquipEatReq = new PKGMETA.CS_PKG_EQUIP_EAT_REQ();
				pkg.stBody.stEquipEatReq.dwSeq = (UInt32)equipment.seq;
				pkg.stBody.stEquipEatReq.dwType = (UInt32)equipment.equipmentType;
				pkg.stBody.stEquipEatReq.dwEatMatCnt = (UInt32)mats.Count;

				// i advances in the second statement, so both fields of one entry share a slot;
				// two materials fill slots 0 and 1 and dwEatMatCnt is 2.
				int i = 0;
				foreach (var item in mats)
				{
					pkg.stBody.stEquipEatReq.astEatMatList[i].dwFraId = (UInt32)item.Key;
					pkg.stBody.stEquipEatReq.astEatMatList[i++].dwFraNum = (UInt32)item.Value;
				}
				// Reset so the equipment list also starts at slot 0.
				i = 0;
				pkg.stBody.stEquipEatReq.dwEatSeqCnt = (UInt32)equips.Count;
				foreach (var item in equips)
				{
					pkg.stBody.stEquipEatReq.astEatSeqList[i].dwSeq = (UInt32)item.Key;
					pkg.stBody.stEquipEatReq.astEatSeqList[i++].dwType = (UInt32)item.Value;
				}



				NetworkTimeOutManager.TimeoutMessage timeout = new NetworkTimeOutManager.TimeoutMessage();
				timeout.maxWaitTime = 10f;
				timeout.receiveMessageId = (ushort)PKGMETA.MSG_CODE.MSG_CODE_EQUIP_EAT_RSP;
				timeout.waitEnableTime = EquipmentGoldVsExpRate;
				NetworkManager.Instance.SendPackage(timeout);
			}
		}

		/// <summary>
		/// Needs an earlier EquipmentLevelUpNew to have stored matsTmp and equipsTmp, since both
		/// are looped over here without a null check.
		/// </summary>
		bool EquipmentLevelUpRspNew(PKGMETA.SCPkg pkg)
		{


			PKGMETA.SC_PKG_EQUIP_EAT_RSP resp = pkg.stBody.stEquipEatRsp;
			if (resp == null)
			{
				throw new NullReferenceException("SC_PKG_EQUIP_EAT_RSP is null");
			}

			if (resp.iRet == 0)
			{
				// Gold and diamonds are replaced with the server's totals rather than reduced
				// locally.
				PlayerCharacters.Instance.PlayerBag.RoleMoney = resp.dwCurGold;
				PlayerCharacters.Instance.PlayerBag.RoleDiamond = resp.dwCurDiamond;
				// The equipment is found by seq alone, while EquipmentlevelUpRSP also passes the
				// type.
				Equipment equip = playerBagManager.GetEquipment((int)resp.dwSeq);
				equip.CurrentExp = (int)resp.dwExp;

				foreach (var item in equipsTmp)
				{
					playerBagManager.Delete(item.Key,item.Value);	
				}
				equipsTmp = null;
				foreach (var item in matsTmp)
				{
					playerBagManager.materialContainer.Delete(item.Key,item.Value);
				}
				matsTmp = null;
				EventManager.InvokeEventDelegate("EUQIPMENT_LEVEL_UP", equip);

				if (EquipmentlevelUpCallBack != null)
				{
					EquipmentlevelUpCallBack();
				}

				return true;
			}
			else
			{
				GameDebug.LogError("Equipment level up error:" + (PKGMETA.ERROR_CODE)resp.iRet);
				return false;
			}

		}
		/// <summary>
		/// Upgrades without consuming anything; the response sets money from the server and raises
		/// the level by one.
		/// </summary>
		public void EquipmentLevelUp(Equipment equipment)
		{
			PKGMETA.CSPkg pkg = NetworkManager.Instance.sendPkg;
			if (pkg != null)
			{
				pkg.stHead.wMsgID = (ushort)PKGMETA.MSG_CODE.MSG_CODE_EQUIP_UPGRADE;
				pkg.stBody.stEquipUpgradeReq = new PKGMETA.CS_PKG_EQUIP_UPGRADE_REQ();
				pkg.stBody.stEquipUpgradeReq.dwSeq = (UInt32)equipment.seq;
				pkg.stBody.stEquipUpgradeReq.dwType = (UInt32)equipment.equipmentType;

				NetworkTimeOutManager.TimeoutMessage timeout = new NetworkTimeOutManager.TimeoutMessage();
				timeout.maxWaitTime = 10f;
				timeout.receiveMessageId = (ushort)PKGMETA.MSG_CODE.MSG_CODE_EQUIP_UPGRADE_RSP;
				timeout.waitEnableTime = EquipmentGoldVsExpRate;
				NetworkManager.Instance.SendPackage(timeout);
			}
		}


		bool EquipmentlevelUpRSP(PKGMETA.SCPkg pkg)
		{
			PKGMETA.SC_PKG_EQUIP_UPGRADE_RSP resp = pkg.stBody.stEquipUpgradeRsp;
			if (resp == null)
			{
				throw new NullReferenceException("SC_PKG_EQUIP_UPGRADE_RSP is null");
			}

			if (resp.iRet == 0)
			{
				// The equipment is found by both seq and type from the response.
				Equipment equip = playerBagManager.GetEquipment((int)resp.dwSeq, (int)resp.dwType);
				PlayerCharacters.Instance.PlayerBag.RoleMoney = resp.dwCurGold;
				PlayerCharacters.Instance.PlayerBag.RoleDiamond = resp.dwCurDiamond;
				equip.CurrentLevel++;

				EventManager.InvokeEventDelegate("EUQIPMENT_LEVEL_UP", equip);
			
				if (EquipmentlevelUpCallBack != null)
				{
					EquipmentlevelUpCallBack();
				}
			
				return true;
			}
			else
			{
				GameDebug.LogError("Equipment level up error:" + (PKGMETA.ERROR_CODE)resp.iRet);
				return false;
			}
		}


		// 装备分解
		public void EquipmentResolve(Equipment equipment)
		{
			PKGMETA.CSPkg pkg = NetworkManager.Instance.sendPkg;
			if (pkg != null)
			{
				pkg.stHead.wMsgID = (ushort)PKGMETA.MSG_CODE.MSG_CODE_EQUIP_TAKEAPART;
				pkg.stBody.stEquipTakeApartReq = new PKGMETA.CS_PKG_EQUIP_TAKEAPART_REQ();
				pkg.stBody.stEquipTakeApartReq.dwSeq = (UInt32)equipment.seq;
				pkg.stBody.stEquipTakeApartReq.dwType = (UInt32)equipment.equipmentType;

				



				NetworkTimeOutManager.TimeoutMessage timeout = new NetworkTimeOutManager.TimeoutMessage();
				timeout.maxWaitTime = 10f;
				timeout.receiveMessageId = (ushort)PKGMETA.MSG_CODE.MSG_CODE_EQUIP_TAKEAPART_RSP;
				timeout.waitEnableTime = EquipmentGoldVsExpRate;
				// Stored so the response knows which equipment to remove, since the handler does
				// not use the response's seq for that.
				equipmentTemp = equipment;
				NetworkManager.Instance.SendPackage(timeout);
			}
		}


		bool EquipmentResolveRSP(PKGMETA.SCPkg pkg)
		{
			PKGMETA.SC_PKG_EQUIP_TAKEAPART_RSP resp = pkg.stBody.stEquipTakeApartRsp;
			if (resp == null)
			{
				throw new NullReferenceException("SC_PKG_EQUIP_TAKEAPART_RSP is null");
			}

			if (resp.iRet == 0)
			{
				// Uses the stored equipment, so this needs a matching EquipmentResolve call before
				// the response.
				playerBagManager.Remove(equipmentTemp.seq, (int)equipmentTemp.equipmentType);
				equipmentTemp = null;
				List<MaterialItem> items = new List<MaterialItem>();
				// resp.dwFraNum is the number of entries in astFraList; each entry's own dwFraNum
				// is its quantity.
				for (int i = 0; i < resp.dwFraNum; i++)
				{
					int materialId = (int)resp.astFraList[i].dwFraId;
					int number = (int)resp.astFraList[i].dwFraNum;

					MaterialItem itemTmp = new MaterialItem(materialId, number);

					// A material already in the bag has its count raised, for example 5 held plus
					// 3 received gives 8; a new ID is added as this item.
					if (playerBagManager.materialContainer.Contains(itemTmp.ID))
					{
						playerBagManager.materialContainer[itemTmp.ID].number += itemTmp.number;
					}
					else
					{
						playerBagManager.materialContainer.Add(itemTmp);
					}
					// The event list holds the amounts received, not the bag totals.
					items.Add(itemTmp);
				}

				PlayerCharacters.Instance.PlayerBag.RoleMoney = resp.dwCurGold;
				EventManager.InvokeEventDelegate("EQUIPMENT_RESOLVE", items);
				items = null;

				if (EquipmentResolveCallBack != null)
				{
					EquipmentResolveCallBack();
				}
				return true;
			}
			else
			{
				GameDebug.LogError("Equipment resolve error:" + (PKGMETA.ERROR_CODE)resp.iRet);
				return false;
			}
		}




		// 检查
		public static bool CheckColorUp(Hero hero)
		{
			// Returns false at the first material whose held count is below the required number;
			// an empty list returns true.
			foreach (var item in hero.upgradeMatarials)
			{
				if (PlayerBagManager.GetInstance().materialContainer.GetNumber(item.materialID) < item.number)
				{
					return false;
				}
			}

			return true;
		}
		// 检查
		public static bool CheckStarUp(Hero hero)
		{
			// Compares the held count of the soul stone's ID with SoulstoneNumber, not with the
			// SoulStone entry's own number.
			return PlayerBagManager.GetInstance().materialContainer.GetNumber(hero.SoulStone.materialID) >= hero.SoulstoneNumber;
		}
		public static bool CheckLevelUp(Equipment equipment)
		{
			return true;
		}

		/// <summary>
		/// Returns materials with expProvide above zero, in container order, followed by spare
		/// equipment sorted by grade color. The currently equipped weapon, mount and ornament and
		/// the target equipment itself are left out.
		/// </summary>
		public List<object> GetEquipmentExpMat(Equipment equipment)
		{
			List<object> items = new List<object>();

			List<Equipment> equipments = new List<Equipment>();
			List<Weapon> weapons = PlayerBagManager.GetInstance().weaponContainer.ToList();
			weapons.Remove(PlayerBagManager.GetInstance().currentWeapon);
			// The target is removed only from the container that holds it, so the cast matches
			// that container's type.
			if (PlayerBagManager.GetInstance().weaponContainer.ContainsEquipment(equipment))
			{
				weapons.Remove(equipment as Weapon);
			}
			List<Equipment> mounts = PlayerBagManager.GetInstance().mountContainer.ToBaseList();
			mounts.Remove(PlayerBagManager.GetInstance().currentMount);
			if (PlayerBagManager.GetInstance().mountContainer.ContainsEquipment(equipment))
			{
				mounts.Remove(equipment as Mount);
			}
			List<Equipment>omaments = PlayerBagManager.GetInstance().ornamentContainer.ToBaseList();
			omaments.Remove(PlayerBagManager.GetInstance().currentOrnament);
			if (PlayerBagManager.GetInstance().ornamentContainer.ContainsEquipment(equipment))
			{
				omaments.Remove(equipment as Ornament);
			}


			foreach (var item in weapons)
			{
				equipments.Add(item);
			}
			foreach (var item in mounts)
			{
				equipments.Add(item);
			}
			foreach (var item in omaments)
			{
				equipments.Add(item);
			}

			// Sorts ascending by gradeColor, then by ID; gradeColor 1 with ID 7 comes before
			// gradeColor 2 with ID 3.
			equipments.Sort((l ,r) => 
			{
				if (l.gradeColor < r.gradeColor)
				{
					return -1;
				}
				else if (l.gradeColor > r.gradeColor)
				{
					return 1;
				}
				else
				{
					return l.ID.CompareTo(r.ID);
				}
			});

			foreach (MaterialItem item in PlayerBagManager.GetInstance().materialContainer.ToList())
			{
				if (item.expProvide > 0)
				{
					items.Add(item);
				}
			}

			foreach (var item in equipments)
			{
				items.Add(item);
			}
			
			return items;
		}
	}
}
