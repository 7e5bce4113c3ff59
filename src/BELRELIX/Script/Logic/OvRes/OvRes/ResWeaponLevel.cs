/*
 * Per-level row like ResHeroLevel, but with iAP, iAttackFreq and iAttackScope as signed ints, a
 * float fCritRate, and dwSellGold and dwUpGradeExp in place of dwSellPrice and dwUpgradeExp.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResWeaponLevel : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public uint dwProvideExp;
        public uint dwScoreScale;
        public uint dwSellGold;
        public uint dwUpGradeExp;
        public uint dwUpgradeGold;
        public float fCritRate;
        public int iAP;
        public int iAttackFreq;
        public int iAttackScope;
        public int iOrderGrade;
        public int iViewLevel;
        public int iWeaponID;
        public byte[] szWeaponIcon = new byte[64];
    }
}
