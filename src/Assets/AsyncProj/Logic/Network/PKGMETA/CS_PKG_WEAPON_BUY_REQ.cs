/*
 * Wraps one signed int, iWeaponID; CSPkgBody holds it as stWeaponBuyReq.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_WEAPON_BUY_REQ : TdrStruct
    {
        public int iWeaponID;
    }
}
