/*
 * Assigns CS_PKG_WEAPON_BUY the value 1051, as the enum's only member.
 */
namespace PKGMETA
{
    public enum CSPKG_CMD
    {
        CS_PKG_WEAPON_BUY=1051,
    }
}
