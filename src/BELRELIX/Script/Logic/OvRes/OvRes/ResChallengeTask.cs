/*
 * Row with two fixed arrays, each paired by name with its own count field: ChestIdList with
 * dwChestNum, and LevelID with iLevelIDCount.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResChallengeTask : TdrStruct, tsf4g_csharp_interface
    {
        public uint dwID;
        public uint[] ChestIdList = new uint[20];
        /// <summary>
        /// Only five slots, unlike the 20 of ChestIdList.
        /// </summary>
        public int[] LevelID = new int[5];
        public uint dwCharactorId;
        public uint dwChestNum;
        public uint dwFinishTime;
        public uint dwMonsterLv;
        public uint dwNeedTitleId;
        public int iLevelIDCount;
        public byte[] szChapterName = new byte[64];
        public byte[] szDesc = new byte[64];
        public byte[] szName = new byte[64];
    }
}
