/*
 * Row with signed award ID, count and type ints, plus szAwardIcon and szDesc buffers of 64 bytes
 * each.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResSignAward : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public int iAwardID;
        public int iAwardNum;
        public int iAwardType;
        public byte[] szAwardIcon = new byte[64];
        public byte[] szDesc = new byte[64];
    }
}
