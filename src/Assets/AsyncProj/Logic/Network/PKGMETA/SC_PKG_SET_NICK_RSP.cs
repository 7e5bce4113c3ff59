/*
 * Carries only an int iRet result for setting a nickname.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_SET_NICK_RSP : TdrStruct
    {
        public int iRet;
    }
}
