/*
 * Carries one byte, chPad, unsigned here unlike the heartbeat's sbyte.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_LOGOUT_REQ : TdrStruct
    {
        public byte chPad;
    }
}
