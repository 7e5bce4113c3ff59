/*
 * Holds dwSendType, a nested DT_ITEM left null, a 64-byte szFrom buffer and two unsigned 64-bit
 * ids.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_ADD_MAIL_REQ : TdrStruct
    {
        public uint dwSendType;
        public DT_ITEM stAcsItem;
        public byte[] szFrom = new byte[64];
        public ulong ullFromUin;
        public ulong ullRecvUin;
    }
}
