/*
 * Carries szLog, a 64-byte array allocated zeroed, as its only field.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_LOG_REQ : TdrStruct
    {
        public byte[] szLog = new byte[64];
    }
}
