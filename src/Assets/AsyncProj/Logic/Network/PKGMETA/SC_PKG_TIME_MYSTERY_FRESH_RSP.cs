/*
 * Carries a result, the current diamond and gold totals, and a time shop info record that stays
 * null until set.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_TIME_MYSTERY_FRESH_RSP : TdrStruct
    {
        public uint dwCurDiamond;
        public uint dwCurGold;
        public int iRet;
        public DT_TIME_SHOP_INFO stTimeMysteryInfo;
    }
}
