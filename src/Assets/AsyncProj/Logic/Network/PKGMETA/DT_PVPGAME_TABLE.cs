/*
 * Holds two DT_PVPGAME_TABLE_ITEM slots, null at first, and bType.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_PVPGAME_TABLE : TdrStruct
    {
        public DT_PVPGAME_TABLE_ITEM[] astPlayers = new DT_PVPGAME_TABLE_ITEM[2];
        public byte bType;
    }
}
