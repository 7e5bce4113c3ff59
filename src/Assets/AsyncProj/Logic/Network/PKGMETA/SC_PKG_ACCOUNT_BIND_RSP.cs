/*
 * Carries only an int iRet result for an account bind.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_ACCOUNT_BIND_RSP : TdrStruct
    {
        public int iRet;
    }
}
