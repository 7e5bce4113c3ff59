/*
 * Per-level row with the same dwProvideExp to dwUpgradeGold fields as ResHeroLevel plus
 * dwUpgradeDiamond, signed pet, grade and show-level ints, and a szPetIcon buffer.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResPetLevel : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public uint dwAP;
        public uint dwProvideExp;
        public uint dwScoreScale;
        public uint dwSellPrice;
        public uint dwUpgradeDiamond;
        public uint dwUpgradeExp;
        public uint dwUpgradeGold;
        public int iOrderGrade;
        public int iPetID;
        public int iShowLevel;
        public byte[] szPetIcon = new byte[64];
    }
}
