/*
 * Holds just two unsigned fields, dwSeq and dwType, and nothing else.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_EQUIP_TAKEAPART_REQ : TdrStruct
    {
        public uint dwSeq;
        public uint dwType;
    }
}
