/*
 * Carries only the int iPad; CSPkgBody keeps it as stAddFrasForDebug.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_ADD_FRAS_FOR_DEBUG_REQ : TdrStruct
    {
        public int iPad;
    }
}
