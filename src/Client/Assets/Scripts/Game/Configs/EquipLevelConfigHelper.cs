/*
 * Looks up rows by a string id, unlike most helpers here, which take a uint or an int.
 */
using gamedef;

/// <summary>
/// 武器等级表的查询
/// </summary>
public class EquipLevelConfigHelper : BaseSingletonClass<EquipLevelConfigHelper>
{
    public EquipLevelDefine Get(string id)
    {
        return ConfigLoader.Config.EquipLevel.Property.Find(d => d.ID == id);
    }
}
