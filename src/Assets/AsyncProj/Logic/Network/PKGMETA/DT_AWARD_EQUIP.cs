/*
 * A TdrUnion subclass with five fields, one each for the new hero, mount, pet, trinket and weapon
 * structures.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_AWARD_EQUIP : TdrUnion
    {
        public DT_NEW_HERO stHero;
        public DT_NEW_MOUNT stMount;
        public DT_NEW_PET stPet;
        public DT_NEW_TRINKET stTrinket;
        public DT_NEW_WEAPON stWeapon;
    }
}
