/*
 * Holds a 20-slot DT_MONSTER array, null slots at first, plus dwCount and dwScore.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class CS_PKG_CHEST_OPEN_REQ : TdrStruct
    {
        public DT_MONSTER[] astMonsterList = new DT_MONSTER[20];
        public uint dwCount;
        public uint dwScore;
    }
}
