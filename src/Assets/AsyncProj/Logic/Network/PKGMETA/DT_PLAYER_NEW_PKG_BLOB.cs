/*
 * Holds iLen, an int, and szData, a 64-byte array starting zeroed.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_PLAYER_NEW_PKG_BLOB : TdrStruct
    {
        public int iLen;
        public byte[] szData = new byte[64];
    }
}
