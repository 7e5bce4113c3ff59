/*
 * Wraps an item table row and returns its icon name, plus its description and name converted from
 * TDR strings.
 */
using OvRes;

/// <summary>
/// 道具数据：道具表中的一行
/// </summary>
public class ResItemtData : Item, IResDataGetter
{
    public ResItem resInfo;

    public ResItemtData(ResItem res)
    {
        resInfo = res;
    }

    public string GetIconName()
    {
        return resInfo.IconName();
    }

    public string GetDescText()
    {
        return TdrHelper.ConvertTDRString(resInfo.szDesc);
    }

    public string GetName()
    {
        return TdrHelper.ConvertTDRString(resInfo.szItemName);
    }
}
