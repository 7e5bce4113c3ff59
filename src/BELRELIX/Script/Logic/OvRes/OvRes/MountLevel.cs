/*
 * A TdrStruct record of nine numeric fields, signed and unsigned, with no arrays or methods.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class MountLevel : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public uint dwExpVal;
        public uint dwLvlUpCostGold;
        public uint dwLvlUpExp;
        public uint dwSaleGold;
        public uint dwTakeApartcostGold;
        public int iArmor;
        public int iLevel;
        public int iMountID;
    }
}
