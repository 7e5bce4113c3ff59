/*
 * Carries a single byte, bValue, so it holds 0 to 255.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_SET_HPSWITCH_REQ : TdrStruct
    {
        public byte bValue;
    }
}
