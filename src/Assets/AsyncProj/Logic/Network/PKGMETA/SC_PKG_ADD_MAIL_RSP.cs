/*
 * Carries only an int iRet result for adding mail.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_ADD_MAIL_RSP : TdrStruct
    {
        public int iRet;
    }
}
