/*
 * Carries only a log buffer allocated at 64 bytes.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_LOG_RSP : TdrStruct
    {
        public byte[] szLog = new byte[64];
    }
}
