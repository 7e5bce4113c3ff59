/*
 * Carries a result, a chapter type, the current gold and a 20-slot DT_RESULTS array whose slots
 * start null, with a ushort count.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_SETTLE_ACOUNT_RSP : TdrStruct
    {
        public DT_RESULTS[] astResults = new DT_RESULTS[20];
        public uint dwChapterType;
        public uint dwCurGold;
        public int iRet;
        public ushort wCount;
    }
}
