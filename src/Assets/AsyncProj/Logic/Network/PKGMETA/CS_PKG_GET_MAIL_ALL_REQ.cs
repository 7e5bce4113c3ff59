/*
 * Carries one unsigned 64-bit value, ullUin, as CS_PKG_HP_QUERY_REQ does.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_GET_MAIL_ALL_REQ : TdrStruct
    {
        public ulong ullUin;
    }
}
