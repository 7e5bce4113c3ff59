/*
 * Wraps one unsigned field, dwSeq; CSPkgBody holds it as stStarupReq.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_HERO_STARUP_REQ : TdrStruct
    {
        public uint dwSeq;
    }
}
