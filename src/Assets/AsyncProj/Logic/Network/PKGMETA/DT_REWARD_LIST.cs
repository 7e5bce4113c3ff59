/*
 * Collects three reward arrays of 10, 20 and 10 slots, each paired with its own byte count field;
 * every slot starts as a null reference until an entry is assigned.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_REWARD_LIST : TdrStruct
    {
        public DT_REWARD_FRA[] astRewardFraList = new DT_REWARD_FRA[10];
        public DT_REWARD_EQUIP[] astRewardItemList = new DT_REWARD_EQUIP[20];
        public DT_REWARD_MONEY[] astRewardMoneyList = new DT_REWARD_MONEY[10];
        public byte bRewardFraCount;
        public byte bRewardItemCount;
        public byte bRewardMoneyCount;
    }
}
