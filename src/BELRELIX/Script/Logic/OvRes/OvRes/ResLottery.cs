/*
 * Row of an int ID, a byte bGoodsType and an int iGoodsID.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResLottery : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public byte bGoodsType;
        public int iGoodsID;
    }
}
