/*
 * Declares ERR_SUCCESS as the only error code, with the implicit value 0.
 */
namespace PKGMETA
{
    public enum ErrorCode
    {
        ERR_SUCCESS,
    }
}
