/*
 * Pairs an ornament level row with the ornament row named by its iOrnamentID. Icon, name and
 * description come from the ornament row alone, converted from TDR strings, so they do not vary by
 * level.
 */
using OvRes;

/// <summary>
/// 饰品数据：饰品表与等级表中的一行
/// </summary>
public class OrnamentData : GrowthData, IResDataGetter
{
    public Ornament resInfo;
    public OrnamentLevel levelInfo;

    public OrnamentData(int levelId)
    {
        OvResContainer resContainer = DataManager.GetInstance().resContainer;
        levelInfo = resContainer.GetOrnamentLevel(levelId);
        resInfo = resContainer.GetOrnament(levelInfo.iOrnamentID);
    }

    public string GetIconName()
    {
        return TdrHelper.ConvertTDRString(resInfo.szOrnamentIcon);
    }

    public string GetDescText()
    {
        return TdrHelper.ConvertTDRString(resInfo.szOrnamentDesc);
    }

    public string GetName()
    {
        return TdrHelper.ConvertTDRString(resInfo.szOrnamentName);
    }
}
