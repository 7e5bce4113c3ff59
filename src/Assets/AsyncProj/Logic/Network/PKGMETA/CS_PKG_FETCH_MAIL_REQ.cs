/*
 * Holds dwMailId and dwType as uint and ullUin as a 64-bit ulong.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_FETCH_MAIL_REQ : TdrStruct
    {
        public uint dwMailId;
        public uint dwType;
        public ulong ullUin;
    }
}
