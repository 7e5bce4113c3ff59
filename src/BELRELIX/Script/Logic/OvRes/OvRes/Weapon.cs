/*
 * Weapon row with a 20-slot uint SkillGroup array paired with dwSkillNum, signed ints such as
 * iWeaponColor, iWeaponType, iMaxLevel, iCompositeFraId and iCompositeFraNum, and five 64-byte
 * buffers.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class Weapon : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        /// <summary>
        /// Twenty slots here, against the five SkillIDs slots in ResWeapon.
        /// </summary>
        public uint[] SkillGroup = new uint[20];
        public uint dwSkillNum;
        public int iCompositeFraId;
        public int iCompositeFraNum;
        public int iMaxLevel;
        public int iStartID;
        public int iTaskApartRandomId;
        public int iWeaponColor;
        public int iWeaponType;
        public byte[] szJump = new byte[64];
        public byte[] szWeaponDesc = new byte[64];
        public byte[] szWeaponIcon = new byte[64];
        public byte[] szWeaponModel = new byte[64];
        public byte[] szWeaponName = new byte[64];
    }
}
