/*
 * Lazy singleton that caches the current main-line task from the server's task list notification.
 * Init must run before notifications arrive; Release unregisters the handler and clears the task.
 * QuestTaskList requests the list. The reply reaches OnGetTaskListNotify, which builds a TaskObj
 * from the first entry and the task table, then raises TASK_UPDATE.
 */
using System;
using UnityEngine;
using PKGMETA;
using OvRes;

/// <summary>
/// 主线任务：保存服务器下发的当前主线任务，供主界面提示与任务统计使用
/// </summary>
public class MainLineTaskController
{
    private static MainLineTaskController instance;

    public static MainLineTaskController GetInstance()
    {
        if (instance == null)
        {
            instance = new MainLineTaskController();
        }
        return instance;
    }

    /// <summary>
    /// 当前主线任务，没有时为null
    /// </summary>
    public TaskObj TaskObj { get; private set; }

    public void Init()
    {
        NetworkManager.Instance.AddMsgReceiver((ushort)SC_MESSAGE_ID.SC_MSG_ID_TASK_LIST_NOTIFY, OnGetTaskListNotify);
    }

    public void Release()
    {
        NetworkManager.Instance.RemoveMsgReceiver((ushort)SC_MESSAGE_ID.SC_MSG_ID_TASK_LIST_NOTIFY, OnGetTaskListNotify);
        TaskObj = null;
    }

    /// <summary>
    /// 向服务器请求主线任务列表
    /// </summary>
    public void QuestTaskList()
    {
        PlayerCharacters.Instance.task.SendGetTaskListReq(TASK_TYPE.TASK_SPECIAL_MAIN);
    }

    public static void EnterMainLineTaskMenu()
    {
        MenuController.GetInstance().EnterMenu("TaskMenu");
    }

    private bool OnGetTaskListNotify(SCPkg pkg)
    {
        SC_PKG_TASK_LIST_NOTIFY notify = pkg.stBody.stTaskListNotify;
        // Notifications of other task types return false and leave TaskObj unchanged.
        if ((TASK_TYPE)notify.dwType != TASK_TYPE.TASK_SPECIAL_MAIN)
        {
            return false;
        }
        // Cleared first so that an empty list leaves no stale task. No update event is raised in
        // that case.
        TaskObj = null;
        if (notify.dwCount == 0)
        {
            return true;
        }
        // Only the first entry is used.
        DT_TASK_MSG info = notify.astTaskList[0];
        ResTaskMain res = DataManager.GetInstance().resContainer.GetResTaskMain((int)info.dwTaskId);
        TaskObj obj = new TaskObj();
        obj.type = TASK_TYPE.TASK_SPECIAL_MAIN;
        obj.id = info.dwTaskId;
        // Progress is the first parameter, or 0 when the task carries none.
        obj.curProgress = info.dwParamNum != 0 ? (uint)info.ParamList[0] : 0;
        obj.hasGetReward = (info.bGetRewardFalg == 1);
        obj.taskType = (AchieveTaskType)res.dwTaskType;
        // The target progress is the first parameter value from the table.
        obj.maxProgress = res.astParamList[0].dwValue;
        TaskObj = obj;
        EventManager.InvokeEventDelegate(EventEnum.TASK_UPDATE);
        return true;
    }
}
