/*
 * A TdrStruct record of nine numeric fields, shaped like MountLevel with iAddHP in place of
 * iArmor.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class OrnamentLevel : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public uint dwExpVal;
        public uint dwLvlUpCostGold;
        public uint dwLvlUpExp;
        public uint dwSaleGold;
        public uint dwTakeApartcostGold;
        public int iAddHP;
        public int iLevel;
        public int iOrnamentID;
    }
}
