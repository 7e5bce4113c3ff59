/*
 * Row holding a 20-slot DT_COND array, a separate uint dwCondNum and a 64-byte szDesc buffer.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResChallengeCondInfo : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public DT_COND[] astCondList = new DT_COND[20];
        public uint dwCondNum;
        public byte[] szDesc = new byte[64];
    }
}
