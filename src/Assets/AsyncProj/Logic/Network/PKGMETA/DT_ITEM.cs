/*
 * Holds dwSeq, dwType and a nested DT_ITEM_CELL, null until assigned.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_ITEM : TdrStruct
    {
        public uint dwSeq;
        public uint dwType;
        public DT_ITEM_CELL stItem;
    }
}
