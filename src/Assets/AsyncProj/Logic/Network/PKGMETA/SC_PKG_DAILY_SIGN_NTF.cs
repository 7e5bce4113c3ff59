/*
 * Carries a single int, iSignedNum, for a daily sign notification.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_DAILY_SIGN_NTF : TdrStruct
    {
        public int iSignedNum;
    }
}
