/*
 * Carries an int result and one player's share-data blob.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_ADD_FRIEND_RSP : TdrStruct
    {
        public int iRet;
        public DT_PLAYER_SHARE_DATA_BLOB stShareDataBlob;
    }
}
