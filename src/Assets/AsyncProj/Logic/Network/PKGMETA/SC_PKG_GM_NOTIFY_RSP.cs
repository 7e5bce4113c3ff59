/*
 * Carries a 20-slot DT_ITEM array with a uint count for a GM notify.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_GM_NOTIFY_RSP : TdrStruct
    {
        public DT_ITEM[] astItemList = new DT_ITEM[20];
        public uint dwCount;
    }
}
