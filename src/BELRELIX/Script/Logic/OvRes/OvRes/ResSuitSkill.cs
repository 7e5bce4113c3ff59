/*
 * Row with four float values and nine 64-byte text buffers, including five szDesc variants and
 * szSkillName, szSuitName and szIcon.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResSuitSkill : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        /// <summary>
        /// The four floats are declared in alphabetical order of their names.
        /// </summary>
        public float fIntermediate;
        public float fPrimary;
        public float fSenior;
        public float fTop;
        public byte[] szDesc = new byte[64];
        public byte[] szDesc1 = new byte[64];
        public byte[] szDesc2 = new byte[64];
        public byte[] szDesc3 = new byte[64];
        public byte[] szDesc4 = new byte[64];
        public byte[] szIcon = new byte[64];
        public byte[] szSkillDesc = new byte[64];
        public byte[] szSkillName = new byte[64];
        public byte[] szSuitName = new byte[64];
    }
}
