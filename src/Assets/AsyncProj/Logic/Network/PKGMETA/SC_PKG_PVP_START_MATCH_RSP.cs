/*
 * Carries a result and two 64-byte buffers for the peer name and the picture.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_PVP_START_MATCH_RSP : TdrStruct
    {
        public int iRet;
        public byte[] szPeerName = new byte[64];
        public byte[] szPic = new byte[64];
    }
}
