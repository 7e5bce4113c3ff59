/*
 * Carries a result and a DT_INFO record.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_PVP_GET_INFO_RSP : TdrStruct
    {
        public int iRet;
        public DT_INFO stInfo;
    }
}
