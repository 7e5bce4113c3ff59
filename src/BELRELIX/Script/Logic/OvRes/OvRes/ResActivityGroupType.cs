/*
 * A TdrStruct record of an int, a byte and two 64-byte arrays allocated with each instance.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResActivityGroupType : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public byte bShowType;
        public byte[] szBanner = new byte[64];
        public byte[] szGroupActivityName = new byte[64];
    }
}
