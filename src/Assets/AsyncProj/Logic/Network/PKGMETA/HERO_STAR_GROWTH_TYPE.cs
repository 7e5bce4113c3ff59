/*
 * Lists four star-growth kinds, numbered 0 to 3 in declaration order.
 */
namespace PKGMETA
{
    public enum HERO_STAR_GROWTH_TYPE
    {
        HERO_STAR_GROWTH_ALL,
        HERO_STAR_GROWTH_ATTACK,
        HERO_STAR_GROWTH_DEFEND,
        HERO_STAR_GROWTH_HP,
    }
}
