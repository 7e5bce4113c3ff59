/*
 * Holds the byte bType and a nested DT_PVP_RESULT, null until assigned.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_PVP_ENDGAME_REQ : TdrStruct
    {
        public byte bType;
        public DT_PVP_RESULT stResult;
    }
}
