/*
 * Defines the ushort ids that tag client and server packages, so senders and handlers compare
 * named constants instead of raw numbers. Many pairs put the answer at the request's id plus one,
 * as 1005 and 1006 for role login or 1035 and 1036 for the friend list. The pattern is not kept
 * everywhere: the task list request is 1152 while its notify is 1125, and the reward request 1126
 * is answered under 1210.
 */
namespace PKGMETA
{
    public class MSGID
    {
        public const ushort MSG_ACCOUNT_LOGIN = 1003;
        public const ushort MSG_ROLE_LOGIN = 1005;
        public const ushort MSG_ROLE_LOGIN_RSP = 1006;
        public const ushort MSG_HEART_BEAT = 1007;
        public const ushort MSG_RECONNECT_REQ = 1009;
        public const ushort MSG_SETLLE_ACOUNT_REQ = 1013;
        public const ushort MSG_SETLLE_ACOUNT_RSP = 1014;
        /// <summary>
        /// These repeat the values of the two settle constants above, so both names give 1013 and
        /// 1014, and a switch cannot use both names as separate cases.
        /// </summary>
        public const ushort CS_PKG_ID_SETTLE_ACOUNT_REQ = 1013;
        public const ushort SC_PKG_ID_SETTLE_ACOUNT_RSP = 1014;
        public const ushort MSG_LOGOUT_REQ = 1015;
        public const ushort MSG_CHAPTER_START_REQ = 1017;
        public const ushort MSG_ROLE_INFO_REQ = 1019;
        public const ushort MSG_REPLACE_ROLE = 1020;
        public const ushort MSG_GET_DIAMOND_REQ = 1021;
        public const ushort MSG_ADD_FRIEND_REQ = 1033;
        public const ushort MSG_FRIEND_SHARE_DATA_RSP = 1034;
        public const ushort MSG_GET_FRIEND_LIST_REQ = 1035;
        public const ushort MSG_GET_FRIEND_LIST_RSP = 1036;
        public const ushort MSG_UPPER_LOWER_RANKING_REQ = 1037;
        public const ushort MSG_UPPER_LOWER_RANKING_RSP = 1038;
        public const ushort MSG_TUTOR_GUIDE_REQ = 1039;
        public const ushort MSG_TUTOR_RSP = 1040;
        public const ushort MSG_SHAREDATA_MODIFIED = 1041;
        public const ushort MSG_SIGN_NOTIFY = 1042;
        public const ushort GET_MONTH_DIAMOND_NTF = 1043;
        public const ushort MSG_LEVELUP_NOTIFY = 1044;
        public const ushort MSG_EXP_NOTIFY = 1045;
        public const ushort MSG_TITLE_NOTIFY = 1046;
        public const ushort MSG_SCORERANK_PRIZE_NOTIFY = 1047;
        public const ushort CS_PKG_ID_TASK_LIST_REQ = 1152;   // StoryModeManager: 0x480
        public const ushort SC_PKG_ID_TASK_LIST_NOTIFY = 1125;
        public const ushort CS_PKG_ID_TASK_CHECK_REQ = 1153;
        public const ushort SC_PKG_ID_TASK_CHECK_RSP = 1154;
        public const ushort CS_PKG_ID_TASK_GET_REWARD_REQ = 1126;   // StoryModeManager: msg id 1126
        public const ushort SC_PKG_ID_TASK_GET_REWARD_NEW_RSP = 1210;
    }
}
