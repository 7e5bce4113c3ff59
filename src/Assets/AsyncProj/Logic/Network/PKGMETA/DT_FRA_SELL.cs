/*
 * Holds dwId and dwNum; CS_PKG_ITEM_SELL_NEW_REQ has 20 slots of it.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_FRA_SELL : TdrStruct
    {
        public uint dwId;
        public uint dwNum;
    }
}
