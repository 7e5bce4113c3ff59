/*
 * Wraps one signed int, iID, the same shape as CS_PKG_BUY_HP_REQ.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_PURCHASE_DIAMOND_REQ : TdrStruct
    {
        public int iID;
    }
}
