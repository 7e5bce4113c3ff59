/*
 * Carries dwChapterType as a uint, so a CHAPTER_TYPE member needs a cast to fill it.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_CHAPTER_START_REQ : TdrStruct
    {
        public uint dwChapterType;
    }
}
