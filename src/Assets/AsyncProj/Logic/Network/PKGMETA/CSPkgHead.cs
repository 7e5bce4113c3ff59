/*
 * Extends TdrPkgHead with one extra field, the unsigned 16-bit wVersion.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CSPkgHead : TdrPkgHead
    {
        public ushort wVersion;
    }
}
