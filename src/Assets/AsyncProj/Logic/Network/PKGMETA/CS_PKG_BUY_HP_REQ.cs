/*
 * Wraps one signed int, iID; CSPkgBody holds it as stBuyHPReq.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_BUY_HP_REQ : TdrStruct
    {
        public int iID;
    }
}
