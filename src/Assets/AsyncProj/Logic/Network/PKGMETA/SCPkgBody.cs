/*
 * Declares many response and notification shapes, each as one field of a TdrUnion, so a single
 * SCPkgBody object can carry any of them. It meets the TdrUnion and new() constraints on TdrPkg's
 * body type, and TdrPkg packs the body before the head so that the head can record the body
 * length. No field has an initializer, so a field whose type is declared as a class here stays
 * null until code assigns it.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SCPkgBody : TdrUnion
    {
        public SC_PKG_ACCOUNT_BIND_RSP stAccBindRsp;
        public SC_PKG_ACCOUNT_LOGIN_RSP stAccountLoginRsp;
        public SC_PKG_HERO_ADD_EXP_RSP stAddExpRsp;
        public SC_PKG_ADD_FRIEND_RSP stAddFriendRsp;
        public SC_PKG_ADD_MAIL_RSP stAddMailRsp;
        public SC_PKG_BAG_EXPAND_RSP stBagExpandRsp;
        public SC_PKG_BUY_HP_RSP stBuyHPRsp;
        public SC_PKG_BUY_MONTHLY_DIAMOND_RSP stBuyMonthlyDiamondRsp;
        public SC_PKG_CHEST_OPEN_NEW_RSP stChestOpenNewRsp;
        public SC_PKG_CNT_MYSTERY_BUY_RSP stCntMysteryBuyRsp;
        public SC_PKG_HERO_COLORUP_RSP stColorupRsp;
        public SC_PKG_DAILY_SIGN_NTF stDailySignNotify;
        public SC_PKG_DAILY_SIGN_RSP stDailySignRsp;
        public SC_PKG_DIAMOND_GET_RSP stDiamondGetRsp;
        public SC_PKG_DIR_LOGIN_RSP stDirLoginRsp;
        public SC_PKG_EQUIP_COMPOSE_RSP stEquipComposeRsp;
        public SC_PKG_EQUIP_EAT_RSP stEquipEatRsp;
        public SC_PKG_EQUIP_TAKEAPART_RSP stEquipTakeApartRsp;
        public SC_PKG_EQUIP_UPGRADE_RSP stEquipUpgradeRsp;
        public SC_PKG_FETCH_ALL_MAIL_RSP stFetchAllMailRsp;
        public SC_PKG_FETCH_MAIL_RSP stFetchMailRsp;
        public SC_PKG_GET_ENDLESS_RANK_RSP stGetEndlessRankRsp;
        /// <summary>
        /// Field names do not always follow their types: stGetFriendInfoRsq holds
        /// SC_PKG_GET_FRIEND_LIST_RSP, so look up members by their type.
        /// </summary>
        public SC_PKG_GET_FRIEND_LIST_RSP stGetFriendInfoRsq;
        public SC_PKG_GET_MAIL_ALL_RSP stGetMailAllRsp;
        public SC_PKG_GET_MONTHLY_DIAMOND_RSP stGetMonthlyDiamondRsp;
        /// <summary>
        /// stGetMontlyDiamondNft holds the notification type, while stGetMonthlyDiamondRsp just
        /// above holds the response type; the two are separate members.
        /// </summary>
        public SC_PKG_GET_MONTHLY_DIAMOND_NTF stGetMontlyDiamondNft;
        public SC_PKG_GM_NOTIFY_RSP stGmNotify;
        public SC_PKG_GOLD_PURCHASE_RSP stGoldPurchaseRsp;
        /// <summary>
        /// stHPDelRsp and stHPQueryRSP carry the types whose names SC_Item gives the ids 1145 and
        /// 1143.
        /// </summary>
        public SC_PKG_HP_DEL_RSP stHPDelRsp;
        public SC_PKG_HP_QUERY_RSP stHPQueryRSP;
        public SC_PKG_HEARTBEAT stHeartBeat;
        public SC_PKG_HERO_BUY_NEW_RSP stHeroBuyNewRsp;
        public SC_PKG_HERO_BUY_RSP stHeroBuyRsp;
        public SC_PKG_HERO_LVLUP_RSP stHeroLvlUpRsp;
        public SC_PKG_ITEM_BUY_RSP stItemBuyRsp;
        public SC_PKG_ITEM_SELL_RSP stItemSellRsp;
        public SC_PKG_ITEM_SELL_NEW_RSP stItemSellRspNew;
        public SC_PKG_LOG_RSP stLogRsp;
        public SC_PKG_MAP_DELOCK_RSP stMapDeLockRsp;
        public SC_PKG_MARKET_SHOP_MULTIBUY_RSP stMarketMultiBuyRsp;
        public SC_PKG_MARKET_SHOP_BUY_NEW_RSP stMarketShopBuyRspNew;
        public SC_PKG_MYSTERY_INFO_RSP stMysteryInfoRsp;
        public SC_PKG_PAY_VERIFY_RSP stPayVerifyRsp;
        /// <summary>
        /// The two pet upgrade members differ in shape: stPetUpgradeRsp has dwDiamond, dwGold and
        /// stItem, while stPetUpgradeRspNew has dwCurDiamond, dwCurGold and dwSeq, so readers must
        /// use the member that was filled.
        /// </summary>
        public SC_PKG_PET_UPGRADE_RSP stPetUpgradeRsp;
        public SC_PKG_PET_UPGRADE_NEW_RSP stPetUpgradeRspNew;
        public SC_PKG_PLAYER_SHARE_DATA stPlayerShareData;
        public SC_PKG_PURCHASE_DIAMOND_RSP stPurchaseDiamondRsp;
        public SC_PKG_PVP_ENDGAME_RSP stPvpEndGameRsp;
        public SC_PKG_PVP_GET_INFO_RSP stPvpGetInfoRsp;
        public SC_PKG_PVP_START_MATCH_RSP stPvpStartMatchRsp;
        public SC_PKG_PVP_USEPROP_RSP stPvpUsePropRsp;
        public SC_PKG_RECONNECT_RSP stReconnectRsp;
        public SC_PKG_REVIVAL_RSP stRevivalRsp;
        public SC_PKG_ROLE_EXP_NTF stRoleExpNotify;
        public SC_PKG_ROLE_LEVELUP_NTF stRoleLevelupNotify;
        /// <summary>
        /// stRoleLoginRsp is the one member whose type has a COMMON_PKG_ prefix rather than
        /// SC_PKG_.
        /// </summary>
        public COMMON_PKG_ROLE_LOGIN_RSP stRoleLoginRsp;
        public SC_PKG_ROLE_TITLE_NTF stRoleTitleNotify;
        public SC_PKG_SELECT_ITEM_RSP stSelectItemRsp;
        public SC_PKG_SELECT_ITEM_NEW_RSP stSelectItemRspNew;
        public SC_PKG_SET_KEY stSetEncryptKey;
        public SC_PKG_SET_NICK_RSP stSetNickRsp;
        public SC_PKG_SETTLE_ACOUNT_RSP stSettleAcountRSP;
        public SC_PKG_HERO_STARUP_RSP stStarupRsp;
        public SC_PKG_TASK_CHECK_RSP stTaskCheckRsp;
        /// <summary>
        /// stTaskGetRewardNew carries two DT_REWARD_LIST records, one for task rewards and one for
        /// star rewards, beside the current diamond and gold totals.
        /// </summary>
        public SC_PKG_TASK_GET_REWARD_NEW_RSP stTaskGetRewardNew;
        public SC_PKG_TASK_LIST_NOTIFY stTaskListNotify;
        public SC_PKG_TIME_MYSTERY_BUY_RSP stTimeMysteryBuyRsp;
        public SC_PKG_TIME_MYSTERY_FRESH_RSP stTimeMysteryFreshRsp;
        public SC_PKG_TUTORIAL_NOTIFY stTutorialNotify;
        public SC_PKG_UP_ORDER_RSP stUpOrderRsp;
        public SC_PKG_UPGRADE_RSP stUpgradeRsp;
    }
}
