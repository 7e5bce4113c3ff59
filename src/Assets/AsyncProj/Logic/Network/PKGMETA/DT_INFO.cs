/*
 * Holds a 5-slot DT_PVPGAME_TABLE array and bNotFinishGameCnt, a single byte.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_INFO : TdrStruct
    {
        public DT_PVPGAME_TABLE[] astNotFinishGame = new DT_PVPGAME_TABLE[5];
        public byte bNotFinishGameCnt;
    }
}
