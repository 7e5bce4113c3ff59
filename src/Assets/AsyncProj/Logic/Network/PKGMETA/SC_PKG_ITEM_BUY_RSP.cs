/*
 * Carries an error number, a flag, an item id and dwCurentGold.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_ITEM_BUY_RSP : TdrStruct
    {
        public uint dwCurentGold;
        public int iErrno;
        public int iFlag;
        public int iItemId;
    }
}
