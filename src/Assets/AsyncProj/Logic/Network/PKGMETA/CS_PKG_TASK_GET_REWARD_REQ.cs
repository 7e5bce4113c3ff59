/*
 * Holds dwChestIndex, dwTaskId and dwType, all unsigned 32-bit fields.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_TASK_GET_REWARD_REQ : TdrStruct
    {
        public uint dwChestIndex;
        public uint dwTaskId;
        public uint dwType;
    }
}
