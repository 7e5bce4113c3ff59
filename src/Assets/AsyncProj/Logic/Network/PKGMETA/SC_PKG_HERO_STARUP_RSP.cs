/*
 * Carries a result and a sequence number for a star-up.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_HERO_STARUP_RSP : TdrStruct
    {
        public uint dwSeq;
        public int iRet;
    }
}
