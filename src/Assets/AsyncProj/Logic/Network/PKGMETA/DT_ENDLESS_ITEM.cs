/*
 * Holds dwItemId and dwItemNum; DT_NEW_PLAYER_PKG has 20 slots of it.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_ENDLESS_ITEM : TdrStruct
    {
        public uint dwItemId;
        public uint dwItemNum;
    }
}
