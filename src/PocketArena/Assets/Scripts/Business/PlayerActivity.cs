/*
 * Keeps the list of activity tasks sent by the server and handles claiming their rewards. Init,
 * which the constructor calls, registers the list-notify and reward-response handlers with
 * NetworkManager, and Release removes them after clearing the list. A list notify of the activity
 * type adds entries or replaces them by task ID. GetReward sends a claim request, and a successful
 * response marks the entry, passes the reward to the bag manager, raises an update event and fills
 * the reward tips panel.
 */
using UnityEngine;
using System.Collections.Generic;
using OvRes;
using TDRCS;
using PKGMETA;
using Growth;

public class PlayerActivity
{
    public List<ActivityItemData> activityDatas;
    /// <summary>
    /// Creates the list on first read so that callers never get null; code that indexes the field
    /// directly relies on this getter having run first.
    /// </summary>
    public List<ActivityItemData> ActivityDatas
    {
        get{ 
            if (activityDatas == null)
            {
                activityDatas = new List<ActivityItemData>();
            }
            return activityDatas;
        }
    }

    public PlayerActivity()
    {
        Init();
    }

    public void Init()
    {
        NetworkManager.Instance.AddMsgReceiver((int)MessageTask.TASK_LIST_NOTIFY, OnGetTaskListNotify);
        NetworkManager.Instance.AddMsgReceiver((int)MessageTask.TASK_GET_REWARD_NEW_RSP, OnGetRewardRsp);
    }
    public void Release()
    {
        if (activityDatas != null)
        {
            activityDatas.Clear();
        }

        NetworkManager.Instance.RemoveMsgReceiver((int)MessageTask.TASK_LIST_NOTIFY, OnGetTaskListNotify);
        NetworkManager.Instance.RemoveMsgReceiver((int)MessageTask.TASK_GET_REWARD_NEW_RSP, OnGetRewardRsp);
    }

    /// <summary>
    /// 进入活动界面前获取任务数据
    /// </summary>
    private bool OnGetTaskListNotify(SCPkg pkg)
    {
        SC_PKG_TASK_LIST_NOTIFY resp = pkg.stBody.stTaskListNotify;
        TASK_TYPE type = (TASK_TYPE)resp.dwType;

        // A notify for any other task type returns false and leaves the list untouched.
        if (type != TASK_TYPE.TASK_ACTIVITY)
        {
            return false;
        }

        for (int i = 0; i < resp.dwCount; i++)
        {
            ActivityItemData newTask = new ActivityItemData(resp.astTaskList[i]);

            // An existing entry with the same task ID is replaced in place and keeps its position,
            // so when one notify repeats an ID, the last copy wins.
            int index = FindExsitActivity((int)resp.astTaskList[i].dwTaskId);
            if (index == -1)
            {
                ActivityDatas.Add(newTask);
            }
            else
            {
                activityDatas[index] = newTask;
            }
        }

        return true;
    }
    /// <summary>
    /// 查找是否已经有此活动，因为每次进入查找对应的活动，内容可能会有更新
    /// </summary>
    private int FindExsitActivity(int id)
    {
        // Reading Count through the property makes sure the list exists before the field is
        // indexed; the method returns -1 when nothing matches, including on an empty list.
        for (int i = 0; i < ActivityDatas.Count; i++)
        {
            if (activityDatas[i].taskID == id)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    public void GetReward(uint id)
    {
        // The shared outgoing package is filled in place; nothing is sent when it is null.
        CSPkg stPkg = NetworkManager.Instance.sendPkg;
        if (stPkg != null)
        {
            stPkg.stHead.wMsgID = (ushort)MessageTask.TASK_GET_REWARD_REQ;

            stPkg.stBody.stTaskGetReward = new CS_PKG_TASK_GET_REWARD_REQ();
            stPkg.stBody.stTaskGetReward.dwTaskId = id;
            stPkg.stBody.stTaskGetReward.dwType = (uint)TASK_TYPE.TASK_ACTIVITY;
            NetworkManager.Instance.SendPackage(null);
        }
    }
    /// <summary>
    /// 领取奖励返回 
    /// </summary>
    private bool OnGetRewardRsp(SCPkg pkg)
    {
        SC_PKG_TASK_GET_REWARD_NEW_RSP resp = pkg.stBody.stTaskGetRewardNew;
        TASK_TYPE type = (TASK_TYPE)resp.dwType;

        if (type != TASK_TYPE.TASK_ACTIVITY)
        {
            return false;
        }

        // A non-zero iRet leaves the list, the bag and the UI untouched and returns false.
        if (resp.iRet == 0)
        {
            int GetRewardIndex = FindExsitActivity((int)resp.dwTaskId);
            if (GetRewardIndex >= 0 && GetRewardIndex < ActivityDatas.Count)
            {
                ActivityDatas[GetRewardIndex].isGetReward = true;
            }

            PlayerBagManager.GetInstance().AddReward(resp);

            EventManager.InvokeEventDelegate(" ACTIVITY_UPDATE", null);

            // 跳出可选道具的选择窗
            if (DataManager.GetInstance().resContainer.HasResTaskActivity((int)resp.dwTaskId))
            {
                // The tips panel is filled only when the task has an activity resource row, and it
                // receives that row's chest count and chest IDs.
                ResTaskActivity activityRes = DataManager.GetInstance().resContainer.GetResTaskActivity((int)resp.dwTaskId);
                GameObject activityTipGo = MenuController.GetInstance().GetPanel("activity reward tips");
                var activityTips = activityTipGo.GetComponent<ActivityRewardTips>();
                activityTips.SetItems((int)activityRes.dwChestNum, activityRes.ChestIdList);
            }

            return true;
        }
        return false;
    }
}
