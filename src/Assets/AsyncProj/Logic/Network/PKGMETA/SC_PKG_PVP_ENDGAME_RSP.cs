/*
 * Carries a result, byte flags for the win and for the peer finishing, the current diamond and
 * gold totals, and a DT_PVPGAME_TABLE.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class SC_PKG_PVP_ENDGAME_RSP : TdrStruct
    {
        public byte bIsPeerFinish;
        public byte bIsWin;
        public uint dwCurDiamond;
        public uint dwCurGold;
        public int iRet;
        public DT_PVPGAME_TABLE stGameResult;
    }
}
