/*
 * Carries a result and the current diamond total.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_DIAMOND_GET_RSP : TdrStruct
    {
        public uint dwCurDiamond;
        public int iRet;
    }
}
