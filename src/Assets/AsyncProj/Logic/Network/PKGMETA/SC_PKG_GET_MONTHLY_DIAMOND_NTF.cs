/*
 * Carries the days left and two int flags, iHasGetAward and iIsVip.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_GET_MONTHLY_DIAMOND_NTF : TdrStruct
    {
        public int iDayLeft;
        public int iHasGetAward;
        public int iIsVip;
    }
}
