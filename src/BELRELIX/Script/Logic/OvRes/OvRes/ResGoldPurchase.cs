/*
 * Same layout as ResDiamondPurchase, except that the second amount is dwGoldNum.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResGoldPurchase : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public uint dwDiamondNum;
        public uint dwGoldNum;
        public byte[] szIcon = new byte[64];
    }
}
