/*
 * Keeps the client's copy of three server task lists (achievements, daily activities and daily
 * liveness tasks), fills them from task-list notifications and handles reward claims. The
 * constructor creates empty lists, caches the three config dictionaries and registers two network
 * handlers; Release nulls that state and unregisters the same handlers. A list notification turns
 * each server record into a TaskObj merged with its config row, replaces any entry with the same
 * id, recounts completed tasks and raises TASK_UPDATE. SendGetReward checks bag room, remembers
 * the task and sends a claim; the response updates the list, counts and currencies, then shows
 * items from the remembered task's chests.
 */
using System.Collections.Generic;
using UnityEngine;
using PKGMETA;
using OvRes;

using System;
/// <summary>
/// One instance owns the three lists and their completion counts; the network handlers and the
/// public send methods all work on that shared state.
/// </summary>
public class PlayerTask
{
    //各种任务列表
    public List<TaskObj> achieveList;//成就
    public List<TaskObj> dailyList;//日常活动
    public List<TaskObj> livenessList;//每日任务

    /// <summary>
    /// Number of achievement tasks whose IsAchieve reports true, rewritten from the whole list by
    /// UpdateCompleteCount after each notification or successful claim.
    /// </summary>
    public int achieveComplete = 0;

    /// <summary>
    /// Daily tasks that are achieved but not yet claimed; claiming one sets its hasGetReward flag,
    /// so the next recount drops this by one.
    /// </summary>
    public int dailyComplete = 0;

    /// <summary>
    /// Achieved liveness tasks, written by UpdateCompleteCount; it is not part of AllCompleteCount.
    /// </summary>
    public int activityComplete = 0;

    /// <summary>
    /// For example, 3 achieved achievements and 2 unclaimed dailies give 5; liveness tasks are left
    /// out.
    /// </summary>
    public int AllCompleteCount { get { return achieveComplete + dailyComplete; } }

    //任务资源配置
    private Dictionary<int, ResTaskAchieve> ResAchieveList;//成就
    /// <summary>
    /// The config dictionaries are keyed by the server task id cast to int, and SetTaskObj looks
    /// each incoming task up in the one that matches its type.
    /// </summary>
    private Dictionary<int, ResTaskDaily> ResDailyList;//日常活动
    private Dictionary<int, ResLiveness> ResLivenessList;//每日任务
    //last clicked Task,use in SendGetReward,暂时缓存领取奖励的任务
    private TaskObj curApplyTaskObj;
    /// <summary>
    /// Handlers are registered last, once the lists and config dictionaries they read already
    /// exist.
    /// </summary>
    public PlayerTask()
    {
        ResetList();
        InitConfig();
        MessageInit();
    }
    /// <summary>
    /// After this the lists and dictionaries are null, so the object should not be used again; the
    /// handlers are removed with the same delegates that MessageInit added.
    /// </summary>
    public void Release()
    {
        achieveList = null;
        dailyList = null;
        livenessList = null;
        ResAchieveList = null;
        ResDailyList = null;
        ResLivenessList = null;
        //remove msg receiver
        NetworkManager.Instance.RemoveMsgReceiver((ushort)SC_MESSAGE_ID.SC_MSG_ID_TASK_LIST_NOTIFY
            , OnGetTaskListNotify);
        NetworkManager.Instance.RemoveMsgReceiver((ushort)SC_MESSAGE_ID.SC_MSG_ID_TASK_GET_REWARD_NEW_RSP
            , OnGetRewardRsp);

    }
    /// <summary>
    /// 任务奖励领取请求
    /// </summary>
    public void SendGetReward(TaskObj obj)
    {
        // Cached before the bag check because OnGetRewardRsp later reads this task's chest ids,
        // not the response, to build the reward display.
        curApplyTaskObj = obj;
        if (curApplyTaskObj == null)
        {
            GameDebug.LogError("curApplyTaskObj == null");
        }
        // When the task's chests would not fit in the bag, one of the tips below is shown and no
        // claim request is sent.
        if (PlayerCharacters.Instance.PlayerBag.TestBagCapacity(curApplyTaskObj.ChestIdList, curApplyTaskObj.dwChestNum) == false)
        {
            // A full bag at capacity 200 gets the no-more-bags tip instead of an expansion offer.
            if (PlayerCharacters.Instance.PlayerBag.IsFull && PlayerBag.curBagCapacity == 200)
            {
                TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
                args.title = Localization.Get("NoMoreBags");
                EventManager.InvokeEventDelegate(EventEnum.INIT_TIPSWINDOW, args, 260, null, null);
                return;
            }

            if (PlayerCharacters.Instance.PlayerBag.IsFull)
            {
                //背包存在 且未扩展满之前
                if (DataManager.GetInstance().resContainer.HasResBagExpand(0))
                {
                    TipsWindow.ExpandTipWndArgs expandTipsArgs = new TipsWindow.ExpandTipWndArgs();
                    Dictionary<int, ResBagExpand> config = DataManager.GetInstance().resContainer.GetResBagExpandDictionary();
                    // Reads the entry with key 0 for the diamond price; HasResBagExpand(0)
                    // confirmed it exists. The dialog gets PlayerBag.ExpandBag as its confirm
                    // callback.
                    expandTipsArgs.diamondNum = (int)(config[0].dwDiamondPrice);
                    expandTipsArgs.title = Localization.Get("EnterGameWitBagfull");
                    expandTipsArgs.type = TipsWindow.ExpandTipWndArgs.eType.normal;
                    EventManager.InvokeEventDelegate(EventEnum.INIT_EXPAND_BAG, expandTipsArgs, null,
                    PlayerBag.ExpandBag);
                }
            }
            else
            {
                // The bag is not full but still lacks room for these chests, so the same
                // no-more-bags tip is shown.
                TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
                args.title = Localization.Get("NoMoreBags");
                EventManager.InvokeEventDelegate(EventEnum.INIT_TIPSWINDOW, args, 260, null, null);
            }

            // Every failed capacity check returns here without sending, including a full bag with
            // no expansion config, where nothing is shown.
            return;
        }
        // The manager's shared send package is overwritten in header and body and then sent, so
        // filling and sending must stay together.
        CSPkg package = NetworkManager.Instance.sendPkg;
        if (package != null)
        {
            package.stHead.wMsgID = (ushort)CS_MESSAGE_ID.CS_MSG_ID_TASK_GET_REWARD_REQ;
            package.stBody.stTaskGetReward = new PKGMETA.CS_PKG_TASK_GET_REWARD_REQ();
            package.stBody.stTaskGetReward.dwTaskId = curApplyTaskObj.id;
            package.stBody.stTaskGetReward.dwType = (uint)curApplyTaskObj.type;
            NetworkManager.Instance.SendPackage();
            DebugHelper.LogTask("SendGetReward sended");
        }
    }
    /// <summary>
    /// 任务列表请求
    /// </summary>
    public void SendGetTaskListReq(TASK_TYPE taskType, NetworkTimeOutManager.TimeoutMessage tm = null)
    {
        // This call only sends the request; list data is applied when a task-list notification
        // reaches OnGetTaskListNotify.
        CSPkg package = NetworkManager.Instance.sendPkg;
        if (package == null)
        {
            GameDebug.LogError("Network manager's sendPkg pointer is null");
            return;
        }
        DebugHelper.LogTask("SendGetTaskListReq taskType:" + taskType);

        package.stHead.wMsgID = (ushort)CS_MESSAGE_ID.CS_MSG_ID_TASK_LIST_REQ;
        package.stBody.stTaskListReq = new PKGMETA.CS_PKG_TASK_LIST_REQ();
        package.stBody.stTaskListReq.dwType = (uint)taskType;
        // The optional timeout message is passed to SendPackage unchanged.
        NetworkManager.Instance.SendPackage(tm);
    }

    //重置任务列表
    private void ResetList()
    {
        achieveList = new List<TaskObj>();
        dailyList = new List<TaskObj>();
        livenessList = new List<TaskObj>();
    }

    private void InitConfig()
    {
        ResAchieveList = DataManager.GetInstance().resContainer.GetResTaskAchieveDictionary();
        ResDailyList = DataManager.GetInstance().resContainer.GetResTaskDailyDictionary();
        ResLivenessList = DataManager.GetInstance().resContainer.GetResLivenessDictionary();
    }

    private void MessageInit()
    {
        //register message handler
        NetworkManager.Instance.AddMsgReceiver((ushort)SC_MESSAGE_ID.SC_MSG_ID_TASK_LIST_NOTIFY
            , OnGetTaskListNotify);
        NetworkManager.Instance.AddMsgReceiver((ushort)SC_MESSAGE_ID.SC_MSG_ID_TASK_GET_REWARD_NEW_RSP
            , OnGetRewardRsp);
    }
    /// <summary>
    /// 获得奖励返回
    /// </summary>
    private bool OnGetRewardRsp(SCPkg pkg)
    {
        // Returns true only for a successful claim on a daily, achievement or liveness task; other
        // types and a non-zero iRet return false.
        SC_PKG_TASK_GET_REWARD_NEW_RSP rsp = pkg.stBody.stTaskGetRewardNew;
        //db new only respond with daily,achieve,liveness task
        TASK_TYPE type = (TASK_TYPE)rsp.dwType;
        if (type != TASK_TYPE.TASK_TYPE_DAILY
            && type != TASK_TYPE.TASK_TYPE_ACHEVE
            && type != TASK_TYPE.TASK_TYPE_LINESS)
        {
            return false;
        }
        // A zero iRet means success; any other value only logs a warning and leaves all local
        // state as it was.
        if (rsp.iRet == 0)
        {
            List<TaskObj> list;
            DebugHelper.LogTask("OnGetRewardRsp ERR_NONE");
            list = SelectTaskList((TASK_TYPE)rsp.dwType);
            // 领取任务完成后存在服务器返回的领取区间为未完成状态的情况，这种状态下任务变为已完成，
            //	算出的任务列表不变可能显示错误，需要重新计算所有未完成任务列表
            if (type == TASK_TYPE.TASK_TYPE_LINESS || type == TASK_TYPE.TASK_TYPE_DAILY)
            {
                foreach (TaskObj item in list)
                {
                    if (item.id == rsp.dwTaskId)
                    {
                        // Every entry with the matching id is flagged, not only the first, and the
                        // entry stays in the list.
                        item.hasGetReward = true;
                    }
                }
            }
            else
            {
                // A claimed achievement leaves its list. For example, if the claimed id sits at
                // index 2, index 2 is removed and the later entries shift down by one.
                int index = FindIndexByID(list, rsp.dwTaskId);
                list.RemoveAt(index);
            }
            //update data and ui
            UpdateCompleteCount((TASK_TYPE)rsp.dwType, list);
            // The bag manager applies the granted items, then diamonds and gold are set to the
            // totals from the server rather than increased.
            Growth.PlayerBagManager.GetInstance().AddReward(rsp);
            PlayerCharacters.Instance.PlayerBag.RoleDiamond = rsp.dwCurDiamond;
            PlayerCharacters.Instance.PlayerBag.RoleMoney = rsp.dwCurGold;
            List<string> iconList = new List<string>();
            List<string> numList = new List<string>();
            List<ITEM_TYPE> typeList = new List<ITEM_TYPE>();
            // The icons come from the task cached by the last SendGetReward. Without one, a plain
            // award tip is shown instead.
            if (curApplyTaskObj != null)
            {
                ParseChestId(curApplyTaskObj.ChestIdList, curApplyTaskObj.dwChestNum,
                    iconList, numList, typeList);

                TipsWindow.LotteryTipArgs args = new TipsWindow.LotteryTipArgs();
                Dictionary<ITEM_TYPE, KeyValuePair<string, string>> rewardValues
                    = new Dictionary<ITEM_TYPE, KeyValuePair<string, string>>();
                int count = iconList.Count;
                for (int i = 0; i < count; ++i)
                {
                    // Keyed by item type, so two rewards of the same type keep only the later one;
                    // chests giving 50 gold and then 20 gold show 20 gold.
                    rewardValues[typeList[i]] = new KeyValuePair<string, string>(iconList[i], numList[i]);
                }
                args.title = Localization.Get("GetAward");
                args.values = rewardValues;
                args.fxType = (int)TipsWindow.fxType.lotteryFx;
                // Closing the lottery tip calls CloseLotteryMenuToUpdateLiveness, which raises
                // RefreshLivenessPoint.
                EventManager.InvokeEventDelegate(EventEnum.INIT_LOTTERYTIPS, args, CloseLotteryMenuToUpdateLiveness, null);
            }
            else
            {
                TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
                args.title = Localization.Get("GetAward");
                EventManager.InvokeEventDelegate(EventEnum.INIT_TIPSWINDOW, args, 260, null, null);
            }
            // Raised on both display paths after the counts are recomputed, so listeners read the
            // updated lists and counts.
            EventManager.InvokeEventDelegate(EventEnum.TASK_UPDATE);
            return true;
        }
        else
        {
            GameDebug.LogWarning("OnGetRewardRsp error");
        }
        return false;
    }
    private void CloseLotteryMenuToUpdateLiveness()
    {
        EventManager.InvokeEventDelegate(EventEnum.RefreshLivenessPoint);
    }
    /// <summary>
    /// Appends one entry per item of each known chest to the three lists together, so index i means
    /// the same item in all three. For example, chests holding 2 and 1 items give three entries.
    /// Unknown chest ids are logged and skipped.
    /// </summary>
    private void ParseChestId(uint[] ChestIdList, uint chestCount,
        List<string> iconList,
        List<string> numList,
        List<ITEM_TYPE> typeList)
    {
        ResChest chest = null;
        if (iconList == null)
        {
            GameDebug.LogError("iconList == null");
        }
        if (numList == null)
        {
            GameDebug.LogError("numList == null");
        }
        if (typeList == null)
        {
            GameDebug.LogError("typeList == null");
        }
        for (int i = 0; i < chestCount; ++i)
        {
            int chestID = (int)ChestIdList[i];
            OvResContainer container = DataManager.GetInstance().resContainer;
            if (container.HasResChest(chestID))
            {
                chest = container.GetResChest(chestID);
            }
            else
            {
                GameDebug.LogError("unknown chest id");
                continue;
            }
            for (int j = 0; j < chest.bParaNum; j++)
            {
                ChestItem ci = chest.astPara[j];
                string num = ci.dwItemNum.ToString();
                numList.Add(num);
                typeList.Add((ITEM_TYPE)ci.dwItemType);
                // Material items look up their icon by id, while currencies and experience use
                // fixed sprite names.
                string iconStr = GetItemIconByType((ITEM_TYPE)ci.dwItemType, (int)ci.dwItemID);
                iconList.Add(iconStr);
            }
        }
    }
    /// <summary>
    /// Returns a sprite name for the reward display. A material id missing from
    /// PlayerMaterialBag.materialItemMap gives null, and any type not listed falls back to the
    /// generic mission icon.
    /// </summary>
    private string GetItemIconByType(ITEM_TYPE type, int id = -1)
    {
        string iconStr = null;
        if (type == ITEM_TYPE.ITEM_TYPE_VIRMY)
        {
            if (id == -1)
            {
                GameDebug.LogError("id == -1");
            }
            if (PlayerMaterialBag.materialItemMap.ContainsKey(id))
            {
                ResItem item = PlayerMaterialBag.materialItemMap[id];
                iconStr = TdrHelper.ConvertTDRString(item.szIconName);
            }
        }
        else if (type == ITEM_TYPE.ITEM_TYPE_DIAMOND)//钻石
        {
            iconStr = "mission_icon_01";
        }
        else if (type == ITEM_TYPE.ITEM_TYPE_GOLD)//金币
        {
            iconStr = "mission_icon_02";
        }
        else if (type == ITEM_TYPE.ITEM_TYPE_EXP)//经验
        {
            iconStr = "item_icon_03";
        }
        else
        {
            iconStr = "mission_icon_03";
        }
        return iconStr;
    }

    /// <summary>
    /// 任务列表返回
    /// </summary>
    private bool OnGetTaskListNotify(SCPkg pkg)
    {
        // Merges rather than replaces: tasks that are not in this notification keep the entries
        // they got from earlier notifications.
        SC_PKG_TASK_LIST_NOTIFY notify = pkg.stBody.stTaskListNotify;
        //db new
        TASK_TYPE type = (TASK_TYPE)notify.dwType;
        if (type != TASK_TYPE.TASK_TYPE_DAILY
            && type != TASK_TYPE.TASK_TYPE_ACHEVE
            && type != TASK_TYPE.TASK_TYPE_LINESS)
        {
            return false;
        }
        List<TaskObj> targetList = SelectTaskList((TASK_TYPE)notify.dwType);
        if (targetList == null)
        {
            return false;
        }
        // dwCount, not the array length, sets how many records are read.
        SetTaskList(targetList, notify.astTaskList, notify.dwCount, (TASK_TYPE)notify.dwType);
        // Counts are recomputed over the whole merged list, not only over the records just
        // received.
        UpdateCompleteCount((TASK_TYPE)notify.dwType, targetList);

        EventManager.InvokeEventDelegate(EventEnum.TASK_UPDATE);
        return true;
    }
    /// <summary>
    /// Daily tasks count only when achieved and unclaimed, while achievement and liveness tasks
    /// count whenever achieved. For example, dailies [achieved and claimed, achieved, not achieved]
    /// give dailyComplete 1.
    /// </summary>
    private void UpdateCompleteCount(TASK_TYPE taskType, List<TaskObj> targetList)
    {
        int count = 0;
        foreach (TaskObj obj in targetList)
        {
            //dbnew
            if (taskType != TASK_TYPE.TASK_TYPE_LINESS && taskType == TASK_TYPE.TASK_TYPE_DAILY)//daily
            {
                if (obj.IsAchieve() && !obj.hasGetReward)
                {
                    ++count;
                }
            }
            else //achieve or liveness
            {
                if (obj.IsAchieve())
                {
                    ++count;
                }
            }
        }
        // For any other type the count is computed but not stored.
        switch (taskType)
        {
            case TASK_TYPE.TASK_TYPE_ACHEVE:
                achieveComplete = count;
                break;
            case TASK_TYPE.TASK_TYPE_LINESS:
                activityComplete = count;
                break;
            case TASK_TYPE.TASK_TYPE_DAILY:
                dailyComplete = count;
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Returns the stored list object itself, so callers change the kept list directly; an unknown
    /// type is logged and gives null.
    /// </summary>
    private List<TaskObj> SelectTaskList(TASK_TYPE type)
    {
        switch (type)
        {
            case TASK_TYPE.TASK_TYPE_DAILY:
                return dailyList;
            case TASK_TYPE.TASK_TYPE_LINESS:
                return livenessList;
            case TASK_TYPE.TASK_TYPE_ACHEVE:
                return achieveList;
            default:
                break;
        }
        GameDebug.Log("unknown TASK_TYPE " + type);
        return null;
    }
    /// <summary>
    /// Each record becomes a new TaskObj. An existing entry with the same id is replaced at its
    /// current position; otherwise the new object is appended. The lookup is linear, so n records
    /// into a list of m cost about n*m comparisons.
    /// </summary>
    private void SetTaskList(List<TaskObj> targetList, DT_TASK_MSG[] astTaskList, uint count, TASK_TYPE type)
    {
        for (int i = 0; i < count; ++i)
        {
            TaskObj obj = MakeTaskObj(astTaskList[i], type);
            int index = FindTask(obj.id, targetList);
            if (index != -1)
            {
                targetList[index] = obj;
            }
            else
            {
                targetList.Add(obj);
            }
        }
    }
    /// <summary>
    /// Returns the index of the first entry with this id, or -1 when none matches.
    /// </summary>
    private int FindTask(uint taskId, List<TaskObj> targetList)
    {
        int result = -1;
        for (int i = 0; i < targetList.Count; ++i)
        {
            if (targetList[i].id == taskId)
            {
                result = i;
                break;
            }
        }
        return result;
    }
    private void DelRecord(List<TaskObj> targetList, DT_TASK_INFO[] astTaskList, uint count)
    {
        if (targetList == null)
        {
            targetList = new List<TaskObj>();
            return;
        }
    }
    /// <summary>
    /// Same search as FindTask with the arguments in the other order; it returns -1 when the id is
    /// absent.
    /// </summary>
    private int FindIndexByID(List<TaskObj> targetList, uint id)
    {
        for (int i = 0; i < targetList.Count; i++)
        {
            if (targetList[i].id == id)
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// Sets the fields every type shares from the server record, then passes to the config overload
    /// for the type. A task id missing from its config leaves the config-driven fields unset.
    /// </summary>
    private void SetTaskObj(TaskObj obj, DT_TASK_MSG info, TASK_TYPE type)
    {
        //基类设置
        obj.id = info.dwTaskId;
        if (info.dwParamNum != 0)
        {
            // Only the first parameter is used, as the current progress.
            obj.curProgress = (uint)info.ParamList[0];
        }
        else
        {
            GameDebug.LogError("no Para ID");
        }
        // A flag of 1 means claimed; any other value means not claimed.
        obj.hasGetReward = (info.bGetRewardFalg == 1);
        //派生类设置
        if (type == TASK_TYPE.TASK_TYPE_DAILY)
        {
            if (ResDailyList.ContainsKey((int)info.dwTaskId))
            {
                SetTaskObj(obj, ResDailyList[(int)info.dwTaskId]);

            }
            else
            {
                GameDebug.LogError("ResDailyList key not found :" + info.dwTaskId);
            }
        }
        else if (type == TASK_TYPE.TASK_TYPE_LINESS)
        {
            if (ResLivenessList.ContainsKey((int)info.dwTaskId))
            {
                SetTaskObj(obj, ResLivenessList[(int)info.dwTaskId]);
            }
            else
            {
                GameDebug.LogError("ResActivityList key not found :" + info.dwTaskId);
            }
        }
        else if (type == TASK_TYPE.TASK_TYPE_ACHEVE)
        {
            if (ResAchieveList.ContainsKey((int)info.dwTaskId))
            {
                SetTaskObj(obj, ResAchieveList[(int)info.dwTaskId]);
            }
            else
            {
                GameDebug.LogError("ResAchieveList key not found :" + info.dwTaskId);
            }
        }
        else
        {
            GameDebug.Log("unknown TASK_TYPE");
        }
    }
    /// <summary>
    /// Daily rows supply the display text, target progress, reward chests, liveness points and the
    /// menu name used to open the task.
    /// </summary>
    private void SetTaskObj(TaskObj obj, ResTaskDaily res)
    {
        obj.type = TASK_TYPE.TASK_TYPE_DAILY;
        obj.name = TdrHelper.ConvertTDRString(res.szName);
        obj.descripe = TdrHelper.ConvertTDRString(res.szDesc);
        // The reward text is split on the full-width comma '，'; an ASCII comma does not split it.
        obj.rewardDes = TdrHelper.ConvertTDRString(res.szRewardDesc).Split('，');
        obj.icon = TdrHelper.ConvertTDRString(res.szIcon);
        obj.maxProgress = (uint)res.ParamList[0];
        obj.taskType = (AchieveTaskType)res.dwTaskType;
        obj.ChestIdList = res.ChestIdList;
        obj.dwChestNum = res.dwChestNum;
        obj.livelessNum = res.bLiveness;
        obj.menuName = TdrHelper.ConvertTDRString(res.szGotoMenu);
    }
    /// <summary>
    /// Liveness rows set no name, task kind or menu name.
    /// </summary>
    private void SetTaskObj(TaskObj obj, ResLiveness res)
    {
        obj.type = TASK_TYPE.TASK_TYPE_LINESS;
        obj.descripe = TdrHelper.ConvertTDRString(res.szDesc);
        obj.rewardDes = TdrHelper.ConvertTDRString(res.szRewardDesc).Split('，');
        obj.icon = TdrHelper.ConvertTDRString(res.szIcon);
        obj.maxProgress = (uint)res.ParamList[0];
        obj.ChestIdList = res.ChestIdList;
        obj.dwChestNum = res.dwChestNum;
    }
    private void SetTaskObj(TaskObj obj, ResTaskAchieve res)
    {
        obj.type = TASK_TYPE.TASK_TYPE_ACHEVE;
        obj.name = TdrHelper.ConvertTDRString(res.szName);
        obj.descripe = TdrHelper.ConvertTDRString(res.szDesc);
        obj.rewardDes = TdrHelper.ConvertTDRString(res.szRewardDesc).Split('，');
        obj.icon = TdrHelper.ConvertTDRString(res.szIcon);
        obj.maxProgress = (uint)res.ParamList[0];
        obj.taskType = (AchieveTaskType)res.dwTaskType;
        obj.completType = (int)res.dwFinishType; //dw of 0-CUMULATIVE,1-PROHIBITION
        // For finish-only achievements, progress below the target is shown as 0: 3 of 5 becomes 0
        // of 5, while 5 of 5 stays. This depends on curProgress being set before this overload
        // runs.
        if (obj.completType == (int)COMPLET_TYPE.COMPLET_TYPE_ONLYFINISH)
        {
            if (obj.curProgress < obj.maxProgress)
            {
                obj.curProgress = 0;
            }
        }
        obj.ChestIdList = res.ChestIdList;
        obj.dwChestNum = res.dwChestNum;

    }
    private TaskObj MakeTaskObj(DT_TASK_MSG info, TASK_TYPE type)
    {
        TaskObj obj = new TaskObj();
        SetTaskObj(obj, info, type);
        return obj;
    }
    /// <summary>
    /// Sorts in place by ascending id with an O(n²) exchange sort; ids 3,1,2 become 1,3,2 after the
    /// first pass and 1,2,3 after the second.
    /// </summary>
    private void SortTaskList(List<TaskObj> list)
    {
        for (int i = 0; i < list.Count - 1; ++i)
        {
            for (int j = i + 1; j < list.Count; ++j)
            {
                if (list[i].id > list[j].id)
                {
                    Swap(list, i, j);
                }
            }
        }
    }
    private void Swap(List<TaskObj> list, int i, int j)
    {
        TaskObj temp = list[i];
        list[i] = list[j];
        list[j] = temp;
    }
    /// <summary>
    /// Writes icon and num for each item of the chest in turn, so in a chest with several items the
    /// last item of a listed type decides the result. Unlisted types and unknown chest ids leave
    /// both values untouched. Hero, weapon, mount and ornament items report num 1 whatever
    /// dwItemNum holds.
    /// </summary>
    public static void GetChestInfo(int ID, ref string icon, ref int num)
    {
        OvResContainer container = DataManager.GetInstance().resContainer;
        if (container.HasResChest(ID))
        {
            ResChest chest = container.GetResChest(ID);
            for (int i = 0; i < chest.bParaNum; i++)
            {
                ChestItem ci = chest.astPara[i];
                switch ((ITEM_TYPE)ci.dwItemType)
                {
                    case ITEM_TYPE.ITEM_TYPE_GOLD:
                        icon = "item_icon_01";
                        num = (int)ci.dwItemNum;
                        break;
                    case ITEM_TYPE.ITEM_TYPE_DIAMOND:
                        icon = "item_icon_02";
                        num = (int)ci.dwItemNum;
                        break;
                    case ITEM_TYPE.ITEM_TYPE_INNATE_SOUL:
                        Growth.Hero _hero = Growth.Hero.GetHeroByLevelID((int)ci.dwItemID);
                        icon = _hero.iconSpriteName;
                        num = 1;
                        break;
                    case ITEM_TYPE.ITEM_TYPE_ARM:
                        Growth.Weapon _wp = Growth.Weapon.GetWeaponByLevelID(0, (int)ci.dwItemID);
                        icon = _wp.iconSpriteName;
                        num = 1;
                        break;
                    case ITEM_TYPE.ITEM_TYPE_MOUNT:
                        Growth.Mount _mt = Growth.Mount.GetMountByLevelID(0, (int)ci.dwItemID);
                        icon = _mt.iconSpriteName;
                        num = 1;
                        break;
                    case ITEM_TYPE.ITEM_TYPE_FITMENT:
                        Growth.Ornament _fm = Growth.Ornament.GetOrnamentByLevelID(0, (int)ci.dwItemID);
                        icon = _fm.iconSpriteName;
                        num = 1;
                        break;
                    case ITEM_TYPE.ITEM_TYPE_VIRMY:
                        Growth.MaterialItem v = new Growth.MaterialItem((int)ci.dwItemID, (int)ci.dwItemNum);
                        icon = v.iconSpriteName;
                        num = (int)ci.dwItemNum;
                        break;
                    default:
                        break;
                }
               
            }//end for

        }
        else
        {
            GameDebug.LogError(string.Format("invalid Chest ID : {0}", ID));
        }
    }
    
    /// <summary>
    /// 获得宝箱相关物品的基础信息的类
    /// </summary>
    public class RawItemDataByChestItem
    {
        public ITEM_TYPE type;
        public int relatedID;
        public int num;

        /// <summary>
        /// The loop step sets i to bParaNum, so the body runs at most once and only the first chest
        /// item is read. An empty chest or an unknown id leaves type, relatedID and num at their
        /// defaults.
        /// </summary>
        public RawItemDataByChestItem(int chestID)
        {
            OvResContainer container = DataManager.GetInstance().resContainer;
            if (container.HasResChest(chestID))
            {
                ResChest chest = container.GetResChest(chestID);
                for (int i = 0; i < chest.bParaNum; i = chest.bParaNum)
                {
                    ChestItem ci = chest.astPara[i];
                    type = (ITEM_TYPE)ci.dwItemType;
                    relatedID = (int)ci.dwItemID;
                    num = (int)ci.dwItemNum;
                }//end for

            }
            else
            {
                GameDebug.LogError(string.Format("invalid Chest ID : {0}", chestID));
            }
        }
    }
}
/// <summary>
/// Holds one material entry's growth type, config ID, sequence, level, count and icon name, built
/// from explicit values or copied from an equipment item.
/// </summary>
public class MaterialMsg
{
    public GrowthType materialType;
    public int ID;//在配置表的ID
    public int seq;
    public uint level;
    public uint number;
    public string iconStr;
    /// <summary>
    /// When left out, seq and level are 0 and number is 1.
    /// </summary>
    public MaterialMsg(GrowthType type, int p_ID, string icons, int p_Seq = 0, uint p_Level = 0, uint p_number = 1)
    {
        materialType = type;
        ID = p_ID;
        seq = p_Seq;
        level = p_Level;
        number = p_number;
        iconStr = icons;
    }
    public MaterialMsg(BaseEquipmentItem item, int p_number = 1)
    {
        // itemType is cast straight to GrowthType, so the meaning depends on the two enums sharing
        // numeric values.
        materialType = (GrowthType)item.itemType;
        seq = item.seq;
        ID = item.ID;
        number = (uint)p_number;
        level = (uint)item.Level;
        iconStr = item.iconName;
    }

}
