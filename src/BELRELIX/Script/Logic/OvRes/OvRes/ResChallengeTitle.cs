/*
 * Row combining a 20-slot DT_COND array and its uint dwCondNum with several uint requirements and
 * five 64-byte text buffers; the fields after the arrays are declared in alphabetical order.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResChallengeTitle : TdrStruct, tsf4g_csharp_interface
    {
        public uint dwID;
        public DT_COND[] astCondList = new DT_COND[20];
        public uint dwCondNum;
        public uint dwMonsterLv;
        public uint dwNeedFightAbility;
        public uint dwNeedGold;
        public uint dwTitleId;
        public byte[] szChapterName = new byte[64];
        public byte[] szCondDesc = new byte[64];
        public byte[] szName = new byte[64];
        public byte[] szStoryDesc = new byte[64];
        public byte[] szStoryTitle = new byte[64];
    }
}
