/*
 * Offers two lookups over the SKillLevel rows: by row ID, or by SkillID together with a level.
 */
using gamedef;

/// <summary>
/// 技能等级表的查询: 按ID, 或按技能ID和等级
/// </summary>
public class SkillLevelConfigHelper : BaseSingletonClass<SkillLevelConfigHelper>
{
    public SkillLevelDefine Get(int id)
    {
        return ConfigLoader.Config.SKillLevel.Property.Find(d => d.ID == id);
    }

    public SkillLevelDefine Get(int skillId, int level)
    {
        // Both conditions must hold, and the first row matching the pair is returned.
        return ConfigLoader.Config.SKillLevel.Property.Find(d => d.SkillID == skillId && (int)d.Level == level);
    }
}
