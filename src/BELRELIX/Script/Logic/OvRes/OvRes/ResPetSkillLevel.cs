/*
 * Row of seven signed ints, among them iProbability and iSkillType, and one 64-byte szDesc buffer.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResPetSkillLevel : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public int iBagScoreIncrease;
        public int iCondition;
        public int iProbability;
        public int iScoreIncrease;
        public int iSkillType;
        public int iSubType;
        public byte[] szDesc = new byte[64];
    }
}
