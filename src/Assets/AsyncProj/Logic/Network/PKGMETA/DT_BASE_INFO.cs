/*
 * Holds bLevel as a byte and llLastLoginTime as a signed long.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_BASE_INFO : TdrStruct
    {
        public byte bLevel;
        public long llLastLoginTime;
    }
}
