/*
 * Carries a result and a DT_CHEST_OPEN_RES_NEW reward list.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_CHEST_OPEN_NEW_RSP : TdrStruct
    {
        public int iRet;
        public DT_CHEST_OPEN_RES_NEW stRewardList;
    }
}
