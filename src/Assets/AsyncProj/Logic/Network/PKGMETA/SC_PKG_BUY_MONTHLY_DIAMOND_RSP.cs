/*
 * Carries only an int iRet result for a monthly diamond purchase.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_BUY_MONTHLY_DIAMOND_RSP : TdrStruct
    {
        public int iRet;
    }
}
