/*
 * Matches DT_NEW_PET field for field, except that its 20-entry skill array is named skilList.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_NEW_TRINKET : TdrStruct
    {
        public byte bSkillNum;
        public uint dwExp;
        public uint dwId;
        public uint dwSeq;
        public int iLevel;
        public uint[] skilList = new uint[20];
    }
}
