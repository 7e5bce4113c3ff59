/*
 * Carries a result, diamond and gold values, and a DT_ITEM.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_PET_UPGRADE_RSP : TdrStruct
    {
        public uint dwDiamond;
        public uint dwGold;
        public int iRet;
        public DT_ITEM stItem;
    }
}
