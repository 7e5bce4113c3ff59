/*
 * Carries a result, the current gold and a 20-slot fragment array with dwFraNum beside it.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_EQUIP_TAKEAPART_RSP : TdrStruct
    {
        public DT_NEW_FRAGMENT[] astFraList = new DT_NEW_FRAGMENT[20];
        public uint dwCurGold;
        public uint dwFraNum;
        public int iRet;
    }
}
