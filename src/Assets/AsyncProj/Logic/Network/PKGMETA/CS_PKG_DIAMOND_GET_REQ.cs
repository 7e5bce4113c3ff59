/*
 * Another fieldless TdrStruct subclass, held by CSPkgBody as stDiamondGetReq.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_DIAMOND_GET_REQ : TdrStruct
    {
    }
}
