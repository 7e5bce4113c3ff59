/*
 * Row of an int ID and one 64-byte szDesc buffer.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResTips : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public byte[] szDesc = new byte[64];
    }
}
