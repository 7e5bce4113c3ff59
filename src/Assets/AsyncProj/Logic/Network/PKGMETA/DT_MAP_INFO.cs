/*
 * Holds a 20-slot DT_MAP_CHAPTER array, the uint fields dwFinishedBmp and dwGetRewardBmp, and four
 * ushort fields such as wCount and wMapId.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_MAP_INFO : TdrStruct
    {
        public DT_MAP_CHAPTER[] astChapterList = new DT_MAP_CHAPTER[20];
        public uint dwFinishedBmp;
        public uint dwGetRewardBmp;
        public ushort wCount;
        public ushort wCurStarNum;
        public ushort wLockState;
        public ushort wMapId;
    }
}
