/*
 * Reads ConfigLoader.Config, so calling this before LoadConfig has set Config throws on the null
 * reference.
 */
using gamedef;

/// <summary>
/// 道具表的查询
/// </summary>
public class ItemConfigHelper : BaseSingletonClass<ItemConfigHelper>
{
    public ItemDefine Get(uint id)
    {
        return ConfigLoader.Config.Item.Property.Find(d => d.ID == id);
    }
}
