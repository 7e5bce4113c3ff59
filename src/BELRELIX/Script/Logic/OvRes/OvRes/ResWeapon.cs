/*
 * Weapon row with per-color data for White, Green, Blue and Purple. Each color has name,
 * description and icon buffers; Green, Blue and Purple also carry a grade and four FraID and
 * FraNum pairs lettered A to D, and Blue and Purple add three numbered Grade and Num pairs.
 */
using tsf4g_tdr_csharp;

namespace OvRes
{
    public class ResWeapon : TdrStruct, tsf4g_csharp_interface
    {
        public int iID;
        /// <summary>
        /// Five slots, with the count kept separately in iSkillNum.
        /// </summary>
        public int[] SkillIDs = new int[5];
        public uint dwDiamondPrice;
        public uint dwGoldPrice;
        /// <summary>
        /// The fields after the arrays are declared alphabetically, so each color's values are
        /// spread through the list instead of grouped together.
        /// </summary>
        public int iBlue1Grade;
        public int iBlue1Num;
        public int iBlue2Grade;
        public int iBlue2Num;
        public int iBlue3Grade;
        public int iBlue3Num;
        public int iBlueAFraID;
        public int iBlueBFraID;
        public int iBlueCFraID;
        public int iBlueDFraID;
        public int iBlueGrade;
        /// <summary>
        /// iCompositeFraItemId and iCompositeFraNum sit outside the per-color groups.
        /// </summary>
        public int iCompositeFraItemId;
        public int iCompositeFraNum;
        public int iGreenAFraID;
        public int iGreenBFraID;
        public int iGreenCFraID;
        public int iGreenDFraID;
        public int iGreenGrade;
        public int iItemID;
        public int iMaxLevel;
        public int iPurple1Grade;
        public int iPurple1Num;
        public int iPurple2Grade;
        public int iPurple2Num;
        public int iPurple3Grade;
        public int iPurple3Num;
        public int iPurpleAFraID;
        public int iPurpleBFraID;
        public int iPurpleCFraID;
        public int iPurpleDFraID;
        public int iPurpleGrade;
        public int iSkillNum;
        public int iStarID;
        public int iSuitSkillID;
        public byte[] szBlueDesc = new byte[64];
        public byte[] szBlueIcon = new byte[64];
        public byte[] szBlueName = new byte[64];
        public byte[] szDesc = new byte[64];
        public byte[] szGreenDesc = new byte[64];
        public byte[] szGreenIcon = new byte[64];
        public byte[] szGreenName = new byte[64];
        public byte[] szPurpleDesc = new byte[64];
        public byte[] szPurpleIcon = new byte[64];
        public byte[] szPurpleName = new byte[64];
        public byte[] szQuality = new byte[64];
        public byte[] szWhiteDesc = new byte[64];
        public byte[] szWhiteIcon = new byte[64];
        public byte[] szWhiteName = new byte[64];
        /// <summary>
        /// The FraNum counts are ushort, limited to 0 through 65535, while their matching FraID
        /// fields are signed ints.
        /// </summary>
        public ushort wBlueAFraNum;
        public ushort wBlueBFraNum;
        public ushort wBlueCFraNum;
        public ushort wBlueDFraNum;
        public ushort wGreenAFraNum;
        public ushort wGreenBFraNum;
        public ushort wGreenCFraNum;
        public ushort wGreenDFraNum;
        public ushort wPurpleAFraNum;
        public ushort wPurpleBFraNum;
        public ushort wPurpleCFraNum;
        public ushort wPurpleDFraNum;
    }
}
