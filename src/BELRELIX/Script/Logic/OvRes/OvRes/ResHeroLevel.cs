/*
 * Per-level row that mixes uint stats and costs, signed level and grade ints, one float and a
 * 64-byte szHeroIcon buffer.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResHeroLevel : TdrStruct, tsf4g_csharp_interface
    {
        public int iLevelID;
        public uint dwAP;
        public uint dwDP;
        public uint dwHealthyP;
        public uint dwProvideExp;
        public uint dwScoreScale;
        public uint dwSellPrice;
        public uint dwUpgradeExp;
        public uint dwUpgradeGold;
        /// <summary>
        /// This is the only float in the row; every other number is an integer type.
        /// </summary>
        public float fHPLeakPersec;
        public int iHeroID;
        public int iOrderGrade;
        public int iViewLevel;
        public byte[] szHeroIcon = new byte[64];
    }
}
