/*
 * Carries a result, the current gold and diamonds, and the sequence and type of an equipment.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_EQUIP_UPGRADE_RSP : TdrStruct
    {
        public uint dwCurDiamond;
        public uint dwCurGold;
        public uint dwSeq;
        public uint dwType;
        public int iRet;
    }
}
