/*
 * Carries a result and the MAIL_BOX, which stays null until assigned.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_GET_MAIL_ALL_RSP : TdrStruct
    {
        public int iRet;
        public MAIL_BOX stMailList;
    }
}
