/*
 * Row of an int ID, a uint dwStartID and a 64-byte szDesc buffer.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResPetSkill : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public uint dwStartID;
        public byte[] szDesc = new byte[64];
    }
}
