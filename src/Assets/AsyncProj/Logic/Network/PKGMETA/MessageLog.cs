/*
 * Declares a single member, LOG_RSP, with an explicit value; SCPkgBody's stLogRsp field has the
 * matching response type name.
 */
namespace PKGMETA
{
    public enum MessageLog
    {
        LOG_RSP=1192,
    }
}
