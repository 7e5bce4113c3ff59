/*
 * Gathers seven typed arrays, endless items with 20 slots, fragments with 100, and heroes, mounts,
 * pets, trinkets and weapons with 50 each, each next to a dwPkg…Num field of matching name, plus a
 * nested DT_PLAYER_PKG; slots and the nested structure start null.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_NEW_PLAYER_PKG : TdrStruct
    {
        public DT_ENDLESS_ITEM[] astEndlessItemList = new DT_ENDLESS_ITEM[20];
        public DT_NEW_FRAGMENT[] astFraList = new DT_NEW_FRAGMENT[100];
        public DT_NEW_HERO[] astHeroList = new DT_NEW_HERO[50];
        public DT_NEW_MOUNT[] astMountList = new DT_NEW_MOUNT[50];
        public DT_NEW_PET[] astPetList = new DT_NEW_PET[50];
        public DT_NEW_TRINKET[] astTrinketList = new DT_NEW_TRINKET[50];
        public DT_NEW_WEAPON[] astWeaponList = new DT_NEW_WEAPON[50];
        public uint dwPkgEndlessItemNum;
        public uint dwPkgFraNum;
        public uint dwPkgHeroNum;
        public uint dwPkgMountNum;
        public uint dwPkgPetNum;
        public uint dwPkgTrinketNum;
        public uint dwPkgWeaponNum;
        public DT_PLAYER_PKG stPkgInfo;
    }
}
