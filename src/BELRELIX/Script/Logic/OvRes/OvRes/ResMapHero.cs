/*
 * Like ResMap, it has a 20-slot DT_CHEST array with dwChestNum, but it has szCondDesc where ResMap
 * has dwNeedKeyNum.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResMapHero : TdrStruct, tsf4g_csharp_interface
    {
        public uint dwID;
        public DT_CHEST[] astChestList = new DT_CHEST[20];
        public uint dwChestNum;
        public byte[] szCondDesc = new byte[64];
        public byte[] szName = new byte[64];
    }
}
