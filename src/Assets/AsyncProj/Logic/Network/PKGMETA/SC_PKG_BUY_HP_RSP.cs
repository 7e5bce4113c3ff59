/*
 * Carries a result, the current diamonds and HP, and the purchase times.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_BUY_HP_RSP : TdrStruct
    {
        public uint dwCurDiamond;
        public uint dwCurHP;
        public uint dwPurchaseTimes;
        public int iRet;
    }
}
