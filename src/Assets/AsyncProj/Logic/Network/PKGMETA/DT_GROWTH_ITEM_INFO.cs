/*
 * Holds a 100-slot DT_ITEM array, dwCurHeroSeq, dwCurMountSeq, dwCurWeaponSeq, iCurCount,
 * iCurMaxCount and the ushort wLotteryItem.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_GROWTH_ITEM_INFO : TdrStruct
    {
        public DT_ITEM[] astGrowthItems = new DT_ITEM[100];
        public uint dwCurHeroSeq;
        public uint dwCurMountSeq;
        public uint dwCurWeaponSeq;
        public int iCurCount;
        public ushort wLotteryItem;
        public int iCurMaxCount;
    }
}
