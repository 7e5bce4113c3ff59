/*
 * Row whose two type fields are bytes, 0 to 255, while iGoodsID, iMoneyCost and iShelfID are
 * signed ints.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResGoodsShop : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public byte bGoodsType;
        public byte bMoneyType;
        public int iGoodsID;
        public int iMoneyCost;
        public int iShelfID;
        public byte[] szDesc = new byte[64];
        public byte[] szIconID = new byte[64];
    }
}
