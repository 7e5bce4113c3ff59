/*
 * Carries a result, a provide state and the current diamond total.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_PAY_VERIFY_RSP : TdrStruct
    {
        public uint dwCurrentDiamond;
        public int iPayProvideState;
        public int iRet;
    }
}
