/*
 * Holds dwItemId, dwItemNum, dwSeq and the signed int iIsStackable.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_MATERIAL : TdrStruct
    {
        public uint dwItemId;
        public uint dwItemNum;
        public uint dwSeq;
        public int iIsStackable;
    }
}
