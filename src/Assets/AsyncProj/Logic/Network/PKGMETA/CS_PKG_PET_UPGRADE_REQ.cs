/*
 * Wraps only dwSeq, one unsigned 32-bit field, and nothing else.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_PET_UPGRADE_REQ : TdrStruct
    {
        public uint dwSeq;
    }
}
