/*
 * Couples a weapon level row with the weapon row whose range holds it, built from a level ID or
 * from both rows. Unlike the other growth types, the range start is read from iStarID.
 */
using OvRes;

/// <summary>
/// 武器数据：武器表与等级表中的一行
/// </summary>
public class WeaponData : GrowthData, IResDataGetter
{
    public ResWeapon resInfo;
    public ResWeaponLevel levelInfo;
    public ResWeaponLevel maxLevelInfo;

    private int levelId;

    public WeaponData(int levelId)
    {
        OvResContainer resContainer = DataManager.GetInstance().resContainer;
        this.levelId = levelId;
        levelInfo = resContainer.GetResWeaponLevel(levelId);
        foreach (ResWeapon res in resContainer.GetResWeaponDictionary().Values)
        {
            // The highest iStarID not above levelId wins: with starts 100 and 200, level 150 picks
            // 100.
            if (res.iStarID <= levelId && (resInfo == null || res.iStarID > resInfo.iStarID))
            {
                resInfo = res;
            }
        }
    }

    public WeaponData(ResWeapon res, ResWeaponLevel level)
    {
        resInfo = res;
        levelInfo = level;
        levelId = KeyOf(DataManager.GetInstance().resContainer.GetResWeaponLevelDictionary(), level);
    }

    public BaseEquipmentItem.GradeColor gradeColor
    {
        // Level 150 on start 100 gives offset 50 to GradeOf.
        get { return GradeOf(levelId - resInfo.iStarID); }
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
