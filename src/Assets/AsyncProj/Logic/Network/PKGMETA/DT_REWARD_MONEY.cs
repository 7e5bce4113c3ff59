/*
 * Holds a chest id, an amount and a type for one money reward.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_REWARD_MONEY : TdrStruct
    {
        public uint dwChestId;
        public uint dwNum;
        public uint dwType;
    }
}
