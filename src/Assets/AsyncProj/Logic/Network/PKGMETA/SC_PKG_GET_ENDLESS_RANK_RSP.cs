/*
 * Carries one DT_ENDLESS_RANK record and no result code.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_GET_ENDLESS_RANK_RSP : TdrStruct
    {
        public DT_ENDLESS_RANK stRankItem;
    }
}
