/*
 * Carries a result, a type and the current gold total.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_TASK_CHECK_RSP : TdrStruct
    {
        public uint dwCurGold;
        public uint dwType;
        public int iRet;
    }
}
