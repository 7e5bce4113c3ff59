/*
 * Carries only a signed int HP left value and no result code.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_HP_QUERY_RSP : TdrStruct
    {
        public int iHPLeft;
    }
}
