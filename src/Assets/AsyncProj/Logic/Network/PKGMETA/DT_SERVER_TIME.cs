/*
 * Wraps a single signed 64-bit value, llSec, as a TdrStruct record.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_SERVER_TIME : TdrStruct
    {
        public long llSec;
    }
}
