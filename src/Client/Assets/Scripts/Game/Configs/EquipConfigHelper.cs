/*
 * Returns the first Equip row whose ID matches the given uint id.
 */
using gamedef;

/// <summary>
/// 武器表的查询
/// </summary>
public class EquipConfigHelper : BaseSingletonClass<EquipConfigHelper>
{
    public EquipDefine Get(uint id)
    {
        return ConfigLoader.Config.Equip.Property.Find(d => d.ID == id);
    }
}
