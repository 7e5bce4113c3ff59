/*
 * Carries a result plus the current diamond and gold totals.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_GOLD_PURCHASE_RSP : TdrStruct
    {
        public uint dwCurDiamondNum;
        public uint dwCurGoldNum;
        public int iRet;
    }
}
