/*
 * Holds two nested structures, DT_GOOD_ITEM_INFO and DT_GROWTH_ITEM_INFO, null until assigned,
 * plus seven uint fields, five of them dwSelected…Seq values for hero, mount, pet, trinket and
 * weapon.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_PLAYER_PKG : TdrStruct
    {
        public DT_GOOD_ITEM_INFO stGoodItemInfo;
        public DT_GROWTH_ITEM_INFO stGrowthItemInfo;
        public uint dwEndlessItemRandId;
        public uint dwPkgCapacity;
        public uint dwSelectedHeroSeq;
        public uint dwSelectedMountSeq;
        public uint dwSelectedPetSeq;
        public uint dwSelectedTrinketSeq;
        public uint dwSelectedWeaponSeq;
    }
}
