/*
 * Carries a result, a type and a DT_CUR_ITEM record.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_SELECT_ITEM_RSP : TdrStruct
    {
        public uint dwType;
        public int iRet;
        public DT_CUR_ITEM stCurItem;
    }
}
