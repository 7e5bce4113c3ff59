/*
 * Lists five login kinds numbered 0 to 4 in declaration order; NORMAL, for example, is 2.
 */
namespace PKGMETA
{
    public enum LOGIN_TYPE
    {
        LOGIN_TYPE_BIND,
        LOGIN_TYPE_GUEST,
        NORMAL,
        REGISTER,
        SHORTCUT,
    }
}
