/*
 * Carries only ullUin, an unsigned 64-bit field, and nothing else.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_ROLE_INFO_REQ : TdrStruct
    {
        public ulong ullUin;
    }
}
