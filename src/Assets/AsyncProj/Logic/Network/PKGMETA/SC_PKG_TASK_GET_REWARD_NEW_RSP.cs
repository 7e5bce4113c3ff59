/*
 * Carries a result, a task id, a type, the current diamond and gold totals, and two DT_REWARD_LIST
 * records that stay null until set.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_TASK_GET_REWARD_NEW_RSP : TdrStruct
    {
        public uint dwCurDiamond;
        public uint dwCurGold;
        public uint dwTaskId;
        public uint dwType;
        public int iRet;
        public DT_REWARD_LIST stRewardList;
        public DT_REWARD_LIST stStarRewardList;
    }
}
