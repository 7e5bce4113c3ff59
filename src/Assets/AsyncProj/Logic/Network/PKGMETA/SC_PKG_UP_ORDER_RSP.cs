/*
 * Carries a result, a result item and a 20-slot DT_CHANGE_SEQ array with a uint count.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_UP_ORDER_RSP : TdrStruct
    {
        public DT_CHANGE_SEQ[] astChangeSeqs = new DT_CHANGE_SEQ[20];
        public uint dwChangeSeqNum;
        public int iRet;
        public DT_ITEM stItemRst;
    }
}
