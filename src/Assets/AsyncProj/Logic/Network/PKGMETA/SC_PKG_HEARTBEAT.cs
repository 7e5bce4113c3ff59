/*
 * Carries only an int error number for a heartbeat.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_HEARTBEAT : TdrStruct
    {
        public int iErrNo;
    }
}
