/*
 * Lists pet-upgrade request and response ids; SC_PKG_PET_UPGRADE_RSP is also the type of a field
 * in SCPkgBody.
 */
namespace PKGMETA
{
    public enum PKG_ID
    {
        CS_PKG_PET_UPGRADE_REQ=1176,
        SC_PKG_PET_UPGRADE_RSP=1177,
    }
}
