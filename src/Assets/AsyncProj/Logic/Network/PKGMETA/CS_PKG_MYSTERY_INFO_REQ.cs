/*
 * Carries one byte, bPad, as its only field.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_MYSTERY_INFO_REQ : TdrStruct
    {
        public byte bPad;
    }
}
