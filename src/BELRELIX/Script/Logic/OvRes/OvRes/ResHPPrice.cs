/*
 * Row of an int ID and two uint amounts, dwDiamondNum and dwHPNum.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResHPPrice : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public uint dwDiamondNum;
        public uint dwHPNum;
    }
}
