/*
 * Holds iFinishedTimes as an int and wChapterId and wCurStarNum as ushort.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_MAP_CHAPTER : TdrStruct
    {
        public int iFinishedTimes;
        public ushort wChapterId;
        public ushort wCurStarNum;
    }
}
