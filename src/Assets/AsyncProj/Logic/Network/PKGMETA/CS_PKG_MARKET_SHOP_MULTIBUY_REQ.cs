/*
 * Keeps three 20-entry uint arrays, ItemCntList, ItemIdList and ShopIdList, zeroed at
 * construction, plus dwCount.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_MARKET_SHOP_MULTIBUY_REQ : TdrStruct
    {
        public uint[] ItemCntList = new uint[20];
        public uint[] ItemIdList = new uint[20];
        public uint[] ShopIdList = new uint[20];
        public uint dwCount;
    }
}
