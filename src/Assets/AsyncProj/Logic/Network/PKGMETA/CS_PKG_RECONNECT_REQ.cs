/*
 * Holds dwOnlineTokenID, named as in the login response, a 64-byte szAccountName and ullUin.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_RECONNECT_REQ : TdrStruct
    {
        public uint dwOnlineTokenID;
        public byte[] szAccountName = new byte[64];
        public ulong ullUin;
    }
}
