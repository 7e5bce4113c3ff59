/*
 * Carries one 64-byte buffer, szKey, allocated on construction.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_SET_KEY : TdrStruct
    {
        public byte[] szKey = new byte[64];
    }
}
