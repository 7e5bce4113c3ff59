/*
 * Carries a result, a gold value and a 20-slot stackable item array with a signed int count.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_ITEM_SELL_RSP : TdrStruct
    {
        public DT_ITEM[] astStackableItems = new DT_ITEM[20];
        public uint dwGold;
        public int iRet;
        public int iStackableCount;
    }
}
