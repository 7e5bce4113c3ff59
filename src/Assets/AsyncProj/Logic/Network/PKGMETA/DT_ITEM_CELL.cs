/*
 * A TdrUnion subclass mixing four plain uint fields with seven nested structures that start null;
 * note that stFragmentItem is typed DT_MATERIAL, not a fragment structure.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_ITEM_CELL : TdrUnion
    {
        public uint dwGold;
        public uint dwDiamond;
        public uint dwExp;
        public uint dwHP;
        public DT_ITEM_COMMON stCommon;
        public DT_MATERIAL stFragmentItem;
        public DT_HERO stHeroItem;
        public DT_MOUNT stMountItem;
        public DT_PET stPetItem;
        public DT_PROP stProperty;
        public DT_WEAPON stWeaponItem;
    }
}
