/*
 * Defines a TdrStruct subclass carrying one unsigned 64-bit value, ullUin, and nothing else.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class COMMON_PKG_ROLE_LOGIN_REQ : TdrStruct
    {
        public ulong ullUin;
    }
}
