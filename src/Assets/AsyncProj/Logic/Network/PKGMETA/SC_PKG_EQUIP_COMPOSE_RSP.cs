/*
 * Carries a result, the composed target item and a 20-slot stackable item array with a uint count.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_EQUIP_COMPOSE_RSP : TdrStruct
    {
        public DT_ITEM[] astStackableItems = new DT_ITEM[20];
        public uint dwStackableCount;
        public int iRet;
        public DT_ITEM stTargetItem;
    }
}
