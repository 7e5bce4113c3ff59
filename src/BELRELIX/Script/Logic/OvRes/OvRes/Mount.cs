/*
 * A TdrStruct record with no methods whose arrays are allocated with each instance: a 20-slot uint
 * SkillGroup and five 64-byte arrays, so every new instance starts with arrays of those sizes.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class Mount : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        public uint[] SkillGroup = new uint[20];
        public uint dwSkillNum;
        public int iCompositeFraId;
        public int iCompositeFraNum;
        public int iMaxLevel;
        public int iMountColor;
        public int iMountType;
        public int iStartID;
        public int iTaskApartRandomId;
        public byte[] szJump = new byte[64];
        public byte[] szMountDesc = new byte[64];
        public byte[] szMountIcon = new byte[64];
        public byte[] szMountModel = new byte[64];
        public byte[] szMountName = new byte[64];
    }
}
