/*
 * Carries a result, a type, the current diamond, gold and HP totals, and a DT_BUY_RSP_LIST.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_FETCH_ALL_MAIL_RSP : TdrStruct
    {
        public uint dwCurDiamond;
        public uint dwCurGold;
        public uint dwCurHp;
        public uint dwType;
        public int iRet;
        public DT_BUY_RSP_LIST stRspList;
    }
}
