/*
 * Row pairing a 20-slot DT_CHEST array with uint dwChestNum, plus dwNeedKeyNum and a szName
 * buffer.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResMap : TdrStruct, tsf4g_csharp_interface
    {
        public uint dwID;
        public DT_CHEST[] astChestList = new DT_CHEST[20];
        public uint dwChestNum;
        public uint dwNeedKeyNum;
        public byte[] szName = new byte[64];
    }
}
