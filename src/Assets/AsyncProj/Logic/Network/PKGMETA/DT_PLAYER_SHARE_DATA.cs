/*
 * Holds 27 fields in all, among them five nested DT_NEW_HERO to DT_NEW_WEAPON structures that
 * start null, two 64-byte buffers, two ulong values and seven ushort fields; DT_ENDLESS_RANK has
 * 20 slots of this type.
 */
using tsf4g_tdr_csharp;

namespace PKGMETA
{
    public class DT_PLAYER_SHARE_DATA : TdrStruct
    {
        public byte bHPSwitch;
        public uint dwCurScore;
        public uint dwHistoryMaxScore;
        public uint dwHorseId;
        public uint dwLastScore;
        public uint dwMapCurChapterId;
        public uint dwMapCurChapterId_H;
        public uint dwTitleId;
        /// <summary>
        /// iHeroId, iPetId and iWeaponId are signed ints, while dwHorseId above them is a uint.
        /// </summary>
        public int iHeroId;
        public int iPetId;
        public int iWeaponId;
        public DT_NEW_HERO stCurHero;
        public DT_NEW_MOUNT stCurMount;
        public DT_NEW_PET stCurPet;
        public DT_NEW_TRINKET stCurTrinket;
        public DT_NEW_WEAPON stCurWeapon;
        public byte[] szName = new byte[64];
        public byte[] szPic = new byte[64];
        public ulong ullCurScoreTime;
        public ulong ullUin;
        public ushort wCopperPrizeNum;
        public ushort wGoldPrizeNum;
        public ushort wHeroLvl;
        public ushort wHorseLvl;
        public ushort wPetLvl;
        public ushort wSilverPrizeNum;
        public ushort wWeaponLvl;
    }
}
