/*
 * Holds szAccName, szImei, szMailAddr and szPass, each a 64-byte array that starts zeroed on
 * construction.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_ACCOUNT_BIND_REQ : TdrStruct
    {
        public byte[] szAccName = new byte[64];
        public byte[] szImei = new byte[64];
        public byte[] szMailAddr = new byte[64];
        public byte[] szPass = new byte[64];
    }
}
