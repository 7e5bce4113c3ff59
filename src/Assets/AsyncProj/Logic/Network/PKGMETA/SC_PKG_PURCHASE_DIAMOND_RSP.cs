/*
 * Carries a result and the current diamond total after a diamond purchase.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_PURCHASE_DIAMOND_RSP : TdrStruct
    {
        public uint dwCurDiamondNum;
        public int iRet;
    }
}
