/*
 * Describes one attribute skill by ID, taking name, description, type and value type from the
 * skill library when it has that ID. CanTrigger compares real time since startup with the last
 * start time and the interval. AddSkillToPlayerInfo folds skills of the same type into one entry.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 装备技能: 武器, 坐骑, 饰品上的随机属性技能(读属性技能库表), 触发概率和冷却时间
/// </summary>
public class EquipmentSkillObj
{
    public enum SkillType
    {
        None = 0,
        WeaponAttackAdd,
        WeaponCritAdd,
        WeaponHurtAdd,
        WeaponAbsorbHP,
        MountArmorAdd,
        MountDodgeAdd,
        MountHurtReduce,
        MountRebound,
        OrnamentHP,
        OrnamentHPRestore,
        OrnamentEnergyRestore,
        OrnamentEnergyReduce,
    }

    public enum ValueType
    {
        Numerical,
        Scale,
    }

    public int ID;
    public string name = string.Empty;
    public string desc = string.Empty;
    public SkillType skillType;
    public ValueType valueType;
    public Growth.GradeColor gradeColor;
    public int level;

    internal float SkillValue;
    internal float SkillProbability = 1f;
    internal float interval;
    /// <summary>
    /// float.MinValue makes the first CanTrigger check pass.
    /// </summary>
    internal float startSkillTime = float.MinValue;

    public EquipmentSkillObj(int id, Growth.GradeColor gradeColor, int level)
    {
        this.ID = id;
        this.gradeColor = gradeColor;
        this.level = level;

        // An unknown ID keeps empty texts, type None and Numerical values.
        if (PlayerEquipmentBag.attrSkillLib.ContainsKey(id))
        {
            OvRes.ResAttrSkillLib lib = PlayerEquipmentBag.attrSkillLib[id];
            name = TdrHelper.ConvertTDRString(lib.szName);
            desc = TdrHelper.ConvertTDRString(lib.szDesc);
            skillType = (SkillType)lib.wType;
            valueType = lib.chDigitalType == (sbyte)ParaType.percent_type ? ValueType.Scale : ValueType.Numerical;
        }
    }

    /// <summary>
    /// 冷却时间已过, 可以再次触发
    /// </summary>
    public bool CanTrigger
    {
        // Started at 10 with interval 2: false at 11.5, true at 12.1.
        get { return Time.realtimeSinceStartup - startSkillTime > interval; }
    }

    public void AddSkillToPlayerInfo(Dictionary<SkillType, EquipmentSkillObj> equipSkills)
    {
        EquipmentSkillObj existing;
        if (equipSkills.TryGetValue(skillType, out existing))
        {
            // The first stored skill of a type absorbs later ones: values 5 and 3 leave it at 8.
            existing.SkillValue += SkillValue;
            return;
        }
        equipSkills.Add(skillType, this);
    }
}
