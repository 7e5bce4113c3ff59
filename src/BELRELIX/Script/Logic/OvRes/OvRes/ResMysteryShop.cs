/*
 * Row with five dwCntShop uint fields, two further uint prices and four update-time values.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResMysteryShop : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public uint dwCntShopCnt;
        public uint dwCntShopId;
        public uint dwCntShopPrice;
        public uint dwCntShopPriceType;
        public uint dwCntShopType;
        public uint dwPriceAdd;
        public uint dwRefreshPrice;
        /// <summary>
        /// The four update times are raw 64-byte buffers; nothing in this type parses them as
        /// times.
        /// </summary>
        public byte[] szUpdateTime1 = new byte[64];
        public byte[] szUpdateTime2 = new byte[64];
        public byte[] szUpdateTime3 = new byte[64];
        public byte[] szUpdateTime4 = new byte[64];
    }
}
