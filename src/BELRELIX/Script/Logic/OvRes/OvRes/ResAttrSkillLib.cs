/*
 * A TdrStruct record mixing an int, a signed byte, a ushort and three 64-byte arrays allocated at
 * construction.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResAttrSkillLib : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public sbyte chDigitalType;
        public byte[] szDesc = new byte[64];
        public byte[] szIcon = new byte[64];
        public byte[] szName = new byte[64];
        public ushort wType;
    }
}
