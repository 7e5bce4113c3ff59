/*
 * Holds a 20-entry uint SkillIdList, zeroed at start, beside bSkillNum, dwExp, dwId, dwSeq and
 * iLevel.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_NEW_PET : TdrStruct
    {
        public uint[] SkillIdList = new uint[20];
        public byte bSkillNum;
        public uint dwExp;
        public uint dwId;
        public uint dwSeq;
        public int iLevel;
    }
}
