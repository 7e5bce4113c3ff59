/*
 * Returns the first Level row whose ID equals the given uint.
 */
using gamedef;

/// <summary>
/// 关卡表的查询
/// </summary>
public class LevelConfigHelper : BaseSingletonClass<LevelConfigHelper>
{
    public LevelDefine Get(uint id)
    {
        return ConfigLoader.Config.Level.Property.Find(d => d.ID == id);
    }
}
