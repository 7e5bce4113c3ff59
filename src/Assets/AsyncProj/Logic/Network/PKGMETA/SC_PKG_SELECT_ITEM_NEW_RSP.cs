/*
 * Carries a result with the sequence and type of an item.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_SELECT_ITEM_NEW_RSP : TdrStruct
    {
        public uint dwSeq;
        public uint dwType;
        public int iRet;
    }
}
