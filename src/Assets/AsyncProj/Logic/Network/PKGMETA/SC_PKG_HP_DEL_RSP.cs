/*
 * Carries a result and the HP left after deletion, both as signed ints.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_HP_DEL_RSP : TdrStruct
    {
        public int iHPLeftAfterDel;
        public int iRet;
    }
}
