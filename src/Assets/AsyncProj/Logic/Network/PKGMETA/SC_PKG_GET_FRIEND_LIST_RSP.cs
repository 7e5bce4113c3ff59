/*
 * Carries a 50-slot array of share-data blobs with a ushort count; every slot starts null.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_GET_FRIEND_LIST_RSP : TdrStruct
    {
        public DT_PLAYER_SHARE_DATA_BLOB[] astShareDataBlob = new DT_PLAYER_SHARE_DATA_BLOB[50];
        public ushort wCount;
    }
}
