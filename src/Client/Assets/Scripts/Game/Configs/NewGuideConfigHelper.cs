/*
 * Searches the NewGuide rows; if IDs are duplicated, the first match is returned.
 */
using gamedef;

/// <summary>
/// 新手引导表的查询
/// </summary>
public class NewGuideConfigHelper : BaseSingletonClass<NewGuideConfigHelper>
{
    public NewGuideDefine Get(uint id)
    {
        return ConfigLoader.Config.NewGuide.Property.Find(d => d.ID == id);
    }
}
