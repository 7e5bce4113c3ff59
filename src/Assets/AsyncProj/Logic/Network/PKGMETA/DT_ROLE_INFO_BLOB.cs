/*
 * Pairs an int length with a data buffer allocated at 64 bytes.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_ROLE_INFO_BLOB : TdrStruct
    {
        public int iLen;
        public byte[] szData = new byte[64];
    }
}
