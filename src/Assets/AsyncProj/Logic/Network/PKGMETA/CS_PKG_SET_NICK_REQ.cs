/*
 * Carries szNick, a 64-byte array that starts zeroed, as its only field.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_SET_NICK_REQ : TdrStruct
    {
        public byte[] szNick = new byte[64];
    }
}
