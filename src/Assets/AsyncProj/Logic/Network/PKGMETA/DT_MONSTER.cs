/*
 * Holds dwMonsterID and dwMonsterNum; CS_PKG_CHEST_OPEN_REQ has 20 slots of it.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_MONSTER : TdrStruct
    {
        public uint dwMonsterID;
        public uint dwMonsterNum;
    }
}
