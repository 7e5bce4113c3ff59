/*
 * Keeps counters of achievement progress keyed by task type for the current session. SetTaskData
 * accumulates into a counter and UpdateTaskData overwrites it; both do nothing in tutorial mode or
 * without a DataManager. GetAllTaskData copies every counter into an outgoing message array
 * indexed by task type and adds main-line monster-kill details. It then clears the counters, so
 * each report covers only what happened since the previous one.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class AchieveTaskData
{
    private Dictionary<AchieveTaskType, int> dataBase = new Dictionary<AchieveTaskType, int>();

    public AchieveTaskData()
    {
    }

    /// <summary>
    /// Adds number to the stored total and writes the total back through ref; for example, stored 3
    /// and number 2 give 5 in both. Returns false when skipped or when obj is null.
    /// </summary>
    public bool SetTaskData(ref int number, AchieveTaskType type, TaskObj obj = null)
    {
        if (DataManager.GetInstance() == null || DataManager.GetInstance().currentLevelMode == LevelManager.LevelMode.Tutorial)
            return false;

        if (!dataBase.ContainsKey(type))
        {
            dataBase.Add(type, 0);
        }

        dataBase[type] += number;
        number = dataBase[type];

        if (obj == null)
            return false;

        return CheckTask(obj);
    }

    /// <summary>
    /// Replaces the stored value instead of adding to it.
    /// </summary>
    public bool UpdateTaskData(int number, AchieveTaskType type, TaskObj obj = null)
    {
        if (DataManager.GetInstance() == null || DataManager.GetInstance().currentLevelMode == LevelManager.LevelMode.Tutorial)
            return false;

        if (!dataBase.ContainsKey(type))
        {
            dataBase.Add(type, number);
        }

        dataBase[type] = number;

        if (obj == null)
            return false;

        return CheckTask(obj);
    }

    public int GetTaskData(TaskObj obj)
    {
        return dataBase.ContainsKey(obj.taskType) ? dataBase[obj.taskType] : 0;
    }

    public int GetTaskData(AchieveTaskType type)
    {
        return dataBase.ContainsKey(type) ? dataBase[type] : 0;
    }

    public bool CheckTask(TaskObj obj)
    {
        return obj.IsAchieve();
    }

    /// <summary>
    /// Walks enum values in declaration order and writes each one at the array index equal to its
    /// integer value. It stops at MaxNum or once the count exceeds the array length. Every element
    /// needs a ParamList.
    /// </summary>
    public void GetAllTaskData(ref PKGMETA.DT_TASK_MSG[] dataContainer)
    {
        if (DataManager.GetInstance() == null || DataManager.GetInstance().currentLevelMode == LevelManager.LevelMode.Tutorial)
            return;

        int count = 0;
        foreach (var itr in Enum.GetValues(typeof(AchieveTaskType)))
        {
            ++count;
            if (count > dataContainer.Length)
                break;
            if ((int)itr == (int)AchieveTaskType.MaxNum)
                break;

            dataContainer[(int)itr].dwTaskId   = (uint)(int)itr;
            dataContainer[(int)itr].dwParamNum = 1;
            dataContainer[(int)itr].ParamList[0] = dataBase.ContainsKey((AchieveTaskType)((int)itr)) ? (uint)dataBase[(AchieveTaskType)((int)itr)] : 0;
            SetMainLineTaskData(ref dataContainer,(int)itr);
            GameDebug.Log(itr.ToString() + " number = " + dataContainer[(int)itr].ParamList[0]);
        }

        // Clearing after export means every call reports counts since the previous call.
        ResetData();        
    }

    /// <summary>
    /// Writes extra data only into the MosterKill slot, and only when the current main-line task is
    /// itself a monster-kill task.
    /// </summary>
    public void SetMainLineTaskData(ref PKGMETA.DT_TASK_MSG[] dataContainer,int type)
    {
        if ((int)AchieveTaskType.MosterKill != type)
            return;

        TaskObj TaskObj = MainLineTaskController.GetInstance().TaskObj;

        if (TaskObj.taskType != AchieveTaskType.MosterKill)
            return;

        OvRes.ResTaskMain mainLineTask = DataManager.GetInstance().resContainer.GetResTaskMain((int)TaskObj.id);
        Dictionary<BaseEnemy.EnemyType, Dictionary<DamageActionType, int>> killStasitc = DataManager.GetInstance().statisticData.mainLineEnemyKilled;

        // Parameter 2 is the enemy type, where 0 sums kills of all types. Parameter 1 selects the
        // kill method: 1→Skill, 2→None, 3→Boost, and any other value also leaves None.
        BaseEnemy.EnemyType EnemyType = (BaseEnemy.EnemyType)(int)mainLineTask.astParamList[2].dwValue;
        DamageActionType KillType = DamageActionType.None;

        switch (mainLineTask.astParamList[1].dwValue)
        {
            case (uint)1:
                KillType = DamageActionType.Skill;
                break;
            case (uint)2:
                KillType = DamageActionType.None;
                break;
            case (uint)3:
                KillType = DamageActionType.Boost;
                break;
            default:
                break;
        }

        // If a specific enemy type has no record for the chosen kill method, the main-task
        // parameters are left unwritten.
        if ((int)EnemyType != 0 && !killStasitc.ContainsKey(EnemyType))
            return;

        if ((int)EnemyType != 0 && !killStasitc[EnemyType].ContainsKey(KillType))
            return;

        int number = 0;
        if ((int)EnemyType == 0)
        {
            foreach (var itr in killStasitc.Keys)
            {
                if (killStasitc[itr].ContainsKey(KillType))
                {
                    number = number + killStasitc[itr][KillType];
                }                
            }
        }
        else
        {
            number = killStasitc[EnemyType][KillType];
        }

        // The four parameters are the current weapon type, the kill-method code, the enemy type
        // and the kill count.
        dataContainer[type].bMainTaskPraNum                     = 4;
        dataContainer[type].astMainTaskPraList[0].bType         = (byte)1;
        dataContainer[type].astMainTaskPraList[0].dwValue       = (uint)((int)Growth.PlayerBagManager.GetInstance().currentWeapon.Type);
        dataContainer[type].astMainTaskPraList[1].bType         = (byte)1;
        dataContainer[type].astMainTaskPraList[1].dwValue       = mainLineTask.astParamList[1].dwValue;
        dataContainer[type].astMainTaskPraList[2].bType         = (byte)1;
        dataContainer[type].astMainTaskPraList[2].dwValue       = (uint)EnemyType;
        dataContainer[type].astMainTaskPraList[3].bType         = (byte)2;
        dataContainer[type].astMainTaskPraList[3].dwValue       = (uint)number;

    }
    /// <summary>
    /// Empties all counters; GetAllTaskData calls this after exporting.
    /// </summary>
    public void ResetData()
    {
        dataBase.Clear();
    }
}
