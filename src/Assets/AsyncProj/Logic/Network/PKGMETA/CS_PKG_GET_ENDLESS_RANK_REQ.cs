/*
 * Holds two single bytes, bPageno and bPagesize, so each stays within 0 to 255.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_GET_ENDLESS_RANK_REQ : TdrStruct
    {
        public byte bPageno;
        public byte bPagesize;
    }
}
