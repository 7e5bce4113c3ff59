/*
 * Holds dwHPValue and dwRecoverTimePoint, both unsigned 32-bit fields.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_HP : TdrStruct
    {
        public uint dwHPValue;
        public uint dwRecoverTimePoint;
    }
}
