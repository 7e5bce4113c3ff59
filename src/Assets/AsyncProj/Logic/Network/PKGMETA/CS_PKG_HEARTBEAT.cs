/*
 * Carries one signed byte, chPad, with no other data.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_HEARTBEAT : TdrStruct
    {
        public sbyte chPad;
    }
}
