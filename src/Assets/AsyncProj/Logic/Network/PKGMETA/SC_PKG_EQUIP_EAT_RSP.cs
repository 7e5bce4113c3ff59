/*
 * Carries a result, the current gold and diamonds, and an equipment sequence with its experience.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_EQUIP_EAT_RSP : TdrStruct
    {
        public uint dwCurDiamond;
        public uint dwCurGold;
        public uint dwExp;
        public uint dwSeq;
        public int iRet;
    }
}
