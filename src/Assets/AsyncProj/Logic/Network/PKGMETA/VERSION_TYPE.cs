/*
 * An enum with a single member, VT_IOS, which takes the default value 0.
 */
namespace PKGMETA
{
    public enum VERSION_TYPE
    {
        VT_IOS,
    }
}
