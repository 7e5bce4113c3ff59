/*
 * Holds five 10-slot arrays, of new fragments, heroes, mounts, trinkets and weapons, each beside a
 * byte field with a matching bReward…Count name; every array slot starts null until assigned.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_BUY_RSP_LIST : TdrStruct
    {
        public DT_NEW_FRAGMENT[] astRewardFraList = new DT_NEW_FRAGMENT[10];
        public DT_NEW_HERO[] astRewardHeroList = new DT_NEW_HERO[10];
        public DT_NEW_MOUNT[] astRewardMountList = new DT_NEW_MOUNT[10];
        public DT_NEW_TRINKET[] astRewardTrinketList = new DT_NEW_TRINKET[10];
        public DT_NEW_WEAPON[] astRewardWeaponList = new DT_NEW_WEAPON[10];
        public byte bRewardFraCount;
        public byte bRewardHeroCount;
        public byte bRewardMountCount;
        public byte bRewardTrinketCount;
        public byte bRewardWeaponCount;
    }
}
