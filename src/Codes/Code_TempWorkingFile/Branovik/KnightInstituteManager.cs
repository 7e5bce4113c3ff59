/*
 * Keeps the knight institute's daily, tournament and tutorial task state, and talks to the server
 * about it. Request methods fill the shared send package and send it. Four registered handlers
 * process the replies, store task lists keyed by id, and invoke the Action callbacks that the UI
 * assigns. The Get…List methods join static resource tables with the stored server state to
 * produce view arrays. Construction registers the handlers and an experience listener, and Release
 * removes both and nulls all state.
 */
using UnityEngine;
using System.Collections.Generic;
using PKGMETA;

public class KnightInstituteManager
{
    /// <summary>
    /// Server state of one task as unpacked by UpdateTaskList: para is the message's first
    /// parameter, paraList holds the remaining ones, and condId and timeStamp are copied as
    /// received.
    /// </summary>
    public class TaskUnit
    {
        public int id;
        public int condId;
        public uint timeStamp;
        public int para;
        public int[] paraList;
    }

    /// <summary>
    /// Resource id of the first title item. Title ids are kept as offsets from it, so title id 107
    /// becomes 2, and offset 0 maps back to item 105.
    /// </summary>
    public const int titleBeginId = 105;

    /// <summary>
    /// The UI assigns these callbacks, and the message handlers below invoke them after processing
    /// a server packet.
    /// </summary>
    public System.Action<List<int>> titleTaskUpdated;
    public System.Action loadGameLevel;
    public System.Action<List<int>> dailyTaskUpdated;
    public System.Action tutorialTaskUpdated;
    public System.Action<System.Action> packStatisticData;
    public System.Action statisticSuccess;
    public System.Action getStatisticReward;
    public System.Action<int> errorCallBack;

    /// <summary>
    /// Receives the rewards from GetRewardData as equipment, money and fragment dictionaries, each
    /// keyed by BaseReward and StarReward.
    /// </summary>
    public System.Action<Dictionary<StoryModeManager.RewardType, DT_REWARD_EQUIP[]>,
                         Dictionary<StoryModeManager.RewardType, DT_REWARD_MONEY[]>,
                         Dictionary<StoryModeManager.RewardType, DT_REWARD_FRA[]>> rewardData;

    /// <summary>
    /// Refreshed in place by InitPlayerInfo. That method also overwrites extraEffect with the gold
    /// and score scales of the player's current title.
    /// </summary>
    private KnightInstituteController.PlayerInfo playerInfo;
    private KnightInstituteController.ExtraEffect extraEffect;

    /// <summary>
    /// Latest server state per task type, keyed by task id. Each dictionary is cleared and rebuilt
    /// whenever a task list notification of its type arrives.
    /// </summary>
    private Dictionary<int, TaskUnit> dailyChallengeTask;
    private Dictionary<int, TaskUnit> titleChallengeTask;
    private Dictionary<int, TaskUnit> tutorialTask = new Dictionary<int, TaskUnit>();

    /// <summary>
    /// Registers the four server message handlers and hooks InitPlayerInfo to experience changes.
    /// Each instance therefore has to be paired with Release to undo both.
    /// </summary>
    public KnightInstituteManager()
    {
        InitMsgReceiver();
        playerInfo = new KnightInstituteController.PlayerInfo();
        extraEffect = new KnightInstituteController.ExtraEffect();
        dailyChallengeTask = new Dictionary<int, TaskUnit>();
        titleChallengeTask = new Dictionary<int, TaskUnit>();
        tutorialTask = new Dictionary<int, TaskUnit>();

        PlayerCharacters.Instance.expChanged += InitPlayerInfo;

        loadGameLevel = null;
        dailyTaskUpdated = null;
        tutorialTaskUpdated = null;
        packStatisticData = null;
        statisticSuccess = null;
        getStatisticReward = null;
        errorCallBack = null;
        rewardData = null;
    }

    public KnightInstituteController.ExtraEffect ExtraEffect
    {
        get
        {
            return extraEffect;
        }
    }

    /// <summary>
    /// Re-reads level, experience, name, title and gold on every access, and returns the same
    /// instance each time, updated in place.
    /// </summary>
    public KnightInstituteController.PlayerInfo PlayerInfo
    {
        get
        {
            InitPlayerInfo();
            return playerInfo;
        }
    }

    /// <summary>
    /// Unregisters what the constructor registered and drops all state and callbacks, which leaves
    /// the task dictionaries null.
    /// </summary>
    public void Release()
    {
        PlayerCharacters.Instance.expChanged -= InitPlayerInfo;

        RemoveMsgReceiver();

        playerInfo = null;
        extraEffect = null;
        dailyChallengeTask = null;
        titleChallengeTask = null;
        tutorialTask = null;
        titleChallengeTask = null;
        loadGameLevel = null;
        dailyTaskUpdated = null;
        tutorialTaskUpdated = null;
        packStatisticData = null;
        statisticSuccess = null;
        getStatisticReward = null;
        errorCallBack = null;
        rewardData = null;
    }

    /// <summary>
    /// Each request method writes into NetworkManager's single shared send package: it replaces the
    /// message id and the matching body member, then sends. A null package is only logged. This
    /// request asks for a check of one task and passes the caller's timeout settings with the send.
    /// </summary>
    public void TaskCheckReq(int id, TASK_TYPE taskType, NetworkTimeOutManager.TimeoutMessage message)
    {
        CSPkg package = NetworkManager.Instance.sendPkg;
        if (package == null)
        {
            GameDebug.LogError("Network manager's sendPkg pointer is null");
            return;
        }        

        package.stHead.wMsgID = (ushort)MSGID.CS_PKG_ID_TASK_CHECK_REQ;

        package.stBody.stTaskCheckReq = new CS_PKG_TASK_CHECK_REQ();
        package.stBody.stTaskCheckReq.dwType = (uint)taskType;
        package.stBody.stTaskCheckReq.dwTaskId = (uint)id;

        NetworkManager.Instance.SendPackage(message);
    }

    /// <summary>
    /// Asks for a task's reward without a timeout message. GetRewardData handles the reward
    /// response.
    /// </summary>
    public void GetRewardReq(int id, TASK_TYPE taskType)
    {
        CSPkg package = NetworkManager.Instance.sendPkg;
        if (package == null)
        {
            GameDebug.LogError("Network manager's sendPkg pointer is null");
            return;
        }

        package.stHead.wMsgID = (ushort)MSGID.CS_PKG_ID_TASK_GET_REWARD_REQ;

        package.stBody.stTaskGetReward = new CS_PKG_TASK_GET_REWARD_REQ();
        package.stBody.stTaskGetReward.dwTaskId = (uint)id;
        package.stBody.stTaskGetReward.dwType = (uint)taskType;

        NetworkManager.Instance.SendPackage(null);
    }

    /// <summary>
    /// Sends the settlement of a finished chapter. Daily and tournament chapters also pack the
    /// current condition progress, the daily task time stamp and all task data. Other chapter types
    /// send only the chapter type and task id.
    /// </summary>
    public void InstituteStatistic(PKGMETA.CHAPTER_TYPE chapterType, int taskId, System.Action timeOut)
    {
        PKGMETA.CSPkg package = NetworkManager.Instance.sendPkg;
        if (package == null)
        {
            GameDebug.LogError("Network manager's sendPkg pointer is null");
            return;
        }

        GameDebug.Log("<color=red>Send statistic for " + chapterType + "</color>");

        package.stHead.wMsgID = (ushort)PKGMETA.MSGID.CS_PKG_ID_SETTLE_ACOUNT_REQ;

        package.stBody.stSettleAcountReq = new PKGMETA.CS_PKG_SETTLE_ACOUNT_REQ();
        package.stBody.stSettleAcountReq.dwChapterType = (uint)chapterType;
        package.stBody.stSettleAcountReq.dwTaskId = (uint)taskId;

        if (DataManager.GetInstance() != null)
        {
            if (chapterType == PKGMETA.CHAPTER_TYPE.CHAPTER_TYPE_DAILY_TASK ||
                chapterType == PKGMETA.CHAPTER_TYPE.CHAPTER_TYPE_TOUNAMENT_TASK)
            {
                List<ChallengeConditionData.ConditionUnit> condList = DataManager.GetInstance().challengeTaskData.conditionData.GetConditionDataList();
                int index = 0;
                package.stBody.stSettleAcountReq.dwCondCount = (uint)condList.Count;
                package.stBody.stSettleAcountReq.dwTimeStamp = DataManager.GetInstance().dailyTaskData.timeStamp;
                // Progress values fill ChCondValue from index 0 in the order GetConditionDataList
                // returns them, so their number matches dwCondCount.
                foreach (ChallengeConditionData.ConditionUnit cond in condList)
                {
                    package.stBody.stSettleAcountReq.ChCondValue[index] = cond.curProgress;
                    ++index;
                }

                package.stBody.stSettleAcountReq.dwTaskCount = 70;
                DataManager.GetInstance().taskData.GetAllTaskData(ref package.stBody.stSettleAcountReq.astTasks);
            }
        }

        // Tells the timeout manager to expect the settle response within 10 seconds and to run the
        // caller's timeOut action as the receive-timeout handler. StatisticSuccess processes the
        // response itself.
        NetworkTimeOutManager.TimeoutMessage message = new NetworkTimeOutManager.TimeoutMessage();
        message.maxWaitTime = 10.0f;
        message.receiveMessageId = (int)PKGMETA.MSGID.SC_PKG_ID_SETTLE_ACOUNT_RSP;
        message.waitEnableTime = 0.0f;
        message.receiveTimeOut = timeOut;

        NetworkManager.Instance.SendPackage(message);
    }

    /// <summary>
    /// Asks the server for the task list of one type, with no timeout tracking.
    /// </summary>
    public void GetTaskListReq(PKGMETA.TASK_TYPE taskType)
    {
        PKGMETA.CSPkg package = NetworkManager.Instance.sendPkg;
        if (package == null)
        {
            GameDebug.LogError("Network manager's sendPkg pointer is null");
            return;
        }

        package.stHead.wMsgID = (ushort)PKGMETA.MSGID.CS_PKG_ID_TASK_LIST_REQ;
        package.stBody.stTaskListReq = new PKGMETA.CS_PKG_TASK_LIST_REQ();
        package.stBody.stTaskListReq.dwType = (uint)taskType;

        NetworkManager.Instance.SendPackage(null);
    }

    /// <summary>
    /// Builds the same task check request as TaskCheckReq but without a timeout message. On success
    /// TaskCheckReply updates gold and invokes loadGameLevel.
    /// </summary>
    public void EnterGameLevel(int id, TASK_TYPE taskType)
    {
        CSPkg package = NetworkManager.Instance.sendPkg;
        if (package == null)
        {
            GameDebug.LogError("Network manager's sendPkg pointer is null");
            return;
        }

        package.stHead.wMsgID = (ushort)MSGID.CS_PKG_ID_TASK_CHECK_REQ;

        package.stBody.stTaskCheckReq = new CS_PKG_TASK_CHECK_REQ();
        package.stBody.stTaskCheckReq.dwTaskId = (uint)id;
        package.stBody.stTaskCheckReq.dwType = (uint)taskType;

        NetworkManager.Instance.SendPackage(null);
    }

    /************************************************
     * Initialize task data.
     * First set up local data, and then check if the 
     * player is accessible to the specified challenge
     * calc info from server data.
     ************************************************/
    public KnightInstituteController.DailyTask[] GetDailyTaskList()
    {
        // Returns null when resources are not loaded. Otherwise it returns one entry per resource
        // row, in dictionary order.
        if (DataManager.GetInstance() == null || DataManager.GetInstance().resContainer == null)
            return null;

        Dictionary<int, OvRes.ResChallengeTask> resList;
        OvResContainer resContainer = DataManager.GetInstance().resContainer;
        resList = resContainer.GetResChallengeTaskDictionary();

        KnightInstituteController.DailyTask[] data = new KnightInstituteController.DailyTask[resList.Count];

        int index = 0;
        foreach (KeyValuePair<int, OvRes.ResChallengeTask> kvp in resList)
        {
            data[index] = new KnightInstituteController.DailyTask();
            InitDailyTaskLocalData(data[index], kvp.Value, resContainer);

            // Has to run after InitDailyTaskLocalData, because remainingCount is computed from the
            // maxCount set there. Tasks absent from the last daily notification come out with
            // enabledByServer false.
            InitDailyServerData(data[index], dailyChallengeTask, kvp.Key);
            ++index;
        }

        return data;
    }

    /// <summary>
    /// Slot 0 holds the default task built from the base title item, so the array is one longer
    /// than the title table. The i-th title row lands at index i+1. Only resource data is used
    /// here, and no server state is merged in.
    /// </summary>
    public KnightInstituteController.TitleChallengeTask[] GetTitleTaskList()
    {
        if (DataManager.GetInstance() == null || DataManager.GetInstance().resContainer == null)
            return null;

        Dictionary<int, OvRes.ResChallengeTitle> resList;
        OvResContainer resContainer = DataManager.GetInstance().resContainer;
        resList = resContainer.GetResChallengeTitleDictionary();

        KnightInstituteController.TitleChallengeTask[] data = new KnightInstituteController.TitleChallengeTask[resList.Count + 1];

        data[0] = GetDefaultTask();

        int index = 1;
        foreach (KeyValuePair<int, OvRes.ResChallengeTitle> kvp in resList)
        {
            data[index] = new KnightInstituteController.TitleChallengeTask();
            InitTitleLocalData(data[index], kvp.Value, resContainer);
            ++index;
        }

        return data;
    }

    /// <summary>
    /// Describes the starting title, taking its effect scales and description from item
    /// titleBeginId. If that item is missing, a task with no effect and no description is returned.
    /// </summary>
    public KnightInstituteController.TitleChallengeTask GetDefaultTask()
    {
        OvResContainer resContainer = DataManager.GetInstance().resContainer;
        KnightInstituteController.TitleChallengeTask defaultTask = new KnightInstituteController.TitleChallengeTask();

        if (DataManager.GetInstance() == null || DataManager.GetInstance().resContainer == null)
            return defaultTask;

        OvRes.ResItem resItem = resContainer.HasResItem(titleBeginId) ? resContainer.GetResItem(titleBeginId) : null;

        if (resItem == null)
            return defaultTask;

        defaultTask.effect = new KnightInstituteController.ExtraEffect();
        InitExtraEffect(defaultTask.effect, resContainer, titleBeginId);
        defaultTask.detailInfo = TdrHelper.ConvertTDRString(resItem.szDesc);

        return defaultTask;
    }

    /// <summary>
    /// One entry per tutorial row. finished is set only for ids present in the latest tutorial
    /// notification.
    /// </summary>
    public KnightInstituteController.TutorialTask[] GetTutorialTaskList()
    {
        if (DataManager.GetInstance() == null || DataManager.GetInstance().resContainer == null)
            return null;

        Dictionary<int, OvRes.ResTutorial> resList;
        OvResContainer resContainer = DataManager.GetInstance().resContainer;
        resList = resContainer.GetResTutorialDictionary();

        KnightInstituteController.TutorialTask[] data = new KnightInstituteController.TutorialTask[resList.Count];

        int index = 0;
        foreach (KeyValuePair<int, OvRes.ResTutorial> kvp in resList)
        {
            data[index] = new KnightInstituteController.TutorialTask();
            InitTutorialLocalData(data[index], kvp.Value, resContainer);
            InitTutorialServerData(data[index], tutorialTask, kvp.Key);
            ++index;
        }

        return data;
    }

    /// <summary>
    /// Example: maxCount 5 and server para 2 give remainingCount 3. paraList refers to the same
    /// array as the stored TaskUnit; it is not a separate array.
    /// </summary>
    private void InitDailyServerData(KnightInstituteController.DailyTask taskData, Dictionary<int, TaskUnit> taskList, int id)
    {
        if (!taskList.ContainsKey(id))
        {
            taskData.enabledByServer = false;
            return;
        }

        taskData.enabledByServer = true;
        taskData.remainingCount = taskData.maxCount - taskList[id].para;
        taskData.condID = taskList[id].condId;
        taskData.timeStamp = taskList[id].timeStamp;
        taskData.paraList = taskList[id].paraList;
    }

    /// <summary>
    /// finished is true only when the server's first parameter is exactly 1. Absent ids leave the
    /// field as it was.
    /// </summary>
    private void InitTutorialServerData(KnightInstituteController.TutorialTask taskData, Dictionary<int, TaskUnit> taskList, int id)
    {
        if (!taskList.ContainsKey(id))
            return;

        taskData.finished = taskList[id].para == 1 ? true : false;
    }

    private void InitDailyTaskLocalData(KnightInstituteController.DailyTask taskData, OvRes.ResChallengeTask dailyTaskData, OvResContainer resContainer)
    {
        if (dailyTaskData == null || resContainer == null)
            return;

        taskData.id = (int)dailyTaskData.dwID;
        taskData.sceneName = TdrHelper.ConvertTDRString(dailyTaskData.szChapterName);
        taskData.taskName = TdrHelper.ConvertTDRString(dailyTaskData.szName);
        taskData.monsterLv = dailyTaskData.dwMonsterLv;
        // The required title becomes an offset from titleBeginId, so 106 gives 1. dwFinishTime
        // becomes maxCount, which InitDailyServerData subtracts the server count from.
        taskData.requiredTitle = (int)(dailyTaskData.dwNeedTitleId - titleBeginId);
        taskData.maxCount = (int)(dailyTaskData.dwFinishTime);

        taskData.reward = new KnightInstituteController.Reward();

        // The array is sized by iLevelIDCount, not by LevelID's length, and only that many ids are
        // copied.
        taskData.equipmentLevelID = new int[dailyTaskData.iLevelIDCount];
        for (int i = 0; i < dailyTaskData.iLevelIDCount; i++)
        {
            taskData.equipmentLevelID[i] = dailyTaskData.LevelID[i];
        }

        InitRewardData(taskData.reward, dailyTaskData, resContainer);
    }

    private void InitTitleLocalData(KnightInstituteController.TitleChallengeTask titleChallenge, OvRes.ResChallengeTitle titleTaskData, OvResContainer resContainer)
    {
        if (titleTaskData == null || resContainer == null)
            return;

        titleChallenge.id = (int)titleTaskData.dwID;
        titleChallenge.requiredFightAbility = (int)titleTaskData.dwNeedFightAbility;
        titleChallenge.monsterLv = titleTaskData.dwMonsterLv;
        titleChallenge.sceneName = TdrHelper.ConvertTDRString(titleTaskData.szChapterName);
        titleChallenge.taskName = TdrHelper.ConvertTDRString(titleTaskData.szName);
        titleChallenge.cost = (int)titleTaskData.dwNeedGold;
        // Uses the same offset scheme as playerInfo.title and requiredTitle.
        titleChallenge.title = (int)titleTaskData.dwTitleId - titleBeginId;

        titleChallenge.story = new KnightInstituteController.TaskStory();
        titleChallenge.story.titleText = TdrHelper.ConvertTDRString(titleTaskData.szStoryTitle);
        titleChallenge.story.storyText = TdrHelper.ConvertTDRString(titleTaskData.szStoryDesc);

        titleChallenge.effect = new KnightInstituteController.ExtraEffect();
        // detailInfo is set only when the title item exists and has at least two parameters.
        // Otherwise it stays unset and the effect keeps its default values.
        OvRes.ResItem resItem = InitExtraEffect(titleChallenge.effect, resContainer, (int)titleTaskData.dwTitleId);

        if (resItem == null)
            return;

        titleChallenge.detailInfo = TdrHelper.ConvertTDRString(resItem.szDesc);
    }

    private void InitTutorialLocalData(KnightInstituteController.TutorialTask tutorialTask, OvRes.ResTutorial tutorialTaskData, OvResContainer resContainer)
    {
        if (tutorialTask == null || tutorialTaskData == null)
        {
            GameDebug.Log("<color=red>Null reference pointer exception <color/>");
            return;
        }

        tutorialTask.id = (int)tutorialTaskData.dwID;
        tutorialTask.taskName = TdrHelper.ConvertTDRString(tutorialTaskData.szName);
        tutorialTask.sceneName = TdrHelper.ConvertTDRString(tutorialTaskData.szChapterName);
    }

    /// <summary>
    /// Reads the gold and score scales as percentages from the item's first two parameters, so 150
    /// and 120 give 1.5 and 1.2. Returns the item so callers can read its description, or null when
    /// the item is missing or has fewer than two parameters.
    /// </summary>
    private OvRes.ResItem InitExtraEffect(KnightInstituteController.ExtraEffect effect, OvResContainer resContainer, int id)
    {
        OvRes.ResItem resItem = resContainer.HasResItem(id) ? resContainer.GetResItem(id) : null;

        if (resItem == null || resItem.bParaNum < 2)
        {
            GameDebug.Log("<color=red>Invalid data resource for knight title extra effect<color/>");
            return null;
        }

        effect.goldScale = resItem.Para[0] / 100.0f;
        effect.scoreScale = resItem.Para[1] / 100.0f;

        return resItem;
    }

    /// <summary>
    /// Reads only the first entry of each chest. Coin and experience entries set those amounts, and
    /// any other item type sets the item id, count and icon. A later chest of the same kind
    /// overwrites an earlier one, so one reward holds at most one item.
    /// </summary>
    private void InitRewardData(KnightInstituteController.Reward reward, OvRes.ResChallengeTask dailyTaskData, OvResContainer resContainer)
    {
        for (uint i = 0; i < dailyTaskData.dwChestNum; ++i)
        {
            int chestId = (int)dailyTaskData.ChestIdList[i];

            OvRes.ResChest resChest = resContainer.HasResChest(chestId) ? resContainer.GetResChest(chestId) : null;

            // Skips chests that are missing or have no entries.
            if (resChest == null || resChest.bParaNum < 1)
                continue;

            OvRes.ChestItem chestItem = resChest.astPara[0];

            try
            {
                switch ((ITEM_TYPE)chestItem.dwItemType)
                {
                    case ITEM_TYPE.ITEM_TYPE_COIN:
                            reward.coin = (int)chestItem.dwItemNum;
                        break;

                    case ITEM_TYPE.ITEM_TYPE_EXP:
                            reward.experience = (int)chestItem.dwItemNum;
                        break;

                    default:
                        reward.item = (int)chestItem.dwItemID;
                        reward.itemCount = (int)chestItem.dwItemNum;

                        OvRes.ResItem resItem = resContainer.HasResItem(reward.item) ? resContainer.GetResItem(reward.item) : null;
                        if (resItem == null)
                        {
                            // Without the item resource, id and count stay set but the icon keeps
                            // its previous value. continue moves straight on to the next chest.
                            continue;
                        }

                        reward.itemIcon = TdrHelper.ConvertTDRString(resItem.szIconName);
                        break;
                }

            }
            catch (System.Exception e)
            {
                // A failure on one chest is logged, and the loop carries on with the next chest.
                GameDebug.LogError(e);
            }
        }
    }

    /// <summary>
    /// Runs from the PlayerInfo getter and on every experience change. If resources or the level
    /// row are missing it stops early, and the fields after that point keep their old values.
    /// </summary>
    private void InitPlayerInfo()
    {
        if (DataManager.GetInstance() == null || DataManager.GetInstance().resContainer == null)
        {
            return;
        }

        OvResContainer resContainer = DataManager.GetInstance().resContainer;

        playerInfo.level = (int)PlayerCharacters.Instance.RoleLevel;
        playerInfo.experience = (int)PlayerCharacters.Instance.RoleExp;
        playerInfo.name = PlayerCharacters.Instance.RoleName;

        OvRes.ResLevel resLevelData = resContainer.HasResLevel(playerInfo.level) ? resContainer.GetResLevel(playerInfo.level) : null;

        if (resLevelData == null)
        {
            return;
        }

        // Bounds of the current level: the minimum is this level's threshold and the maximum is
        // the next level's, for example 1200 and 2000. At the highest level in the table the
        // maximum is this threshold plus one, so the range is never empty.
        playerInfo.experienceRangeMin = (int)resLevelData.dwExp;
        if (resContainer.HasResLevel(playerInfo.level + 1))
        {
            playerInfo.experienceRangeMax = resContainer.GetResLevel(playerInfo.level + 1).dwExp;
        }
        else
        {
            playerInfo.experienceRangeMax = resContainer.GetResLevel(playerInfo.level).dwExp + 1;
        }

        if (resLevelData == null)
        {
            return;
        }

        // Stored as an offset from titleBeginId, so 107 gives 2. A current title of 0 maps to
        // offset 0, the base title.
        if(PlayerCharacters.Instance.CurrentTitle != 0)
        {
            playerInfo.title = PlayerCharacters.Instance.CurrentTitle - titleBeginId;
        }
        else
        {
            playerInfo.title = 0;
        }
        
        playerInfo.coin = (int)PlayerCharacters.Instance.PlayerBag.RoleMoney;

        // Copies the current title's scales into the shared extraEffect, with the same percentage
        // conversion as InitExtraEffect.
        OvRes.ResItem resItem = resContainer.HasResItem(playerInfo.title + titleBeginId) ? resContainer.GetResItem(playerInfo.title + titleBeginId) : null;

        if (resItem == null || resItem.bParaNum < 2)
        {
            return;
        }

        extraEffect.goldScale = resItem.Para[0] / 100.0f;
        extraEffect.scoreScale = resItem.Para[1] / 100.0f;
    }

    /// <summary>
    /// The constructor registers these handlers and Release removes them with the same delegates.
    /// Each handler returns whether it processed the packet.
    /// </summary>
    private void InitMsgReceiver()
    {
        NetworkManager.Instance.AddMsgReceiver((int)MSGID.SC_PKG_ID_TASK_LIST_NOTIFY, TaskListNotify);
        NetworkManager.Instance.AddMsgReceiver((int)MSGID.SC_PKG_ID_TASK_CHECK_RSP, TaskCheckReply);
        NetworkManager.Instance.AddMsgReceiver((int)MSGID.SC_PKG_ID_SETTLE_ACOUNT_RSP, StatisticSuccess);
        NetworkManager.Instance.AddMsgReceiver((int)MSGID.SC_PKG_ID_TASK_GET_REWARD_NEW_RSP, GetRewardData);
    }

    private void RemoveMsgReceiver()
    {
        NetworkManager.Instance.RemoveMsgReceiver((int)MSGID.SC_PKG_ID_TASK_LIST_NOTIFY, TaskListNotify);
        NetworkManager.Instance.RemoveMsgReceiver((int)MSGID.SC_PKG_ID_TASK_CHECK_RSP, TaskCheckReply);
        NetworkManager.Instance.RemoveMsgReceiver((int)MSGID.SC_PKG_ID_SETTLE_ACOUNT_RSP, StatisticSuccess);
        NetworkManager.Instance.RemoveMsgReceiver((int)MSGID.SC_PKG_ID_TASK_GET_REWARD_NEW_RSP, GetRewardData);
    }

    /// <summary>
    /// Ignores settle responses for other chapter types. Success invokes statisticSuccess, and any
    /// other result code is handed to errorCallBack.
    /// </summary>
    private bool StatisticSuccess(SCPkg pkg)
    {
        SC_PKG_SETTLE_ACOUNT_RSP statisticData = pkg.stBody.stSettleAcountRSP;

        if (statisticData.dwChapterType != (uint)CHAPTER_TYPE.CHAPTER_TYPE_TOUNAMENT_TASK &&
            statisticData.dwChapterType != (uint)CHAPTER_TYPE.CHAPTER_TYPE_DAILY_TASK &&
            statisticData.dwChapterType != (uint)CHAPTER_TYPE.CHAPTER_TYPE_TUTORIAL)
            return false;

        GameDebug.Log("<color=red>receive statistic data from server</color>");

        if (statisticData.iRet == (int)MSG_RET_CODE.Return_Success)
        {
            if (statisticSuccess != null)
                statisticSuccess.Invoke();
            return true;
        }

        errorCallBack(statisticData.iRet);

        return false;
    }

    /// <summary>
    /// On failure the error is shown. For the get-reward-fail and info-not-change codes, the
    /// server's diamond and gold are still copied into the bag. A daily task success only syncs
    /// currency and invokes getStatisticReward. Tournament and tutorial successes add the rewards
    /// to the bag and then pass them on through rewardData.
    /// </summary>
    private bool GetRewardData(SCPkg pkg)
    {
        SC_PKG_TASK_GET_REWARD_NEW_RSP rsp = pkg.stBody.stTaskGetRewardNew;

        if (rsp.dwType != (uint)TASK_TYPE.TASK_TYPE_DAILY_TASK && 
            rsp.dwType != (uint)TASK_TYPE.TASK_TYPE_TOUNAMENT_TASK  &&  
            rsp.dwType != (uint)TASK_TYPE.TASK_TYPE_TUTORIAL)
            return false;

        if (rsp.iRet != (int)PKGMETA.MSG_RET_CODE.Return_Success)
        {
            ErrorMsgHandler.HandleErrorMsg(rsp.iRet);

            if (rsp.iRet == (int)PKGMETA.MSG_RET_CODE.Return_GetRewardFail
                || rsp.iRet == (int)PKGMETA.MSG_RET_CODE.Return_InfoNotChange)
            {
                PlayerCharacters.Instance.PlayerBag.RoleDiamond = rsp.dwCurDiamond;
                PlayerCharacters.Instance.PlayerBag.RoleMoney = rsp.dwCurGold;
            }

            return false;
        }

        if (rsp.dwType == (uint)TASK_TYPE.TASK_TYPE_DAILY_TASK)
        {
            PlayerCharacters.Instance.PlayerBag.RoleDiamond = rsp.dwCurDiamond;
            PlayerCharacters.Instance.PlayerBag.RoleMoney = rsp.dwCurGold;

            if (getStatisticReward != null)
                getStatisticReward.Invoke();

            return true;
        }

        Growth.PlayerBagManager.GetInstance().AddReward(rsp);

        Dictionary<int, ID_Num> mateiralList = new Dictionary<int, ID_Num>();
        Dictionary<int, MaterialItem> playerMaterialList = PlayerCharacters.Instance.PlayerBag.materialBag.GetMaterialData();
        for (int i = 0; i < rsp.stRewardList.bRewardItemCount; ++i)
        {
            ITEM_TYPE type = (ITEM_TYPE)rsp.stRewardList.astRewardItemList[i].dwType;
            int index = (int)rsp.stRewardList.astRewardItemList[i].dwId;

            if (type == ITEM_TYPE.ITEM_TYPE_MATERIAL && !mateiralList.ContainsKey(index))
            {
                mateiralList.Add(index, new ID_Num());
                if (playerMaterialList.ContainsKey(index))
                {
                    mateiralList[index].num = (int)playerMaterialList[index].number;
                    mateiralList[index].ID = index;
                }
            }
        }

        if(rewardData != null)
        {
            // Copies the base and star reward lists into arrays sized by the counts in the packet,
            // then groups them by reward kind. A count of zero yields an empty array under its
            // key.
            Dictionary<StoryModeManager.RewardType, DT_REWARD_EQUIP[]> rewardEquipList = new Dictionary<StoryModeManager.RewardType, DT_REWARD_EQUIP[]>();
            Dictionary<StoryModeManager.RewardType, DT_REWARD_MONEY[]> rewardMoneyList = new Dictionary<StoryModeManager.RewardType, DT_REWARD_MONEY[]>();
            Dictionary<StoryModeManager.RewardType, DT_REWARD_FRA[]> rewardFraList = new Dictionary<StoryModeManager.RewardType, DT_REWARD_FRA[]>();

            DT_REWARD_EQUIP[] item = new DT_REWARD_EQUIP[rsp.stRewardList.bRewardItemCount];
            DT_REWARD_MONEY[] money = new DT_REWARD_MONEY[rsp.stRewardList.bRewardMoneyCount];
            DT_REWARD_FRA[] fra = new DT_REWARD_FRA[rsp.stRewardList.bRewardFraCount];

            DT_REWARD_EQUIP[] item2 = new DT_REWARD_EQUIP[rsp.stStarRewardList.bRewardItemCount];
            DT_REWARD_MONEY[] money2 = new DT_REWARD_MONEY[rsp.stStarRewardList.bRewardMoneyCount];
            DT_REWARD_FRA[] fra2 = new DT_REWARD_FRA[rsp.stStarRewardList.bRewardFraCount];
            
            for (int i = 0; i < item.Length; ++i)
                item[i] = rsp.stRewardList.astRewardItemList[i];
            rewardEquipList.Add(StoryModeManager.RewardType.BaseReward, item);

            for (int i = 0; i < item2.Length; ++i)
                item2[i] = rsp.stStarRewardList.astRewardItemList[i];
            rewardEquipList.Add(StoryModeManager.RewardType.StarReward, item2);

            for (int i = 0; i < money.Length; ++i)
                money[i] = rsp.stRewardList.astRewardMoneyList[i];
            rewardMoneyList.Add(StoryModeManager.RewardType.BaseReward, money);

            for (int i = 0; i < money2.Length; ++i)
                money2[i] = rsp.stStarRewardList.astRewardMoneyList[i];
            rewardMoneyList.Add(StoryModeManager.RewardType.StarReward, money2);

            for (int i = 0; i < fra.Length; ++i)
                fra[i] = rsp.stRewardList.astRewardFraList[i];
            rewardFraList.Add(StoryModeManager.RewardType.BaseReward, fra);

            for (int i = 0; i < fra2.Length; ++i)
                fra2[i] = rsp.stStarRewardList.astRewardFraList[i];
            rewardFraList.Add(StoryModeManager.RewardType.StarReward, fra2);

            rewardData.Invoke(rewardEquipList, rewardMoneyList, rewardFraList);
        }

        return true;
    }

    /// <summary>
    /// Success copies gold from the reply and invokes loadGameLevel. Other result codes are shown
    /// through ErrorMsgHandler.
    /// </summary>
    private bool TaskCheckReply(SCPkg pkg)
    {
        SC_PKG_TASK_CHECK_RSP rsp = pkg.stBody.stTaskCheckRsp;

        if (rsp.dwType != (uint)TASK_TYPE.TASK_TYPE_DAILY_TASK && 
            rsp.dwType != (uint)TASK_TYPE.TASK_TYPE_TOUNAMENT_TASK && 
            rsp.dwType != (uint)TASK_TYPE.TASK_TYPE_TUTORIAL)
        {
            return false;
        }

        if (rsp.iRet == (int)PKGMETA.MSG_RET_CODE.Return_Success)
        {
            PlayerCharacters.Instance.PlayerBag.RoleMoney = rsp.dwCurGold;
            if(loadGameLevel != null)
                loadGameLevel.Invoke();
            return true;
        }

        ErrorMsgHandler.HandleErrorMsg(rsp.iRet);

        return false;
    }

    /// <summary>
    /// Tournament lists go to titleChallengeTask and titleTaskUpdated, and daily lists to
    /// dailyChallengeTask and dailyTaskUpdated. Tutorial lists go to tutorialTask and
    /// tutorialTaskUpdated, which receives no ids.
    /// </summary>
    private bool TaskListNotify(SCPkg pkg)
    {
        SC_PKG_TASK_LIST_NOTIFY rsp = pkg.stBody.stTaskListNotify;

        if (rsp == null || (
            rsp.dwType != (uint)TASK_TYPE.TASK_TYPE_DAILY_TASK && 
            rsp.dwType != (uint)TASK_TYPE.TASK_TYPE_TOUNAMENT_TASK && 
            rsp.dwType != (uint)TASK_TYPE.TASK_TYPE_TUTORIAL))
        {
            return false;
        }

        switch ((TASK_TYPE)rsp.dwType)
        {
            case TASK_TYPE.TASK_TYPE_TOUNAMENT_TASK:

                List<int> titleList = UpdateTaskList(titleChallengeTask, rsp.astTaskList, (int)rsp.dwCount);
                if (titleTaskUpdated == null)
                {
                    GameDebug.Log("titleTaskUpdated = null");
                }
                else
                {
                    titleTaskUpdated.Invoke(titleList);
                }
                
                break;

            case TASK_TYPE.TASK_TYPE_DAILY_TASK:

                List<int> dailyList = UpdateTaskList(dailyChallengeTask, rsp.astTaskList, (int)rsp.dwCount);
                if (dailyTaskUpdated == null)
                {
                    GameDebug.Log("dailyTaskUpdated = null");
                }
                else
                {
                    dailyTaskUpdated.Invoke(dailyList);
                }

                break;

            case TASK_TYPE.TASK_TYPE_TUTORIAL:

                UpdateTaskList(tutorialTask, rsp.astTaskList, (int)rsp.dwCount);
                if(tutorialTaskUpdated != null)
                {
                    GameDebug.Log("tutorialTaskUpdated");
                    tutorialTaskUpdated.Invoke();
                }
                break;
            default:
                break;
        }

        return true;
    }

    /// <summary>
    /// Replaces the whole dictionary with the first count entries of the packet and returns the ids
    /// kept, in packet order. Entries with no parameters are logged and dropped.
    /// </summary>
    private List<int> UpdateTaskList(Dictionary<int, TaskUnit> taskList, DT_TASK_MSG[] dataList, int count)
    {
        taskList.Clear();

        List<int> updatedTask = new List<int>();

        for (int i = 0; i < count; ++i)
        {
            DT_TASK_MSG taskData = dataList[i];

            if (taskData.dwParamNum < 1)
            {
                GameDebug.LogError("Invalid data received");
                continue;
            }

            // The dictionary was just cleared, so this only matches an id repeated within the same
            // packet. In that case only para is updated, and the first entry's other fields stay.
            if (taskList.ContainsKey((int)taskData.dwTaskId))
            {
                taskList[(int)taskData.dwTaskId].para = (int)taskData.ParamList[0];
            }
            else
            {
                TaskUnit unit = new TaskUnit();
                unit.id = (int)taskData.dwTaskId;
                unit.para = (int)taskData.ParamList[0];
                unit.condId = (int)taskData.dwCondId;
                unit.timeStamp = taskData.dwTimeStamp;

                // The first parameter becomes para and the rest shift down one slot, so parameters
                // 2, 7, 9 give para 2 and a paraList starting 7, 9.
                unit.paraList = new int[taskData.dwParamNum];
                for (int index = 1; index < taskData.dwParamNum; ++index)
                {
                    unit.paraList[index - 1] = (int)taskData.ParamList[index];
                }

                taskList.Add((int)taskData.dwTaskId, unit);
            }
            updatedTask.Add((int)taskData.dwTaskId);
        }

        return updatedTask;
    }

    private void SetRewardData(DT_ITEM[] rewardList, int count)
    {
        for (int i = 0; i < count; ++i)
        {
            DT_ITEM item = rewardList[i];

            PlayerCharacters.Instance.PlayerBag.AddItem(item);
            EventManager.InvokeEventDelegate("NEW_ITEM_NOTIFY", (int)item.dwSeq);
        }
    }

    private void TitleTaskUpdated(List<int> dataList)
    {
        GameDebug.Log(" Title task updated");
    }

    private void DailyTaskUpdated(List<int> dataList)
    {
        GameDebug.Log("Unlock daily task");
    }

    private void LoadGameLevel()
    {
        GameDebug.Log("Load game level");
    }
}
