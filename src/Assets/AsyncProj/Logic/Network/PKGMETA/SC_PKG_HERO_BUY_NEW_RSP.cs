/*
 * Carries a result, the current diamond and gold totals, and a DT_HERO record.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_HERO_BUY_NEW_RSP : TdrStruct
    {
        public uint dwCurDiamond;
        public uint dwCurGold;
        public int iRet;
        public DT_HERO stHero;
    }
}
