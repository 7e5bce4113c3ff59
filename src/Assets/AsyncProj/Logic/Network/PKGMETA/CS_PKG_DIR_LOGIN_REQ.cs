/*
 * Carries only szAccountName, a 64-byte array that starts all zero.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_DIR_LOGIN_REQ : TdrStruct
    {
        public byte[] szAccountName = new byte[64];
    }
}
