/*
 * Declares a fieldless TdrStruct subclass; CSPkgBody keeps it as stGetMonthlyDiamondReq.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_GET_MONTHLY_DIAMOND_REQ : TdrStruct
    {
    }
}
