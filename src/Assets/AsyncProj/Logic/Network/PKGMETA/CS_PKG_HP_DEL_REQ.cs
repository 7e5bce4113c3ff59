/*
 * Carries iHPDelNum as a signed int, so negative values fit the field.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_HP_DEL_REQ : TdrStruct
    {
        public int iHPDelNum;
    }
}
