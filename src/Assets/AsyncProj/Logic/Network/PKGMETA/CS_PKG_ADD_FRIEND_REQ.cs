/*
 * Pairs two 64-byte buffers, szAddName and szAddedName, both zeroed at construction.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_ADD_FRIEND_REQ : TdrStruct
    {
        public byte[] szAddName = new byte[64];
        public byte[] szAddedName = new byte[64];
    }
}
