/*
 * Declares CS_MSG_GROUP with no members, so any value of it comes from a cast.
 */
namespace PKGMETA
{
    public enum CS_MSG_GROUP
    {
    }
}
