/*
 * Row of an int ID and three 64-byte buffers: szDesc, szJumpTo_1 and szJumpTo_2.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResItemJump : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public byte[] szDesc = new byte[64];
        public byte[] szJumpTo_1 = new byte[64];
        public byte[] szJumpTo_2 = new byte[64];
    }
}
