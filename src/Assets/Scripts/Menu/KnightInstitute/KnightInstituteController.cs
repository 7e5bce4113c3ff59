/*
 * Drives a knight-institute menu with three lists: tutorial tasks, daily tasks, and a title
 * challenge that leads to the next title. With useExternalData off, Start fills the UI from
 * inspector arrays and PlayerPrefs. With it on, Start hooks reply delegates on the
 * knightInstituteManager, requests the three task lists, and rebuilds each list when its reply
 * arrives. Player and capacity events refresh the title widgets through GetPlayerInfo. A click
 * goes through a confirmation tip, fills the matching DataManager task data, and then loads the
 * scene, either at once or after the server check. The clickWaitingState flag blocks repeat starts
 * while that check is pending.
 */
using UnityEngine;
using System.Collections.Generic;

public class KnightInstituteController : MonoBehaviour
{
    /// <summary>
    /// Event name used to register GetPlayerInfo in Start and to remove it in OnDisable, so both
    /// calls must use this same string.
    /// </summary>
    public const string UPDATECHALLEGE = "UPDATECHALLEGE";
    /// <summary>
    /// Indexed directly by title number in GetTitleName when useExternalData is off, so it needs an
    /// entry for every title that can be shown.
    /// </summary>
    public string[] titleNames;
    public PlayerInfo playerInfo;
    /// <summary>
    /// Position matters: the challenge for reaching title t+1 is read from index t+1 by
    /// GetNextTitleChallenge, not looked up by the title field.
    /// </summary>
    public TitleChallengeTask[] titleChallengeTasks;
    public DailyTask[] dailyTasks;
    public TutorialTask[] tutorialTasks;

    [Header("Tutorial Task List")]

    public UIGrid tutorialTaskGrid;
    public GameObject tutorialTaskControlPrefab;

    [Header("Daily Task List")]

    public UIGrid dailyTaskGrid;
    public GameObject dailyTaskControlPrefab;

    [Header("Title Challenge Board")]

    public TitleChallengeControl titleChallengeControl;

    [Header("Title Detail Panel")]

    public TitleDetailControl titleDetailControl;

    [Space]
    public TaskStoryControl challengeTaskStoryControl;

    [Space(10)]
    public bool useExternalData = false;

    [System.Serializable]
    public class PlayerInfo
    {
        public string name;
        public string iconName;
        public int level;
        public int title;
        public int coin;
        
        internal long experience;
        internal long experienceRangeMin;
        internal long experienceRangeMax;
    }

    [System.Serializable]
    public class TitleChallengeTask
    {
        internal int id;
        public string taskName;
        public string detailInfo;
        public string sceneName;
        public int title;
        public int requiredFightAbility;
        public uint monsterLv;
        public int cost;
        public ExtraEffect effect;
        public TaskStory story;
    }

    [System.Serializable]
    public class ExtraEffect
    {
        public float scoreScale;
        public float goldScale;
    }

    [System.Serializable]
    public class Reward
    {
        internal string itemIcon;
        public int coin;
        public int experience;
        public int item;
        public int itemCount;
    }

    [System.Serializable]
    public class DailyTask
    {
        internal int id;
        public int condID;
        public string sceneName;
        public string taskName;
        public int requiredTitle;
        public uint monsterLv;
        public int maxCount;
        public Reward reward;
        public uint timeStamp;
        public int[] paraList;
        public int[] equipmentLevelID;

        internal int remainingCount;
        internal bool enabledByServer;
        internal DailyTaskControl control;
    }

    [System.Serializable]
    public class TutorialTask
    {
        internal int id;
        public string sceneName;
        public string taskName;

        internal TutorialTaskControl control;
        internal bool finished;
    }

    [System.Serializable]
    public class TaskStory
    {
        public string titleText;
        public string storyText;
    }

    /// <summary>
    /// Cached next title challenge, read by the story panel, the challenge button and
    /// StartChallengeTask; GetChallengeTaskStatus refreshes it whenever playerInfo or the task
    /// array changes.
    /// </summary>
    private TitleChallengeTask nextChallengeTask = null;
    /// <summary>
    /// Keyed by title; filled in Start from the inspector array.
    /// </summary>
    private Dictionary<int, TitleChallengeTask> titleChallengeDictionary = null;

    /// <summary>
    /// Set once a server task check is sent and cleared by LoadGameLevel, by a timeout, or by a
    /// stamina failure; while set, StartChallengeTask and StartTutorialTask return at once.
    /// </summary>
    private bool clickWaitingState = false;

    /// <summary>
    /// Unhooks what Start hooked, so that player, event and stamina callbacks no longer reach this
    /// disabled controller.
    /// </summary>
    void OnDisable()
    {
        PlayerCharacters.Instance.titleChanged -= GetPlayerInfo;
        PlayerCharacters.Instance.expChanged -= GetPlayerInfo;
        EventManager.RemoveHandler(UPDATECHALLEGE, new System.Action(GetPlayerInfo));

        if (PlayerCharacters.Instance.stamina != null)
        {
            PlayerCharacters.Instance.stamina.staminaDeleted = null;
        }

        // Without a manager there is nothing left to clear; the capacity unsubscription below is
        // skipped as well.
        if (DataManager.GetInstance() == null || DataManager.GetInstance().knightInstituteManager == null)
        {
            return;
        }

        DataManager.GetInstance().capacityControl.capacityChanged -= GetPlayerInfo;

        KnightInstituteManager man = DataManager.GetInstance().knightInstituteManager;
        // Nulling the manager's delegates stops late server replies from rebuilding lists on a
        // disabled object.
        man.dailyTaskUpdated = null;
        man.titleTaskUpdated = null;
        man.tutorialTaskUpdated = null;
        man.loadGameLevel = null;
    }

    /// <summary>
    /// Subscriptions come first so that any player or capacity change afterwards refreshes the
    /// title widgets through GetPlayerInfo.
    /// </summary>
    void Start()
    {

        PlayerCharacters.Instance.titleChanged += GetPlayerInfo;
        PlayerCharacters.Instance.expChanged += GetPlayerInfo;
        EventManager.RegisterHandler(UPDATECHALLEGE, new System.Action(GetPlayerInfo));

        DataManager.GetInstance().capacityControl.capacityChanged += GetPlayerInfo;

        // In external mode, a missing manager stops setup here, before the dictionary is built.
        if (useExternalData && (DataManager.GetInstance() == null || DataManager.GetInstance().knightInstituteManager == null))
        {
            return;
        }

        if (useExternalData)
        {
            KnightInstituteManager man = DataManager.GetInstance().knightInstituteManager;
            man.dailyTaskUpdated = DailyTaskReply;
            man.titleTaskUpdated = TitleChallengeReply;
            man.tutorialTaskUpdated = TutorialTaskReply;

            playerInfo = man.PlayerInfo;

            // These replies arrive later through TitleChallengeReply, DailyTaskReply and
            // TutorialTaskReply, which rebuild the UI; playerInfo is taken from the manager first
            // so those handlers see current data.
            man.GetTaskListReq(PKGMETA.TASK_TYPE.TASK_TYPE_TITLE);
            man.GetTaskListReq(PKGMETA.TASK_TYPE.TASK_TYPE_DAILY);
            man.GetTaskListReq(PKGMETA.TASK_TYPE.TASK_TYPE_NEWBIE);
        }

        titleChallengeDictionary = new Dictionary<int, TitleChallengeTask>();

        foreach (var task in titleChallengeTasks)
        {
            // Dictionary.Add throws on a repeated key, so every entry in titleChallengeTasks needs
            // a distinct title.
            titleChallengeDictionary.Add(task.title, task);
        }

        // External mode stops here; the lists are drawn only when the server replies arrive.
        if (useExternalData)
        {
            return;
        }

        // Status reads must come before the Create calls, because those read finished,
        // remainingCount and nextChallengeTask to draw each entry.
        GetPlayerInfo();
        GetTutorialTaskStatus();
        GetDailyTaskStatus();
        GetChallengeTaskStatus();
        CreateTutorialTaskList();
        CreateDailyTaskList();
        UpdateTitleChallengeControl(titleChallengeControl);
        UpdateTitleDetailControl(titleDetailControl);
    }

    /// <summary>
    /// Replaces the title array with the manager's list, redraws the board, then re-caches
    /// nextChallengeTask so the story panel and start path use the new array.
    /// </summary>
    void TitleChallengeReply(List<int> cond)
    {
        KnightInstituteManager man = DataManager.GetInstance().knightInstituteManager;

        titleChallengeTasks = man.GetTitleTaskList();
        UpdateTitleChallengeControl(titleChallengeControl);

        GetChallengeTaskStatus();
    }

    /// <summary>
    /// Rebuilds the daily grid from the manager's list and refreshes the detail panel.
    /// </summary>
    void DailyTaskReply(List<int> cond)
    {
        KnightInstituteManager man = DataManager.GetInstance().knightInstituteManager;

        dailyTasks = man.GetDailyTaskList();
        CreateDailyTaskList();
        UpdateTitleDetailControl(titleDetailControl);
    }

    /// <summary>
    /// The finished flags come from the manager's list as delivered; PlayerPrefs tutorial status is
    /// read only in the local path.
    /// </summary>
    void TutorialTaskReply()
    {
        KnightInstituteManager man = DataManager.GetInstance().knightInstituteManager;

        tutorialTasks = man.GetTutorialTaskList();
        CreateTutorialTaskList();
    }

    /// <summary>
    /// Handler for title, experience, capacity and the UPDATECHALLEGE event; it does nothing in
    /// local mode, where playerInfo stays as set in the inspector.
    /// </summary>
    void GetPlayerInfo()
    {
        if (!useExternalData)
        {
            return;
        }

        playerInfo = DataManager.GetInstance().knightInstituteManager.PlayerInfo;

        GetChallengeTaskStatus();

        // Unity's overloaded bool check skips widgets that are unassigned or destroyed.
        if (titleChallengeControl)
        {
            UpdateTitleChallengeControl(titleChallengeControl);
        }

        if (titleDetailControl)
        {
            UpdateTitleDetailControl(titleDetailControl);
        }

    }

    void RefreshDailyTaskCount()
    {
    }

    /// <summary>
    /// Builds the key from the scene name, for example sceneName "Intro" gives "Tutorial.Intro";
    /// only a stored 1 counts as finished, and a missing key or any other value gives false.
    /// </summary>
    void GetTutorialTaskStatus()
    {
        foreach (TutorialTask task in tutorialTasks)
        {
            string key = string.Format("Tutorial.{0}", task.sceneName);

            if (PlayerPrefs.GetInt(key, 0) == 1)
            {
                task.finished = true;
            }
            else
            {
                task.finished = false;
            }
        }
    }

    /// <summary>
    /// A missing key falls back to maxCount, so a task never played today shows its full count, for
    /// example 3 of 3.
    /// </summary>
    void GetDailyTaskStatus()
    {
        foreach (DailyTask task in dailyTasks)
        {
            string key = string.Format("DailyTask.{0}.count", task.sceneName);

            task.remainingCount = PlayerPrefs.GetInt(key, task.maxCount);
        }
    }

    /// <summary>
    /// Caches the challenge one title above the player's current one; this is null when the player
    /// already holds the last title in the array.
    /// </summary>
    void GetChallengeTaskStatus()
    {
        nextChallengeTask = GetNextTitleChallenge(playerInfo.title);
    }

    /// <summary>
    /// Clears the grid and recreates one control per visible tutorial task; each click is routed to
    /// ClickTutorialTask with that control as the argument.
    /// </summary>
    void CreateTutorialTaskList()
    {
        if (tutorialTaskGrid == null)
        {
            return;
        }

        foreach (Transform child in tutorialTaskGrid.transform)
        {
            Destroy(child.gameObject);
        }

        int index = 0;
        foreach (TutorialTask task in tutorialTasks)
        {
            // index counts only created controls, and the check reads the task at index-1. Trace
            // with A finished, B unfinished, C: A is created (index 1), B is created because A is
            // finished (index 2), C is skipped because B is not. After the first skip, index stops
            // moving, so every later task is skipped too.
            if (index > 0 && !tutorialTasks[index - 1].finished)
            {
                continue;
            }

            GameObject obj = NGUITools.AddChild(tutorialTaskGrid.gameObject, tutorialTaskControlPrefab);

            obj.name = string.Format("TutorialTaskControl {0:D3}", index++);

            task.control = obj.GetComponent<TutorialTaskControl>();
            // owner lets ClickTutorialTask get back from the clicked control to its task data.
            task.control.owner = task;

            // NGUI binds this delegate by method name, so ClickTutorialTask must keep its name and
            // its single control parameter.
            EventDelegate OnClick = new EventDelegate(this, "ClickTutorialTask");
            OnClick.parameters[0] = new EventDelegate.Parameter(task.control);

            EventDelegate.Add(task.control.button.onClick, OnClick);

            UpdateTutorialTaskControl(task);
        }

        // Asks the grid to lay out the new children again.
        tutorialTaskGrid.repositionNow = true;
    }

    /// <summary>
    /// Same rebuild pattern as the tutorial list, but entries are filtered only by enabledByServer,
    /// and the index used for naming counts only created controls.
    /// </summary>
    void CreateDailyTaskList()
    {
        if (dailyTaskGrid == null)
        {
            return;
        }

        foreach (Transform child in dailyTaskGrid.transform)
        {
            Destroy(child.gameObject);
        }

        int index = 0;
        foreach (DailyTask task in dailyTasks)
        {
            if (task.enabledByServer == false)
            {
                continue;
            }

            GameObject obj = NGUITools.AddChild(dailyTaskGrid.gameObject, dailyTaskControlPrefab);

            obj.name = string.Format("DailyTaskControl {0:D3}", index++);

            task.control = obj.GetComponent<DailyTaskControl>();
            task.control.owner = task;

            EventDelegate OnClick = new EventDelegate(this, "ClickDailyTask");
            OnClick.parameters[0] = new EventDelegate.Parameter(task.control);

            EventDelegate.Add(task.control.button.onClick, OnClick);

            UpdateDailyTaskControl(task);
        }

        dailyTaskGrid.repositionNow = true;
    }

    /// <summary>
    /// Fills the challenge board for the next title; the branch picks between showing an available
    /// challenge and the fallback.
    /// </summary>
    void UpdateTitleChallengeControl(TitleChallengeControl control)
    {
        TitleChallengeTask challengeTask = GetNextTitleChallenge(playerInfo.title);
        control.playerName.text = PlayerCharacters.Instance.RoleName;

        // Trace with 5 tasks and title 4: the next lookup reads index 5 and gets null, and the
        // fallback with 3 reads index 4, the last entry. The board then shows that entry with the
        // challenge button disabled.
        if (challengeTask == null)
        {
            //这里想要展示的是已落下的爵位, 即 playerInfo.title - 1
            challengeTask = GetNextTitleChallenge(playerInfo.title - 1);
            if (challengeTask == null)
            {
                return;
            }
            NGUITools.SetActive(control.experid, true);
            control.titleIconName.spriteName = " ";
            control.titleIconName.MakePixelPerfect();
            control.challengeButton.isEnabled = false;
            NGUITools.SetActive(control.needFight, false);
        }
        else
        {

            // The button is enabled when fight capacity reaches the requirement, for example 1200
            // against 1000; 999 leaves it disabled.
            if (DataManager.GetInstance().capacityControl.FightCapacity >= challengeTask.requiredFightAbility)
            {
                control.challengeButton.isEnabled = true;
            }
            else
            {
                control.challengeButton.isEnabled = false;
            }

            control.needFightAbility.text = challengeTask.requiredFightAbility.ToString();
            control.titleIconName.spriteName = GetTitleSpriteName(challengeTask.title);
        }

        // Both branches reach here with a non-null task, so the icon, detail, capacity and cost
        // always describe the task chosen above.
        control.titleIcon.spriteName = GetTitleSprite(challengeTask.title);
        control.titleDetailInfo.text = challengeTask.detailInfo;
        control.currentFight.text = DataManager.GetInstance().capacityControl.FightCapacity.ToString();
        control.needCost.text = challengeTask.cost.ToString();
    }

    /// <summary>
    /// With no next title, the icon is hidden and the labels are cleared instead of keeping old
    /// text.
    /// </summary>
    void UpdateTitleDetailControl(TitleDetailControl control)
    {
        TitleChallengeTask challengeTask = GetNextTitleChallenge(playerInfo.title);

        if (challengeTask == null)
        {
            NGUITools.SetActive(control.nextTitleIcon.gameObject, false);
            control.nextTitleLabel.text = null;

            control.requiredLevelLabel.text = null;
            control.taskName.text = null;
            control.titleDetailInfo.text = null;
        }
        else
        {
            NGUITools.SetActive(control.nextTitleIcon.gameObject, true);
            control.nextTitleIcon.spriteName = GetTitleSprite(challengeTask.title);
            
            control.nextTitleLabel.text = string.Format("下一爵位: {0}", GetTitleName(challengeTask.title));

            control.requiredLevelLabel.text = string.Format("需要等级: {0}级", challengeTask.requiredFightAbility);

            control.taskName.text = string.Format("通过{0}获得", challengeTask.taskName);

            control.titleDetailInfo.text = challengeTask.detailInfo;
        }
    }

    /// <summary>
    /// Labels use NGUI color markup, where [RRGGBB] starts a color and [-] ends it; finished tasks
    /// get white text and others gray.
    /// </summary>
    void UpdateTutorialTaskControl(TutorialTask task)
    {
        TutorialTaskControl control = task.control;

        control.taskNameLabel.text = task.taskName;
        if (task.finished)
        {
            control.finishedLabel.text = "[FFFFFF]已完成[-]";
            control.buttonLabel.text = "再次挑战";
        }
        else
        {
            control.finishedLabel.text = "[808080]未完成[-]";
            control.buttonLabel.text = "前往";
        }
    }

    /// <summary>
    /// Draws one daily entry: reward values first, then the optional resource-based art, and last
    /// either the locked state or the count state.
    /// </summary>
    void UpdateDailyTaskControl(DailyTask task)
    {
        DailyTaskControl control = task.control;
        // Locked when the required title is above the player's, for example required 3 against
        // title 2; equal titles unlock the entry.
        bool locked = task.requiredTitle > playerInfo.title;

        control.titleSprite.spriteName = GetTitleSprite(task.requiredTitle);
        control.taskNameLabel.text = task.taskName;
        control.itemNumberLabel.text = string.Format("{0}", task.reward.itemCount);
        control.coinLabel.text = task.reward.coin.ToString();
        control.experienceLabel.text = task.reward.experience.ToString();

        if (!string.IsNullOrEmpty(task.reward.itemIcon))
        {
            NGUITools.SetActive(control.rewardDetail.gameObject, true);
        }

        control.itemSprite.spriteName = task.reward.itemIcon;

        OvResContainer container = null;
        // The resource table is keyed by the task id; when it has an entry, the background sprite
        // name is built from the entry's character id and a non-empty description becomes a
        // bracketed sub-name.
        if (DataManager.GetInstance())
        {
            container = DataManager.GetInstance().resContainer;
            if (container.HasResChallengeTask(task.id))
            {
                string name = TdrHelper.ConvertTDRString(container.GetResChallengeTask(task.id).szDesc);
                control.bgItemSprite.spriteName = string.Format("tz_lihui_{0}", container.GetResChallengeTask(task.id).dwCharactorId);
                if (!string.IsNullOrEmpty(name))
                {
                    control.taskSubNameLabel.text = string.Format("({0})", name);
                }
                else
                {
                    control.taskSubNameLabel.text = string.Empty;
                }
            }
        }
        // A locked entry hides the count, reward and art, shows the unlock text, and disables the
        // button collider so clicks can't reach ClickDailyTask; the early return skips the
        // unlocked setup.
        if (locked)
        {
            NGUITools.SetActive(control.remainingCountLabel.gameObject, false);
            NGUITools.SetActive(control.lockStateMask.gameObject, true);
            NGUITools.SetActive(control.rewardDetail.gameObject, false);
            NGUITools.SetActive(control.bgItemSprite.gameObject, false);
            NGUITools.SetActive(control.taskSubNameLabel.gameObject, false);
            control.lockStateLabel.text = string.Format("获得{0}称号后解锁", GetTitleName(task.requiredTitle));
            control.button.GetComponent<Collider>().enabled = false;

            return;
        }

        string color = "FFFFFF";

        // Zero left turns the count red; ClickDailyTask also refuses to start at zero or below.
        if (task.remainingCount == 0)
        {
            color = "FF0000";
        }

        NGUITools.SetActive(control.remainingCountLabel.gameObject, true);
        control.remainingCountLabel.text = string.Format("今日剩余挑战次数:[{0}]{1}[-]", color, task.remainingCount);
        NGUITools.SetActive(control.lockStateMask.gameObject, false);
        NGUITools.SetActive(control.bgItemSprite.gameObject, true);
        NGUITools.SetActive(control.taskSubNameLabel.gameObject, true);
        control.lockStateLabel.text = null;
        control.button.GetComponent<Collider>().enabled = true;

    }

    /// <summary>
    /// Fills the story panel from the cached next challenge; with none, it clears the text and
    /// disables the skip collider, since skipping is what starts the challenge.
    /// </summary>
    void UpdateTaskStoryControl()
    {
        if (nextChallengeTask == null)
        {
            challengeTaskStoryControl.titleLabel.text = null;
            challengeTaskStoryControl.storyLabel.text = null;
            challengeTaskStoryControl.skipButton.GetComponent<Collider>().enabled = false;

            return;
        }

        challengeTaskStoryControl.titleLabel.text = nextChallengeTask.story.titleText;
        challengeTaskStoryControl.storyLabel.text = nextChallengeTask.story.storyText;
        challengeTaskStoryControl.skipButton.GetComponent<Collider>().enabled = true;
    }

    /// <summary>
    /// Runs from the story skip button. It writes the challenge into DataManager's shared challenge
    /// data, then either loads the scene directly or asks the server first and loads only when the
    /// manager runs loadGameLevel.
    /// </summary>
    void StartChallengeTask()
    {
        if (clickWaitingState)
        {
            return;
        }

        // Without a next challenge or scene there is nothing to load, so it warns and returns.
        if (nextChallengeTask == null || string.IsNullOrEmpty(nextChallengeTask.sceneName))
        {
            GameDebug.LogWarning("Scene name is empty", gameObject);

            return;
        }

        // The shared data must be written before loading, since the level is expected to read the
        // mode and task data from DataManager; succeed starts false and the condition data is
        // reset.
        if (DataManager.GetInstance() != null)
        {
            DataManager.GetInstance().currentLevelMode = LevelManager.LevelMode.Challenge;

            DataManager.ChallengeTaskData data = DataManager.GetInstance().challengeTaskData;

            data.taskId = nextChallengeTask.id;
            data.title = nextChallengeTask.title;
            data.detailInfo = nextChallengeTask.detailInfo;
            data.taskName = nextChallengeTask.sceneName;
            data.monsterLv = nextChallengeTask.monsterLv;
            data.succeed = false;
            data.conditionData.ResetData();

            DataStatistics.GetInstance().GameStart(PKGMETA.CHAPTER_TYPE.CHAPTER_TYPE_QUEST, nextChallengeTask.id);
        }

        if (useExternalData && DataManager.GetInstance().knightInstituteManager != null)
        {
            var man = DataManager.GetInstance().knightInstituteManager;

            NetworkTimeOutManager.TimeoutMessage message = new NetworkTimeOutManager.TimeoutMessage();
            message.maxWaitTime = 15f;
            message.receiveMessageId = PKGMETA.MSGID.SC_PKG_ID_TASK_CHECK_RSP;
            // On timeout, the waiting flag is cleared so the player can retry, and the top panel,
            // the story panel pushed by ClickChallengeButton, is popped.
            message.receiveTimeOut = () =>
            {
                clickWaitingState = false;
                MenuController.GetInstance().PopPanel();
            };

            man.TaskCheckReq(nextChallengeTask.id, PKGMETA.TASK_TYPE.TASK_TYPE_TITLE, message);

            // The lambda reads the nextChallengeTask field when it runs, not when it is made, so a
            // refresh before the reply changes which scene loads.
            man.loadGameLevel = () =>
            {
                PlayerCharacters.Instance.SendStartGame(PKGMETA.CHAPTER_TYPE.CHAPTER_TYPE_QUEST);
                LoadGameLevel(nextChallengeTask.sceneName);
            };

            // Set only after the request and callbacks are in place; LoadGameLevel or the timeout
            // clears it.
            clickWaitingState = true;

            man.packStatisticData = (timeOut) => {
                man.InstituteStatistic(PKGMETA.CHAPTER_TYPE.CHAPTER_TYPE_QUEST, nextChallengeTask.id, timeOut);
            };
        }
        else
        {
            // In local mode, with no manager, the level loads at once.
            LoadGameLevel(nextChallengeTask.sceneName);
        }
    }

    /// <summary>
    /// Same flow as StartChallengeTask, for tutorial mode with the tutorial task type; a timeout
    /// here only clears the waiting flag and pops no panel.
    /// </summary>
    void StartTutorialTask(TutorialTask task)
    {
        if (clickWaitingState)
        {
            return;
        }

        if (string.IsNullOrEmpty(task.sceneName))
        {
            GameDebug.LogWarning("Scene name is empty", task.control);

            return;
        }

        if (DataManager.GetInstance() != null)
        {
            DataManager.GetInstance().currentLevelMode = LevelManager.LevelMode.Tutorial;

            DataManager.TutorialTaskData data = DataManager.GetInstance().tutorialTaskData;

            data.taskName = task.sceneName;
            data.succeed = false;
            data.entryPoint = DataManager.TutorialTaskData.EntryPoint.Challenge;
        }

        // This statistics call sits outside the DataManager null check, so it runs whether or not
        // the tutorial data was filled.
        DataStatistics.GetInstance().GameStart(PKGMETA.CHAPTER_TYPE.CHAPTER_TYPE_TUTORIAL, task.id);

        if (useExternalData && DataManager.GetInstance().knightInstituteManager != null)
        {
            var man = DataManager.GetInstance().knightInstituteManager;

            NetworkTimeOutManager.TimeoutMessage message = new NetworkTimeOutManager.TimeoutMessage();
            message.maxWaitTime = 15f;
            message.receiveMessageId = PKGMETA.MSGID.SC_PKG_ID_TASK_CHECK_RSP;
            message.receiveTimeOut = () =>
            {
                clickWaitingState = false;
            };

            man.TaskCheckReq(task.id, PKGMETA.TASK_TYPE.TASK_TYPE_NEWBIE, message);

            man.loadGameLevel = () =>
            {
                PlayerCharacters.Instance.SendStartGame(PKGMETA.CHAPTER_TYPE.CHAPTER_TYPE_TUTORIAL);
                LoadGameLevel(task.sceneName);
            };

            clickWaitingState = true;

            man.packStatisticData = (timeOut) => {
                man.InstituteStatistic(PKGMETA.CHAPTER_TYPE.CHAPTER_TYPE_TUTORIAL, task.id, timeOut);
            };
        }
        else
        {
            LoadGameLevel(task.sceneName);
        }
    }

    /// <summary>
    /// Daily start takes one step more than the others: after the server check, loadGameLevel
    /// starts a stamina count, and the scene loads only when the stamina callback reports success.
    /// </summary>
    private void StartDailyTask(DailyTask task)
    {
        if (string.IsNullOrEmpty(task.sceneName))
        {
            GameDebug.LogWarning("Scene name is empty", task.control);

            return;
        }

        if (DataManager.GetInstance() != null)
        {
            DataManager.GetInstance().currentLevelMode = LevelManager.LevelMode.DailyTask;

            DataManager.DailyTaskData data = DataManager.GetInstance().dailyTaskData;

            data.taskName = task.sceneName;
            // The current remaining count and reward are copied into the shared daily data for the
            // level to use.
            data.taskRemainingCount = task.remainingCount;
            data.reward = task.reward;
            data.succeed = false;
            data.condId = task.condID;
            data.timeStamp = (uint)task.timeStamp;
            data.paraList = task.paraList;
            data.equipmentLevelID = task.equipmentLevelID;
            data.monsterLv = task.monsterLv;
            // Resets the condition data kept on the challenge data, in the same way as
            // StartChallengeTask.
            DataManager.GetInstance().challengeTaskData.conditionData.ResetData();

            DataStatistics.GetInstance().GameStart(PKGMETA.CHAPTER_TYPE.CHAPTER_TYPE_DAILY, task.id);

        }

        if (useExternalData && DataManager.GetInstance().knightInstituteManager != null)
        {
            var man = DataManager.GetInstance().knightInstituteManager;

            NetworkTimeOutManager.TimeoutMessage message = new NetworkTimeOutManager.TimeoutMessage();
            message.maxWaitTime = 15f;
            message.receiveMessageId = 1018;
            message.receiveTimeOut = () =>
            {
                clickWaitingState = false;
            };

            man.TaskCheckReq(task.id, PKGMETA.TASK_TYPE.TASK_TYPE_DAILY, message);

            // After a passed check, stamina.BeginCount(1) is requested; its result arrives through
            // staminaDeleted below.
            man.loadGameLevel = () =>
            {
                PlayerCharacters.Instance.stamina.BeginCount(1);
            };

            // The flag decides the outcome in StartDailyTask(bool, string): true sends the start
            // message and loads, false shows the no-stamina tip.
            PlayerCharacters.Instance.stamina.staminaDeleted = (flag) =>
            {
                PlayerCharacters.Instance.SendStartGame(PKGMETA.CHAPTER_TYPE.CHAPTER_TYPE_DAILY);
                StartDailyTask(flag, task.sceneName);
            }; 
            
            clickWaitingState = true;

            man.packStatisticData = (timeOut) => {
                man.InstituteStatistic(PKGMETA.CHAPTER_TYPE.CHAPTER_TYPE_DAILY, task.id, timeOut);
            };

            // After the statistics step succeeds, the daily reward is requested from the server
            // for this task id.
            man.statisticSuccess = () => {
                man.GetRewardReq(task.id, PKGMETA.TASK_TYPE.TASK_TYPE_DAILY);
            };
        }
        else
        {
            LoadGameLevel(task.sceneName);
        }
    }

    //Callbacks

    public void ClickTutorialTask(TutorialTaskControl sender)
    {
        // Shows a confirmation tip; the tutorial starts only from the tip's callback.
        TutorialTask task = sender.owner;

        var tipsArgs = new TipsWindow.TipWindowArgs();

        tipsArgs.title = string.Format("你准备好了吗？挑战就\n要开始了！", new System.Object[] { });

        EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tipsArgs, 258, () => {
            StartTutorialTask(task);
        });
    }

    public void ClickDailyTask(DailyTaskControl sender)
    {
        DailyTask task = sender.owner;

        // Zero or fewer tries left shows a tip with no callback, so nothing starts.
        if (task.remainingCount <= 0)
        {
            TipsWindow.TipWindowArgs tempArgs = new TipsWindow.TipWindowArgs();
            tempArgs.title = string.Format("今日挑战次数已经用完", new System.Object[] { });

            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tempArgs, 260, null, null);
        }
        else
        {
            var tipsArgs = new TipsWindow.TipWindowArgs();

            // Whichever way the bag check goes, the same start callback follows; only the tip text
            // differs, warning the player when the bag is full.
            if (CheckBagCapacity(sender.owner.reward) == false)
            {
                tipsArgs.title = Localization.Get("EnterGameWitBagfull");
                EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tipsArgs, 258, () => {
                    StartDailyTask(task);
                });
            }
            else
            {
                tipsArgs.title = string.Format("你准备好了吗？挑战就\n要开始了！", new System.Object[] { });

                EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tipsArgs, 258, () => {
                    StartDailyTask(task);
                });
            }
        }
    }

    public void ClickBackButton()
    {
        MenuController.GetInstance().ExitMenu();
    }

    /// <summary>
    /// Opens the story panel for the next title challenge; the challenge itself starts later from
    /// ClickStorySkipButton.
    /// </summary>
    public void ClickChallengeButton()
    {
        // Both values are needed: the cost check below and the story text read nextChallengeTask.
        if (playerInfo == null || nextChallengeTask == null)
        {
            GameDebug.Log("Uninitialized data");

            return;
        }

        // Money is widened to long before comparing with cost; if it is short, a tip is shown and
        // the story panel is not opened.
        if ((long)PlayerCharacters.Instance.PlayerBag.RoleMoney < nextChallengeTask.cost)
        {
            TipsWindow.TipWindowArgs tempArgs = new TipsWindow.TipWindowArgs();
            tempArgs.title = Localization.Get("NotEnoughGold");

            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tempArgs, 276, null, null);
            return;
        }

        // The story text must be filled before the modal panel is pushed.
        UpdateTaskStoryControl();
        MenuController.GetInstance().PushPanel("StoryPanel", MenuController.PanelMode.Modal);
    }

    public void ClickStorySkipButton()
    {
        StartChallengeTask();
    }

    public void ClickTitleDetailButton()
    {
        MenuController.GetInstance().PushPanel("TitleDetailPanel", MenuController.PanelMode.Modal);
    }

    public void ClickTitleDetailCloseButton()
    {
        MenuController.GetInstance().PopPanel();
    }

    /// <summary>
    /// Pads to at least two digits: title 3 gives "title03", 12 gives "title12", and 123 gives
    /// "title123".
    /// </summary>
    static public string GetTitleSprite(int title)
    {
        return string.Format("title{0:D2}", title).Trim();
    }

    /// <summary>
    /// Same padding as GetTitleSprite, with a different prefix, for example 3 gives "title_text03".
    /// </summary>
    static public string GetTitleSpriteName(int title)
    {
        return string.Format("title_text{0:D2}", title).Trim();
    }

    /// <summary>
    /// Returns the icon name of an item only in external mode with a resource table; any other
    /// case, or an unknown item id, gives an empty string.
    /// </summary>
    public string GetItemSprite(int item)
    {
        if (useExternalData && DataManager.GetInstance() != null && DataManager.GetInstance().resContainer != null)
        {
            OvResContainer ovContainer = DataManager.GetInstance().resContainer;
            OvRes.ResItem ovItem = null;
            if (ovContainer.HasResItem(item))
            {
                ovItem = ovContainer.GetResItem(item);
            }
            if (ovItem == null)
                return string.Empty;
            string icon = TdrHelper.ConvertTDRString(ovItem.szIconName);
            return icon;
        }

        return string.Empty;

    }
    /// <summary>
    /// Local mode indexes titleNames directly, so a title outside the array throws
    /// IndexOutOfRangeException.
    /// </summary>
    public string GetTitleName(int title)
    {
        if (useExternalData)
        {
            return GetExternalTitleName(title);
        }

        return titleNames[title];
    }

    /// <summary>
    /// Trace with 5 tasks: title 2 returns index 3, title 4 returns null because 5 &gt;= 5, and
    /// title -1 returns index 0.
    /// </summary>
    public TitleChallengeTask GetNextTitleChallenge(int currentTitle)
    {
        if ((currentTitle + 1) >= titleChallengeTasks.Length)
        {
            return null;
        }

        return titleChallengeTasks[currentTitle + 1];
    }

    /// <summary>
    /// Clears the waiting flag before handing the scene name to Loader.LoadScene, so every path
    /// that loads also ends the wait.
    /// </summary>
    private void LoadGameLevel(string name)
    {
        GameDebug.Log("LoadGameLevel " + name, gameObject);
        clickWaitingState = false;

        Loader.LoadScene(name);
    }

    /// <summary>
    /// Looks up the title's display name as a resource item at the title plus a fixed offset; a
    /// missing manager or item gives a single space rather than null.
    /// </summary>
    private string GetExternalTitleName(int title)
    {
        if (DataManager.GetInstance() == null || DataManager.GetInstance().knightInstituteManager == null)
            return " ";

        title = title + 105;
        OvResContainer ovContainer = DataManager.GetInstance().resContainer;
        OvRes.ResItem ovItem = null;
        if (ovContainer.HasResItem(title))
        {
            ovItem = ovContainer.GetResItem(title);
        }
        if (ovItem == null)
            return " ";
        return TdrHelper.ConvertTDRString(ovItem.szItemName);
    }

    /// <summary>
    /// Tests room for one equipment item with the reward's item id; a missing bag counts as full.
    /// </summary>
    private bool CheckBagCapacity(Reward reward)
    {
        if (PlayerCharacters.Instance.PlayerBag == null)
        {
            return false;
        }

        PlayerBag bag = PlayerCharacters.Instance.PlayerBag;
        if (bag.TestBagCapacity(PKGMETA.ITEM_TYPE.ITEM_TYPE_EQUIPMENT, 1, (uint)reward.item))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Callback target for the daily stamina result: true loads the scene, and LoadGameLevel clears
    /// the waiting flag.
    /// </summary>
    void StartDailyTask(bool flag, string sceneName)
    {
        if (flag)
        {
            LoadGameLevel(sceneName);
        }
        else
        {
            TipsWindow.TipWindowArgs tempArgs = new TipsWindow.TipWindowArgs();
            // On failure, the waiting flag is cleared here, because no load will follow to clear
            // it.
            clickWaitingState = false;
            tempArgs.title = Localization.Get("NoMoreStamina");

            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tempArgs, 260, null, null);
        }
    }
}
