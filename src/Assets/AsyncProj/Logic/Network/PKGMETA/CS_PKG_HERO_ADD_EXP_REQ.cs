/*
 * Holds dwSeq and a nested DT_NEW_FRAGMENT, which stays null until assigned.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_HERO_ADD_EXP_REQ : TdrStruct
    {
        public uint dwSeq;
        public DT_NEW_FRAGMENT stFra;
    }
}
