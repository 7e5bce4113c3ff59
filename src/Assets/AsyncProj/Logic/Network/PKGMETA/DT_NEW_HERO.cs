/*
 * Holds five fields; DT_HERO repeats all five and adds four more.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_NEW_HERO : TdrStruct
    {
        public uint dwId;
        public uint dwSeq;
        public int iColorGrade;
        public int iLevel;
        public int iStarLevel;
    }
}
