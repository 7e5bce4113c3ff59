/*
 * Row with a 20-slot uint ChestItem array and dwChestNum, three numbered star reward and score
 * pairs, many uint settings and five 64-byte buffers.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResMapChapter : TdrStruct, tsf4g_csharp_interface
    {
        public uint dwID;
        public uint[] ChestItem = new uint[20];
        public uint dwChestNum;
        public uint dwConsumeHP;
        public uint dwDifficult;
        public uint dwFighter;
        public uint dwMapID;
        public uint dwMonsterLv;
        /// <summary>
        /// The reward and score fields share the suffixes 1 to 3, so dwStarReward2 goes with
        /// dwStarScore2.
        /// </summary>
        public uint dwStarReward1;
        public uint dwStarReward2;
        public uint dwStarReward3;
        public uint dwStarScore1;
        public uint dwStarScore2;
        public uint dwStarScore3;
        /// <summary>
        /// This is the only signed number in a row that is otherwise uint, so it alone can hold
        /// negative values.
        /// </summary>
        public int iFinTimeDaily;
        public byte[] szDesc = new byte[64];
        public byte[] szMonsterIcon = new byte[64];
        public byte[] szName = new byte[64];
        public byte[] szScene = new byte[64];
        public byte[] szStarAwardIcon = new byte[64];
    }
}
