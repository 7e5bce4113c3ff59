/*
 * Builds a hero's values from the hero tables. The internal constructor makes a template from a
 * ResHero row and takes its icon from the first level row at startID. The public constructor fills
 * an owned hero from the level row startID + Level - 1 in heroLevelMap. ConvertLevel maps a level
 * row ID back to a level number.
 */
using OvRes;

public class HeroItem : BaseEquipmentItem
{
    public int defaultQteLevel;//默认湮灭连击技能等级
    public int[] skillID;
    public int fullLevelAward;
    public uint attackPoint;
    public uint armor;
    public uint healthyPoint;
    public uint curColorMaxHP;
    public uint DP;
    public float HPLeakPersec;

    internal HeroItem(ResHero resHero) : base(resHero)
    {
        defaultQteLevel = resHero.iDefaultQte;
        skillID = resHero.SkillIDs;
        fullLevelAward = resHero.iFullLevelAward;

        ResHeroLevel heroLevelMapTemp = PlayerEquipmentBag.heroLevelMap[startID];
        iconName = TdrHelper.ConvertTDRString(heroLevelMapTemp.szHeroIcon);
    }

    public HeroItem(int ID, uint Level, int seq = -1, uint exp = 0)
        : base(PlayerEquipmentBag.heroItemMap[ID])
    {
        this.ID = ID;
        this.Level = Level;
        this.seq = seq;
        experience = exp;

        // Level is 1-based: with startID 1000 and Level 3 the row is 1002.
        levelID = PlayerEquipmentBag.heroItemMap[ID].startID + (int)Level - 1;
        ResHeroLevel heroLevelMapTemp = PlayerEquipmentBag.heroLevelMap[levelID];
        attackPoint = heroLevelMapTemp.dwAP;
        armor = heroLevelMapTemp.dwDP;
        healthyPoint = heroLevelMapTemp.dwHealthyP;
        viewLevel = heroLevelMapTemp.iViewLevel;
        HPLeakPersec = heroLevelMapTemp.fHPLeakPersec;
        iconName = TdrHelper.ConvertTDRString(heroLevelMapTemp.szHeroIcon);
        DebugHelper.LogItemIcon(iconName);
        sellPrice = (int)heroLevelMapTemp.dwSellPrice;
        // Reads HP from the row for curColorMaxLevel, a value that comes from the base class.
        curColorMaxHP = PlayerEquipmentBag.heroLevelMap[PlayerEquipmentBag.heroItemMap[ID].startID + curColorMaxLevel - 1].dwHealthyP;
    }

    public static uint ConvertLevel(int id, int levelId)
    {
        // Reverses the levelID formula: with startID 1000, levelId 1002 gives level 3.
        return (uint)(levelId + 1 - PlayerEquipmentBag.heroItemMap[id].startID);
    }
}
