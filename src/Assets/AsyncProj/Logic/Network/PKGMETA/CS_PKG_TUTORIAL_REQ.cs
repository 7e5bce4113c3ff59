/*
 * Carries bID, a single byte, so its values range 0 to 255.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_TUTORIAL_REQ : TdrStruct
    {
        public byte bID;
    }
}
