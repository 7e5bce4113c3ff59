/*
 * Row with iID, iUnlockLevelID, and 64-byte szMenuName and szUnlockDesc buffers.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResSysUnlock : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public int iUnlockLevelID;
        public byte[] szMenuName = new byte[64];
        public byte[] szUnlockDesc = new byte[64];
    }
}
