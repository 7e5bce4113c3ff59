/*
 * Holds three unsigned fields: dwCnt, dwId and dwType.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_CNT_MYSTERY_BUY_REQ : TdrStruct
    {
        public uint dwCnt;
        public uint dwId;
        public uint dwType;
    }
}
