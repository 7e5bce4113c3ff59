/*
 * Carries an int iIRet result and a URL buffer allocated at 64 bytes.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_DIR_LOGIN_RSP : TdrStruct
    {
        public int iIRet;
        public byte[] szURL = new byte[64];
    }
}
