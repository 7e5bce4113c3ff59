/*
 * Wraps only dwSeq, the same shape as CS_PKG_HERO_STARUP_REQ and CS_PKG_PET_UPGRADE_REQ.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_HERO_COLORUP_REQ : TdrStruct
    {
        public uint dwSeq;
    }
}
