/*
 * Carries a result, the current diamond and gold totals, and a 20-slot array of bought item pairs
 * that has no count field here.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_MARKET_SHOP_BUY_NEW_RSP : TdrStruct
    {
        public DT_BUY_ITEM_PAIR[] astItemList = new DT_BUY_ITEM_PAIR[20];
        public uint dwCurDiamond;
        public uint dwCurGold;
        public int iRet;
    }
}
