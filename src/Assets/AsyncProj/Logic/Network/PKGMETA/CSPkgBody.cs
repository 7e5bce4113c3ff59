/*
 * Collects the client request structures as fields of one TdrUnion subclass: 66 fields, one per
 * message kind, each a reference that stays null until assigned. Field names mostly follow the
 * type name with an st prefix, but not always, so look a field up by its type.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CSPkgBody : TdrUnion
    {
        public CS_PKG_ACCOUNT_BIND_REQ stAccBindReq;
        public CS_PKG_ACCOUNT_LOGIN_REQ stAccountLoginReq;
        /// <summary>
        /// The HERO part of the type name is dropped here, as in stColorupReq and stStarupReq,
        /// though stHeroLvlUpReq keeps it.
        /// </summary>
        public CS_PKG_HERO_ADD_EXP_REQ stAddExpReq;
        /// <summary>
        /// Ends without Req, like stHeartBeat and stTaskGetReward.
        /// </summary>
        public CS_PKG_ADD_FRAS_FOR_DEBUG_REQ stAddFrasForDebug;
        public CS_PKG_ADD_FRIEND_REQ stAddFriendReq;
        public CS_PKG_ADD_MAIL_REQ stAddMailReq;
        public CS_PKG_BAG_EXPAND_REQ stBagExpandReq;
        public CS_PKG_BUY_HP_REQ stBuyHPReq;
        public CS_PKG_BUY_MONTHLY_DIAMOND_REQ stBuyMonthlyDiamondReq;
        public CS_PKG_BUY_MOUNT_REQ stBuyMountReq;
        public CS_PKG_CHAPTER_START_REQ stChapterStartReq;
        public CS_PKG_CHEST_OPEN_REQ stChestOpenReq;
        public CS_PKG_CNT_MYSTERY_BUY_REQ stCntMysteryBuyReq;
        public CS_PKG_HERO_COLORUP_REQ stColorupReq;
        public CS_PKG_DAILY_SIGN_REQ stDailySignReq;
        public CS_PKG_DIAMOND_GET_REQ stDiamondGetReq;
        public CS_PKG_DIR_LOGIN_REQ stDirLoginReq;
        public CS_PKG_EQUIP_COMPOSE_REQ stEquipComposeReq;
        public CS_PKG_EQUIP_EAT_REQ stEquipEatReq;
        public CS_PKG_EQUIP_TAKEAPART_REQ stEquipTakeApartReq;
        public CS_PKG_EQUIP_UPGRADE_REQ stEquipUpgradeReq;
        public CS_PKG_FETCH_MAIL_REQ stFetchMailReq;
        public CS_PKG_GET_ENDLESS_RANK_REQ stGetEndlessRankReq;
        /// <summary>
        /// Named GetFriendInfo but typed CS_PKG_GET_FRIEND_LIST_REQ, whose only field is chPad.
        /// </summary>
        public CS_PKG_GET_FRIEND_LIST_REQ stGetFriendInfoReq;
        public CS_PKG_GET_MAIL_ALL_REQ stGetMailAllReq;
        public CS_PKG_GET_MONTHLY_DIAMOND_REQ stGetMonthlyDiamondReq;
        public CS_PKG_GOLD_PURCHASE_REQ stGoldPurchaseReq;
        public CS_PKG_HP_DEL_REQ stHPDelReq;
        public CS_PKG_HP_QUERY_REQ stHPQueryReq;
        /// <summary>
        /// Its type, CS_PKG_HEARTBEAT, is the only one here without a _REQ suffix.
        /// </summary>
        public CS_PKG_HEARTBEAT stHeartBeat;
        public CS_PKG_HERO_BUY_REQ stHeroBuyReq;
        public CS_PKG_HERO_LVLUP_REQ stHeroLvlUpReq;
        public CS_PKG_ITEM_BUY_REQ stItemBuyReq;
        /// <summary>
        /// Two sell requests sit side by side: this one has 100 DT_ITEM slots, while
        /// stItemSellReqNew uses two 20-slot lists of DT_SEQ_TYPE and DT_FRA_SELL.
        /// </summary>
        public CS_PKG_ITEM_SELL_REQ stItemSellReq;
        public CS_PKG_ITEM_SELL_NEW_REQ stItemSellReqNew;
        public CS_PKG_LOG_REQ stLogReq;
        public CS_PKG_LOGOUT_REQ stLogoutReq;
        public CS_PKG_MAP_DELOCK_REQ stMapDeLockReq;
        public CS_PKG_MARKET_SHOP_BUY_REQ stMarketShopBuyReq;
        public CS_PKG_MARKET_SHOP_MULTIBUY_REQ stMarketShopMultiBuyReq;
        public CS_PKG_MYSTERY_INFO_REQ stMysteryInfoReq;
        public CS_PKG_PAY_VERIFY_REQ stPayVerifyReq;
        public CS_PKG_PET_UPGRADE_REQ stPetUpgradeReq;
        public CS_PKG_PURCHASE_DIAMOND_REQ stPurchaseDiamondReq;
        public CS_PKG_PVP_ENDGAME_REQ stPvpEndGameReq;
        public CS_PKG_PVP_GET_INFO_REQ stPvpGetInfoReq;
        public CS_PKG_PVP_LOGOUT_REQ stPvpLogoutReq;
        public CS_PKG_PVP_START_MATCH_REQ stPvpStartMatchReq;
        public CS_PKG_PVP_USEPROP_REQ stPvpUsePropReq;
        public CS_PKG_RECONNECT_REQ stReconnectReq;
        public CS_PKG_ROLE_INFO_REQ stRoleInfoReq;
        /// <summary>
        /// The only field whose type uses the COMMON_PKG_ prefix; its single ullUin has the same
        /// shape as stRoleInfoReq, stHPQueryReq and stGetMailAllReq.
        /// </summary>
        public COMMON_PKG_ROLE_LOGIN_REQ stRoleLoginReq;
        public CS_PKG_SELECT_ITEM_REQ stSelectItemReq;
        public CS_PKG_SET_HPSWITCH_REQ stSetHpSwitchReq;
        public CS_PKG_SET_NICK_REQ stSetNickReq;
        public CS_PKG_SETTLE_ACOUNT_REQ stSettleAcountReq;
        public CS_PKG_HERO_STARUP_REQ stStarupReq;
        public CS_PKG_TASK_CHECK_REQ stTaskCheckReq;
        public CS_PKG_TASK_GET_REWARD_REQ stTaskGetReward;
        public CS_PKG_TASK_LIST_REQ stTaskListReq;
        public CS_PKG_TIME_MYSTERY_BUY_REQ stTimeMysteryBuyReq;
        public CS_PKG_TIME_MYSTERY_FRESH_REQ stTimeMysteryFreshReq;
        public CS_PKG_TUTORIAL_REQ stTutorialReq;
        public CS_PKG_UP_ORDER_REQ stUpOrderReq;
        public CS_PKG_UPGRADE_REQ stUpgradeReq;
        public CS_PKG_WEAPON_BUY_REQ stWeaponBuyReq;
    }
}
