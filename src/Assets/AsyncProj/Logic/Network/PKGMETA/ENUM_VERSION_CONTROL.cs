/*
 * Declares one member, VC_MAXVERTION, which takes the implicit value 0.
 */
namespace PKGMETA
{
    public enum ENUM_VERSION_CONTROL
    {
        VC_MAXVERTION,
    }
}
