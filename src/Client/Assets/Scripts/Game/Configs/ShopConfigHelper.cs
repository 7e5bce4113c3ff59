/*
 * Searches the Shop rows on every call; no result is cached.
 */
using gamedef;

/// <summary>
/// 商店表的查询
/// </summary>
public class ShopConfigHelper : BaseSingletonClass<ShopConfigHelper>
{
    public ShopDefine Get(uint id)
    {
        return ConfigLoader.Config.Shop.Property.Find(d => d.ID == id);
    }
}
