/*
 * A TdrStruct record of two ints and two 64-byte arrays created with each instance.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResBossMap : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public int iStoryLevel;
        public byte[] szBossName = new byte[64];
        public byte[] szBossTalk = new byte[64];
    }
}
