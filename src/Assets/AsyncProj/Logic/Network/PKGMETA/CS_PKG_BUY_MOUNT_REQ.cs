/*
 * Wraps one signed int, iMountID; CSPkgBody holds it as stBuyMountReq.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_BUY_MOUNT_REQ : TdrStruct
    {
        public int iMountID;
    }
}
