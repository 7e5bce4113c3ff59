/*
 * Describes one rewarded equipment entry: id, sequence, type and chest id, plus a 20-slot skill
 * array with bSkillNum beside it.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_REWARD_EQUIP : TdrStruct
    {
        public uint[] SkillList = new uint[20];
        public byte bSkillNum;
        public uint dwId;
        public uint dwSeq;
        public uint dwType;
        public uint dwChestId;
    }
}
