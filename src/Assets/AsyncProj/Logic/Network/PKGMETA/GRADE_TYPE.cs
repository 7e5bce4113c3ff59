/*
 * Lists six grade types numbered 0 to 5 in declaration order, so inserting one shifts later
 * values.
 */
namespace PKGMETA
{
    public enum GRADE_TYPE
    {
        DGOLD,
        GGOLD,
        GOLD,
        SDGOLD,
        SGGOLD,
        SGOLD,
    }
}
