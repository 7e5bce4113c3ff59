/*
 * Row with the same two 20-slot uint arrays and dwChestNum as ResTaskActivity, a byte bLiveness, a
 * uint dwTaskType and five text buffers.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResTaskDaily : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public uint[] ChestIdList = new uint[20];
        public uint[] ParamList = new uint[20];
        public byte bLiveness;
        public uint dwChestNum;
        public uint dwTaskType;
        public byte[] szDesc = new byte[64];
        public byte[] szGotoMenu = new byte[64];
        public byte[] szIcon = new byte[64];
        public byte[] szName = new byte[64];
        public byte[] szRewardDesc = new byte[64];
    }
}
