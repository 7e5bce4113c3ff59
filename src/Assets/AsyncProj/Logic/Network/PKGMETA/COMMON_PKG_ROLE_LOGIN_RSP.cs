/*
 * Defines a TdrStruct holding a signed result byte, dwOnlineTokenID, and two nested structures
 * that stay null until assigned.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class COMMON_PKG_ROLE_LOGIN_RSP : TdrStruct
    {
        public sbyte chResult;
        public uint dwOnlineTokenID;
        public DT_RSP_DATA stRspData;
        public DT_SERVER_TIME stServerTime;
    }
}
