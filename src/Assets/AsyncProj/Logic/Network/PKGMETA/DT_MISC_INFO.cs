/*
 * Holds a 20-slot DT_SEND_MAIL_LAST array, three uint fields, a 64-byte szSysUnlockRecord buffer
 * and ullTutorialRecordBmp, an unsigned 64-bit field.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_MISC_INFO : TdrStruct
    {
        public DT_SEND_MAIL_LAST[] astSendMailLastList = new DT_SEND_MAIL_LAST[20];
        public uint dwCurTitle;
        public uint dwHPPurchaseTimes;
        public uint dwSendMailCount;
        public byte[] szSysUnlockRecord = new byte[64];
        public ulong ullTutorialRecordBmp;
    }
}
