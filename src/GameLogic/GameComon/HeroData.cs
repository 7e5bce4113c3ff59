/*
 * Wraps a hero level row and the hero row it belongs to, built either from a level ID or from both
 * rows. The grade color comes from how far the level ID sits past the hero's start ID, and the
 * name and description depend on that grade.
 */
using OvRes;

/// <summary>
/// 英雄数据：英雄表与等级表中的一行
/// </summary>
public class HeroData : GrowthData, IResDataGetter
{
    public ResHero resInfo;
    public ResHeroLevel levelInfo;
    public ResHeroLevel maxLevelInfo;

    private int levelId;

    public HeroData(int levelId)
    {
        OvResContainer resContainer = DataManager.GetInstance().resContainer;
        this.levelId = levelId;
        levelInfo = resContainer.GetResHeroLevel(levelId);
        // Picks the row with the largest iStartID not above levelId: starts 1, 11 and 21 with
        // levelId 15 give start 11 and offset 4.
        foreach (ResHero res in resContainer.GetResHeroDictionary().Values)
        {
            if (res.iStartID <= levelId && (resInfo == null || res.iStartID > resInfo.iStartID))
            {
                resInfo = res;
            }
        }
    }

    public HeroData(ResHero res, ResHeroLevel level)
    {
        resInfo = res;
        levelInfo = level;
        levelId = KeyOf(DataManager.GetInstance().resContainer.GetResHeroLevelDictionary(), level);
    }

    public BaseEquipmentItem.GradeColor gradeColor
    {
        get { return GradeOf(levelId - resInfo.iStartID); }
    }

    public string GetIconName()
    {
        return levelInfo.IconName();
    }

    public string GetDescText()
    {
        return resInfo.GetEquipmentDesc(gradeColor);
    }

    public string GetName()
    {
        return resInfo.GetEquipmentName(gradeColor);
    }
}
