/*
 * Wraps one DT_PLAYER_SHARE_DATA record with no result code.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_PLAYER_SHARE_DATA : TdrStruct
    {
        public DT_PLAYER_SHARE_DATA stShareData;
    }
}
