/*
 * Returns the first Package row matching the id; nothing is cached between calls.
 */
using gamedef;

/// <summary>
/// 礼包表的查询
/// </summary>
public class PackageConfigHelper : BaseSingletonClass<PackageConfigHelper>
{
    public PackageDefine Get(uint id)
    {
        return ConfigLoader.Config.Package.Property.Find(d => d.ID == id);
    }
}
