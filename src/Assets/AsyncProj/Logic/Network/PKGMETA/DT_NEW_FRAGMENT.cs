/*
 * Holds dwFraId and dwFraNum, both unsigned 32-bit fields.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_NEW_FRAGMENT : TdrStruct
    {
        public uint dwFraId;
        public uint dwFraNum;
    }
}
