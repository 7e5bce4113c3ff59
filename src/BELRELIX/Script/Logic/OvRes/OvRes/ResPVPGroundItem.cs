/*
 * Row of six uint fields: an ID, a level config ID, and gold and diamond costs and awards.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResPVPGroundItem : TdrStruct, tsf4g_csharp_interface
    {
        public uint dwID;
        public uint dwCostDiamond;
        public uint dwCostGold;
        public uint dwLevelConfigID;
        public uint dwWinDiamondAward;
        public uint dwWinGoldAward;
    }
}
