/*
 * Describes one mail: id, send type, attached item, template info, a 64-byte sender buffer and a
 * 64-bit time.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class MAIL_CELL : TdrStruct
    {
        public uint dwMailId;
        public uint dwSendType;
        public DT_ITEM stAcsItem;
        public DT_TEMPLATE_INFO stTemplateInfo;
        public byte[] szFrom = new byte[64];
        public ulong ullTime;
    }
}
