/*
 * Groups an int app id, a 64-bit expiry value and six byte buffers, each allocated at 64 bytes on
 * construction, for a sign-in verification record.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_QQ_LOGIN_VERIFY : TdrStruct
    {
        public int iAppid;
        public long llExpire;
        public byte[] szAppkey = new byte[64];
        public byte[] szOpenid = new byte[64];
        public byte[] szOpenkey = new byte[64];
        public byte[] szPaytoken = new byte[64];
        public byte[] szPf = new byte[64];
        public byte[] szPfkey = new byte[64];
    }
}
