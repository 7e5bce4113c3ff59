/*
 * Bundles base, misc, role, share-data, new-package and task blobs into one role snapshot; none of
 * the six fields has an initializer.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_WHOLE_ROLE_DATA : TdrStruct
    {
        public DT_BASE_INFO stBaseInfo;
        public DT_MISC_INFO_BLOB stMiscInfoBlob;
        public DT_ROLE_INFO_BLOB stRoleInfoBlob;
        public DT_PLAYER_SHARE_DATA_BLOB stShareDataBlob;
        public DT_PLAYER_NEW_PKG_BLOB stPlayerNewPkgBlob;
        public DT_TASK_INFO_BLOB stTaskInfoBlob;
    }
}
