/*
 * Carries only the signed byte chPad; CSPkgBody stores it as stGetFriendInfoReq.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_GET_FRIEND_LIST_REQ : TdrStruct
    {
        public sbyte chPad;
    }
}
