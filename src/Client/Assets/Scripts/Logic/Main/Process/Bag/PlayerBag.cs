/*
 * Holds the client-side copy of the player's inventory. It keeps stackable props in a dictionary
 * keyed by prop id, along with a single lottery prop and the gold, diamond and stamina-purchase
 * counters. Heroes, weapons, mounts and pets are handed to a PlayerEquipmentBag, and fragments to
 * a PlayerMaterialBag. The constructor registers seven network receivers and two event handlers,
 * and Release removes the same ones, so every constructed instance needs a matching Release. The
 * login reply unpacks a player blob and rebuilds every container. Sell and expand requests go
 * through the shared send package, and their replies update money, capacity and tips. Capacity
 * checks add what a chest would occupy to the current item count and compare the total against the
 * static curBagCapacity.
 */
using System;
using System.Collections.Generic;
using PKGMETA;
using OvRes;
using Growth;
using DG.Tweening;

// 由于两个界面（背包和合成）中都存在材料背包，所以这里暂时另开一个成员变量。

public class PlayerBag
{
	/// <summary>
	/// Stackable props keyed by prop id, so at most one PropItem exists per id; all Add paths below
	/// either check ContainsKey first or rebuild the dictionary from a cleared state.
	/// </summary>
	public Dictionary<int, PropItem> props;
	/// <summary>
	/// Ids of props passed to UseProp, each recorded once; repeat uses only log a warning.
	/// </summary>
	public List<int> propsUsedData;
	/// <summary>
	/// Set at login and by SetLotteryProp; an id of 0 from the server yields a default-constructed
	/// PropItem rather than null.
	/// </summary>
	public PropItem lotteryProp;
	/// <summary>
	/// Invoked by BuyPropReply after a lottery purchase; when nothing is subscribed, the
	/// BUY_PROP_REPLY event for that purchase is not raised either.
	/// </summary>
	public Action<PropItem> lotteryPropUpdated;

	/// <summary>
	/// Written by the SETBAGMENUVIEWMODE event through SetViewMode.
	/// </summary>
	public BagViewMode curViewMode = BagViewMode.BagViewMode_all;
	private uint roleDiamond;
	private uint roleMoney;
	private uint buyStaminaTimeRemain;

	/// <summary>
	/// Seqs announced by NEW_ITEM_NOTIFY; created lazily on the first notify and consumed one entry
	/// at a time by CheckIsNewItem.
	/// </summary>
	private List<int> newItemList;

	public PlayerEquipmentBag equipmentBag = null;
	public PlayerMaterialBag materialBag = null;

	public static TipsWindow.ExpandTipWndArgs.eType expandTipWndArgsType;

	/// <summary>
	/// Items from the last SendSellItem, kept so OnSellReply can delete exactly those items once
	/// the server confirms; a second sell sent before the reply replaces this list.
	/// </summary>
	private List<BaseEquipmentItem> cacheList = new List<BaseEquipmentItem>();


	/// <summary>
	/// Both sub-bags are created before the network receivers and event handlers are registered, so
	/// any handler that runs afterwards has bags to write into.
	/// </summary>
	public  PlayerBag(){
		props = new Dictionary<int, PropItem> ();
		propsUsedData = new List<int>();
		equipmentBag = new PlayerEquipmentBag ();
		materialBag = new PlayerMaterialBag ();
		MessageInit();
		
		OnLocalize();
		EventManager.RegisterHandler("NEW_ITEM_NOTIFY",OnNewItemNotify);
		EventManager.RegisterHandler("SETBAGMENUVIEWMODE",SetViewMode);
	}
	
	/// <summary>
	/// Static, so the value is shared by every PlayerBag; the growth-item checks and the prop-bag
	/// checks (IsPropBagFull, RemainGridCount) both measure against this one number.
	/// </summary>
	public static int curBagCapacity = 0;
	
	/// <summary>
	/// True when any of the hero, mount, weapon or pet bags reports an item needing upgrade.
	/// </summary>
	public bool HasItemNeedUpgrade
	{
		get{ 
			if( equipmentBag.HeroBag.HasItemNeedUpgrade ||
			    equipmentBag.MountBag.HasItemNeedUpgrade ||
			    equipmentBag.WeaponBag.HasItemNeedUpgrade ||
			    equipmentBag.PetBag.HasItemNeedUpgrade
			  ){
				return true;
			}
			return false;
		}
	}
	
	public static void InitConfigMap()
	{
	}

	/// <summary>
	/// Sub-bags are released and set to null here, so any member that touches equipmentBag or
	/// materialBag after Release throws NullReferenceException. The receivers removed below mirror
	/// MessageInit one for one.
	/// </summary>
	public void Release()
	{
		equipmentBag.Release ();
		equipmentBag = null;
		materialBag.Release ();
		materialBag = null;

		NetworkManager.Instance.RemoveMsgReceiver(1031,BuyPropReply);//商店
	    NetworkManager.Instance.RemoveMsgReceiver(1122,RevivalReply);//过关失败与成功复活
		NetworkManager.Instance.RemoveMsgReceiver (902, OnGMAddItem);
		NetworkManager.Instance.RemoveMsgReceiver ((int)MESSAGE_ID.ID_SC_PKG_ITEM_SELL_RSP, OnSellReply);
		NetworkManager.Instance.RemoveMsgReceiver(MSGID.MSG_ROLE_LOGIN_RSP, InitAllBag);//初始化背包
		NetworkManager.Instance.RemoveMsgReceiver( (int)MESSAGE_ID.ID_SC_PKG_CHEST_OPEN_NEW_RSP , OpenChestReply );


		NetworkManager.Instance.RemoveMsgReceiver((int)MESSAGE_ID.ID_SC_PKG_BAG_EXPAND_RSP , OnExpandBag );


		EventManager.RemoveHandler("NEW_ITEM_NOTIFY",OnNewItemNotify);
		EventManager.RemoveHandler("SETBAGMENUVIEWMODE",SetViewMode);
	}

	/// <summary>
	/// obj must be a boxed int; unboxing any other type throws InvalidCastException before the enum
	/// cast.
	/// </summary>
	private void SetViewMode(object obj)
	{
		curViewMode = (BagViewMode)(int)obj;
	}
	
	/// <summary>
	/// Builds one sell request covering all given items and sends it; nothing happens when the
	/// shared send package is null.
	/// </summary>
	public void SendSellItem( List< BaseEquipmentItem > itemList )
	{
		PKGMETA.CSPkg package = NetworkManager.Instance.sendPkg;
		if( package != null )
		{
			// Stored before sending so the reply handler can remove these items.
			cacheList = itemList;
			package.stHead.wMsgID = (int)MESSAGE_ID.ID_CS_PKG_ITEM_SELL_REQ;
			package.stBody.stItemSellReq = new PKGMETA.CS_PKG_ITEM_SELL_REQ();
			package.stBody.stItemSellReq.dwCount = (uint)itemList.Count;
			DebugHelper.LogSell("sendSellItem Count : " + itemList.Count);

			// Slot i of the request array is filled in place, so the request count and the filled
			// slots line up with itemList order.
			for( int i = 0 ; i < itemList.Count ; ++i )
			{
				BaseEquipmentItem baseEquipItem = itemList[i];
				PKGMETA.DT_ITEM serverItem = package.stBody.stItemSellReq.astItemIdList[i];
				serverItem.dwType = (uint)baseEquipItem.itemType;
				serverItem.dwSeq = (uint)baseEquipItem.seq;
				DebugHelper.LogSell(" serverItem.dwItemType : " + serverItem.dwType);
				DebugHelper.LogSell(" serverItem.dwSeq : " + serverItem.dwSeq);
				// Materials carry id and amount in a fragment payload, and their outer seq is
				// overwritten with GetSeq(), the same seq DelItem(List) uses when the sale
				// succeeds.
				if(baseEquipItem is MaterialItem)
				{
					MaterialItem materialItem = (MaterialItem)baseEquipItem;
					serverItem.stItem.stFragmentItem = new PKGMETA.DT_MATERIAL();
					serverItem.stItem.stFragmentItem.dwItemId = (uint)baseEquipItem.ID;
					serverItem.stItem.stFragmentItem.dwItemNum = (uint)materialItem.number;
					serverItem.dwSeq = (baseEquipItem as MaterialItem).GetSeq();

					DebugHelper.LogSell("is MaterialItem , Number is " + serverItem.stItem.stFragmentItem.dwItemNum);
				}
				else
				{
					// For growth items the nested payload seq is zeroed; the item is identified by
					// the outer dwSeq set above. Types outside the four listed cases are sent with
					// only type and seq.
					PKGMETA.ITEM_TYPE growthType = ( PKGMETA.ITEM_TYPE)baseEquipItem.itemType;
					switch( growthType )
					{
					case PKGMETA.ITEM_TYPE.ITEM_TYPE_HERO:
						PKGMETA.DT_HERO sellHero = new PKGMETA.DT_HERO();
						sellHero.iHeroID = baseEquipItem.levelID;
						sellHero.iHeroLevel = (int)baseEquipItem.Level;
						sellHero.iOrderGrade = baseEquipItem.gradeNum;
						sellHero.dwExp = baseEquipItem.experience;
						sellHero.dwSeq = 0; 
						serverItem.stItem.stHeroItem = sellHero;
						break;
					case PKGMETA.ITEM_TYPE.ITEM_TYPE_MOUNT:
						PKGMETA.DT_MOUNT sellMount = new PKGMETA.DT_MOUNT();
						sellMount.iMountId = baseEquipItem.levelID;
						sellMount.iOrderGrade = baseEquipItem.gradeNum;
						sellMount.dwExp = baseEquipItem.experience;
						sellMount.dwSeq = 0; 
						serverItem.stItem.stMountItem = sellMount;
						break;
					case PKGMETA.ITEM_TYPE.ITEM_TYPE_WEAPON:
						PKGMETA.DT_WEAPON sellWeapon = new PKGMETA.DT_WEAPON();
						sellWeapon.iWeaponID = baseEquipItem.levelID;
						sellWeapon.iWeaponLevel = (int)baseEquipItem.Level;
						sellWeapon.iOrderGrade = baseEquipItem.gradeNum;
						sellWeapon.dwExp = baseEquipItem.experience;
						sellWeapon.dwSeq = 0; 
						serverItem.stItem.stWeaponItem = sellWeapon;
						break;
					case PKGMETA.ITEM_TYPE.ITEM_TYPE_PET:
						PKGMETA.DT_PET sellPet = new PKGMETA.DT_PET();
						sellPet.iPetID = baseEquipItem.levelID;
						sellPet.iPetLevel = (int)baseEquipItem.Level;
						sellPet.iOrderGrade = baseEquipItem.gradeNum;
						sellPet.dwExp = baseEquipItem.experience;
						sellPet.dwSeq = 0;
						serverItem.stItem.stPetItem = sellPet;
						break;
					default:
						break;
					} // end of switch
				} // end of else
			}

			// The timeout manager waits up to 10 seconds for the sell response id before giving
			// up.
			NetworkTimeOutManager.TimeoutMessage msg = new NetworkTimeOutManager.TimeoutMessage();
			msg.maxWaitTime = 10f;
			msg.receiveMessageId = (int)PKGMETA.MESSAGE_ID.ID_SC_PKG_ITEM_SELL_RSP;
			msg.waitEnableTime = 0.1f;
			NetworkManager.Instance.SendPackage(msg);
		}
	}
	
	/// <summary>
	/// On a zero return code the sale is applied locally. Gold is added, the cached items are
	/// deleted, stackable material counts are replaced with the server's, the bag menu is refreshed
	/// and upgrade flags are cleared. A success tip then shows the gold formatted with N0 (group
	/// separators, no decimals). Any other code goes to the shared error handler and returns false.
	/// </summary>
	private bool OnSellReply(PKGMETA.SCPkg pkg)
	{
		PKGMETA.SC_PKG_ITEM_SELL_RSP msgBody = pkg.stBody.stItemSellRsp;
		if (msgBody.iRet == 0) 
		{
			DebugHelper.LogSell("OnSellReply err none!");
			DebugHelper.LogSell("OnSellReply gold " + msgBody.dwGold);
			PlayerCharacters.Instance.PlayerBag.RoleMoney += msgBody.dwGold;


			DelItem(cacheList);
			// The response's stackable list carries the remaining counts of partly sold material
			// stacks; see UpdateStackableMaterialNum, which applies only the fragment entries.
			UpdateStackableMaterialNum(msgBody.astStackableItems , msgBody.iStackableCount );

			EventManager.InvokeEventDelegate("UPDATE_BAG_MENU",true);
			ClearUpgradeFlag();
			TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
			args.title = string.Format(Localization.Get("SellingSuccess"), msgBody.dwGold.ToString("N0"));
			args.fxType = (int)TipsWindow.FxType.SuccessType;
			EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 260, null, null);

			//播放出售音效
			if(UISoundManager.GetInstance()!=null)
			{
				UISoundManager.GetInstance().PlaySell();
			}

			return true;
		}
		else
		{
			ErrorMsgHandler.HandleErrorMsg(msgBody.iRet);
		}
		return false;
	}






	/// <summary>
	/// Sums the slots each listed chest would fill. A need of zero always passes, even when the bag
	/// is already over capacity. Example: 48 items, capacity 50, chests needing 3 slots gives 51
	/// &gt; 50, so false.
	/// </summary>
	public bool TestBagCapacity( uint[] chestIdList , uint count )
	{
		int needCapacity = 0;
		for (int i = 0; i < (int)count; ++i) 
		{
			uint chestId = chestIdList[i];
			needCapacity += GetChestItemCount(chestId);
		}

		if( needCapacity == 0 )
		{
			return true;
		}

		// Uses AllItemCount from the two sub-bags, not AllItemCountNew, which RemainCapacity uses.
		return AllItemCount + needCapacity <= curBagCapacity ;
	}

	public bool TestBagCapacity( PKGMETA.DT_CHEST_ITEM[] astItemList , uint count )
	{
		int needCapacity = GetChestItemCount(astItemList , count);

		if( needCapacity == 0 )
		{
			return true;
		}
		return AllItemCount + needCapacity <= curBagCapacity ;		
	}

	public bool TestBagCapacity( uint chestId )
	{
		int needCapacity = GetChestItemCount(chestId);
		
		if( needCapacity == 0 )
		{
			return true;
		}

		return AllItemCount + needCapacity <= curBagCapacity ;	
	}

	public bool TestBagCapacity( PKGMETA.ITEM_TYPE type , uint num , uint id )
	{
		int needCapacity = GetChestItemCount(type , num , id);
		
		if( needCapacity == 0 )
		{
			return true;
		}
		
		return AllItemCount + needCapacity <= curBagCapacity ;
	}
	
	/// <summary>
	/// Slots needed for one chest definition from the resource container; an unknown id is logged
	/// and counts as 0, which the TestBagCapacity overloads treat as fitting.
	/// </summary>
	public int GetChestItemCount( uint chestId )
	{
		OvRes.ResChest resChest = null;
		OvResContainer resContainer = DataManager.GetInstance().resContainer;
		if( resContainer.HasResChest( (int)chestId) )
		{
			resChest = resContainer.GetResChest((int)chestId);
		}
		else 
		{
			GameDebug.LogError( "unknown chest id");
			return 0;
		}

		int count = 0;
		// Only the first bParaNum entries of astPara are read; each goes through the per-type rule
		// below.
		for (int i = 0; i < resChest.bParaNum; ++i) 
		{
			ChestItem chestItem = resChest.astPara[i];
			count += GetChestItemCount( (PKGMETA.ITEM_TYPE)chestItem.dwItemType , chestItem.dwItemNum , chestItem.dwItemID);
		}

		return count;
	}

	public int GetChestItemCount( PKGMETA.DT_CHEST_ITEM[] astItemList , uint dwCount )
	{
		int count = 0;
		for (int i = 0; i < (int)dwCount; ++i) 
		{
			count += GetChestItemCount( (PKGMETA.ITEM_TYPE)astItemList[i].dwItemType , astItemList[i].dwItemNum , astItemList[i].dwItemID);
		}
		return count;
	}

	/// <summary>
	/// Slot rule per reward. Stamina, diamonds, gold, bag and gift-box rewards take no slot.
	/// Fragments ask the material bag how many new slots the amount needs, since stacks can absorb
	/// some. Every other type takes exactly 1 slot regardless of num, so 5 copies of one weapon
	/// entry count as 1.
	/// </summary>
	public int GetChestItemCount( PKGMETA.ITEM_TYPE type , uint num , uint id )
	{
		switch (type) 
		{
		case PKGMETA.ITEM_TYPE.ITEM_TYPE_ENDURANCE :
		case PKGMETA.ITEM_TYPE.ITEM_TYPE_DIAMOND :
		case PKGMETA.ITEM_TYPE.ITEM_TYPE_GOLD :
		case PKGMETA.ITEM_TYPE.ITEM_TYPE_BAG :
		case PKGMETA.ITEM_TYPE.ITEM_TYPE_GIFT_BOX :
		{
			return 0;
		}
		case PKGMETA.ITEM_TYPE.ITEM_TYPE_FRAGMENT :
		{
			return  materialBag.TestCapacityNeeded((int)id , num);
		}
		default:
			break;
		}

		return 1;
	}
	
	
	#region GetVar
	public SkillObj SuitSkill
	{
		get
		{
			return equipmentBag.suitSkill;
		}
	}
	public uint RoleDiamond
	{
		get{return roleDiamond;}
		set{roleDiamond = value;}
	}
	
	public uint RoleMoney
	{
		get{return roleMoney;}
		set{roleMoney = value;}
	}
	
	public uint BuyStaminaTimeRemain
	{
		get{return buyStaminaTimeRemain;}
		set{buyStaminaTimeRemain = value;}
	}
	
	/// <summary>
	/// Can go negative if the containers hold more than curBagCapacity; IsFull treats zero or below
	/// as full.
	/// </summary>
	public int RemainCapacity
	{
		get{return curBagCapacity - AllItemCountNew;}
	}
	
	public bool IsFull
	{
		get{return RemainCapacity <= 0;}
	}
	
	/// <summary>
	/// Counts items from the PlayerBagManager containers plus the pet bag's records, a different
	/// source from AllItemCount below.
	/// </summary>
	public int AllItemCountNew
	{
		get{
			PlayerBagManager pbm = PlayerBagManager.GetInstance();
			return 
					pbm.heroContainer.Count + 
					pbm.weaponContainer.Count + 
					pbm.mountContainer.Count + 
					pbm.ornamentContainer.Count + 
					pbm.materialContainer.Count+
					equipmentBag.PetBag.petRecord.Count;
			}
	}
	
	public int AllItemCount
	{
		get{ return equipmentBag.AllItemCount + materialBag.AllItemCount;}
	}
	
	
	#endregion
	
	/// <summary>
	/// Consumes the mark: a seq returns true once per NEW_ITEM_NOTIFY received for it, after which
	/// that entry is removed. A seq notified twice returns true twice.
	/// </summary>
	public bool CheckIsNewItem( int seq )
	{
		if( newItemList == null )
		{
			return false;
		}
		int index = newItemList.IndexOf(seq);
		if(index == -1)
		{
			return false;
		}
		else
		{
			newItemList.RemoveAt(index);
			return true;
		}

	}
	
	/// <summary>
	/// Routes a reward by type. Stamina, gold and diamonds change counters directly, bag-type
	/// rewards are ignored, fragments go to the material bag by id, and all other types go to the
	/// equipment bag. Always returns true.
	/// </summary>
	public bool AddItem(int type,uint number,int ID = 0,uint Level = 0 , int seq = 0 , uint exp = 0)
	{
		PKGMETA.ITEM_TYPE bagType = (PKGMETA.ITEM_TYPE)type;
		switch(bagType)
		{
		case PKGMETA.ITEM_TYPE.ITEM_TYPE_ENDURANCE:
			PlayerStamina stamina = PlayerCharacters.Instance.stamina;
			stamina.Setstamina(stamina.StaminaData + (int)number);
			break;
		case PKGMETA.ITEM_TYPE.ITEM_TYPE_BAG:
			break;
		case PKGMETA.ITEM_TYPE.ITEM_TYPE_GOLD:
			RoleMoney += number;
			break;
		case PKGMETA.ITEM_TYPE.ITEM_TYPE_DIAMOND:
			RoleDiamond += number;
			break;
		case PKGMETA.ITEM_TYPE.ITEM_TYPE_FRAGMENT:
			materialBag.AddMaterialByID(ID , number , 0);
			break;
		default:
			equipmentBag.AddItem(type, ID, Level, number , seq , exp);
			break;
		}
		return true;
	}
	public void AlterPet(int seq , int level)
	{
		equipmentBag.PetBag.AlterItem(seq,level);
	}

	/// <summary>
	/// Copies the wrapper's seq into the typed payload (only when the payload is present) before
	/// forwarding to the typed overload; types other than hero, mount, weapon and pet are ignored.
	/// </summary>
	public void SetItem( PKGMETA.DT_ITEM item )
	{
		switch( (PKGMETA.ITEM_TYPE)item.dwType )
		{
		case PKGMETA.ITEM_TYPE.ITEM_TYPE_HERO:
		{
			if( item.stItem.stHeroItem != null )
			{
				item.stItem.stHeroItem.dwSeq = item.dwSeq;
			}
			SetItem( item.stItem.stHeroItem );
		}break;
		case PKGMETA.ITEM_TYPE.ITEM_TYPE_MOUNT:
		{
			if( item.stItem.stMountItem != null )
			{
				item.stItem.stMountItem.dwSeq = item.dwSeq;
			}
			SetItem( item.stItem.stMountItem );
		}break;
		case PKGMETA.ITEM_TYPE.ITEM_TYPE_WEAPON:
		{
			if( item.stItem.stWeaponItem != null )
			{
				item.stItem.stWeaponItem.dwSeq = item.dwSeq;
			}
			SetItem( item.stItem.stWeaponItem );
		}break;
		case PKGMETA.ITEM_TYPE.ITEM_TYPE_PET:
		{
			if( item.stItem.stPetItem != null )
			{
				item.stItem.stPetItem.dwSeq = item.dwSeq;
			}
			SetItem( item.stItem.stPetItem );
		}break;
		default:
			break;
		}
	}

	public void SetItem(PKGMETA.DT_HERO hero)
	{
		equipmentBag.SetItem(hero);
	}

	public void SetItem(PKGMETA.DT_WEAPON weapon)
	{
		equipmentBag.SetItem(weapon);
	}

	public void SetItem(PKGMETA.DT_MOUNT mount)
	{
		equipmentBag.SetItem(mount);
	}
	
	public void SetItem(PKGMETA.DT_PET pet)
	{
		equipmentBag.SetItem(pet);
	}

	/// <summary>
	/// Level and exp are passed as 0 because a chest entry carries only type, id, count and seq.
	/// </summary>
	public bool AddItem(PKGMETA.DT_CHEST_ITEM item )
	{
		return AddItem ((int)item.dwItemType, item.dwItemNum, (int)item.dwItemID, 0, (int)item.dwSeq, 0);
	}

	public void setCurrentItem(int seq)
	{
		equipmentBag.setCurrentItem(seq);
	}
	
	/// <summary>
	/// Unlike SetItem, this path writes the seq into the payload without checking it for null.
	/// Diamonds and gold are added to the backing fields directly, stamina is raised by dwHP, and
	/// types not listed are ignored.
	/// </summary>
	public void AddItem( PKGMETA.DT_ITEM item)
	{
		if( item.dwType == (uint)PKGMETA.ITEM_TYPE.ITEM_TYPE_FRAGMENT )
		{
			AddItem( item.stItem.stFragmentItem );
		}
		else if ( item.dwType == (uint)PKGMETA.ITEM_TYPE.ITEM_TYPE_HERO )
		{
			item.stItem.stHeroItem.dwSeq = item.dwSeq;
			AddItem( item.stItem.stHeroItem );
		}
		else if( item.dwType == (uint)PKGMETA.ITEM_TYPE.ITEM_TYPE_WEAPON )
		{
			item.stItem.stWeaponItem.dwSeq = item.dwSeq;
			AddItem( item.stItem.stWeaponItem );
		}
		else if( item.dwType == (uint)PKGMETA.ITEM_TYPE.ITEM_TYPE_MOUNT )
		{
			item.stItem.stMountItem.dwSeq = item.dwSeq;
			AddItem( item.stItem.stMountItem );
		}
		else if ( item.dwType == (uint)PKGMETA.ITEM_TYPE.ITEM_TYPE_PET )
		{
			item.stItem.stPetItem.dwSeq = item.dwSeq;
			AddItem( item.stItem.stPetItem );
		}
		else if( item.dwType == (uint)PKGMETA.ITEM_TYPE.ITEM_TYPE_DIAMOND )
		{
			roleDiamond += item.stItem.dwDiamond;
		}
		else if( item.dwType == (uint)PKGMETA.ITEM_TYPE.ITEM_TYPE_GOLD )
		{
			roleMoney += item.stItem.dwGold;
		}
		else if( item.dwType == (uint)PKGMETA.ITEM_TYPE.ITEM_TYPE_ENDURANCE )
		{
			PlayerStamina stamina = PlayerCharacters.Instance.stamina;
			stamina.Setstamina(stamina.StaminaData + (int)item.stItem.dwHP);
		}
	}
	
	public bool  AddItem(PKGMETA.DT_MATERIAL material)
	{
		materialBag.AddItem(material);
		return true;
	}
	
	public bool  AddItem(PKGMETA.DT_HERO hero)
	{
		equipmentBag.AddItem(hero);
		return true;
	}
	
	public bool AddItem(PKGMETA.DT_WEAPON weapon)
	{
		equipmentBag.AddItem(weapon);
		return true;
	}
	
	public bool AddItem(PKGMETA.DT_PET pet)
	{
		equipmentBag.AddItem(pet);
		return true;
	}

	// 此方法只删除材料类物品
	public void DelItem(int ID )
	{
		// Removes the whole material entry with this id, whatever its count.
		materialBag.DelTargetMaterialAll( ID );
	}
	public void DelItem(MaterialMsg msg)
	{
		DelItem(msg.materialType, msg.ID, msg.level, msg.number, msg.seq);
	}
	public void DelItem( List<MaterialMsg> msgList )
	{
		foreach( MaterialMsg msg in msgList )
		{
			DelItem( msg );
		}
	}

	/// <summary>
	/// Removes count units from every listed material and ignores each message's own number.
	/// Example: count 2 with three messages removes 2 from each of the three.
	/// </summary>
	public void DelItemLimitCount( List<MaterialMsg> msgList , int count )
	{
		MaterialMsg msg;
		for( int i = 0 ; i < msgList.Count ; ++i )
		{
			msg = msgList[i];
			DelItem( msg.materialType , msg.ID , msg.level , (uint)count , msg.seq );
		}
	}
	
	public bool AddItem(PKGMETA.DT_MOUNT mount)
	{
		equipmentBag.AddItem(mount);
		return true;
	}
	
	/// <summary>
	/// Only materials use number and seq; for other growth types number is ignored and the
	/// equipment bag deletes by type, id, level and seq.
	/// </summary>
	public void DelItem( GrowthType type , int ID , uint Level , uint number , int seq )
	{
		switch(type)
		{
		case GrowthType.Material:
			materialBag.DelMaterial(ID , number , (uint)seq );
			break;
		default:
			equipmentBag.DelItem(type,ID,Level,seq);
			break;
		}
	}

	/// <summary>
	/// Non-materials pass num 0, which the equipment branch ignores. Materials use their stack
	/// amount and GetSeq(), matching the seq sent in SendSellItem.
	/// </summary>
	public void DelItem( List<BaseEquipmentItem> list )
	{
		foreach( BaseEquipmentItem item in list )
		{
			uint num = 0;
			int seq = item.seq;
			if( item is MaterialItem )
			{
				num = (item as MaterialItem).number;
				seq = (int)(item as MaterialItem).GetSeq();
			}
			DelItem( (GrowthType)item.itemType
			        ,item.ID
			        ,item.Level
			        ,num
			        ,seq);
		}
	}

	/// <summary>
	/// A count of 0 also removes the equipment entry with this seq; the material bag's count for
	/// the seq is set in every case.
	/// </summary>
	public void UpdateItemNumberWithSeq( uint seq , int num )
	{
		if( num == 0 )
		{
			equipmentBag.DelItem( (int)seq );
		}
		materialBag.SetSeqNumber(seq , num);
	}
	
	//used by login only function return none

	public void InitializeAll(DT_NEW_PLAYER_PKG newPlayerPkg)
	{
		// Capacity is set before the containers are filled, so capacity checks made during
		// initialization already see the new value.
		curBagCapacity = (int)newPlayerPkg.stPkgInfo.dwPkgCapacity;
		InitializeGrowthBag( newPlayerPkg );
		InitalizePropBag( newPlayerPkg );
	}

	public void InitializeAll(DT_PLAYER_PKG playerPkg)
	{
		// The older package layout takes capacity from the growth info's iCurMaxCount instead.
		curBagCapacity = playerPkg.stGrowthItemInfo.iCurMaxCount;
		
		InitializeGrowthBag( playerPkg.stGrowthItemInfo);
		
		InitializePropBag( playerPkg);
	}

	/// <summary>
	/// Rebuilds the PlayerBagManager containers from the new-player package. Each container is
	/// cleared, refilled from the first dwPkg...Num entries, and has its current item set when a
	/// selected seq above 0 is given.
	/// </summary>
	public void InitializeGrowthBag( DT_NEW_PLAYER_PKG newPlayerPkg )
	{
		PlayerBagManager playerBagManager = PlayerBagManager.GetInstance();
		// hero container
		playerBagManager.heroContainer.Clear();

		for( int i = 0 ; i < newPlayerPkg.dwPkgHeroNum ; ++i )
		{
			PKGMETA.DT_NEW_HERO hero = newPlayerPkg.astHeroList[i];
			playerBagManager.heroContainer.Add( 
			                                   Hero.GetHero((int)hero.dwSeq , (int)hero.dwId , (int)hero.iLevel ,
			                            hero.iStarLevel, hero.iColorGrade) );
		}

		if( playerBagManager.heroContainer.Count > 0 && newPlayerPkg.stPkgInfo.dwSelectedHeroSeq > 0 )
		{
			// The selected seq is used directly as the container lookup argument, not searched for
			// by item seq.
			playerBagManager.currentHero = playerBagManager.heroContainer[ (int)newPlayerPkg.stPkgInfo.dwSelectedHeroSeq ];
		}
		
		// weapon container
		playerBagManager.weaponContainer.Clear();
		
		for( int i = 0 ; i < newPlayerPkg.dwPkgWeaponNum ; ++i )
		{
			PKGMETA.DT_NEW_WEAPON weapon = newPlayerPkg.astWeaponList[i];
			playerBagManager.weaponContainer.Add(
			                                     Growth.Weapon.GetWeapon( (int)weapon.dwSeq , (int)weapon.dwId , (int)weapon.iLevel ,
			                       (int)weapon.dwExp , weapon.bSkillNum , weapon.skilList) );
		}
		
		if( playerBagManager.weaponContainer.Count > 0 && newPlayerPkg.stPkgInfo.dwSelectedWeaponSeq > 0 )
		{
			playerBagManager.currentWeapon = playerBagManager.weaponContainer[ (int)newPlayerPkg.stPkgInfo.dwSelectedWeaponSeq ];
		}
		
		// mount container
		playerBagManager.mountContainer.Clear();
		
		for( int i = 0 ; i < newPlayerPkg.dwPkgMountNum ; ++i )
		{
			PKGMETA.DT_NEW_MOUNT mount = newPlayerPkg.astMountList[i];
			playerBagManager.mountContainer.Add( 
			                                    Growth.Mount.GetMount( (int)mount.dwSeq , (int)mount.dwId , (int)mount.iLevel ,
			                         (int)mount.dwExp , mount.bSkillNum , mount.skilList) );
		}

		if( playerBagManager.mountContainer.Count > 0 && newPlayerPkg.stPkgInfo.dwSelectedMountSeq > 0 )
		{
			playerBagManager.currentMount = playerBagManager.mountContainer[ (int)newPlayerPkg.stPkgInfo.dwSelectedMountSeq ];
		}
		
		// ornament container
		playerBagManager.ornamentContainer.Clear();
		for( int i = 0 ; i < newPlayerPkg.dwPkgTrinketNum ; ++i )
		{
			PKGMETA.DT_NEW_TRINKET ornament = newPlayerPkg.astTrinketList[i];
			playerBagManager.ornamentContainer.Add(
			                                      Growth.Ornament.GetOrnament( (int)ornament.dwSeq , (int)ornament.dwId , 
			                                                           (int)ornament.iLevel , (int)ornament.dwExp ,
			                                 ornament.bSkillNum , ornament.skilList) );
		}
		
		if( playerBagManager.ornamentContainer.Count > 0 && newPlayerPkg.stPkgInfo.dwSelectedTrinketSeq > 0 )
		{
			playerBagManager.currentOrnament = playerBagManager.ornamentContainer[ (int)newPlayerPkg.stPkgInfo.dwSelectedTrinketSeq ];
		}

		// for local pet bag
		equipmentBag.PetBag.Initialize( new List<DT_PET>() , 0 );
		
		for(int i = 0 ; i < (int)newPlayerPkg.dwPkgPetNum ; ++i )
		{
			PKGMETA.DT_NEW_PET pet = newPlayerPkg.astPetList[i];
			equipmentBag.PetBag.AddItem( (int)pet.dwId , (uint)pet.iLevel , (int)pet.dwSeq , pet.dwExp , pet.bSkillNum , pet.SkillIdList );
		}
		
		if( newPlayerPkg.stPkgInfo.dwSelectedPetSeq > 0)
		{
			setCurrentItem((int)newPlayerPkg.stPkgInfo.dwSelectedPetSeq);
		}

		// material
		playerBagManager.materialContainer.Clear();

		for( int i = 0 ; i < newPlayerPkg.dwPkgFraNum ; ++i )
		{
			PKGMETA.DT_NEW_FRAGMENT material = newPlayerPkg.astFraList[i];
			playerBagManager.materialContainer.Add( new Growth.MaterialItem( (int)material.dwFraId , (int)material.dwFraNum ) );
		}

	}
	
	/// <summary>
	/// Splits the packed item list by type, then initializes the hero, weapon and mount bags, each
	/// with its current seq. Lists in info stay null when no item of that type is present, so these
	/// Initialize calls can receive null, and pets collected by the split are not used here.
	/// </summary>
	public void InitializeGrowthBag( PKGMETA.DT_GROWTH_ITEM_INFO itemInfor )
	{
		GrowthInitInfo info = ProcessingGrowthInfo ( itemInfor.astGrowthItems , itemInfor.iCurCount );
		
		equipmentBag.HeroBag.Initialize(info.heroList,itemInfor.dwCurHeroSeq);
		setCurrentItem ( (int)itemInfor.dwCurHeroSeq);

		equipmentBag.WeaponBag.Initialize(info.weaponList,itemInfor.dwCurWeaponSeq);
		setCurrentItem ( (int)itemInfor.dwCurWeaponSeq);

		equipmentBag.MountBag.Initialize(info.mountList,itemInfor.dwCurMountSeq);
		setCurrentItem ( (int)itemInfor.dwCurMountSeq);

		materialBag.Initialize(info.materialList);
	}

	/// <summary>
	/// Only fragment entries are applied; any hero, mount, weapon or pet entry in the list is
	/// reported as an error and otherwise dropped.
	/// </summary>
	public void UpdateStackableMaterialNum( PKGMETA.DT_ITEM[] astGrowthItems , int iCurCount )
	{
		GrowthInitInfo info = ProcessingGrowthInfo ( astGrowthItems , iCurCount );
		if( info.heroList != null || info.mountList != null || info.weaponList != null || info.petList != null )
		{
			GameDebug.LogError("PlayerBag :: UpdateStackableMaterialNum issue");
		}
		materialBag.UpdateMatrial( info.materialList );
	}
	
	/// <summary>
	/// Result of ProcessingGrowthInfo; each list is created only when an item of its type appears,
	/// so null means none.
	/// </summary>
	private class GrowthInitInfo
	{
		public List<PKGMETA.DT_HERO> heroList;
		public List<PKGMETA.DT_WEAPON> weaponList;
		public List<PKGMETA.DT_MOUNT> mountList;
		public List<PKGMETA.DT_PET> petList;
		public List<PKGMETA.DT_MATERIAL> materialList;
	}

	/// <summary>
	/// Dictionary.Add throws if the package repeats an item id; InitializePropBag below skips
	/// duplicates instead.
	/// </summary>
	public void InitalizePropBag(PKGMETA.DT_NEW_PLAYER_PKG newPlaterPkg)
	{
		props.Clear ();

		for( int i = 0 ; i < newPlaterPkg.dwPkgEndlessItemNum ; ++i )
		{
			PKGMETA.DT_ENDLESS_ITEM prop = newPlaterPkg.astEndlessItemList[i];
			props.Add( (int)prop.dwItemId , new PropItem( (int)prop.dwItemId , (int)prop.dwItemNum ) );
		}

		// A lottery id of 0 means none, giving an empty PropItem; any other id becomes a lottery
		// prop with count 1.
		if( newPlaterPkg.stPkgInfo.dwEndlessItemRandId != 0 )
		{
			lotteryProp = new PropItem( (int)newPlaterPkg.stPkgInfo.dwEndlessItemRandId , 1);
		}
		else
		{
			lotteryProp = new PropItem();
		}
	}
	
	/// <summary>
	/// When the package has no grids, the existing props are kept rather than cleared. Otherwise
	/// only entries of type 1 are loaded, and a repeated id keeps the first entry and logs an
	/// error.
	/// </summary>
	public void InitializePropBag( PKGMETA.DT_PLAYER_PKG playerPkg )
	{
		PKGMETA.DT_GROWTH_ITEM_INFO itemInfor = playerPkg.stGrowthItemInfo;
		PKGMETA.DT_GOOD_ITEM_INFO goodInfor = playerPkg.stGoodItemInfo;
		
		if(goodInfor.wItemGridNum != 0)
		{
			props.Clear ();
			for(int i = 0 ; i < goodInfor.wItemGridNum ; ++i)
			{
				PKGMETA.DT_ITEM item = goodInfor.astItems[i];
				if( item.dwType == 1 /* PROP */)
				{
					PKGMETA.DT_PROP prop = goodInfor.astItems[i].stItem.stProperty; 
					int id = (int)prop.dwItemId;
					if( props.ContainsKey(id) )
					{
						GameDebug.LogError( string.Format( "Attempt to add same id{0} to dictionary" , id ) );
					}
					else
					{
						props.Add( id , new PropItem( id ,(int)prop.dwItemNum ) );
					}
				}
			}
		}
		if(itemInfor.wLotteryItem == 0)
		{
			lotteryProp = new PropItem();
		}
		else
		{
			lotteryProp = new PropItem((int)itemInfor.wLotteryItem ,1);
		}

	}
	
	/// <summary>
	/// Walks the first iCurCount entries and sorts each into the list for its type; entries with a
	/// missing payload or an unlisted type are dropped.
	/// </summary>
	private GrowthInitInfo ProcessingGrowthInfo( PKGMETA.DT_ITEM[] astGrowthItems , int iCurCount )
	{
		GrowthInitInfo info = new GrowthInitInfo ();
		for(int i = 0 ; i < iCurCount ; ++i )
		{
			if( astGrowthItems[i].dwType == (uint)PKGMETA.ITEM_TYPE.ITEM_TYPE_HERO 
			   && astGrowthItems[i].stItem.stHeroItem != null )
			{
				if( info.heroList == null )
				{
					info.heroList = new List< PKGMETA.DT_HERO>();
				}
				info.heroList.Add( astGrowthItems[i].stItem.stHeroItem);
			}
			
			if( astGrowthItems[i].dwType == (uint)PKGMETA.ITEM_TYPE.ITEM_TYPE_WEAPON
			   && astGrowthItems[i].stItem.stWeaponItem != null )
			{
				if( info.weaponList == null )
				{
					info.weaponList = new List<PKGMETA.DT_WEAPON>();
				}
				info.weaponList.Add( astGrowthItems[i].stItem.stWeaponItem);
				
			}
			
			if( astGrowthItems[ i ].dwType == (uint)PKGMETA.ITEM_TYPE.ITEM_TYPE_MOUNT 
			   && astGrowthItems[i].stItem.stMountItem != null )
			{
				if( info.mountList == null )
				{
					info.mountList = new List< PKGMETA.DT_MOUNT >();
				}
				info.mountList.Add( astGrowthItems[i].stItem.stMountItem );
			}

			if( astGrowthItems[ i ].dwType == (uint)PKGMETA.ITEM_TYPE.ITEM_TYPE_PET
			   && astGrowthItems[i].stItem.stPetItem != null )
			{
				if( info.petList == null )
				{
					info.petList = new List< PKGMETA.DT_PET >();
				}
				info.petList.Add( astGrowthItems[i].stItem.stPetItem );
			}
			
			if( astGrowthItems[ i ].dwType == (uint)PKGMETA.ITEM_TYPE.ITEM_TYPE_FRAGMENT 
			   && astGrowthItems[i].stItem.stFragmentItem != null )
			{
				if( info.materialList == null )
				{
					info.materialList = new List< PKGMETA.DT_MATERIAL>();
				}
				info.materialList.Add( astGrowthItems[i].stItem.stFragmentItem );
			}
		}
		
		return info;
	}
	
	/// <summary>
	/// Every receiver registered here is removed again in Release.
	/// </summary>
	void MessageInit()
	{
		NetworkManager.Instance.AddMsgReceiver(1031,BuyPropReply);//商店
	    NetworkManager.Instance.AddMsgReceiver(1122,RevivalReply);//过关失败与成功复活
		NetworkManager.Instance.AddMsgReceiver (902, OnGMAddItem);
		NetworkManager.Instance.AddMsgReceiver ((int)MESSAGE_ID.ID_SC_PKG_ITEM_SELL_RSP, OnSellReply);
		NetworkManager.Instance.AddMsgReceiver (MSGID.MSG_ROLE_LOGIN_RSP, InitAllBag);//初始化背包
		NetworkManager.Instance.AddMsgReceiver( (int)MESSAGE_ID.ID_SC_PKG_CHEST_OPEN_NEW_RSP , OpenChestReply );
		NetworkManager.Instance.AddMsgReceiver( (int)MESSAGE_ID.ID_SC_PKG_BAG_EXPAND_RSP , OnExpandBag );
	}

	/// <summary>
	/// Adds the rewards through PlayerBagManager only when iRet is 0; any other code returns false
	/// with no local change.
	/// </summary>
	private bool OpenChestReply(PKGMETA.SCPkg pkg)
	{
		
		DT_CHEST_OPEN_RES_NEW openChestRes = pkg.stBody.stChestOpenNewRsp.stRewardList;

		if( pkg.stBody.stChestOpenNewRsp.iRet == 0 )
		{
			Growth.PlayerBagManager.GetInstance().AddRewardItems( openChestRes );
			return true;
		}
		return false;
	}

    //初始化背包
	private bool InitAllBag(PKGMETA.SCPkg pkg)
	{		
		// Runs before the error check, so diamonds are queried even when the login reply failed.
		PlayerCharacters.Instance.QueryDiamond();	

		PKGMETA.COMMON_PKG_ROLE_LOGIN_RSP msgBody = pkg.stBody.stRoleLoginRsp;
		if (msgBody.stRspData.iErrNo != 0) {
			return false;
		}

		PKGMETA.DT_PLAYER_NEW_PKG_BLOB newPackage = msgBody.stRspData.stWholeRoleData.stPlayerNewPkgBlob;
		// A chResult of 0 means the reply carries the serialized new-player blob. Only iLen bytes
		// are copied into a buffer sized to szData, and the containers are filled only if
		// unpacking reports no error. The method still returns true when unpacking fails.
		if ( msgBody.chResult == 0)
		{
			PKGMETA.DT_NEW_PLAYER_PKG newPlayerPkg = new PKGMETA.DT_NEW_PLAYER_PKG();
			byte[] buf = new byte[newPackage.szData.Length];
			Buffer.BlockCopy(newPackage.szData,0,buf,0,newPackage.iLen);
			int pos = 0;
			if( newPlayerPkg.unpack(ref buf,buf.Length,ref pos,0) == tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR )
			{
				InitializeAll( newPlayerPkg );
			}
			return true;
		}
		return false;
	}

	public void OnLocalize()
	{
	}
	
	/// <summary>
	/// Adds each of the first dwCount items through the DT_ITEM overload, then refreshes the bag
	/// menu once.
	/// </summary>
	private bool OnGMAddItem(PKGMETA.SCPkg pkg)
	{
		PKGMETA.SC_PKG_GM_NOTIFY_RSP msgBody = pkg.stBody.stGmNotify;
		GameDebug.Log("OnGMAddItem");
		for (int i = 0; i < msgBody.dwCount; i++)
		{
			AddItem(msgBody.astItemList[i]);
		}
		EventManager.InvokeEventDelegate("UPDATE_BAG_MENU",true);
		return true;
	}
	
	/// <summary>
	/// Measures distinct prop ids, not total units, against the shared capacity.
	/// </summary>
	public bool IsPropBagFull()
	{
		return props.Count >= curBagCapacity ? true : false;
	}
	
	/// <summary>
	/// Negative when more distinct props are held than the capacity.
	/// </summary>
	public int RemainGridCount()
	{
		return curBagCapacity - props.Count;
	}
	
	//return success or not
	public bool BuyGoods(int ID,int Num)
	{
		if( props.ContainsKey(ID))
		{
			if(props[ID].IsStackMax())
			{
				return false;
			}
			props[ID].UpdateNum(Num + props[ID].PropNum);
			GameDebug.Log(ID + "prop add,number = " + props[ID].PropNum);
			return true;
		}
		else 
		{
			if( IsPropBagFull() || props == null)
				return false;
			props.Add(ID,new PropItem(ID ,1));
			GameDebug.Log("Add new prop in bag,ID = " + ID +"number = " + props[ID].PropNum);
			return true;
		}
	}

	//pickup single type prop
	public bool PickUpProp(PropItem prop)
	{
		if(props.ContainsKey(prop.PropID))
		{
			if(props[prop.PropID].IsStackMax())
			{
				return false;
			}
			props[prop.PropID].AddItem();
			return true;
		}
		else 
		{
			if(IsPropBagFull() | props == null)
			{
				return false;
			}
			props.Add(prop.PropID,prop);
			return true;
		}
	}

	/// <summary>
	/// Same rule as above, but a new id starts as a fresh PropItem with count 1.
	/// </summary>
	public bool PickUpProp( int ID )
	{
		if(props.ContainsKey(ID))
		{
			if(props[ID].IsStackMax())
			{
				return false;
			}
			props[ID].AddItem();
			return true;
		}
		else 
		{
			if(IsPropBagFull() | props == null)
			{
				return false;
			}
			props.Add (ID,new PropItem(ID , 1));
			return true;
		}
	}
	
	/// <summary>
	/// Drops the whole entry whatever its count; unknown ids are only logged.
	/// </summary>
	public void RemoveProp(int ID)
	{
		if(props == null)
		{
			return;
		}
		if(props.ContainsKey(ID))
			props.Remove(ID);
		else
			GameDebug.Log("None exist ID number");
	}
	
	public void SetLotteryProp( int ID )
	{
		lotteryProp = null; 
		lotteryProp = new PropItem( ID , 1 );
	}
	
	
	/// <summary>
	/// Subtracts num from the held count without removing the entry at zero or below, and records
	/// the id as used once.
	/// </summary>
	public bool UseProp(int ID,int num)
	{
		if(props.ContainsKey(ID))
		{
			props[ID].UpdateNum(props[ID].PropNum - num);
			
			if(propsUsedData.Contains(ID))
			{
				GameDebug.LogWarning("using the used prop,check the code");
			}
			else propsUsedData.Add(ID);
			return true;
		}
		GameDebug.Log("want to use a prop not in the player bag");
		return false;
	}
	
	//judge the result of the buy and some other oprations.
	private bool  BuyPropReply(PKGMETA.SCPkg pkg)
	{
		if(pkg.stBody.stItemBuyRsp.iErrno == 0)
		{
			if(pkg.stBody.stItemBuyRsp.iFlag == 1)
			{
				BuyGoods(pkg.stBody.stItemBuyRsp.iItemId,1);
				roleMoney = pkg.stBody.stItemBuyRsp.dwCurentGold;
				EventManager.InvokeEventDelegate("GOODS_SHOP_BUY_SUCCESS", null);
				EventManager.InvokeEventDelegate("BUY_PROP_REPLY" , null );
				return true;
			}
			else if(pkg.stBody.stItemBuyRsp.iFlag == 0)
			{
				SetLotteryProp(pkg.stBody.stItemBuyRsp.iItemId);
				roleMoney = pkg.stBody.stItemBuyRsp.dwCurentGold;
				if(lotteryPropUpdated != null)
				{
					lotteryPropUpdated(lotteryProp);
					EventManager.InvokeEventDelegate("BUY_PROP_REPLY" , null );
				}
				
			}
		}
		else
		{
			ErrorMsgHandler.HandleErrorMsg(pkg.stBody.stItemBuyRsp.iErrno);
		}
		return false;
	}
	//复活方法
	private bool RevivalReply(PKGMETA.SCPkg pkg)
	{
		PKGMETA.SC_PKG_REVIVAL_RSP msgBody = pkg.stBody.stRevivalRsp;
		if(msgBody.iRet == 0)
		{
			roleDiamond -= 20;
			return true;
		}
		return false;
	}

	//extend bag
	public static void ExpandBag()
	{
		PKGMETA.CSPkg package = NetworkManager.Instance.sendPkg;
		if( package != null )
		{
			package.stHead.wMsgID = (int)PKGMETA.MESSAGE_ID.ID_CS_PKG_BAG_EXPAND_REQ;
			package.stBody.stBagExpandReq = new CS_PKG_BAG_EXPAND_REQ();
			package.stBody.stBagExpandReq.dwID = 0;

			NetworkTimeOutManager.TimeoutMessage msg = new NetworkTimeOutManager.TimeoutMessage();
			msg.maxWaitTime = 10f;
			msg.receiveMessageId = (int)PKGMETA.MESSAGE_ID.ID_SC_PKG_BAG_EXPAND_RSP;
			msg.waitEnableTime = 0.3f;
			NetworkManager.Instance.SendPackage(msg);
		}
	}
	
	/// <summary>
	/// Applies a successful expansion by the difference between the server's new maximum and the
	/// local capacity. Example: capacity 50 and dwCurMaxCount 60 gives expandCount 10, capacity 60
	/// and a tip reporting 10 grids. A reply equal to the current capacity, or 0, is logged and
	/// ignored, and a smaller maximum also returns false with no change.
	/// </summary>
	private bool OnExpandBag(PKGMETA.SCPkg pkg)
	{
		SC_PKG_BAG_EXPAND_RSP bagExpand = pkg.stBody.stBagExpandRsp;

		if( bagExpand == null )
		{
			return false;
		}
		
		if( bagExpand.iRet == 0 )
		{
			int expandCount = (int)bagExpand.dwCurMaxCount - curBagCapacity;
			// 过滤错误消息
			if( bagExpand.dwCurMaxCount == curBagCapacity || bagExpand.dwCurMaxCount == 0 )
			{
				GameDebug.LogWarning("bagExpand.dwCurMaxCount:" + bagExpand.dwCurMaxCount + "PlayerBag.curBagCapacity:" + curBagCapacity );
				return false;
			}
			if( expandCount >= 0 )
			{				
				PlayerCharacters.Instance.PlayerBag.RoleDiamond = bagExpand.dwCurDiamond;			
				curBagCapacity += expandCount;	
				
				TipsWindow.TipWindowArgs wargs = new TipsWindow.TipWindowArgs();
				wargs.fxType = (int)TipsWindow.FxType.SuccessType;
				
				// The N/A marker in the text is replaced by the number of grids added.
				string content = "成功扩充背包N/A格";
				content = content.Replace("N/A" ,expandCount.ToString());
				wargs.title = content;
				EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", wargs, 260, null, null);
				
				if (UISoundManager.GetInstance())
				{
					UISoundManager.GetInstance().PlayBuyComplete2();
				}

				return true;
			}
				
		}
		else if ( bagExpand.iRet == -34 )
		{
			TipsWindow.TipWindowArgs wargs = new TipsWindow.TipWindowArgs();
			wargs.title = Localization.Get("NotEnoughDiamond");
			EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", wargs, 34, null, null);
		}
		
		return false;
	}
	
	private void EnsureStartGame()
	{
	}

	/// <summary>
	/// obj must be a boxed int seq; the list is created on first use and duplicates are kept.
	/// </summary>
	void OnNewItemNotify(object obj)
	{
		int seq = (int)obj;
		if(newItemList == null)
		{
			newItemList = new List<int>();
		}
		newItemList.Add( seq );
	}

	/// <summary>
	/// Resets the upgrade flag on every hero, weapon, mount and pet item, which the sell reply
	/// calls after removing items.
	/// </summary>
	public void ClearUpgradeFlag()
	{
		ClearUpgradeFlag<HeroItem>(equipmentBag.HeroBag.HeroList);
		ClearUpgradeFlag<WeaponItem>(equipmentBag.WeaponBag.WeaponList);
		ClearUpgradeFlag<MountItem>(equipmentBag.MountBag.MountList);
		ClearUpgradeFlag<PetItem>(equipmentBag.PetBag.PetList);
	
	}

	private void ClearUpgradeFlag<T>( List<T> list) where T : BaseEquipmentItem
	{
		foreach( T growth in list )
		{
			growth.isCanUpgrade = false;
		}
	}
}
