/*
 * Keeps the player's owned weapons, mounts, ornaments, heroes and materials in lazily created
 * containers, tracks which one of each is currently selected, and applies the selected items'
 * skills to a GameSetting. Each request (select, sell, buy hero, buy market items) is written into
 * NetworkManager's shared send package and sent with a timeout message that names the expected
 * response id. Init registers the matching response handlers, which update the containers and the
 * player's money and then raise EventManager events for the UI. Release removes exactly what Init
 * registered, so the two are meant to be called as a pair. Items from reward and purchase lists in
 * other responses enter through the Add methods.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PKGMETA;


/// <summary>
/// manager class for ower bag
/// </summary>

namespace Growth
{
    /// <summary>
    /// Shared through the static GetInstance rather than constructed by callers; Modify is its
    /// IGameSettingModifier contribution.
    /// </summary>
    public class PlayerBagManager:IGameSettingModifier
    {
        /// <summary>
        /// Created on first read of weaponContainer. Each container below uses the same lazy
        /// pattern, so its public getter never returns null, and Release empties the containers
        /// without discarding them.
        /// </summary>
        private EquipmentContainer<Weapon> _weaponContainer;
        public EquipmentContainer<Weapon> weaponContainer{
            get{ 
                if (_weaponContainer == null) {
                    _weaponContainer = new EquipmentContainer<Weapon> ();
                }
                return _weaponContainer;
            }
        }
        private EquipmentContainer<Mount> _mountContainer;
        public EquipmentContainer<Mount> mountContainer{
            get{ 
                if (_mountContainer == null) {
                    _mountContainer = new EquipmentContainer<Mount> ();
                }
                return _mountContainer;
            }
        }
        private EquipmentContainer<Ornament> _ornamentContainer;
        public EquipmentContainer<Ornament> ornamentContainer {
            get { 
                if (_ornamentContainer == null) {
                    _ornamentContainer = new EquipmentContainer<Ornament> ();
                }
                return _ornamentContainer;
            }
        }

        private HeroContainer _heroContainer;
        public HeroContainer heroContainer{
            get{ 
                if (_heroContainer == null) {
                    _heroContainer = new HeroContainer ();
                }
                return _heroContainer;
            }
        }

        private MaterialContainer _materialContainer;
        public MaterialContainer materialContainer {
            get { 
                if (_materialContainer == null) {
                    _materialContainer = new MaterialContainer ();
                }
                return _materialContainer;
            }
        }

        /// <summary>
        /// Reads and writes go straight to the container's Current. The mount, ornament and hero
        /// properties below do the same, so the selection lives only in the containers.
        /// </summary>
        public Weapon currentWeapon{ 
            get{ 
                return weaponContainer.Current; 
            }
            set{ 
                weaponContainer.Current = value; 
            }
        }

        public Mount currentMount{ 
            get{ 
                return mountContainer.Current;
            }
            set{ 
                mountContainer.Current = value;
            }
        }

        public Ornament currentOrnament{ 
            get{ 
                return ornamentContainer.Current; 
            }
            set{
                ornamentContainer.Current = value;
            }
        }

        public Hero currentHero{ 
            get{ 
                return heroContainer.Current; 
            }
            set{ 
                heroContainer.Current = value;
            } 
        }

        /// <summary>
        /// Maps an EquipmentType to the matching current item. Any value other than Mount, Weapon
        /// or Ornament falls out of the switch and throws ArgumentException instead of returning
        /// null.
        /// </summary>
        public Equipment CurrentEquipment(EquipmentType type){
            switch (type) { 
            case EquipmentType.Mount:
                return currentMount;
            case EquipmentType.Weapon:
                return currentWeapon;
            case EquipmentType.Ornament:
                return currentOrnament;
            }
            throw new ArgumentException ();
        }

        /// <summary>
        /// Set once by GetInstance and reused on every later call.
        /// </summary>
        static PlayerBagManager instance;

        /// <summary>
        /// The first call creates the manager; later calls return that same object. Init still has
        /// to be called separately before any network responses are handled.
        /// </summary>
        public static PlayerBagManager GetInstance ()
        {
            if (instance == null) {
                instance = new PlayerBagManager ();
            }
            return instance;
        }
        /// <summary>
        /// Counts only equipment. Heroes and materials are not included, so a bag with 3 weapons, 2
        /// mounts, 1 ornament and 5 heroes reports 6.
        /// </summary>
        public int Count{ 
            get{ 
                return weaponContainer.Count + mountContainer.Count + ornamentContainer.Count;
            }
        }
        /// <summary>
        /// Invoked by CurrentEquipUpdate with this manager as the argument, so listeners can
        /// reapply Modify after a selection or strengthen change.
        /// </summary>
        public System.Action<IGameSettingModifier> currentEquipUpdate;
        /// <summary>
        /// Each message id registered here matches the receiveMessageId set by the request method
        /// that expects it. For example, the select requests wait for 1211, which is routed to
        /// SelectRSP.
        /// </summary>
        public void Init(){
            NetworkManager.Instance.AddMsgReceiver (1211, SelectRSP);
            NetworkManager.Instance.AddMsgReceiver (1213, SellItemNewRSP);
            NetworkManager.Instance.AddMsgReceiver (1196, BuyHeroRSP);
            NetworkManager.Instance.AddMsgReceiver (1227, BuyMarketRSP);

            // The strengthen controller is stored only when one exists at Init time. Release
            // checks the stored field, so it unsubscribes only what was actually subscribed.
            if (StrengthenController.GetInstance () != null) {
                strengthController = StrengthenController.GetInstance ();
                strengthController.HeroAddExpCallBack += CurrentEquipUpdate;
                strengthController.HeroStarUpCallBack += CurrentEquipUpdate;
                strengthController.HeroColorUpCallBack += CurrentEquipUpdate;
                strengthController.EquipmentlevelUpCallBack += CurrentEquipUpdate;
                strengthController.EquipmentResolveCallBack += CurrentEquipUpdate;
            }
        }

        /// <summary>
        /// Empties the weapon, mount, ornament and hero containers, while the material container
        /// keeps its contents. It then removes the same id and handler pairs and callbacks that
        /// Init added.
        /// </summary>
        public void Release(){
            weaponContainer.Clear ();
            mountContainer.Clear ();
            ornamentContainer.Clear ();
            heroContainer.Clear ();

            NetworkManager.Instance.RemoveMsgReceiver (1211, SelectRSP);
            NetworkManager.Instance.RemoveMsgReceiver (1213, SellItemNewRSP);
            NetworkManager.Instance.RemoveMsgReceiver (1196, BuyHeroRSP);
            NetworkManager.Instance.RemoveMsgReceiver (1227, BuyMarketRSP);

            if (strengthController != null) {
                strengthController.HeroAddExpCallBack -= CurrentEquipUpdate;
                strengthController.HeroStarUpCallBack -= CurrentEquipUpdate;
                strengthController.HeroColorUpCallBack -= CurrentEquipUpdate;
                strengthController.EquipmentlevelUpCallBack -= CurrentEquipUpdate;
                strengthController.EquipmentResolveCallBack -= CurrentEquipUpdate;
            }
        }

        /// <summary>
        /// Chooses the container from equipmentType and casts with "as". An equipment type other
        /// than the three handled ones returns false without searching.
        /// </summary>
        public bool Contains(Equipment equipment){
            switch (equipment.equipmentType) {
            case EquipmentType.Weapon:
                return weaponContainer.Contains (equipment as Weapon);
            case EquipmentType.Mount:
                return mountContainer.Contains (equipment as Mount);
            case EquipmentType.Ornament:
                return ornamentContainer.Contains (equipment as Ornament);
            }
            return false;
        }

        public bool Contains(Hero hero){
            return heroContainer.ContainsHero (hero);
        }

        /// <summary>
        /// Searches weapons, then mounts, then ornaments, and returns the first container that
        /// holds the seq. If no container holds it, the method throws ArgumentException.
        /// </summary>
        public Equipment GetEquipment(int seq){
            if (weaponContainer.ContainsSeq (seq)) {
                return weaponContainer [seq];
            } else if(mountContainer.ContainsSeq(seq)){
                return mountContainer [seq];
            } else if (ornamentContainer.ContainsSeq (seq)) {
                return ornamentContainer [seq];
            }
            throw new ArgumentException ("invalid seq for Weapons : " + seq);
        }

        /// <summary>
        /// Unlike the single-argument overload, the caller names the container by an int read as
        /// EquipmentType. An unknown type throws ArgumentException.
        /// </summary>
        public Equipment GetEquipment(int seq, int type){
            Equipment equipment = null;
            switch ((EquipmentType)type) {
            case EquipmentType.Weapon:
                equipment = weaponContainer[seq];
                break;
            case EquipmentType.Mount:
                equipment = mountContainer[seq];
                break;
            case EquipmentType.Ornament:
                equipment = ornamentContainer[seq];
                break;
            default:
                throw new ArgumentException ("ivalide Equipment seq" + seq + " type:" + type);
            }
            // A null result from the chosen container is reported as NullReferenceException rather
            // than returned.
            if (equipment == null)
                throw new NullReferenceException ();
            return equipment;
        }

        /// <summary>
        /// Reads type in ITEM_TYPE numbering, which is the form the sell response reports. Types
        /// other than weapon, mount and ornament are silently ignored.
        /// </summary>
        public void Delete(int seq, int type){
            switch ((ITEM_TYPE)type) {
            case ITEM_TYPE.WEAPON:
                weaponContainer.Remove (seq);
                break;
            case ITEM_TYPE.MOUNT:
                mountContainer.Remove (seq);
                break;
            case ITEM_TYPE.ORNAMENT:
                ornamentContainer.Remove (seq);
                break;
            }
        }

        /// <summary>
        /// Wraps the ID and count in a TinyMaterialData and passes it to the material container's
        /// Delete.
        /// </summary>
        public void DeleteMaterial(int ID, int number)
        {
            materialContainer.Delete (new TinyMaterialData (ID, number));
        }

        /// <summary>
        /// Same dispatch as Delete, but the int is read as EquipmentType. Callers must pass the
        /// numbering that matches the method they call.
        /// </summary>
        public void Remove(int seq, int type){
            switch ((EquipmentType)type) {
            case EquipmentType.Weapon:
                weaponContainer.Remove (seq);
                break;
            case EquipmentType.Mount:
                mountContainer.Remove (seq);
                break;
            case EquipmentType.Ornament:
                ornamentContainer.Remove (seq);
                break;
            }
        }

        /// <summary>
        /// Writes a select request into the shared send package with the type fixed to HEROS. If
        /// sendPkg is null, nothing is sent and no timeout is started.
        /// </summary>
        public void SelectHero(int seq){
            CSPkg stPackage = NetworkManager.Instance.sendPkg;
            if (null != stPackage)
            {
                stPackage.stHead.wMsgID = 1168;
                stPackage.stBody.stSelectItemReq = new CS_PKG_SELECT_ITEM_REQ ();
                stPackage.stBody.stSelectItemReq.dwSeq = (uint)seq;
                stPackage.stBody.stSelectItemReq.dwType = (uint)ITEM_TYPE.HEROS;

                // The timeout message carries only the wait settings: a 10 second maximum wait, a
                // 0.5 waitEnableTime, and 1211 as the reply id. That id is the one Init routes to
                // SelectRSP.
                NetworkTimeOutManager.TimeoutMessage message = new NetworkTimeOutManager.TimeoutMessage ();
                message.maxWaitTime = 10f;
                message.receiveMessageId = 1211;
                message.waitEnableTime = 0.5f;

                NetworkManager.Instance.SendPackage (message);
            }
        }

        /// <summary>
        /// Like SelectHero, but the seq and the type come from the equipment itself, with
        /// equipmentType sent as the numeric dwType.
        /// </summary>
        public void SelectEquipment(Equipment equipment){
            CSPkg stPackage = NetworkManager.Instance.sendPkg;
            if (null != stPackage)
            {
                stPackage.stHead.wMsgID = 1168;
                stPackage.stBody.stSelectItemReq = new CS_PKG_SELECT_ITEM_REQ ();
                stPackage.stBody.stSelectItemReq.dwSeq = (uint)equipment.seq;
                stPackage.stBody.stSelectItemReq.dwType = (uint)equipment.equipmentType;
                NetworkTimeOutManager.TimeoutMessage message = new NetworkTimeOutManager.TimeoutMessage ();
                message.maxWaitTime = 10f;
                message.receiveMessageId = 1211;
                message.waitEnableTime = 0.5f;

                NetworkManager.Instance.SendPackage (message);
            }
        }
        /// <summary>
        /// Applies a confirmed selection. A missing response body throws. Only iRet 0 changes
        /// state; any other value logs the error code and returns false with nothing updated.
        /// </summary>
        bool SelectRSP(SCPkg pkg)
        {
            SC_PKG_SELECT_ITEM_NEW_RSP rsp = pkg.stBody.stSelectItemRspNew;
            if (rsp == null)
                throw new NullReferenceException ("SC_PKG_SELECT_ITEM_NEW_RSP is null");
            // The response's dwType is read as ITEM_TYPE to pick which container's CurrentSeq to
            // move to dwSeq.
            if (rsp.iRet == 0) {
                switch ((ITEM_TYPE)rsp.dwType) {
                case ITEM_TYPE.HEROS:
                    // Setting CurrentSeq first lets the HERO_CHANGE event and the sound call below
                    // read the newly selected hero.
                    heroContainer.CurrentSeq = (int)rsp.dwSeq;
                    EventManager.InvokeEventDelegate ("HERO_CHANGE", heroContainer.Current);
                    // Sound plays only when a UISoundManager instance exists, so the selection
                    // still applies without one.
                    if (UISoundManager.GetInstance ()) {
                        UISoundManager.GetInstance ().PlayKnightAudio (currentHero.UIZSoundKnightType, -1);
                    }
                    break;
                case ITEM_TYPE.WEAPON:
                    weaponContainer.CurrentSeq =  (int)rsp.dwSeq;
                    EventManager.InvokeEventDelegate ("EQUIPMENT_BAG_UPDATE", null);
                    if (UISoundManager.GetInstance ()) {
                        UISoundManager.GetInstance ().PlayWeaponAudio (currentWeapon.UISoundWeaponType, 0);
                    }
                    break;
                case ITEM_TYPE.MOUNT:
                    mountContainer.CurrentSeq =  (int)rsp.dwSeq;
                    EventManager.InvokeEventDelegate ("EQUIPMENT_BAG_UPDATE", null);
                    if (UISoundManager.GetInstance ()) {
                        UISoundManager.GetInstance ().PlayMountAudio (currentMount.UISoundMountType, 0);
                    }
                    break;
                case ITEM_TYPE.ORNAMENT:
                    ornamentContainer.CurrentSeq =  (int)rsp.dwSeq;
                    EventManager.InvokeEventDelegate ("EQUIPMENT_BAG_UPDATE", null);
                    break;
                // Plain items are not kept in this manager; their selection goes to the player's
                // bag object instead.
                case ITEM_TYPE.ITEM:
                    PlayerCharacters.Instance.PlayerBag.setCurrentItem((int)rsp.dwSeq);
                    EventManager.InvokeEventDelegate ("UPDATE_BAG_MENU", false);
                    if (rsp.dwType == (uint)ITEM_TYPE.ITEM) {
                        EventManager.InvokeEventDelegate ("EQUIPTUPDATE", true);
                    }
                    break;
                default:
                    break;
                }

                // These events fire after every successful select, whatever the type, including
                // types the switch ignores.
                EventManager.InvokeEventDelegate ("NEW_BAGMENU_UPDATE", null);
                // 清空缓存状态
                EventManager.InvokeEventDelegate ("NEW_BAGMENU_INVALIDE", null);

                // Notifies currentEquipUpdate listeners so that settings derived through Modify
                // can be rebuilt from the new selection.
                CurrentEquipUpdate ();
                return true;
            }
            else
            {
                GameDebug.LogError ("new-SelectRsp error:" + (ERROR_CODE)rsp.iRet);
                return false;
            }
        }
        /// <summary>
        /// Fills one sell request with every listed equipment entry (type and seq) and every
        /// material entry (ID and count). The reply, 1213, is handled by SellItemNewRSP, which does
        /// the actual removal from the bag.
        /// </summary>
        public void SellItems(List<Equipment> equips, List<MaterialItem> mats){
            CSPkg stPackage = NetworkManager.Instance.sendPkg;
            if (null != stPackage)
            {
                stPackage.stHead.wMsgID = 1212;
                stPackage.stBody.stItemSellReqNew = new CS_PKG_ITEM_SELL_NEW_REQ ();

                // Each count is written next to the list it describes, and the loop fills entries
                // 0 to count - 1. An empty list sends a count of 0.
                stPackage.stBody.stItemSellReqNew.dwEquipCount = (uint)equips.Count;
                for (int i = 0; i < equips.Count; i++) {
                    stPackage.stBody.stItemSellReqNew.astEquipSellList [i].dwType = (uint)equips[i].equipmentType;
                    stPackage.stBody.stItemSellReqNew.astEquipSellList [i].dwSeq = (uint)equips[i].seq;
                }
                stPackage.stBody.stItemSellReqNew.dwFraCount = (uint)mats.Count;
                for (int i = 0; i < mats.Count; i++) {
                    stPackage.stBody.stItemSellReqNew.astFraSellList [i].dwId = (uint)mats [i].ID;
                    stPackage.stBody.stItemSellReqNew.astFraSellList [i].dwNum = (uint)mats [i].number;
                }
                NetworkTimeOutManager.TimeoutMessage message = new NetworkTimeOutManager.TimeoutMessage ();
                message.maxWaitTime = 10f;
                message.receiveMessageId = 1213;
                message.waitEnableTime = 0.5f;

                NetworkManager.Instance.SendPackage (message);
            }
        }
        /// <summary>
        /// Holds the gold from the last successful sell until AddSellGold hands it on and resets it
        /// to 0.
        /// </summary>
        uint addGold;
        /// <summary>
        /// Passed as a callback with the sell tip window. It copies the stored gold to
        /// AddSellScript, sets its particle flag, and clears addGold.
        /// </summary>
        void AddSellGold(){
            AddSellScript.totalGold = addGold;
            AddSellScript.playParticle = true;
            addGold = 0;
        }
        /// <summary>
        /// Removes what the server confirms as sold, not what was requested. Each equipment entry
        /// goes through Delete with the server's type, and each material entry goes through
        /// DeleteMaterial.
        /// </summary>
        bool SellItemNewRSP(SCPkg pkg){
            SC_PKG_ITEM_SELL_NEW_RSP rsp = pkg.stBody.stItemSellRspNew;
            if (rsp == null)
                throw new NullReferenceException ("SC_PKG_ITEM_SELL_ITEM_NEW is null");
            if (rsp.iRet == 0) {
                for (int i = 0; i < rsp.dwEquipCount; i++) {
                    Delete ((int)rsp.astEquipSellList[i].dwSeq, (int)rsp.astEquipSellList[i].dwType);
                }
                for (int i = 0; i < rsp.dwFraCount; i++) {
                    DeleteMaterial ((int)rsp.astFraSellList[i].dwId, (int)rsp.astFraSellList[i].dwNum);
                }
                // Stored here rather than applied directly; it only reaches AddSellScript through
                // the AddSellGold callback handed to the tip window below.
                addGold = (uint)rsp.iGold;
                // 清空缓存状态
                EventManager.InvokeEventDelegate ("NEW_BAGMENU_INVALIDE", null);

                TipsWindow.TipWindowArgs param = new TipsWindow.TipWindowArgs ();
                // The gold is formatted with "N0", so 12345 shows with group separators in the
                // current culture and no decimals.
                param.title = string.Format (Localization.Get ("SellingSuccess"),rsp.iGold.ToString("N0"));
                param.fxType = 2;
                EventManager.InvokeEventDelegate("INIT_TIPSWINDOW",param,260, AddSellGold,null);

				return true;
            } else {
                GameDebug.LogError ("new - Sell item error:" + (ERROR_CODE)rsp.iRet);
                return false;
            }

        }
       
        /// <summary>
        /// Sends a buy request for the hero with this ID. The reply, 1196, is handled by
        /// BuyHeroRSP, which adds the hero to the bag.
        /// </summary>
        public void BuyHero(int ID){
            CSPkg stPackage = NetworkManager.Instance.sendPkg;
            if (null != stPackage) {
                stPackage.stHead.wMsgID = 1049;
                stPackage.stBody.stHeroBuyReq = new CS_PKG_HERO_BUY_REQ ();
                stPackage.stBody.stHeroBuyReq.iID = ID;
                NetworkTimeOutManager.TimeoutMessage message = new NetworkTimeOutManager.TimeoutMessage ();
                message.maxWaitTime = 10f;
                message.receiveMessageId = 1196;
                message.waitEnableTime = 0.5f;

                NetworkManager.Instance.SendPackage (message);
            }
        }
        /// <summary>
        /// On success, builds the hero from the response fields, adds it, and replaces gold and
        /// diamond with the server's current totals rather than adding to them.
        /// </summary>
        bool BuyHeroRSP(SCPkg pkg){
            SC_PKG_HERO_BUY_NEW_RSP rsp = pkg.stBody.stHeroBuyNewRsp;
            if (rsp == null)
                throw new NullReferenceException ("SC_PKG_HERO_BUY_NEW_RSP is null");
            if (rsp.iRet == 0) {
                Hero hero = Hero.GetHero (rsp.stHero.dwSeq, rsp.stHero.dwId, (uint)rsp.stHero.iLevel, (uint)rsp.stHero.iStarLevel, (uint)rsp.stHero.iColorGrade);
                heroContainer.Add (hero);
                // These are absolute values from the server, so any earlier local change to money
                // is overwritten here.
                PlayerCharacters.Instance.PlayerBag.RoleMoney = rsp.dwCurGold;
				PlayerCharacters.Instance.PlayerBag.RoleDiamond = rsp.dwCurDiamond;
                EventManager.InvokeEventDelegate ("HERO_CHANGE", hero);
				// The tip shows a single entry that maps HEROS to the hero's icon sprite name and
				// the count "1".
				TipsWindow.LotteryTipArgs param = new TipsWindow.LotteryTipArgs ();
				Dictionary<ITEM_TYPE,KeyValuePair<string,string>> val = new Dictionary<ITEM_TYPE, KeyValuePair<string, string>>();
				val.Add(ITEM_TYPE.HEROS, new KeyValuePair<string,string>( hero.iconSpriteName,"1"));
				param.title = Localization.Get ("BuySuccess");
				param.values = val;
                param.fxType = 4;
				EventManager.InvokeEventDelegate ("BUY_HERO_SUCCESS_TIPS", param);
				return true;
            } else {
                GameDebug.LogError ("Buy Hero error:" + (ERROR_CODE)rsp.iRet);
                return false;
            }
        }
        /// <summary>
        /// One purchase line: the shop, the item in it, and how many to buy.
        /// </summary>
        public class MarketItem{
            public uint shopID;
            public uint itemID;
            public uint number;
        }
        /// <summary>
        /// Packs up to 16 lines into one multi-buy request. If the list has 20 items, only the
        /// first 16 are sent, and dwCount is incremented once for each line copied.
        /// </summary>
        public void BuyMarketItems(List<MarketItem> items){
            CSPkg stPackage = NetworkManager.Instance.sendPkg;

            if (null != stPackage) {
                stPackage.stHead.wMsgID = 1226;
                stPackage.stBody.stMarketShopMultiBuyReq = new CS_PKG_MARKET_SHOP_MULTIBUY_REQ ();

                for (int i = 0; i < items.Count && i < 16; i++) {
                    stPackage.stBody.stMarketShopMultiBuyReq.dwCount++;
                    stPackage.stBody.stMarketShopMultiBuyReq.ShopIdList [i] = items [i].shopID;
                    stPackage.stBody.stMarketShopMultiBuyReq.ItemIdList [i] = items [i].itemID;
                    stPackage.stBody.stMarketShopMultiBuyReq.ItemCntList [i] = items [i].number;
                }

                NetworkTimeOutManager.TimeoutMessage message = new NetworkTimeOutManager.TimeoutMessage ();
                message.maxWaitTime = 10f;
                message.receiveMessageId = 1227;
                message.waitEnableTime = 0.5f;

                NetworkManager.Instance.SendPackage (message);
            }
        }
        /// <summary>
        /// On success, adds every rewarded hero, weapon, mount, ornament and material from the
        /// response, then sets gold and diamond to the server's totals.
        /// </summary>
        public bool BuyMarketRSP(SCPkg pkg){
            SC_PKG_MARKET_SHOP_MULTIBUY_RSP rsp = pkg.stBody.stMarketMultiBuyRsp;
            if (rsp == null)
                throw new NullReferenceException ("SC_PKG_MARKET_SHOP_MULTIBUY_RSP is null");
            if (rsp.iRet == 0) {
                // The counts come from the response. A count of 0 for a kind leaves that container
                // unchanged.
                for (int i = 0; i < rsp.stItemList.bRewardHeroCount; i++) {
                    AddHero (rsp.stItemList.astRewardHeroList [i]);
                }
                for (int i = 0; i < rsp.stItemList.bRewardWeaponCount; i++) {
                    AddWeapon (rsp.stItemList.astRewardWeaponList [i]);
                }
                for (int i = 0; i < rsp.stItemList.bRewardMountCount; i++) {
                    AddMount (rsp.stItemList.astRewardMountList [i]);
                }
                for (int i = 0; i < rsp.stItemList.bRewardTrinketCount; i++) {
                    AddOrnament (rsp.stItemList.astRewardTrinketList [i]);
                }
                for (int i = 0; i < rsp.stItemList.bRewardFraCount; i++) {
                    AddMaterial(rsp.stItemList.astRewardFraList[i]);
                }

                PlayerCharacters.Instance.PlayerBag.RoleMoney = rsp.dwCurGold;
                PlayerCharacters.Instance.PlayerBag.RoleDiamond = rsp.dwCurDiamond;
                EventManager.InvokeEventDelegate ("NEW_BUY_MARKET_MATERIAL", null);

                TipsWindow.TipWindowArgs param1 = new TipsWindow.TipWindowArgs ();
                param1.title = Localization.Get ("BuySuccess");
                param1.fxType = 2;
                EventManager.InvokeEventDelegate ("INIT_TIPSWINDOW",param1,260,null,null);

                return true;
            } else {
                GameDebug.LogError ("Buy Hero error:" + (ERROR_CODE)rsp.iRet);
                return false;
            }
        }

        /// <summary>
        /// Adds the normal and the star reward lists, then replaces gold and diamond with the
        /// package's totals. Any money increments made by AddRewardItems are therefore superseded
        /// by dwCurGold and dwCurDiamond.
        /// </summary>
        public void AddReward(SC_PKG_TASK_GET_REWARD_NEW_RSP pkg){
            AddRewardItems (pkg.stRewardList);
            AddRewardItems (pkg.stStarRewardList);
            PlayerCharacters.Instance.PlayerBag.RoleMoney = pkg.dwCurGold;
            PlayerCharacters.Instance.PlayerBag.RoleDiamond = pkg.dwCurDiamond;
        }

        /// <summary>
        /// Applies one reward list directly to the bag, with no network round trip and no events.
        /// </summary>
        public void AddRewardItems(DT_REWARD_LIST rewardList){
            // Money rewards are added to the current balances. For example, a diamond reward of 50
            // on a balance of 200 gives 250.
            for (int i = 0; i < rewardList.bRewardMoneyCount; i++) {
                DT_REWARD_MONEY reward = rewardList.astRewardMoneyList [i];
                switch ((ITEM_TYPE)reward.dwType) { 
                case ITEM_TYPE.MONEY_DIAMOND:
                    // 钻石
                    PlayerCharacters.Instance.PlayerBag.RoleDiamond += reward.dwNum;
                    break;
                case ITEM_TYPE.MONEY_GOLD:
                    PlayerCharacters.Instance.PlayerBag.RoleMoney += reward.dwNum;
                    break;
                // Stone rewards and any other money type are accepted but change nothing.
                case ITEM_TYPE.MONEY_STONE:
                    break;
                }
            }
            // Materials are added as TinyMaterialData pairs of ID and count.
            for (int i = 0; i < rewardList.bRewardFraCount; i++) {
                materialContainer.Add (new TinyMaterialData ((int)rewardList.astRewardFraList [i].dwId, (int)rewardList.astRewardFraList [i].dwNum));
            }
            // Hero entries in this list are skipped. Equipment is built with the level-ID
            // factories from seq, ID and skill data.
            for (int i = 0; i < rewardList.bRewardItemCount; i++) {
                DT_REWARD_EQUIP reward = rewardList.astRewardItemList [i];
                switch ((ITEM_TYPE)reward.dwType) {
                case ITEM_TYPE.HEROS:
                    break;
                case ITEM_TYPE.WEAPON:
                    Weapon weapon = Weapon.GetWeaponByLevelID((int)reward.dwSeq, (int)reward.dwId, reward.bSkillNum,reward.SkillList);
                    weaponContainer.Add (weapon);
                    break;
                case ITEM_TYPE.MOUNT:
                    Mount mount = Mount.GetMountByLevelID ((int)reward.dwSeq, (int)reward.dwId, reward.bSkillNum,reward.SkillList);
                    mountContainer.Add (mount);
                    break;
                case ITEM_TYPE.ORNAMENT:
                    Ornament ornament = Ornament.GetOrnamentByLevelID ((int)reward.dwSeq, (int)reward.dwId, reward.bSkillNum,reward.SkillList);
                    ornamentContainer.Add (ornament);
                    break;
                }
            }
        }

        /// <summary>
        /// Same effect as the reward loops in BuyMarketRSP, in a different order, without touching
        /// money or raising events.
        /// </summary>
        public void AddItems(DT_BUY_RSP_LIST list){
            for (int i = 0; i < list.bRewardWeaponCount; i++) {
                AddWeapon (list.astRewardWeaponList [i]);
            }
            for (int i = 0; i < list.bRewardMountCount; i++) {
                AddMount (list.astRewardMountList [i]);
            }
            for (int i = 0; i < list.bRewardFraCount; i++) {
                AddMaterial (list.astRewardFraList [i]);
            }
            for (int i = 0; i < list.bRewardHeroCount; i++) {
                AddHero (list.astRewardHeroList [i]);
            }
            for (int i = 0; i < list.bRewardTrinketCount; i++) {
                AddOrnament (list.astRewardTrinketList [i]);
            }
        }
        /// <summary>
        /// Each Add helper converts one network record into a bag object and adds it to its
        /// container. The unsigned seq and ID are cast to int.
        /// </summary>
        public void AddHero(DT_NEW_HERO heroData){
            heroContainer.Add (Hero.GetHero((int)heroData.dwSeq, (int)heroData.dwId, heroData.iLevel, heroData.iStarLevel,heroData.iColorGrade));
        }

        public void AddWeapon(DT_NEW_WEAPON weaponData){
            weaponContainer.Add (Weapon.GetWeapon((int)weaponData.dwSeq, (int)weaponData.dwId, weaponData.iLevel, (int)weaponData.dwExp, weaponData.bSkillNum,weaponData.skilList));
        }

        public void AddMount(DT_NEW_MOUNT mountData){
            mountContainer.Add (Mount.GetMount((int)mountData.dwSeq, (int)mountData.dwId, mountData.iLevel, 
                (int)mountData.dwExp, mountData.bSkillNum, mountData.skilList));
        }

        public void AddOrnament(DT_NEW_TRINKET ornamentData){
            ornamentContainer.Add (Ornament.GetOrnament ((int)ornamentData.dwSeq, (int)ornamentData.dwId, ornamentData.iLevel, 
                (int)ornamentData.dwExp, ornamentData.bSkillNum,ornamentData.skilList));
        }

        public void AddMaterial(DT_NEW_FRAGMENT matData){
            materialContainer.Add(new MaterialItem((int)matData.dwFraId,(int)matData.dwFraNum));
        }

        /// <summary>
        /// Set by Init only when a StrengthenController instance exists. Release reads it to undo
        /// the subscriptions.
        /// </summary>
        StrengthenController strengthController;
        /// <summary>
        /// Shared handler for the strengthen callbacks and SelectRSP. It forwards to the public
        /// delegate with this manager as the argument.
        /// </summary>
        void CurrentEquipUpdate(){
            currentEquipUpdate (this);
        }

        /// <summary>
        /// Returns how many of an ID the bag holds. Heroes count as 0 or 1 by presence, and any
        /// type not listed returns 0.
        /// </summary>
        public int GetNumber(ITEM_TYPE type, int ID)
        {
            int result = 0;
            switch (type) {
            case ITEM_TYPE.HEROS:
                if (heroContainer.ContainsID (ID)) {
                    result = 1;
                }
                break;
            case ITEM_TYPE.WEAPON:
                result = weaponContainer.GetNumber (ID);
                break;
            case ITEM_TYPE.MOUNT:
                result = mountContainer.GetNumber (ID);
                break;
            case ITEM_TYPE.ORNAMENT:
                result = ornamentContainer.GetNumber (ID);
                break;
            case ITEM_TYPE.FRAGMENT:
                result = materialContainer.GetNumber (ID);
                break;
            }
            return result;
        }
        /// <summary>
        /// Applies skills in a fixed order: weapon, then mount, then ornament, then hero. Each
        /// group reads that group's current item, and the setting is changed in place.
        /// </summary>
        public void Modify(GameSetting setting){
            foreach (EquipmentSkillObj skill in currentWeapon.skills) {
                switch (skill.skillType) {
                case EquipmentSkillObj.SkillType.WeaponAttackAdd:
                    // Multiplicative. A SkillValue of 0.1 on a weaponAttack of 100 gives 110, and
                    // a second such skill compounds to 121.
                    setting.weaponAttack *= 1 + skill.SkillValue;
                    break;
                case EquipmentSkillObj.SkillType.WeaponCritAdd:
                    setting.criticalAttackProbability += skill.SkillValue;
                    break;
                case EquipmentSkillObj.SkillType.WeaponHurtAdd:
                    // 武器伤害加成
                    setting.finallyAttackScale = skill.SkillValue;
                    break;
                }
            }
            foreach (EquipmentSkillObj skill in currentMount.skills) {
                switch (skill.skillType) {
                case EquipmentSkillObj.SkillType.MountArmorAdd:
                    // 护甲加成
                    setting.armor += skill.SkillValue * currentMount.armor;
                    break;
                case EquipmentSkillObj.SkillType.MountDodgeAdd:
                    // 闪避加成
                    setting.dodgeProbability += skill.SkillValue;
                    break;
                case EquipmentSkillObj.SkillType.MountHurtReduce:
                    setting.finallyDamageScale = skill.SkillValue;
                    break;
                }
            }
            foreach (EquipmentSkillObj skill in currentOrnament.skills) {
                switch (skill.skillType) {
                case EquipmentSkillObj.SkillType.OrnamentHP:
                    // HP
                    setting.hp += currentOrnament.HP * skill.SkillValue;
                    break;
                case EquipmentSkillObj.SkillType.OrnamentHPRestore:
                    // HP恢复额外
                    setting.hpRestoreExtra = skill.SkillValue;
                    break;
                case EquipmentSkillObj.SkillType.OrnamentEnergyRestore:
                    setting.energyIncrementScale += skill.SkillValue;
                    break;
                case EquipmentSkillObj.SkillType.OrnamentEnergyReduce:
                    // 怒气消耗
                    setting.skillEnergyConsumeScale = 1 - skill.SkillValue;
                    break;
                }
            }
            // The hero's skills are applied in list order, so flat and percentage effects do not
            // commute. With a roleAttack of 100, a flat +10 followed by a 0.2 AttackHighLevel
            // gives 132; in the reverse order it gives 130.
            foreach (SkillObj o in currentHero.skills) {
                switch (o.EffectType) {
                case SkillEffectType.ArmorLowLevel:
                case SkillEffectType.ArmorMiddleLevel:
                    // 护甲
                    setting.armor += o.SkillEffectValue;
                    break;
                case SkillEffectType.ArmorHighLevel:
                    // 护甲比例
                    setting.armor += currentHero.armor * o.SkillEffectValue;
                    break;
                case SkillEffectType.AttackLowLevel:
                case SkillEffectType.AttackMiddleLevel:
                    // 攻击
                    setting.roleAttack += o.SkillEffectValue;
                    break;
                case SkillEffectType.AttackHighLevel:
                    // 攻击比例
                    setting.roleAttack *= 1 + o.SkillEffectValue;
                    break;
                case SkillEffectType.HPLowLevel:
                case SkillEffectType.HPMiddleLevel:
                    // HP
                    setting.hp += o.SkillEffectValue;
                    break;
                case SkillEffectType.HPHighLevel:
                    // HP 比例
                    setting.hp += currentHero.HP * o.SkillEffectValue;
                    break;
                case SkillEffectType.LvbuAttack:
                    // 攻击 加成
                    setting.roleAttack += o.SkillEffectValue;
                    break;
                case SkillEffectType.LvbuCriticalAttack:
                    // 暴击
                    setting.criticalAttackProbability += o.SkillEffectValue;
                    break;
                case SkillEffectType.AurilHP:
                    setting.hp += o.SkillEffectValue;
                    break;
                case SkillEffectType.AuriEnergy:
                    setting.energy += o.SkillEffectValue;
                    break;
                }
            }
        }
    }
}
