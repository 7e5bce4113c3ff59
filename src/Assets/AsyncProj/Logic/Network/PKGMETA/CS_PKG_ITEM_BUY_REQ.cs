/*
 * Holds two signed ints, iItemId and iItemNum, and nothing else.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_ITEM_BUY_REQ : TdrStruct
    {
        public int iItemId;
        public int iItemNum;
    }
}
