/*
 * Carries only an int error number for a reconnect.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_RECONNECT_RSP : TdrStruct
    {
        public int iErrNo;
    }
}
