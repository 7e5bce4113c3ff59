/*
 * Holds two 20-slot arrays, of DT_NEW_FRAGMENT and DT_SEQ_TYPE, next to dwEatMatCnt and
 * dwEatSeqCnt, plus dwSeq and dwType.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_EQUIP_EAT_REQ : TdrStruct
    {
        public DT_NEW_FRAGMENT[] astEatMatList = new DT_NEW_FRAGMENT[20];
        public DT_SEQ_TYPE[] astEatSeqList = new DT_SEQ_TYPE[20];
        public uint dwEatMatCnt;
        public uint dwEatSeqCnt;
        public uint dwSeq;
        public uint dwType;
    }
}
