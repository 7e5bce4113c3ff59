/*
 * Holds a 100-slot DT_ITEM array, null at first, and dwCount.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_ITEM_SELL_REQ : TdrStruct
    {
        public DT_ITEM[] astItemIdList = new DT_ITEM[100];
        public uint dwCount;
    }
}
