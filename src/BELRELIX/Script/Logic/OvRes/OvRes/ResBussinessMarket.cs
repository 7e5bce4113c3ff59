/*
 * Row layout for a TDR table: int and uint scalars plus one 64-byte szBigBG buffer, usable as the
 * type argument of OvResPackage.GetItem.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResBussinessMarket : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public uint dwDiamondPrice;
        public uint dwItemID;
        public uint dwPrice;
        public int iItemType;
        public byte[] szBigBG = new byte[64];
    }
}
