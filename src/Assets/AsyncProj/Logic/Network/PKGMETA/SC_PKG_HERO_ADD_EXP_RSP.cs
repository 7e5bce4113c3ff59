/*
 * Carries a result with a sequence number and an experience value.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_HERO_ADD_EXP_RSP : TdrStruct
    {
        public uint dwExp;
        public uint dwSeq;
        public int iRet;
    }
}
