/*
 * Row with uint stat additions, a byte bCurColor, two 64-byte buffers and one ushort material ID
 * and count pair.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResHeroGrowthNew : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public byte bCurColor;
        public uint dwAddAD;
        public uint dwAddDF;
        public uint dwAddHP;
        public int iHeroID;
        public int iLvlForColorUp;
        public byte[] szIcon = new byte[64];
        public byte[] szModule = new byte[64];
        /// <summary>
        /// Both values are ushort, so each is limited to 0 through 65535.
        /// </summary>
        public ushort wMaterialID1;
        public ushort wMaterialNum1;
    }
}
