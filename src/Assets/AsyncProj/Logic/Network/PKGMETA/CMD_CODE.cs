/*
 * Gives the command code CSBUYHPRSP the number 1024, as the enum's only member.
 */
namespace PKGMETA
{
    public enum CMD_CODE
    {
        CSBUYHPRSP=1024,
    }
}
