/*
 * Holds four unsigned fields: dwItemID, dwItemNum, dwItemType and dwSeq.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_CHEST_ITEM : TdrStruct
    {
        public uint dwItemID;
        public uint dwItemNum;
        public uint dwItemType;
        public uint dwSeq;
    }
}
