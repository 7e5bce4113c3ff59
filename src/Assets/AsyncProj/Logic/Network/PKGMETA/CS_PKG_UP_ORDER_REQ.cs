/*
 * Holds a 20-slot DT_ITEM array, null at first, plus dwID, dwItemCount and dwSeq.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_UP_ORDER_REQ : TdrStruct
    {
        public DT_ITEM[] astItems = new DT_ITEM[20];
        public uint dwID;
        public uint dwItemCount;
        public uint dwSeq;
    }
}
