/*
 * Hero row with four per-color skill IDs, five numbered star type and rate pairs, and five 64-byte
 * text buffers; apart from iHeroID and the doubles, its numbers are ushort (0 to 65535) or byte (0
 * to 255).
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResHeroNew : TdrStruct, tsf4g_csharp_interface
    {
        public int iHeroID;
        public byte bInitStarLvl;
        /// <summary>
        /// The star type and rate fields run from 1 to 5, while the wStarLvl fields run from 2 to 5
        /// alongside bInitStarLvl.
        /// </summary>
        public byte bStarType1;
        public byte bStarType2;
        public byte bStarType3;
        public byte bStarType4;
        public byte bStarType5;
        public double dStarRate1;
        public double dStarRate2;
        public double dStarRate3;
        public double dStarRate4;
        public double dStarRate5;
        public byte[] szDesc = new byte[64];
        public byte[] szHeroName = new byte[64];
        public byte[] szIcon = new byte[64];
        public byte[] szJump = new byte[64];
        public byte[] szModule = new byte[64];
        /// <summary>
        /// There are four per-color skill IDs, for Blue, Green, Purple and White, each a ushort.
        /// </summary>
        public ushort wBlueSkillID;
        public ushort wGreenSkillID;
        public ushort wGrowthConfID;
        public ushort wMaxLvl;
        public ushort wPurpleSkillID;
        public ushort wQuality;
        public ushort wSoulstoneID;
        public ushort wStarLvl2;
        public ushort wStarLvl3;
        public ushort wStarLvl4;
        public ushort wStarLvl5;
        public ushort wStartID;
        public ushort wWhiteSkillID;
    }
}
