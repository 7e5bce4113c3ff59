/*
 * Pairs dwSeq, an unsigned int, with iId, a signed int.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_BUY_ITEM_PAIR : TdrStruct
    {
        public uint dwSeq;
        public int iId;
    }
}
