/*
 * Carries one 64-bit unsigned value, ullTutorialBmp.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_TUTORIAL_NOTIFY : TdrStruct
    {
        public ulong ullTutorialBmp;
    }
}
