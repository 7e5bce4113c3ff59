/*
 * Joins a pet level row to its pet row, built from a level ID or from both rows. The level ID
 * minus the pet's start ID gives the grade color used for name and description.
 */
using OvRes;

/// <summary>
/// 宠物数据：宠物表与等级表中的一行
/// </summary>
public class PetData : GrowthData, IResDataGetter
{
    public ResPet resInfo;
    public ResPetLevel levelInfo;
    public ResPetLevel maxLevelInfo;

    private int levelId;

    public PetData(int levelId)
    {
        OvResContainer resContainer = DataManager.GetInstance().resContainer;
        this.levelId = levelId;
        levelInfo = resContainer.GetResPetLevel(levelId);
        foreach (ResPet res in resContainer.GetResPetDictionary().Values)
        {
            if (res.iStartID <= levelId && (resInfo == null || res.iStartID > resInfo.iStartID))
            {
                resInfo = res;
            }
        }
    }

    public PetData(ResPet res, ResPetLevel level)
    {
        resInfo = res;
        levelInfo = level;
        // Recovers the level ID by looking up this row in the level table.
        levelId = KeyOf(DataManager.GetInstance().resContainer.GetResPetLevelDictionary(), level);
    }

    public BaseEquipmentItem.GradeColor gradeColor
    {
        // With start ID 31 and level ID 33, the offset passed to GradeOf is 2.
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
