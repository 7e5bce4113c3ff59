/*
 * Base for growable items: skill rows added through AppendSkill build up in a private list read
 * back by the count and array getters. Subclasses get GradeOf for grade colours and KeyOf for
 * table keys.
 */
using System.Collections.Generic;
using OvRes;

/// <summary>
/// 可成长物品（英雄、坐骑、武器、宠物、饰品）的共有部分：品阶与附带的技能
/// </summary>
public abstract class GrowthData : Item, ISkillable
{
    private List<ResAttrSkillLib> skills = new List<ResAttrSkillLib>();

    /// <summary>
    /// 由等级在该物品等级表中的序号得到品阶颜色（每阶的最高等级序号为 阶*11-2）
    /// </summary>
    protected static BaseEquipmentItem.GradeColor GradeOf(int levelIndex)
    {
        // Integer division maps indices to grades. Index 9 gives 10/11+1 = 1, index 10 gives 2,
        // index 20 still 2, and index 21 gives 3. The clamp makes every index from 98 up give 10
        // and anything below 0 give 1.
        return (BaseEquipmentItem.GradeColor)UnityEngine.Mathf.Clamp((levelIndex + 1) / 11 + 1, 1, 10);
    }

    /// <summary>
    /// 表中某一行的编号
    /// </summary>
    protected static int KeyOf<T>(Dictionary<int, T> table, T row)
    {
        // Matches by object identity, not content; returns 0 when no entry holds this exact row.
        foreach (KeyValuePair<int, T> pair in table)
        {
            if (ReferenceEquals(pair.Value, row))
            {
                return pair.Key;
            }
        }
        return 0;
    }

    public bool ContainsSkill()
    {
        return skills.Count > 0;
    }

    public int GetSkillCount()
    {
        return skills.Count;
    }

    public void AppendSkill(uint[] skillId, int skillCount, OvResContainer resContainer)
    {
        for (int i = 0; skillId != null && i < skillCount && i < skillId.Length; i++)
        {
            // Ids the container lacks are skipped, so fewer than skillCount skills may be added.
            // Repeated calls append again and never clear.
            if (resContainer.HasResAttrSkillLib((int)skillId[i]))
            {
                skills.Add(resContainer.GetResAttrSkillLib((int)skillId[i]));
            }
        }
    }

    public ResAttrSkillLib[] GetSkill()
    {
        return skills.ToArray();
    }
}
