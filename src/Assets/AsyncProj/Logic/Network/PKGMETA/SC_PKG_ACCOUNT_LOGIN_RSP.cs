/*
 * Carries a 64-bit ullUin together with an int error number.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_ACCOUNT_LOGIN_RSP : TdrStruct
    {
        public ulong ullUin;
        public int iErrNo;
    }
}
