/*
 * Holds a 20-entry uint SkillId array and six numeric fields, with dwSkillNum a uint where
 * DT_NEW_PET has the byte bSkillNum.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_PET : TdrStruct
    {
        public uint[] SkillId = new uint[20];
        public uint dwExp;
        public uint dwSeq;
        public uint dwSkillNum;
        public int iOrderGrade;
        public int iPetID;
        public int iPetLevel;
    }
}
