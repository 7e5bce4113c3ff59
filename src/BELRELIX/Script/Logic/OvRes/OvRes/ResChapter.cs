/*
 * Row of five signed ints: iID and iScoreA through iScoreD.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResChapter : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public int iScoreA;
        public int iScoreB;
        public int iScoreC;
        public int iScoreD;
    }
}
