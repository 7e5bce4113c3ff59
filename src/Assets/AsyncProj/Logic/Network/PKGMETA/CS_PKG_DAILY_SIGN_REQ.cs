/*
 * Declares a TdrStruct subclass with no fields of its own.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_DAILY_SIGN_REQ : TdrStruct
    {
    }
}
