/*
 * Carries a single unsigned level value, dwLevel.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_ROLE_LEVELUP_NTF : TdrStruct
    {
        public uint dwLevel;
    }
}
