/*
 * Combines two single bytes, an int, the nested DT_QQ_LOGIN_VERIFY and DT_WX_LOGIN_VERIFY (null
 * until assigned), five 64-byte buffers that start zeroed, and two unsigned 16-bit fields.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_ACCOUNT_LOGIN_REQ : TdrStruct
    {
        public byte bChannel;
        public byte bOsType;
        public int iUserPf;
        public DT_QQ_LOGIN_VERIFY stQQLoginVerify;
        public DT_WX_LOGIN_VERIFY stWXLoginVerify;
        public byte[] szAccountName = new byte[64];
        public byte[] szDevice = new byte[64];
        public byte[] szImei = new byte[64];
        public byte[] szOsVersion = new byte[64];
        public byte[] szPassword = new byte[64];
        public ushort wMaxVersion;
        public ushort wType;
    }
}
