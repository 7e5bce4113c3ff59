/*
 * Pairs the 64-bit ullLastSendTime with the 64-bit ullUin, both unsigned.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_SEND_MAIL_LAST : TdrStruct
    {
        public ulong ullLastSendTime;
        public ulong ullUin;
    }
}
