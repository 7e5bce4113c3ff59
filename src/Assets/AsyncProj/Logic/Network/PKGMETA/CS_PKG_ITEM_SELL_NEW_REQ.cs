/*
 * Holds 20-slot arrays of DT_SEQ_TYPE and DT_FRA_SELL, null at first, beside dwEquipCount and
 * dwFraCount.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_ITEM_SELL_NEW_REQ : TdrStruct
    {
        public DT_SEQ_TYPE[] astEquipSellList = new DT_SEQ_TYPE[20];
        public DT_FRA_SELL[] astFraSellList = new DT_FRA_SELL[20];
        public uint dwEquipCount;
        public uint dwFraCount;
    }
}
