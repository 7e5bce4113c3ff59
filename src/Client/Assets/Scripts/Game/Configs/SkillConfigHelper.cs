/*
 * Returns the first Skill row whose ID equals the given uint.
 */
using gamedef;

/// <summary>
/// 技能表的查询
/// </summary>
public class SkillConfigHelper : BaseSingletonClass<SkillConfigHelper>
{
    public SkillDefine Get(uint id)
    {
        return ConfigLoader.Config.Skill.Property.Find(d => d.ID == id);
    }
}
