/*
 * Gathers diamond, gold and experience totals, the stHP record, three ushort prize counters, the
 * last score rank and two byte flags for one role.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_ROLE_INFO : TdrStruct
    {
        public byte bGetScoreRankPrizeFlag;
        public byte bSetNickTimes;
        public uint dwDiamond;
        public uint dwExp;
        public uint dwGold;
        public DT_HP stHP;
        public ushort wCopperPrizeNum;
        public ushort wGoldPrizeNum;
        public ushort wLastScoreRank;
        public ushort wSilverPrizeNum;
    }
}
