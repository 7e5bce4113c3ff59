/*
 * Row of an int ID and a single 64-byte szName buffer.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResWordLibrary : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public byte[] szName = new byte[64];
    }
}
