/*
 * Row with two 20-slot uint arrays, a dwChestNum named after the first of them, and eight 64-byte
 * buffers.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResTaskActivity : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public uint[] ChestIdList = new uint[20];
        public uint[] ParamList = new uint[20];
        public uint dwActivityGroupID;
        public uint dwActivityTypeID;
        public uint dwChestNum;
        public byte[] szDesc = new byte[64];
        /// <summary>
        /// The start and end dates and times are four separate raw byte buffers; nothing in this
        /// type parses or checks them.
        /// </summary>
        public byte[] szEndDate = new byte[64];
        public byte[] szEndTime = new byte[64];
        public byte[] szIcon = new byte[64];
        public byte[] szName = new byte[64];
        public byte[] szRewardDesc = new byte[64];
        public byte[] szStartDate = new byte[64];
        public byte[] szStartTime = new byte[64];
    }
}
