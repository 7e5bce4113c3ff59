/*
 * Compact row with uint dwAD, dwDF, dwGold and dwHP, a double dEnergyLoss, and signed hero and
 * level ints.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResHeroLevelNew : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public double dEnergyLoss;
        public uint dwAD;
        public uint dwDF;
        public uint dwGold;
        public uint dwHP;
        public int iHeroID;
        public int iLevel;
    }
}
