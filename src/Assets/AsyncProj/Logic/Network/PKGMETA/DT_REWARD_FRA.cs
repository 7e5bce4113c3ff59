/*
 * Holds a chest id, an id and a number for one reward entry.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_REWARD_FRA : TdrStruct
    {
        public uint dwChestId;
        public uint dwId;
        public uint dwNum;
    }
}
