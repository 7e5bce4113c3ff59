/*
 * Row pairing two uint amounts, dwDiamondNum and dwRMBNum, with a 64-byte szIcon buffer.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResDiamondPurchase : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public uint dwDiamondNum;
        public uint dwRMBNum;
        public byte[] szIcon = new byte[64];
    }
}
