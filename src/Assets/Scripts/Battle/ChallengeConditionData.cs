/*
 * Keeps one progress entry per condition type for a challenge task. The list is handed to the
 * owner task data at construction, so the owner sees every change. Entries are created on first
 * lookup.
 */
using System.Collections.Generic;

/// <summary>
/// 挑战任务条件数据: 一局中每种条件(击杀, 跳跃, 攻击...)的目标数和当前进度
/// </summary>
public class ChallengeConditionData
{
    public class ConditionUnit
    {
        public DailyChallengeCondition conditionType;
        public string conditionDesc;
        public bool isPositive;
        public int conditionNumber;
        public int curProgress;
    }

    private List<ConditionUnit> conditionList = new List<ConditionUnit>();

    /// <summary>
    /// The owner gets this same list object, so ResetData's Clear also empties the owner's list,
    /// since the list is never replaced.
    /// </summary>
    public ChallengeConditionData(DataManager.ChallengeTaskData owner)
    {
        owner.conditionList = conditionList;
    }

    /// <summary>
    /// 开始新的任务时清空进度
    /// </summary>
    public void ResetData()
    {
        conditionList.Clear();
    }

    public List<ConditionUnit> GetConditionDataList()
    {
        return conditionList;
    }

    public ConditionUnit GetConditionData(uint conditionType)
    {
        DailyChallengeCondition type = (DailyChallengeCondition)conditionType;
        // A missing type gets a new entry with isPositive true and zero target and progress, which
        // is added to the list. For example, AddConditionData(type, 3) on an empty list leaves one
        // entry at progress 3.
        ConditionUnit unit = conditionList.Find(x => x.conditionType == type);
        if (unit == null)
        {
            unit = new ConditionUnit();
            unit.conditionType = type;
            unit.isPositive = true;
            conditionList.Add(unit);
        }
        return unit;
    }

    public void AddConditionData(DailyChallengeCondition conditionType, int value)
    {
        GetConditionData((uint)conditionType).curProgress += value;
    }
}
