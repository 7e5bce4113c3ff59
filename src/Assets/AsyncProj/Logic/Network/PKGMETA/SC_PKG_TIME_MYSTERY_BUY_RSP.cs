/*
 * Carries a result, the current diamond and gold totals, and a DT_BUY_RSP_LIST.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_TIME_MYSTERY_BUY_RSP : TdrStruct
    {
        public uint dwCurDiamond;
        public uint dwCurGold;
        public int iRet;
        public DT_BUY_RSP_LIST stItemList;
    }
}
