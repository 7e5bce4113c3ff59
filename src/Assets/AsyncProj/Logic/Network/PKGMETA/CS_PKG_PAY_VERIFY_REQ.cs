/*
 * Holds dwBuyDiamondNum as uint and iPayProvideState as a signed int.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_PAY_VERIFY_REQ : TdrStruct
    {
        public uint dwBuyDiamondNum;
        public int iPayProvideState;
    }
}
