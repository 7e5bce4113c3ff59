/*
 * Takes an int id, unlike the uint helpers, and returns the first matching Rank row.
 */
using gamedef;

/// <summary>
/// 排行表的查询
/// </summary>
public class RankConfigHelper : BaseSingletonClass<RankConfigHelper>
{
    public RankDefine Get(int id)
    {
        return ConfigLoader.Config.Rank.Property.Find(d => d.ID == id);
    }
}
