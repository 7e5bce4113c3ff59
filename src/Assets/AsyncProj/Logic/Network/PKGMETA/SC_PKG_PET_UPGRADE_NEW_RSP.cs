/*
 * Carries a result, the current diamond and gold totals, and a sequence number.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_PET_UPGRADE_NEW_RSP : TdrStruct
    {
        public uint dwCurDiamond;
        public uint dwCurGold;
        public uint dwSeq;
        public int iRet;
    }
}
