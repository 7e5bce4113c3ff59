/*
 * Holds two unsigned fields, dwItemId and dwShopId, and nothing else.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_MARKET_SHOP_BUY_REQ : TdrStruct
    {
        public uint dwItemId;
        public uint dwShopId;
    }
}
