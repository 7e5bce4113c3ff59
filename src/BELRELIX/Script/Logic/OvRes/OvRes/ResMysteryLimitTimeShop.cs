/*
 * Row with a byte price type, a ushort goods type, and a uint count, ID and price.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResMysteryLimitTimeShop : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public byte bPriceType;
        public uint dwGoodsCnt;
        public uint dwGoodsId;
        public uint dwPrice;
        public ushort wGoodsType;
    }
}
