/*
 * Per-level row that shares dwProvideExp, dwScoreScale, dwSellPrice, dwUpgradeExp, dwUpgradeGold
 * and iOrderGrade with ResHeroLevel, and adds its own uint stats, float fDodge and szMountIcon.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResMountLevel : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public uint dwArmor;
        public uint dwNAP;
        public uint dwProvideExp;
        public uint dwScoreScale;
        public uint dwSellPrice;
        public uint dwUpgradeExp;
        public uint dwUpgradeGold;
        public float fDodge;
        public int iMountID;
        public int iOrderGrade;
        public int iShowLevel;
        public byte[] szMountIcon = new byte[64];
    }
}
