/*
 * Flattens one server task message and its matching activity resource row into plain fields for
 * display. All of the work happens in the RawTaskData setter, which the constructor calls. The
 * resource row supplies the texts, dates, chests and target count, and the message supplies the
 * reward flag and current count.
 */
using UnityEngine;
using OvRes;
using TDRCS;
using PKGMETA;
public class ActivityItemData
{
    public int taskID;
    public uint activityTypeID;
    public uint activityGroupID;

    public string icon;
    public string name;
    public string describe;
    public string startDate;
    public string startTimePerDay;
    public string endDate;
    public string endTimePerDay;
    public string rewardDescribe;
    public uint chestNum;
    public uint[] chestIDs;

    public int currentProgress;
    public int totalProgress;

    public bool isGetReward;

    public ActivityItemData(DT_TASK_MSG raw)
    {
        RawTaskData = raw;
    }
    public DT_TASK_MSG RawTaskData
    {
        set
        {
            // When the task ID has no activity resource, nothing is assigned and every field keeps
            // its default, so taskID stays 0.
            if (DataManager.GetInstance().resContainer.HasResTaskActivity((int)value.dwTaskId))
            {
                taskID = (int)value.dwTaskId;
                ResTaskActivity res = DataManager.GetInstance().resContainer.GetResTaskActivity((int)value.dwTaskId);

                activityGroupID = res.dwActivityGroupID;
                activityTypeID = res.dwActivityTypeID;

                icon = TdrHelper.ConvertTDRString(res.szIcon);
                name = TdrHelper.ConvertTDRString(res.szName);
                describe = TdrHelper.ConvertTDRString(res.szDesc);
                startDate = TdrHelper.ConvertTDRString(res.szStartDate);
                startTimePerDay = TdrHelper.ConvertTDRString(res.szStartTime);
                endDate = TdrHelper.ConvertTDRString(res.szEndDate);
                endTimePerDay = TdrHelper.ConvertTDRString(res.szEndTime);
                rewardDescribe = TdrHelper.ConvertTDRString(res.szRewardDesc);
                chestNum = res.dwChestNum;
                chestIDs = res.ChestIdList;

                // Any non-zero flag byte counts as already rewarded.
                isGetReward = value.bGetRewardFalg == 0 ? false : true;

                // Only the first parameter of each list is used: the resource's value is the
                // target and the message's value is the progress.
                totalProgress = (int)res.ParamList[0];
                currentProgress = (int)value.ParamList[0];

                // The lower bound is the value itself, so this only caps at the target: progress
                // 12 with target 10 becomes 10, and 4 stays 4.
                currentProgress = Mathf.Clamp(currentProgress, currentProgress, totalProgress);
            }
        }
    }
}
