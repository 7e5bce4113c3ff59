/*
 * Declares an enum with no named members; its default value is 0.
 */
namespace PKGMETA
{
    public enum TASK_FORWARD_TYPE
    {
    }
}
