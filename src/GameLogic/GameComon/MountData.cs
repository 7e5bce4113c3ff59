/*
 * Holds a mount level row with its mount row, made either from a level ID or from both rows; in
 * the second case the level ID is found in the level table. Name, description and grade color
 * depend on the offset of the level ID from the mount's start ID.
 */
using OvRes;

/// <summary>
/// 坐骑数据：坐骑表与等级表中的一行
/// </summary>
public class MountData : GrowthData, IResDataGetter
{
    public ResMount resInfo;
    public ResMountLevel levelInfo;
    public ResMountLevel maxLevelInfo;

    private int levelId;

    public MountData(int levelId)
    {
        OvResContainer resContainer = DataManager.GetInstance().resContainer;
        this.levelId = levelId;
        levelInfo = resContainer.GetResMountLevel(levelId);
        foreach (ResMount res in resContainer.GetResMountDictionary().Values)
        {
            // Keeps the highest start ID not past levelId; if none qualifies, resInfo stays null.
            if (res.iStartID <= levelId && (resInfo == null || res.iStartID > resInfo.iStartID))
            {
                resInfo = res;
            }
        }
    }

    public MountData(ResMount res, ResMountLevel level)
    {
        resInfo = res;
        levelInfo = level;
        levelId = KeyOf(DataManager.GetInstance().resContainer.GetResMountLevelDictionary(), level);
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
