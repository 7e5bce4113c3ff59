/*
 * Looks up RoleLevel rows by a string id and returns the first match.
 */
using gamedef;

/// <summary>
/// 角色等级表的查询
/// </summary>
public class RoleLevelConfigHelper : BaseSingletonClass<RoleLevelConfigHelper>
{
    public RoleLevelDefine Get(string id)
    {
        return ConfigLoader.Config.RoleLevel.Property.Find(d => d.ID == id);
    }
}
