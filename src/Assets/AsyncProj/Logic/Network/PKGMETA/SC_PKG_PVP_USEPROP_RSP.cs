/*
 * Carries a result and a 20-slot DT_RESULTS array with a ushort item count; every slot starts
 * null.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_PVP_USEPROP_RSP : TdrStruct
    {
        public DT_RESULTS[] astResults = new DT_RESULTS[20];
        public int iRet;
        public ushort wItemCount;
    }
}
