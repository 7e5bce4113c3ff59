/*
 * Returns the first Actor row whose ID matches the uint id; each call searches again.
 */
using gamedef;

/// <summary>
/// 角色表的查询
/// </summary>
public class ActorConfigHelper : BaseSingletonClass<ActorConfigHelper>
{
    public ActorDefine Get(uint id)
    {
        return ConfigLoader.Config.Actor.Property.Find(d => d.ID == id);
    }
}
