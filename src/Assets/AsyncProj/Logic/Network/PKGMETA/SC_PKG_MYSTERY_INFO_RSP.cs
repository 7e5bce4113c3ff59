/*
 * Carries a result, dwCntInfo, and both the count shop info record and the time shop info record,
 * the latter null until set.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_MYSTERY_INFO_RSP : TdrStruct
    {
        public uint dwCntInfo;
        public int iRet;
        public DT_CNT_SHOP_INFO stCntMysteryInfo;
        public DT_TIME_SHOP_INFO stTimeMysteryInfo;
    }
}
