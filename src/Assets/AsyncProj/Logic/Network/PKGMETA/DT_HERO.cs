/*
 * Holds nine numeric fields: all five of DT_NEW_HERO's, plus dwExp, iHeroID, iHeroLevel and
 * iOrderGrade.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_HERO : TdrStruct
    {
        public uint dwExp;
        public uint dwSeq;
        public int iHeroID;
        public int iHeroLevel;
        public int iOrderGrade;
        public uint dwId;
        public int iColorGrade;
        public int iLevel;
        public int iStarLevel;
    }
}
