/*
 * Carries a single unsigned experience value, dwExp.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_ROLE_EXP_NTF : TdrStruct
    {
        public uint dwExp;
    }
}
