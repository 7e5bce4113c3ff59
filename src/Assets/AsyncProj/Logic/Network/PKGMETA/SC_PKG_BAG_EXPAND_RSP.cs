/*
 * Carries a result code plus the current diamonds and the current maximum bag count.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_BAG_EXPAND_RSP : TdrStruct
    {
        public uint dwCurDiamond;
        public uint dwCurMaxCount;
        public int iRet;
    }
}
