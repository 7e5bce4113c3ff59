/*
 * Holds a byte finished flag plus score, used time and dwZdl as unsigned integers.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_PVP_RESULT : TdrStruct
    {
        public byte bIsFinished;
        public uint dwScore;
        public uint dwUsedTime;
        public uint dwZdl;
    }
}
