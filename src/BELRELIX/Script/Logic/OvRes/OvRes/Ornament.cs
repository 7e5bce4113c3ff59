/*
 * A TdrStruct record with no methods, shaped like Mount but without a type field; each instance
 * allocates a 20-slot uint SkillGroup and five 64-byte arrays.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class Ornament : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public uint[] SkillGroup = new uint[20];
        public uint dwSkillNum;
        public int iCompositeFraId;
        public int iCompositeFraNum;
        public int iMaxLevel;
        public int iOrnamentColor;
        public int iStartID;
        public int iTaskApartRandomId;
        public byte[] szJump = new byte[64];
        public byte[] szOrnamentDesc = new byte[64];
        public byte[] szOrnamentIcon = new byte[64];
        public byte[] szOrnamentModel = new byte[64];
        public byte[] szOrnamentName = new byte[64];
    }
}
