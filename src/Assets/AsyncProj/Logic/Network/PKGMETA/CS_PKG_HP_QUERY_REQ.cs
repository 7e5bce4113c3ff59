/*
 * Carries one unsigned 64-bit value, ullUin, as its only field.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_HP_QUERY_REQ : TdrStruct
    {
        public ulong ullUin;
    }
}
