/*
 * Holds two signed ints, iHeroID and iID, and nothing else.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_HERO_BUY_REQ : TdrStruct
    {
        public int iHeroID;
        public int iID;
    }
}
