using tsf4g_tdr_csharp;

namespace PKGMETA
{
    /// <summary>
    /// Carries a result, the current gold, a target sequence, a result item and a 20-slot
    /// DT_CHANGE_SEQ array with a uint count.
    /// </summary>
    public class SC_PKG_UPGRADE_RSP : TdrStruct
    {
        public DT_CHANGE_SEQ[] astChangeSeqs = new DT_CHANGE_SEQ[20];
        public uint dwChangeSeqNum;
        public uint dwCurGold;
        public uint dwTargetSeq;
        public int iRet;
        public DT_ITEM stItemRst;
    }
}
