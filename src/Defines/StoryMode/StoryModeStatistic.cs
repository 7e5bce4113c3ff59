/*
 * Runs the story-mode results screen after a level. It reads the run's totals from DataManager,
 * asks the server to settle stamina, statistics and rewards, and animates the outcome. Start
 * builds a HierarchicalStateMachine whose nested states count up the energy score, the combo score
 * and the percentage bonus in turn, lighting a star each time the running total passes a threshold
 * in starScores, and then stop in EndState. Server replies arrive through delegates set in
 * Statistic and cleared in OnDisable. UpdateSuccessView and UpdateRewardView fill the view, and
 * EnableRewardView then either opens a boss treasure box or previews the next boss. Coroutines and
 * tween callbacks are found by method-name strings, so renaming those methods stops them from
 * being found.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using PKGMETA;
using OvRes;
using Growth;

/// <summary>
/// The nested state classes read and write this component's private counters directly, so each
/// results screen shares one set of running totals, star index and reward slots across all of its
/// states.
/// </summary>
public class StoryModeStatistic : MonoBehaviour
{
    /// <summary>
    /// Jumps straight to EndState, whose OnEnter writes the final totals, stars and box counts.
    /// Skipping therefore loses no figures. Stars lit during the count stay lit, because
    /// currentStarIndex carries over.
    /// </summary>
    public void SkipAnimation()
    {
        hsm.ForceChangeState("EndState");
    }

    /// <summary>
    /// Upper bound for currentStarIndex in every star check. InitData also reads starScores[2]
    /// directly, so stars needs at least three entries.
    /// </summary>
    public const int MAX_STAR_NUM = 3;
    public const int MAX_BOX_NUM = 5;

    /// <summary>
    /// Parallel arrays indexed by star level: evaluation[i], evaluationAnimators[i] and
    /// evalutionFx[i] describe the same star, so they must match in length and order.
    /// </summary>
    [Serializable]
    public class EvalutionData
    {
        public GameObject[] evaluation;
        public Animator[] evaluationAnimators;
        public GameObject[] evalutionFx;

        /// <summary>
        /// animationTime is the time each star gets before the next one starts. fxPlayTime is the
        /// point within that time when the star's particle effect is switched on. Both are measured
        /// in scaled time.
        /// </summary>
        public float animationTime;
        public float fxPlayTime;
        /// <summary>
        /// One less than GetAppraiseLevel, so it is the index of the last star to reveal. For
        /// example, 3 stars gives 2, and 0 stars gives -1, in which case no star is shown.
        /// </summary>
        internal int evalutionLevel;
        internal int currentAnimationLevel;
    }

    /// <summary>
    /// A single counting label. Once enableAnimation is set, valueView counts from currentValue up
    /// to maxValue over duration seconds of unscaled time.
    /// </summary>
    [Serializable]
    public class NumberAnimationData
    {
        public UILabel valueView;
        public float maxValue;
        public float duration;

        internal float currentValue;
        internal float timer;
        internal bool enableAnimation;
    }

    [Serializable]
    public class NumberAnimationControl
    {
        /// <summary>
        /// EnableAnimation writes score, combo and coin into entries 0, 1 and 2, but only when at
        /// least three entries exist. intervalTime is the delay between the starts of successive
        /// entries.
        /// </summary>
        [Header("Score,Combo,Coin")]
        public NumberAnimationData[] numberAnimationData;
        public float intervalTime;
        internal int currentAnimationIndex;
    }

    /// <summary>
    /// EnableAnimation enters NumberAnimationPlaying. PlayNumberAnimation moves to
    /// StarAnimationPlaying once every counter has started, and PlayStarAnimation or EndAnimation
    /// finishes at End.
    /// </summary>
    public enum AnimationState
    {
        None,
        StarAnimationPlaying,
        NumberAnimationPlaying,
        End
    }

    //奖励飘出去时的偏移量
    public const int REWARD_ICON_OFFSETX = 100;

    [Header("Boss")]
    public GameObject rewardEquipFX;
    public UI2DSprite rewardEquip;
    public UI2DSprite bossPic;
    public UILabel bossTalkText;
    public UISprite rewardTitleSprite;
    public GameObject normalReward;
    public GameObject textTipObj;

    //人物页对应菜单名，返回按钮显示在哪个界面需要退到该菜单
    public string[] roleMenuNames;

    [Header("Menu Stack")]
    //对应的菜单堆栈，当返回按钮的时候需要回到这个菜单堆栈
    public string[] menuNames;

    public GameObject successRootNode;
    public GameObject failRootNode;

    public FriendsScrollView friendsData;

    [Header("UILable info")]
    public UILabel levelName;
    public UILabel monsterCapacityText;
    public UILabel playerCapacityText;
    public UILabel totalScore;
    /// <summary>
    /// scores must have at least five labels: 0 energy score, 1 gold, 2 combo score, 3 score bonus
    /// percent and 4 gold bonus percent. ResetViewData hides 3 and 4 until the bonus step.
    /// </summary>
    public UILabel[] scores;
    /// <summary>
    /// boxes and boxNums are indexed by a boxNumList key minus one, so keys 1, 2 and 3 use slots 0,
    /// 1 and 2.
    /// </summary>
    public UISprite[] boxes;
    public UILabel[] boxNums;
    public UILabel[] levelScores;
    public GameObject[] stars;
    public GameObject title;
    public UISprite progress;
    public GameObject weekMax;
    public GameObject historyMax;

    public GameObject[] rewardBoxes;

    public FriendInfoDetail detailPanel;

    public GameObject rewardIconPrefab;
    public UIGrid container;
    public UIScrollView scrollView;
    public EvalutionData evalutionData;
    public NumberAnimationControl numberAnimation;

    /// <summary>
    /// Seconds for the title step, for each of the score and combo counts (both use stepBDuration),
    /// and for the bonus count.
    /// </summary>
    public float stepADuration = 1.0f;
    public float stepBDuration = 1.0f;
    public float stepCDuration = 1.0f;


    /// <summary>
    /// Switched on while the counters run and when reward data arrives, and off again when the
    /// count ends.
    /// </summary>
    public GameObject fullScreenCollider;

    #region New Add Reward

    /// <summary>
    /// Fraction of the scroll range moved per arrow click. The position is clamped to 0..1, so 1.0
    /// jumps straight to one end.
    /// </summary>
    public float clickMoveNumber = 1.0f;
    public GameObject rewardViewRoot;
    public GameObject rewardGridView;
    public GameObject rewardBoxPrefeb;
    public Animator treasureBoxAnimator;
    public GameObject[] rewardViewBoxes;
    public GameObject[] rewardViewBoxesOpen;
    public UI2DSprite equipShowSprite;
    public GameObject boxRoot;
    public GameObject openBoxFx;
    public GameObject boxOpened;
    public GameObject iconBgFx;
    public GameObject continueButton;
    public GameObject nextButton;

    public UIProgressBar scoreProgress;

    /// <summary>
    /// Seconds after the box state becomes Closed before the box is shown opened. Reward icons
    /// appear 1.25 seconds after that.
    /// </summary>
    public float aniamtionDuration;
    public float rewardIconFlyDuration = 1.0f;
    public float delayTime;
    public bool enableDebug = false;
    public bool disableNetwork = false;
    #endregion

    #region FX Boos

    [Header("FX Boss")]
    public GameObject[] BossFXs;
    #endregion

    public enum TreasureBoxState
    {
        None,
        Closed,
        Opened,
        IconScale
    }

    /// <summary>
    /// Taken from DataManager.levelChallengeData in Statistic. It is null in the tutorial and
    /// whenever no challenge data exists, and most methods below exit early or return to the main
    /// menu in that case.
    /// </summary>
    internal StoryModeController.LevelNode levelNode;
    private string equipName;
    private int comboNumber;
    private int coinNumber;
    private int score;
    private int playerCapacity;
    private int monsterCapacity;
    private float currentPos;
    private AnimationState animationState;
    private float animationTimer;
    //推到结算页面的延迟时间
    private float delayTimer;
    private bool enableFriendScroll;
    private bool bagFull;
    private TreasureBoxState boxState;
    private float boxTimer;
    /// <summary>
    /// The mode's highest level ID, recorded before the server settles this run. UpdateSuccessView
    /// compares it with the refreshed value.
    /// </summary>
    private int levelID;

    /// <summary>
    /// Layout: 0 energy score, 1 coin count, 2 combo score, 3 score bonus percent, 4 gold bonus
    /// percent. Both percents hold only the part above a whole multiple of 100.
    /// </summary>
    private uint[] values;
    /// <summary>
    /// Star thresholds in ascending order, filled from the level's table row in InitData.
    /// </summary>
    private int[] starScores;

    /// <summary>
    /// The running total shown during the count. Each count state starts from the value the
    /// previous state left here.
    /// </summary>
    private uint scorecurrent;
    private uint goldCurrent;
    private uint goldNumValue;
    private int maxDistanceValue;
    private int maxComboValue;
    private uint historyScoreValue;
    private uint weekScoreMaxValue;
    private Dictionary<int, int> boxNumList;

    /// <summary>
    /// 125% of the third star threshold, so reaching that threshold fills the bar to 80%. For
    /// example, 2000 gives 2500.
    /// </summary>
    private float maxPorgressLegth = 0;
    private int boxOpenStateIndex;
    private Rigidbody[] boxes3D;
    private Animation[] boxAnimations;
    private BoxCollider2D[] boxOpenState;
    /// <summary>
    /// Number of stars already lit. It is only ever incremented, so stars lit in one count state
    /// stay lit in the next.
    /// </summary>
    private int currentStarIndex;
    private int totalRewardIconOffset;
    private GameObject[] rewardIcons;
    /// <summary>
    /// Next free slot for CreateBaseRewardIcon. InitRewardView sets it to 3 after placing three
    /// placeholder icons, and each created icon advances it by one.
    /// </summary>
    private int rewardMaxIoncIndex;
    /// <summary>
    /// Index of the highest star tier reached. It selects which closed and opened box to animate
    /// and where RewardState takes the reward icon from.
    /// </summary>
    private int rewrdScoreIndex;
    /// <summary>
    /// Created in Start. Update, SkipAnimation, EnableRewardView and the coroutines all use it, so
    /// they rely on Start having run first.
    /// </summary>
    HierarchicalStateMachine hsm;

    private void OnEnable()
    {
    }

    /// <summary>
    /// The call order matters. Statistic sets levelNode and score, which InitData needs for
    /// GetAppraiseLevel and the star thresholds, and both must finish before hsm.Init enters the
    /// title state. timeScale is reset because the count states advance by scaled deltaTime.
    /// </summary>
    private void Start()
    {
        Time.timeScale = 1;
        hsm = new HierarchicalStateMachine(false, gameObject);
        List<IState> states = new List<IState>();
        states.Add(new TitleLevelAnimationState(this, hsm));
        states.Add(new RollScoreState(this, hsm));
        states.Add(new RollComboState(this, hsm));
        states.Add(new RollAddState(this, hsm));
        states.Add(new EndState(this, hsm));
        states.Add(new RewardState(this, hsm));
        states.Add(new AllEndState(this, hsm));
        ResetViewData();
        Statistic();
        InitData();
        hsm.Init(states, "TitleLevelAnimationState");
    }

    /// <summary>
    /// Detaches every server callback this screen registered, so replies arriving later do not call
    /// into a disabled view. levelNodeUpdate is removed with -= because Statistic added it with +=.
    /// </summary>
    private void OnDisable()
    {
        if (DataManager.GetInstance() == null)
            return;

        StoryModeManager manager = DataManager.GetInstance().storyModeManager;
        PlayerCharacters.Instance.stamina.staminaDeleted = null;
        manager.levelStatisticResponse = null;
        manager.levelRewardResponse = null;
        manager.levelNodeUpdate -= UpdateSuccessView;
        manager.rewardData = null;

        KnightInstituteManager knightInstituteManager = DataManager.GetInstance().knightInstituteManager;
        knightInstituteManager.packStatisticData = null;
        knightInstituteManager.statisticSuccess = null;
    }

    void Update()
    {
        hsm.Update();
    }

    /// <summary>
    /// Fills the view from fixed sample values. With 500, 1500 and 10: the score bonus is 500 +
    /// 1500*10/100 = 650, so score = 500 + 1500 + 650 = 2650. The thresholds become 0, 1000 and
    /// 2000, which gives a bar length of 2500.
    /// </summary>
    private void InitView()
    {
        values = new uint[] { 500, 100, 1500, 10, 10 };
        starScores = new int[stars.Length];

        for (int i = 0; i < starScores.Length; ++i)
        {
            starScores[i] = i * 1000;
        }

        // MOCKUP
        boxNumList = new Dictionary<int, int>();
        // The keys are box kinds 1 to 3 and the values are counts. The count states index boxes
        // with key minus one.
        boxNumList.Add(1, 1);
        boxNumList.Add(3, 2);
        boxNumList.Add(2, 2);


        // Calculate values
        uint scorePercent = values[0] + (values[2] * values[3] / 100);
        score = (int)(values[0] + values[2] + scorePercent);

        maxPorgressLegth = starScores[2] * 1.25f;
        InitRewardView();
    }

    /// <summary>
    /// Copies the server-side totals into values and loads the three star thresholds from the
    /// level's chapter or hero-chapter row. Reads nothing and changes nothing when DataManager is
    /// missing.
    /// </summary>
    private void InitData()
    {
        DataManager manager = DataManager.GetInstance();
        if (manager == null)
        {
            return;
        }
        boxNumList = new Dictionary<int, int>();
        values = new uint[] { 500, 100, 1500, 10, 10 };
        starScores = new int[stars.Length];

        boxNumList = manager.statisticData.boxNumList;
        values[0] = (uint)manager.statisticData.energyScore;
        values[2] = (uint)manager.statisticData.comboScore;
        // Keeps only the percent above a whole multiple of 100. For example, scoreScale 1.15 gives
        // 115 % 100 = 15.
        values[3] = (uint)(manager.statisticData.scoreScale * 100 % 100);
        values[1] = (uint)manager.statisticData.coinNumber;
        values[4] = (uint)(manager.statisticData.goldScale * 100 % 100);

        historyScoreValue = PlayerCharacters.Instance.HistoryMaxScore;
        weekScoreMaxValue = PlayerCharacters.Instance.CurWeekMaxScore;

        OvResContainer resContainer = DataManager.GetInstance().resContainer;

        // Stores the star count back into statisticData. It relies on levelNode having been set by
        // Statistic, and gives 3 when levelNode is null.
        DataManager.GetInstance().statisticData.starNum = this.GetAppraiseLevel(DataManager.GetInstance().statisticData.score);

        // When returning here, starScores stays all zero and the level score labels keep their
        // previous text.
        if (levelNode == null)
            return;

        // Both branches do the same work and differ only in which resource table holds the
        // thresholds.
        if (levelNode.storyMode == StoryModeController.StoryMode.NormalMode)
        {
            ResMapChapter data = resContainer.HasResMapChapter(levelNode.levelNodeID) ? resContainer.GetResMapChapter(levelNode.levelNodeID) : null;
            if (data == null)
            {
                GameDebug.LogError("StoryMode:Invalid level id");
                return;
            }

            starScores[0] = (int)data.dwStarScore1;
            levelScores[0].text = starScores[0].ToString();
            starScores[1] = (int)data.dwStarScore2;
            levelScores[1].text = starScores[1].ToString();
            starScores[2] = (int)data.dwStarScore3;
            levelScores[2].text = starScores[2].ToString();
        }
        else
        {
            ResMapChapterHero data = resContainer.HasResMapChapterHero(levelNode.levelNodeID) ? resContainer.GetResMapChapterHero(levelNode.levelNodeID) : null;
            if (data == null)
            {
                GameDebug.LogError("StoryMode:Invalid level id");
                return;
            }
            starScores[0] = (int)data.dwStarScore1;
            levelScores[0].text = starScores[0].ToString();
            starScores[1] = (int)data.dwStarScore2;
            levelScores[1].text = starScores[1].ToString();
            starScores[2] = (int)data.dwStarScore3;
            levelScores[2].text = starScores[2].ToString();
        }
        // Recomputed here because starScores has just been replaced by the level's real
        // thresholds.
        maxPorgressLegth = starScores[2] * 1.25f;
    }

    /// <summary>
    /// Puts every label, star and record badge back to its starting state before the count. It
    /// relies on scores having at least five entries.
    /// </summary>
    private void ResetViewData()
    {
        for (int i = 0; i < scores.Length; ++i)
        {
            scores[i].text = "0";
        }

        for (int i = 0; i < stars.Length; ++i)
        {
            stars[i].SetActive(false);
        }

        totalScore.text = "0";
        progress.fillAmount = 0;
        weekMax.SetActive(false);
        historyMax.SetActive(false);

        scores[3].gameObject.SetActive(false);
        scores[4].gameObject.SetActive(false);
    }

    /// <summary>
    /// Prepares the counting labels and the star reveal. The score, combo and coin targets are
    /// written only when at least three counters are configured.
    /// </summary>
    public void EnableAnimation()
    {
        int level = GetAppraiseLevel(score) - 1;
        evalutionData.evalutionLevel = level;
        evalutionData.currentAnimationLevel = 0;
        numberAnimation.currentAnimationIndex = 0;
        animationState = AnimationState.NumberAnimationPlaying;

        fullScreenCollider.SetActive(true);
        animationTimer = 0;

        if (numberAnimation.numberAnimationData.Length >= 3)
        {
            numberAnimation.numberAnimationData[0].maxValue = score;
            numberAnimation.numberAnimationData[1].maxValue = comboNumber;
            numberAnimation.numberAnimationData[2].maxValue = coinNumber;
            numberAnimation.numberAnimationData[0].currentValue = 0;
            numberAnimation.numberAnimationData[1].currentValue = 0;
            numberAnimation.numberAnimationData[2].currentValue = 0;
        }
        if (AudioManager.GetInstance())
        {
            AudioManager.GetInstance().PlayAudio("NumberAnimation", null);
        }
    }

    /// <summary>
    /// Reads the run's totals and starts the server exchange for this screen. The tutorial returns
    /// early with its own callbacks, a failed run shows the fail view, and a cleared level chains
    /// several requests through manager delegates.
    /// </summary>
    public void Statistic()
    {
        if (DataManager.GetInstance() == null)
            return;

        NGUITools.SetActive(successRootNode, false);
        NGUITools.SetActive(failRootNode, false);
        textTipObj.SetActive(false);
        comboNumber = DataManager.GetInstance().statisticData.comboNum;
        coinNumber = DataManager.GetInstance().statisticData.coinNumber;
        score = DataManager.GetInstance().statisticData.score;
        levelNode = DataManager.GetInstance().levelChallengeData;
        playerCapacity = (int)DataManager.GetInstance().capacityControl.FightCapacity;

        // A tutorial with no challenge data hides the stars and reports through the knight
        // institute manager instead of the story-mode manager.
        if (levelNode == null && DataManager.GetInstance().currentLevelMode == LevelManager.LevelMode.Tutorial)
        {
            foreach (var star in evalutionData.evaluation)
            {
                NGUITools.SetActive(star, false);
            }
            var tutorialTaskData = DataManager.GetInstance().tutorialTaskData;

            tutorialTaskData.score = score;
            tutorialTaskData.combo = comboNumber;
            tutorialTaskData.coinNumber = coinNumber;

            var knightInstituteManager = DataManager.GetInstance().knightInstituteManager;
            // TimeOut is handed to packStatisticData, and statisticSuccess is pointed at
            // UpdateTutorialStatistic, which shows the success root.
            knightInstituteManager.packStatisticData(TimeOut);
            knightInstituteManager.statisticSuccess = UpdateTutorialStatistic;

            return;
        }
        if (levelNode == null)
            return;

        monsterCapacity = levelNode.monsterCapacity;
        // Only a first guess: UpdateSuccessView recomputes enableFriendScroll from the refreshed
        // level IDs.
        if (levelNode.levelLockState == StoryModeController.LevelLockState.Unlocked)
        {
            enableFriendScroll = true;
        }
        else
        {
            enableFriendScroll = false;
        }

        // With both debug flags set, the success view is shown at once and no request is sent.
        if (enableDebug && disableNetwork)
        {
            UpdateSuccessView();
            return;
        }

        StoryModeManager manager = DataManager.GetInstance().storyModeManager;
        manager.ignoreCheckNewLevel = false;

        // Recorded before any request, so that UpdateSuccessView can detect whether this clear
        // raised the mode's highest level ID.
        if(levelNode.storyMode == StoryModeController.StoryMode.HeroMode)
        {
            levelID = manager.HeroModeMaxLevelID;
        }
        else
        {
            levelID = manager.CurrentMaxLevelID;
        }

        // The chain runs in this order: stamina deduction, then staminaDeleted sends the
        // statistic, then levelStatisticResponse asks for rewards, then levelRewardResponse
        // refreshes chapter data. levelNodeUpdate and rewardData then drive the success and reward
        // views.
        if (levelNode.challengeSuccess)
        {
            // One TimeoutMessage object is re-targeted after each hand-off. The callbacks capture
            // the object itself, so they see its fields as they are when they run.
            var timeOutMessage = new NetworkTimeOutManager.TimeoutMessage();
            timeOutMessage.maxWaitTime = 20;
            timeOutMessage.receiveMessageId = (int)PKG.CLGID.LC_STORYMODE_DRAMA_NOTIFY_COPYMAP_CLEAR_SYN;
            // On timeout, the success view is still shown. Pressing OK on the tip window runs
            // TimeOut, which refreshes chapter data and returns to the main menu.
            timeOutMessage.receiveTimeOut = () => {
                UpdateSuccessView();
                UnityEngine.Debug.LogError("message.receiveMessageId" + timeOutMessage.receiveMessageId);

                TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
                args.title = Localization.Get("CommunicateTimeOut");
                EventManager.InvokeEventDelegate(EventDefine.INIT_TIPSWINDOW, args, (int)TipsWindow.TipModeId.OkId, TimeOut, null);
            };

            PlayerCharacters.Instance.stamina.BeginCount(levelNode.staminaConsume, timeOutMessage);

            timeOutMessage.receiveMessageId = (int)PKG.CLGID.LC_STORYMODE_STAMINA_UPDATE_SYN;
            // Only a true flag sends the statistic request. Debug mode replaces the combo count
            // with 100 before sending.
            PlayerCharacters.Instance.stamina.staminaDeleted = delegate(bool flag) {
                if (flag)
                {
                    if (enableDebug)
                    {
                        comboNumber = 100;
                    }
                    manager.StoryModeStatistic(levelNode.levelNodeID, score, coinNumber, comboNumber, levelNode.storyMode, timeOutMessage);
                }
            };

            timeOutMessage.receiveMessageId = (int)PKG.CLGID.LC_STORYMODE_STATISTIC_RSP;
            // A zero result asks for rewards. Any other result only shows a tip window, and no
            // reward request follows.
            manager.levelStatisticResponse = (iRet) =>
            {
                if (iRet == 0)
                {
                    manager.LevelReward(levelNode.levelNodeID, levelNode.storyMode, timeOutMessage);
                    GameDebug.Log("Get reward data from server");
                }
                else
                {
                    TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
                    args.title = Localization.Get("NetworkDataError");
                    EventManager.InvokeEventDelegate(EventDefine.INIT_TIPSWINDOW, args, (int)TipsWindow.TipModeId.OkId, null, null);
                }
            };

            // Chapter data is refreshed whatever the result. A nonzero result sets bagFull, and
            // EnableRewardView uses it in hero mode to leave straight for the main menu.
            manager.levelRewardResponse = (iRet) =>
            {
                if (levelNode.storyMode == StoryModeController.StoryMode.NormalMode)
                    manager.GetChapterDataRequest(TASK_TYPE.TASK_COPY_MAP, levelNode.chapterID, null);
                else
                    manager.GetChapterDataRequest(TASK_TYPE.TASK_COPY_MAP_HERO, levelNode.chapterID, null);
                GameDebug.Log("Get chapter data from server");
                if (iRet != 0)
                {
                    TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
                    args.title = Localization.Get("PuterrorWithBagFull");
                    bagFull = true;
                    EventManager.InvokeEventDelegate(EventDefine.INIT_TIPSWINDOW, args, (int)TipsWindow.TipModeId.OkId, null, null);
                }
            };


            manager.levelNodeUpdate += UpdateSuccessView;

            manager.rewardData = UpdateRewardView;
        }
        else
        {
            UpdateFailView();
        }

        // Reached only after a successful-clear or failed-run setup. The tutorial, null-level and
        // debug returns skip this reset of the capacity modifier and the HP decrement scale.
        var capControl = DataManager.GetInstance().capacityControl;

        GameConfig.GetInstance().RemoveModifier(capControl);
        GameConfig.GetInstance().SetFloatParameter(GameSettingItem.HpDecrementScale, 1f);

    }

    /// <summary>
    /// Adds up the values of bossIdList, so {A: 2, B: 1} gives 3. Returns 0 when DataManager, the
    /// statistic data or the list is missing.
    /// </summary>
    private int boxNumCalculate()
    {
        if (DataManager.GetInstance() == null)
            return 0;
        var data = DataManager.GetInstance().statisticData;
        if (data == null)
            return 0;

        int boxNum = 0;
        if (data.bossIdList != null)
        {
            foreach (var item in data.bossIdList)
            {
                boxNum += item.Value;
            }
        }

        return boxNum;
    }

    /// <summary>
    /// Called by levelNodeUpdate once the server updates the level, or directly on timeout or in
    /// debug. It shows the success root and the level title, and the friend list only when this
    /// clear raised the highest level ID.
    /// </summary>
    private void UpdateSuccessView()
    {
        if (AudioManager.GetInstance())
        {
            AudioManager.GetInstance().PlayAudio("ChallengeSuccess", null);
        }
        textTipObj.SetActive(true);

        NGUITools.SetActive(successRootNode, true);
        if (levelName)
        {
            // The level number shown is levelNodeID + 1, converted to Chinese numerals, followed
            // by the level name.
            levelName.text = string.Format("第{0}关·{1}", LevelNodeDetail.ConvertNumberToChinese(levelNode.levelNodeID + 1), levelNode.levelName);
        }
        if (levelNode.storyMode == StoryModeController.StoryMode.HeroMode)
        {
            // True only if the manager's highest ID is now above the value recorded in Statistic.
            // Replaying an old level leaves it false.
            enableFriendScroll = levelID < DataManager.GetInstance().storyModeManager.HeroModeMaxLevelID;
        }
        else
        {
            enableFriendScroll = levelID < DataManager.GetInstance().storyModeManager.CurrentMaxLevelID;
        }

        if (enableFriendScroll)
        {
            friendsData.EnterScrollView(true);
            friendsData.independentPanel = false;

            friendsData.friendDataList = levelNode.friendData;

            friendsData.UpdateView();
        }

        // Hides the star objects so PlayStarAnimation can reveal them one at a time.
        foreach (var star in evalutionData.evaluation)
        {
            NGUITools.SetActive(star, false);
        }
    }

    /// <summary>
    /// Shows the fail root with the raw score and both capacities. No counting animation is started
    /// here.
    /// </summary>
    private void UpdateFailView()
    {
        if (AudioManager.GetInstance())
        {
            AudioManager.GetInstance().PlayAudio("ChallengeFail", null);
        }
        textTipObj.SetActive(true);

        NGUITools.SetActive(failRootNode, true);

        numberAnimation.numberAnimationData[0].valueView.text = score.ToString();

        playerCapacityText.text = playerCapacity.ToString();
        monsterCapacityText.text = monsterCapacity.ToString();
    }

    /// <summary>
    /// Compares score with the level's three thresholds from the highest down. With thresholds
    /// 1000, 2000 and 3000, a score of 2500 returns 2, and 3000 returns 3. A score of 500 logs an
    /// error and returns 0, as does a missing table row.
    /// </summary>
    public int GetAppraiseLevel(int score)
    {
        if (DataManager.GetInstance() == null)
        {
            GameDebug.LogError("Null reference instance");
            return 0;
        }

        // With no challenge data, for example in the tutorial, the full three stars are reported.
        if (levelNode == null)
            return 3;

        OvResContainer resContainer = DataManager.GetInstance().resContainer;

        if (levelNode.storyMode == StoryModeController.StoryMode.NormalMode)
        {
            ResMapChapter data = resContainer.HasResMapChapter(levelNode.levelNodeID) ? resContainer.GetResMapChapter(levelNode.levelNodeID) : null;
            if (data == null)
            {
                GameDebug.LogError("StoryMode:Invalid level id");
                return 0;
            }
            if (score >= data.dwStarScore3)
            {
                return 3;
            }
            else if (score >= data.dwStarScore2)
            {
                return 2;
            }
            else if (score >= data.dwStarScore1)
            {
                return 1;
            }
            else
            {
                GameDebug.LogError("Calculate star number error , score is " + score);
                return 0;
            }
        }
        else
        {
            ResMapChapterHero data = resContainer.HasResMapChapterHero(levelNode.levelNodeID) ? resContainer.GetResMapChapterHero(levelNode.levelNodeID) : null;
            if (data == null)
            {
                GameDebug.LogError("StoryMode:Invalid level id");
                return 0;
            }
            if (score >= data.dwStarScore3)
            {
                return 3;
            }
            else if (score >= data.dwStarScore2)
            {
                return 2;
            }
            else if (score >= data.dwStarScore1)
            {
                return 1;
            }
            else
            {
                GameDebug.LogError("Calculate star number error , score is " + score);
                return 0;
            }
        }
    }

    #region New Add Reward And Box

    /// <summary>
    /// Marks the box for the highest star tier reached, checking tiers 2 and 1 only, then places
    /// three placeholder icons 0, 100 and 200 units across the grid. It leaves rewardMaxIoncIndex
    /// at 3.
    /// </summary>
    public void InitRewardView()
    {
        for (int i = 2; i > 0; --i)
        {
            if (score >= starScores[i])
            {
                rewardViewBoxes[i].SetActive(true);
                rewrdScoreIndex = i;
                rewardViewBoxesOpen[i].GetComponentsInChildren<IconItem>(true)[0].icon.spriteName = "cw_icon3_lv3";
                break;
            }
        }

        rewardMaxIoncIndex = 3;
        rewardIcons = new GameObject[rewardMaxIoncIndex];
        for (int i = 0; i < rewardMaxIoncIndex; ++i)
        {
            totalRewardIconOffset = REWARD_ICON_OFFSETX * i;
            rewardIcons[i] = (GameObject)Instantiate(rewardIconPrefab);
            rewardIcons[i].transform.parent = rewardGridView.transform;
            rewardIcons[i].transform.localPosition = new Vector3(totalRewardIconOffset, 0, 0);
            rewardIcons[i].transform.localScale = Vector3.one;
        }
    }


    /// <summary>
    /// Waits one second, plays the box's "Take 001" clip, then hands over to SetBoxOpen. The box is
    /// chosen by rewrdScoreIndex.
    /// </summary>
    IEnumerator PlayeBoxAnimation()
    {
        yield return new WaitForSeconds(1f);
        rewardViewBoxes[rewrdScoreIndex].GetComponent<Animation>().Play("Take 001");
        StartCoroutine("SetBoxOpen");
    }

    IEnumerator SetBoxOpen()
    {

        // Waits the length of the same clip, so the closed box is swapped for the open one just as
        // the clip ends.
        yield return new WaitForSeconds(rewardViewBoxes[rewrdScoreIndex].GetComponent<Animation>().GetClip("Take 001").length);
        rewardViewBoxes[rewrdScoreIndex].SetActive(false);
        rewardViewBoxesOpen[rewrdScoreIndex].SetActive(true);

        //显示装备
        if (!string.IsNullOrEmpty(equipName))
        {
            rewardViewBoxesOpen[rewrdScoreIndex].SetActive(false);
            rewardEquip.sprite2D = Resources.Load<Sprite>("StoryStatisticEquip/" + equipName);
            rewardEquip.gameObject.SetActive(true);
            // Releases assets no longer referenced after the sprite load above.
            Resources.UnloadUnusedAssets();
            StartCoroutine("ActiveFunc");
        }
        StartCoroutine("ActiveContinueButton");
    }

    /// <summary>
    /// Started by both the boss path and the non-boss path, so the continue button appears half a
    /// second after the reward view opens.
    /// </summary>
    IEnumerator ActiveContinueButton()
    {
        yield return new WaitForSeconds(0.5f);
        continueButton.SetActive(true);
    }

    /// <summary>
    /// Forced rather than normal change, so RewardState is entered whatever state the machine is
    /// in.
    /// </summary>
    IEnumerator ActiveFunc()
    {
        yield return new WaitForSeconds(1.5f);

        hsm.ForceChangeState("RewardState");
    }



    /// <summary>
    /// Called through manager.rewardData with the server's rewards split into base and star groups.
    /// Base rewards and star money and fragments become grid icons, while the first star equipment
    /// goes into the opened box of the highest star tier reached.
    /// </summary>
    public void UpdateRewardView(Dictionary<StoryModeManager.RewardType, DT_REWARD_EQUIP[]> equipDic, Dictionary<StoryModeManager.RewardType, DT_REWARD_MONEY[]> moneyDic, Dictionary<StoryModeManager.RewardType, DT_REWARD_FRA[]> fragDic)
    {
        DT_REWARD_EQUIP[] baseEquipList;
        equipDic.TryGetValue(StoryModeManager.RewardType.BaseReward, out baseEquipList);
        DT_REWARD_EQUIP[] starEquipList;
        equipDic.TryGetValue(StoryModeManager.RewardType.StarReward, out starEquipList);

        DT_REWARD_MONEY[] baseMoneyList;
        moneyDic.TryGetValue(StoryModeManager.RewardType.BaseReward, out baseMoneyList);
        DT_REWARD_MONEY[] starMoneyList;
        moneyDic.TryGetValue(StoryModeManager.RewardType.StarReward, out starMoneyList);

        DT_REWARD_FRA[] baseFragList;
        fragDic.TryGetValue(StoryModeManager.RewardType.BaseReward, out baseFragList);
        DT_REWARD_FRA[] starFragList;
        fragDic.TryGetValue(StoryModeManager.RewardType.StarReward, out starFragList);


        // The lists are used without a null check, so each of the three dictionaries must contain
        // both BaseReward and StarReward entries.
        int baseMoneyNum = baseMoneyList.Length;
        int baseFragNum = baseFragList.Length;

        int totalNum = baseEquipList.Length + baseMoneyList.Length + baseFragList.Length + starMoneyList.Length + starFragList.Length;
        rewardIcons = new GameObject[totalNum];

        string rewardIconName = string.Empty;

        // Icon order across the grid is: base equipment, base fragments, base money, star money,
        // star fragments. Each one takes the next rewardMaxIoncIndex slot.
        CreateEuqipIcon(baseEquipList);
        for (int i = 0; i < baseFragNum; i++)
        {
            rewardIconName = new Growth.MaterialItem((int)(baseFragList[i].dwId), (int)(baseFragList[i].dwNum)).iconSpriteName;
            CreateBaseRewardIcon(rewardIconName, (int)(baseFragList[i].dwNum), rewardMaxIoncIndex);
        }
        for (int i = 0; i < baseMoneyNum; i++)
        {
            rewardIconName = "button_icon_gold";
            CreateBaseRewardIcon(rewardIconName, (int)(baseMoneyList[i].dwNum), rewardMaxIoncIndex);
        }
        for (int i = 0; i < starMoneyList.Length; i++)
        {
            CreateBaseRewardIcon("button_icon_gold", (int)(starMoneyList[i].dwNum), rewardMaxIoncIndex);
        }
        for (int i = 0; i < starFragList.Length; i++)
        {
            CreateBaseRewardIcon(GetFraIcon(starFragList[i]), (int)(starFragList[i].dwNum), rewardMaxIoncIndex);
        }

        // Unlike InitRewardView, this loop also checks tier 0, so reaching the first threshold is
        // enough to pick a box.
        for (int i = 2; i >= 0; --i)
        {
            if (score >= starScores[i])
            {
                rewardViewBoxes[i].SetActive(true);
                rewrdScoreIndex = i;
                string iconName = string.Empty;
                int num = 1;
                // Only the first star equipment is shown. Its icon name also becomes equipName,
                // which SetBoxOpen uses to load the equipment sprite.
                if (starEquipList.Length > 0)
                {
                    iconName = GetEquipIcon(starEquipList[0]);
                    equipName = iconName;
                }

                UILabel label = rewardViewBoxesOpen[i].GetComponentsInChildren<UILabel>(true)[0];
                if (label != null && label != default(UILabel))
                {
                    // The count label is shown only for counts above 1. Here num is fixed at 1, so
                    // the label stays hidden.
                    label.enabled = num > 1 ? true : false;
                    label.text = num.ToString();
                }
                rewardViewBoxesOpen[i].GetComponentsInChildren<IconItem>(true)[0].icon.spriteName = iconName;
                break;
            }
        }
        fullScreenCollider.SetActive(true);
    }


    /// <summary>
    /// Builds a MaterialItem from the fragment's ID and count only to read its icon sprite name.
    /// </summary>
    public string GetFraIcon(DT_REWARD_FRA fraList)
    {
        string iconName = string.Empty;
        Growth.MaterialItem initSlot = new Growth.MaterialItem((int)(fraList.dwId), (int)(fraList.dwNum));

        iconName = initSlot.iconSpriteName;
        return iconName;
    }


    /// <summary>
    /// Looks up the mount, weapon or ornament by sequence, ID and skills to get its icon. Any other
    /// item type returns an empty string.
    /// </summary>
    public string GetEquipIcon(DT_REWARD_EQUIP equip)
    {
        string iconName = string.Empty;
        ITEM_TYPE type = (ITEM_TYPE)(int)equip.dwType;
        switch (type)
        {
            //主宠
            case ITEM_TYPE.ITEM_TYPE_MOUNT:
                Growth.Mount horseInfo1 = Growth.Mount.GetMountByLevelID((int)equip.dwSeq, (int)equip.dwId, equip.bSkillNum, equip.SkillList);
                iconName = horseInfo1.iconSpriteName;
                break;
            //武器
            case ITEM_TYPE.ITEM_TYPE_ARM:
                Growth.Weapon weapon1 = Growth.Weapon.GetWeaponByLevelID((int)equip.dwSeq, (int)(equip.dwId), equip.bSkillNum, equip.SkillList);
                iconName = weapon1.iconSpriteName;
                break;
            //饰品
            case ITEM_TYPE.ITEM_TYPE_ORNAMENT:
                Growth.Ornament ornament = Growth.Ornament.GetOrnamentByLevelID((int)equip.dwSeq, (int)equip.dwId, equip.bSkillNum, equip.SkillList);
                iconName = ornament.iconSpriteName;
                break;
        }
        return iconName;
    }

    /// <summary>
    /// Each equipment piece gets its own icon with a count of 1, so its count label stays hidden.
    /// </summary>
    public void CreateEuqipIcon(DT_REWARD_EQUIP[] equipList)
    {
        string iconName = string.Empty;
        for (int i = 0; i < equipList.Length; ++i)
        {
            iconName = GetEquipIcon(equipList[i]);
            CreateBaseRewardIcon(iconName, 1, rewardMaxIoncIndex);
        }
    }

    /// <summary>
    /// Places an icon at index * REWARD_ICON_OFFSETX, so index 4 sits at x = 400. Counts above 1
    /// show their number. It increments rewardMaxIoncIndex whatever index is passed, so callers
    /// pass that field to keep the two in step.
    /// </summary>
    public void CreateBaseRewardIcon(string iconName, int num, int index)
    {
        rewardIcons[index] = (GameObject)Instantiate(rewardIconPrefab);
        rewardIcons[index].transform.parent = rewardGridView.transform;
        rewardIcons[index].GetComponent<IconItem>().icon.spriteName = iconName;
        rewardIcons[index].transform.localPosition = new Vector3(index * REWARD_ICON_OFFSETX, 0, 0);
        rewardIcons[index].transform.localScale = Vector3.one;
        UILabel label = rewardIcons[index].GetComponentsInChildren<UILabel>(true)[0];
        if (label != null && label != default(UILabel))
        {
            label.enabled = num > 1 ? true : false;
            label.text = num.ToString();
        }
        rewardMaxIoncIndex++;
    }

    public void UpdateKeyIcon(OvResContainer resContainer)
    {
        // NGUITools.AddChild parents the new icon under the container, unlike the grid icons,
        // which are created with Instantiate and re-parented.
        GameObject obj = NGUITools.AddChild(container.gameObject, rewardIconPrefab);
        IconItem item = obj.GetComponent<IconItem>();

        int num = 1;
        IResDataGetter data = OvResExtention.GetDataPointer(resContainer, ITEM_TYPE.ITEM_TYPE_BOX, StoryModeManager.keyResourceId);
        item.owner = null;
        item.dataPointer = data;

        // The click handler is found by method name and given the item as its single parameter.
        // Clearing onClick first keeps a reused button from firing older handlers as well.
        EventDelegate tmpsEventDelegate = new EventDelegate(this, "ClickIconItem");
        tmpsEventDelegate.parameters[0] = new EventDelegate.Parameter(item, null);
        item.iconButton.onClick.Clear();
        EventDelegate.Add(item.iconButton.onClick, tmpsEventDelegate);

        item.iconButton.normalSprite = data.GetIconName();
        item.icon.spriteName = data.GetIconName();

        // num is fixed at 1, so the number text is left empty.
        if (num > 1)
            item.iconNumber.text = num.ToString();
        else
            item.iconNumber.text = string.Empty;
    }

    /// <summary>
    /// Opens the equipment detail panel for the item's data pointer, but only when that panel
    /// exists.
    /// </summary>
    public void ClickIconItem(IconItem item)
    {
        if (EquipmentDetail.GetInstance())
        {
            EquipmentDetail.GetInstance().EnterCurrentPanel(item.dataPointer);
        }
    }

    /// <summary>
    /// Leaves the results screen by loading the main menu scene. Several paths share it: timeouts,
    /// missing level data and a full bag in hero mode.
    /// </summary>
    public void ContinueClick()
    {
        Loader.LoadScene("MainMenu");
    }

    // 开启奖励界面
    public void EnableRewardView(BoxCollider collider)
    {
        // Switches from the result summary to the reward view. It first decides whether the
        // current level is a boss level by searching the boss map.
        NGUITools.SetActive(successRootNode, false);
        NGUITools.SetActive(rewardViewRoot, true);
        NGUITools.SetActive(textTipObj, false);

        // bossLevelId becomes the first key, in the dictionary's enumeration order, that is not
        // below the current level ID. It stays -1 when no such key exists.
        Dictionary<int, ResBossMap> bossMapDic = DataManager.GetInstance().resContainer.GetResBossMapDictionary();
        int curLevelId = DataManager.GetInstance().levelChallengeData.levelNodeID;

        int bossLevelId = -1;
        foreach (var item in bossMapDic.Keys)
        {
            if (curLevelId <= item)
            {
                bossLevelId = item;
                break;
            }
        }

        //当前关卡是否为Boss关
        if (curLevelId == bossLevelId)
        {
            // On a boss level, the reward scroll view is shown and the next-boss preview is
            // hidden.
            NGUITools.SetActive(scrollView.gameObject, true);
            NGUITools.SetActive(normalReward, false);
        }
        else if (curLevelId < bossLevelId)
        {
            // Before a boss, the preview shows that boss's picture and talk text.
            NGUITools.SetActive(scrollView.gameObject, false);
            NGUITools.SetActive(normalReward, true);
            ResBossMap resBossMap = DataManager.GetInstance().resContainer.GetResBossMap(bossLevelId);
            // The talk text is formatted with iStoryLevel minus the current level ID. For example,
            // 10 and 7 give 3.
            bossTalkText.text = string.Format(TdrHelper.ConvertTDRString(resBossMap.szBossTalk), resBossMap.iStoryLevel - curLevelId);
            string nameBoss = TdrHelper.ConvertTDRString(resBossMap.szBossName);
            string bossIcon = string.Format("BossImage/{0}", nameBoss);
            bossPic.sprite2D = Resources.Load<Sprite>(bossIcon);
            Resources.UnloadUnusedAssets();

            //fx_boss
            foreach (GameObject item in BossFXs)
            {
                // Turns on the single effect whose lower-cased name is "fx_" followed by the boss
                // name.
                if (item.name.ToLower().Equals("fx_" + nameBoss))
                {
                    item.SetActive(true);
                    break;
                }
            }
        }
        else
        {
            // No boss at or after this level: the method stops after logging, and no reward
            // animation or button is started.
            GameDebug.LogError("Error..............................");
            return;
        }

        //成就等级
        if (score < starScores[1])
        {
            // The title sprite is chosen by tier: below the second threshold, below the third, or
            // at or above the third.
            rewardTitleSprite.spriteName = "yxjl";
        }
        else if (score < starScores[2])
        {
            rewardTitleSprite.spriteName = "exjl";
        }
        else if (score >= starScores[2])
        {
            rewardTitleSprite.spriteName = "sxjl";
        }

        //wait for the state transition
        if (hsm.CurrentState.Name != "EndState")
        {
            // If the counting states have not finished, the first call only jumps to EndState. A
            // further call is needed to start the box or the continue button.
            hsm.ForceChangeState("EndState");
            return;
        }

        //levelNode may be null , such as Template testing state
        if (levelNode == null)
        {
            // Without challenge data there is no reward to show, so the screen goes straight to
            // the main menu.
            ContinueClick();
            return;
        }

        //bag may be full
        if (bagFull && levelNode != null && levelNode.storyMode == StoryModeController.StoryMode.HeroMode)
        {
            // A full bag reported during the reward request skips the reward view in hero mode.
            ContinueClick();
            return;
        }

        // A boss level plays the box opening and hides both buttons until the coroutines show
        // continue again. Other levels just show continue after half a second.
        if (curLevelId == bossLevelId)
        {
            //开启箱子动画
            StartCoroutine("PlayeBoxAnimation");
            continueButton.SetActive(false);
            nextButton.SetActive(false);
            collider.enabled = false;//打开箱子不让再点
        }
        else
        {
            StartCoroutine("ActiveContinueButton");
        }

        NGUITools.SetActive(rewardViewRoot, true);
        // Starts the treasure-box timeline that UpdateTreasureBoxState advances. boxTimer is not
        // reset here.
        boxState = TreasureBoxState.Closed;
        if (AudioManager.GetInstance() && curLevelId == bossLevelId)
        {
            AudioManager.GetInstance().PlayAudio("BoxOpen", null);
        }
    }

    /// <summary>
    /// Sets up a menu memento so the main menu opens on a chosen screen, then loads the MainMenu
    /// scene. The scene load happens even when DataManager is missing, in which case no memento is
    /// stored.
    /// </summary>
    public void GoToUpgrade()
    {
        if (menuNames.Length < 1)
        {
            GameDebug.LogError("StoryMode: Invalid menu names length " + menuNames.Length);
            return;
        }

        var memento = new MenuController.Memento();

        memento.panelStack = new Stack<KeyValuePair<string, MenuController.PanelMode>>();
        memento.menuStack = new Stack<string>();

        // Names are pushed in array order, so the last name ends up on top of the stack and is
        // also the current menu.
        foreach (var menuName in menuNames)
        {
            memento.menuStack.Push(menuName);
        }

        memento.curMenuName = menuNames[menuNames.Length - 1];

        if (DataManager.GetInstance() != null)
            DataManager.GetInstance().menuMemento = memento;

        Loader.LoadScene("MainMenu");
    }

    /// <summary>
    /// Same as GoToUpgrade, but uses roleMenuNames as the stack to restore.
    /// </summary>
    public void GotoRoleMenu()
    {
        if (roleMenuNames.Length < 1)
        {
            GameDebug.LogError("StoryMode: Invalid menu names length " + roleMenuNames.Length);
            return;
        }

        var memento = new MenuController.Memento();

        memento.panelStack = new Stack<KeyValuePair<string, MenuController.PanelMode>>();
        memento.menuStack = new Stack<string>();

        foreach (var menuName in roleMenuNames)
        {
            memento.menuStack.Push(menuName);
        }

        memento.curMenuName = roleMenuNames[(roleMenuNames.Length - 1)];

        if (DataManager.GetInstance() != null)
            DataManager.GetInstance().menuMemento = memento;

        Loader.LoadScene("MainMenu");
    }

    public void ShareWithFriends()
    {
        //do nothing
    }

    public void LeftButtonClick()
    {
        if (!scrollView.shouldMoveHorizontally)
        {
            return;
        }
        // Moves by clickMoveNumber and stays within 0..1. For example, 0.3 minus 0.25 gives 0.05,
        // and a result below 0 becomes 0. Arrow clicks do nothing when the content does not need
        // horizontal scrolling.
        currentPos = Mathf.Clamp01(currentPos - clickMoveNumber);
        scrollView.SetDragAmount(currentPos, 0.5f, false);
    }

    public void RightButtonClick()
    {
        if (!scrollView.shouldMoveHorizontally)
        {
            return;
        }
        currentPos = Mathf.Clamp01(currentPos + clickMoveNumber);
        scrollView.SetDragAmount(currentPos, 0.5f, false);
    }

    /// <summary>
    /// Reveals one star per animationTime, using scaled time. At the start of each star it
    /// activates the star and triggers "Start". Once the timer passes fxPlayTime, it switches on
    /// that star's particle effect once and plays the star sound.
    /// </summary>
    public void PlayStarAnimation()
    {
        if (animationState != AnimationState.StarAnimationPlaying)
        {
            return;
        }

        // Stars 0 up to evalutionLevel have all played, so the state becomes End and the next
        // button appears. With evalutionLevel -1 this happens on the first call.
        if (evalutionData.currentAnimationLevel > evalutionData.evalutionLevel)
        {
            animationTimer = 0;
            animationState = AnimationState.End;
            nextButton.SetActive(true);
            return;
        }

        // A zero timer marks the first frame of a star, so the star's setup runs once per star.
        if (animationTimer == 0)
        {
            NGUITools.SetActive(evalutionData.evaluation[evalutionData.currentAnimationLevel], true);
            evalutionData.evaluationAnimators[evalutionData.currentAnimationLevel].SetTrigger("Start");
        }

        animationTimer += Time.deltaTime;

        // The activeInHierarchy check keeps the effect and its sound from restarting on every
        // later frame of the same star.
        if (animationTimer > evalutionData.fxPlayTime && evalutionData.evalutionFx[evalutionData.currentAnimationLevel].activeInHierarchy == false)
        {
            evalutionData.evalutionFx[evalutionData.currentAnimationLevel].SetActive(true);
            evalutionData.evalutionFx[evalutionData.currentAnimationLevel].GetComponent<ParticleSystem>().Play();
            if (AudioManager.GetInstance())
            {
                AudioManager.GetInstance().PlayAudio("StarAnimation", null);
            }
        }

        // Resetting the timer to 0 makes the next call treat the next star as its first frame.
        if (animationTimer > evalutionData.animationTime)
        {
            animationTimer = 0;
            evalutionData.currentAnimationLevel++;
        }
    }

    /// <summary>
    /// Starts the counters one after another, one every intervalTime of unscaled time.
    /// UpdateNumberAnimation does the actual counting, so counters overlap when duration is longer
    /// than intervalTime.
    /// </summary>
    public void PlayNumberAnimation()
    {
        if (animationState != AnimationState.NumberAnimationPlaying)
        {
            return;
        }

        // After every counter has started, control passes to the star reveal from star 0, and the
        // number sound stops.
        if (numberAnimation.currentAnimationIndex >= numberAnimation.numberAnimationData.Length)
        {
            animationTimer = 0;
            animationState = AnimationState.StarAnimationPlaying;
            evalutionData.currentAnimationLevel = 0;
            fullScreenCollider.SetActive(false); 
            if (AudioManager.GetInstance())
            {
                AudioManager.GetInstance().StopAudio("NumberAnimation", null);
            }
            return;
        }

        // A zero timer marks the frame where the current counter starts. Its own timer is reset so
        // it counts from currentValue.
        if (animationTimer == 0)
        {
            NGUITools.SetActive(numberAnimation.numberAnimationData[numberAnimation.currentAnimationIndex].valueView.gameObject, true);
            numberAnimation.numberAnimationData[numberAnimation.currentAnimationIndex].enableAnimation = true;
            numberAnimation.numberAnimationData[numberAnimation.currentAnimationIndex].timer = 0;
        }

        animationTimer += Time.unscaledDeltaTime;

        if (animationTimer > numberAnimation.intervalTime)
        {
            animationTimer = 0;
            numberAnimation.currentAnimationIndex++;
        }
    }

    public void UpdateNumberAnimation()
    {
        if (animationState != AnimationState.NumberAnimationPlaying)
        {
            return;
        }


        foreach (var item in numberAnimation.numberAnimationData)
        {
            if (item.enableAnimation)
            {
                item.timer += Time.unscaledDeltaTime;
                // The value is interpolated and then truncated. For example, counting from 0 to
                // 2000 with duration 1, a timer of 0.5 shows 1000.
                item.valueView.text = ((int)Mathf.Lerp(item.currentValue, item.maxValue, item.timer / item.duration)).ToString();

                // Past its duration, a counter snaps to its exact target and stops. A target of 0
                // logs a warning.
                if (item.timer > item.duration)
                {
                    item.timer = 0;
                    item.enableAnimation = false;
                    item.valueView.text = ((int)item.maxValue).ToString();

                    if (item.maxValue == 0)
                    {
                        GameDebug.LogWarning("Error for statistic");
                    }
                }
            }
        }
        // The bar is set to counter 0's currentValue divided by its maxValue. The loop above
        // changes neither field.
        scoreProgress.value = numberAnimation.numberAnimationData[0].currentValue / numberAnimation.numberAnimationData[0].maxValue;
    }

    /// <summary>
    /// Ends every animation at once and shows final values. Animators are disabled and their
    /// transforms reset so that no star is left halfway through an animation.
    /// </summary>
    public void EndAnimation()
    {
        if (AudioManager.GetInstance())
        {
            AudioManager.GetInstance().StopAudio("NumberAnimation", null);
            AudioManager.GetInstance().StopAudio("StarAnimation", null);
        }
        fullScreenCollider.SetActive(false);
        nextButton.SetActive(true);
        if (animationState != AnimationState.End)
        {
            animationState = AnimationState.End;
        }

        foreach (var item in evalutionData.evaluationAnimators)
        {
            item.enabled = false;
            item.transform.localRotation = Quaternion.identity;
            item.transform.localScale = Vector3.one;
        }

        int index = 0;
        // Shows stars up to evalutionLevel and hides the rest, matching what the full reveal would
        // have left.
        foreach (var item in evalutionData.evaluation)
        {
            if (index <= evalutionData.evalutionLevel)
            {
                NGUITools.SetActive(item, true);
            }
            else
            {
                NGUITools.SetActive(item, false);
            }
            index++;
        }

        foreach (var item in numberAnimation.numberAnimationData)
        {
            item.valueView.text = item.maxValue.ToString();
        }
    }
    
    /// <summary>
    /// Called by name when the reward icons' TweenScale finishes.
    /// </summary>
    public void EnableContinueCollider()
    {

    }

    /// <summary>
    /// Advances the treasure box by boxTimer in unscaled time: Closed becomes Opened after
    /// aniamtionDuration, and Opened becomes IconScale 1.25 seconds later. In IconScale nothing
    /// further changes. Each step is guarded by the current state, so it runs once.
    /// </summary>
    public void UpdateTreasureBoxState()
    {
        if (boxState == TreasureBoxState.None)
        {
            return;
        }

        boxTimer += Time.unscaledDeltaTime;

        // Check if need open treasure box
        if (boxTimer > aniamtionDuration && boxState == TreasureBoxState.Closed)
        {
            // Each object is optional and is switched only when assigned.
            if (boxOpened)
            {
                boxOpened.SetActive(true);
            }
            if (treasureBoxAnimator)
            {
                treasureBoxAnimator.gameObject.SetActive(false);
            }
            if (openBoxFx)
            {
                openBoxFx.SetActive(true);
                openBoxFx.GetComponent<ParticleSystem>().Play();
            }

            boxState = TreasureBoxState.Opened;
        }
        // Check if need show reward icons
        else if (boxTimer > aniamtionDuration + 1.25f && boxState == TreasureBoxState.Opened)
        {
            // Replaces the box with the icon grid, asks the grid to re-layout, and plays its
            // scale-in tween. The finish list is cleared first so repeated openings do not pile up
            // callbacks.
            NGUITools.SetActive(boxRoot, false);
            NGUITools.SetActive(container.gameObject, true);
            container.repositionNow = true;

            TweenScale tmpTweenScale = container.GetComponent<TweenScale>();
            tmpTweenScale.PlayForward();
            tmpTweenScale.onFinished.Clear();
            tmpTweenScale.onFinished.Add(new EventDelegate(this, "EnableContinueCollider"));

            if (iconBgFx)
            {
                iconBgFx.SetActive(true);
            }

            boxState = TreasureBoxState.IconScale;
        }
    }

    /// <summary>
    /// Called on tutorial success, as set up in Statistic. It shows the success root with the
    /// full-screen collider on.
    /// </summary>
    public void UpdateTutorialStatistic()
    {
        fullScreenCollider.SetActive(true);
        NGUITools.SetActive(successRootNode, true);
    }

    /// <summary>
    /// Used as the callback when a request times out. Chapter data is requested again even though
    /// the reply was lost, and the screen then goes to the main menu.
    /// </summary>
    public void TimeOut()
    {
        //receive message fail but bag have changed
        var manager = DataManager.GetInstance().storyModeManager;
        if (levelNode == null)
        {
            ContinueClick();
            return;
        }
        if (levelNode.storyMode == StoryModeController.StoryMode.NormalMode)
            manager.GetChapterDataRequest(TASK_TYPE.TASK_COPY_MAP, levelNode.chapterID, null);
        else
            manager.GetChapterDataRequest(TASK_TYPE.TASK_COPY_MAP_HERO, levelNode.chapterID, null);
        ContinueClick();
    }

    #endregion

    #region RollStaituctic

    /// <summary>
    /// First state: shows the title and, after stepADuration of scaled time, moves to the score
    /// count.
    /// </summary>
    private class TitleLevelAnimationState : State<StoryModeStatistic>
    {
        private float timer;
        private int count;

        public TitleLevelAnimationState(StoryModeStatistic owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            owner.title.SetActive(true);
        }

        public override void OnExit()
        {
        }

        /// <summary>
        /// The timer is kept in the state instance and is not reset on entry.
        /// </summary>
        public override void Update()
        {
            timer += Time.deltaTime;
            if (timer > owner.stepADuration)
            {
                hsm.ChangeState("RollScoreState", true);
            }
        }
    }

    /// <summary>
    /// Counts the energy score and the gold from 0 up to their totals over stepBDuration, updating
    /// the total and the progress bar and lighting any star whose threshold is passed.
    /// </summary>
    private class RollScoreState : State<StoryModeStatistic>
    {
        private float timer;
        private int count;
        private int energyScore;

        public RollScoreState(StoryModeStatistic owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            energyScore = DataManager.GetInstance().statisticData.energyScore;
            AudioManager.GetInstance().PlayAudio("ScoreUp", null);
            AudioManager.GetInstance().PlayAudio("ScoreUpBgm", null);
            // Fills the box counts and chooses each box's sprite by kind. Keys other than 1 and 2
            // get the third sprite.
            if (owner.boxNumList != null)
            {
                foreach (var item in owner.boxNumList)
                {
                    int index = item.Key - 1;
                    owner.boxNums[index].text = item.Value.ToString();
                    if (item.Key == 1)
                    {
                        owner.boxes[index].spriteName = "HUD_Box_2_01";
                    }
                    else if (item.Key == 2)
                    {
                        owner.boxes[index].spriteName = "HUD_Box_2_02";
                    }
                    else
                    {
                        owner.boxes[index].spriteName = "HUD_Box_2_03";
                    }
                }
            }
        }

        public override void OnExit()
        {
        }

        public override void Update()
        {
            timer += Time.deltaTime;
            // Both values grow linearly and are capped at 100%. For example, an energy score of
            // 800 with stepBDuration 1 shows 200 at 0.25 seconds.
            owner.scorecurrent = (uint)(energyScore * Mathf.Clamp01(timer / owner.stepBDuration));
            owner.goldCurrent = (uint)((float)owner.values[1] * Mathf.Clamp01(timer / owner.stepBDuration));
            owner.scores[0].text = owner.scorecurrent.ToString();
            owner.scores[1].text = owner.goldCurrent.ToString();
            owner.totalScore.text = owner.scorecurrent.ToString();
            owner.progress.fillAmount = (float)owner.scorecurrent / owner.maxPorgressLegth;

            // At most one star is lit per frame here. EndState uses a loop to light any stars
            // still due.
            if (owner.currentStarIndex < MAX_STAR_NUM && owner.scorecurrent >= owner.starScores[owner.currentStarIndex])
            {
                owner.stars[owner.currentStarIndex].SetActive(true);
                owner.currentStarIndex++;
            }
            // A forced change, so the next state is entered even if the machine considers this one
            // busy.
            if (timer >= owner.stepBDuration)
            {
                hsm.ForceChangeState("RollComboState");
            }
        }
    }


    /// <summary>
    /// Adds the combo score on top of the score reached by the energy count, over another
    /// stepBDuration.
    /// </summary>
    private class RollComboState : State<StoryModeStatistic>
    {
        private float timer;
        private uint oldScore;
        private int comboScore;

        public RollComboState(StoryModeStatistic owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            timer = 0;
            oldScore = owner.scorecurrent;
            // The count starts from the total the score state left in scorecurrent.
            comboScore = DataManager.GetInstance().statisticData.comboScore;
        }

        public override void OnExit()
        {
        }

        public override void Update()
        {
            timer += Time.deltaTime;
            uint tempUint = (uint)(comboScore * Mathf.Clamp01(timer / owner.stepBDuration));
            owner.scores[2].text = tempUint.ToString();
            // The displayed total is the earlier score plus the combo share so far. For example,
            // 800 plus a combo score of 1500 at 40% gives 1400.
            owner.scorecurrent = oldScore + tempUint;
            owner.totalScore.text = owner.scorecurrent.ToString();
            owner.progress.fillAmount = (float)owner.scorecurrent / owner.maxPorgressLegth;
            if (owner.currentStarIndex < MAX_STAR_NUM && owner.scorecurrent >= owner.starScores[owner.currentStarIndex])
            {
                owner.stars[owner.currentStarIndex].SetActive(true);
                owner.currentStarIndex++;
            }

            if (timer >= owner.stepBDuration)
            {
                hsm.ForceChangeState("RollAddState");
            }
        }
    }
    /// <summary>
    /// Adds the percentage bonuses to the score and gold reached so far, over stepCDuration, and
    /// raises the history or weekly record badges.
    /// </summary>
    private class RollAddState : State<StoryModeStatistic>
    {
        private float timer;
        private uint oldScore;
        private uint oldGold;
        private uint addScore;
        private uint addGold;

        public RollAddState(StoryModeStatistic owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            timer = 0;
            oldScore = owner.scorecurrent;
            oldGold = owner.goldCurrent;
            owner.scores[4].gameObject.SetActive(true);
            owner.scores[4].text = owner.values[4] + "%";
            // Integer percent of the current totals. For example, a score of 2300 with values[3] =
            // 15 adds 2300*15/100 = 345.
            addScore = oldScore * (owner.values[3]) / 100;
            addGold = oldGold * (owner.values[4]) / 100;
        }

        public override void Update()
        {
            timer += Time.deltaTime;
            uint tempUint = (uint)((float)addScore * Mathf.Clamp01(timer / owner.stepCDuration));
            uint tempGold = (uint)((float)addGold * Mathf.Clamp01(timer / owner.stepCDuration));


            owner.scorecurrent = (uint)oldScore + tempUint;
            owner.totalScore.text = owner.scorecurrent.ToString();
            owner.progress.fillAmount = owner.scorecurrent / owner.maxPorgressLegth;
            owner.goldCurrent = (uint)oldGold + tempGold;

            if (owner.currentStarIndex < MAX_STAR_NUM && owner.scorecurrent >= owner.starScores[owner.currentStarIndex])
            {
                owner.stars[owner.currentStarIndex].SetActive(true);
                owner.currentStarIndex++;
            }
            // The history badge is checked first. The weekly badge is shown only while the total
            // has not passed the history best.
            if (owner.scorecurrent > owner.historyScoreValue)
            {
                owner.historyMax.SetActive(true);
            }
            else if (owner.scorecurrent > owner.weekScoreMaxValue)
            {
                owner.weekMax.SetActive(true);
            }
            if (timer >= owner.stepCDuration)
            {
                hsm.ForceChangeState("EndState");
            }
        }
    }
    /// <summary>
    /// Puts the final figures on screen however the state was reached: the official score, both
    /// bonus percents, every due star and the box counts. It also stops the counting sounds.
    /// </summary>
    private class EndState : State<StoryModeStatistic>
    {
        public EndState(StoryModeStatistic owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            var value = DataManager.GetInstance().statisticData;

            owner.fullScreenCollider.SetActive(false);
            owner.nextButton.SetActive(true);

            owner.scores[3].gameObject.SetActive(true);
            owner.scores[3].text = (owner.values[3]) + "%";
            owner.scores[4].gameObject.SetActive(true);
            owner.scores[4].text = (owner.values[4]) + "%";
            owner.scores[0].text = value.energyScore.ToString();
            owner.scores[1].text = owner.values[1].ToString();
            owner.scores[2].text = value.comboScore.ToString();
            owner.totalScore.text = owner.score.ToString();
            float temp = DataManager.GetInstance().statisticData.scoreScale * 100;
            // Shows the score bonus as the rounded-up percentage minus 100. For example,
            // scoreScale 1.2 gives 120 - 100 = 20%, which replaces the text written just above.
            int temp2 = Mathf.CeilToInt(temp) - REWARD_ICON_OFFSETX;
            owner.scores[3].text = temp2.ToString() + "%";

            // Uses the score from statisticData rather than the counted value, so the bar matches
            // the official total.
            owner.progress.fillAmount = owner.score / owner.maxPorgressLegth;
            // A loop, unlike the count states, so every star up to the final score is lit even
            // after a skip.
            while (owner.currentStarIndex < MAX_STAR_NUM && owner.score >= owner.starScores[owner.currentStarIndex])
            {
                owner.stars[owner.currentStarIndex].SetActive(true);
                owner.currentStarIndex++;
            }
            if (owner.boxNumList != null)
            {
                foreach (var item in owner.boxNumList)
                {
                    int index = item.Key - 1;
                    NGUITools.SetActive(owner.boxes[index].gameObject, true);
                    owner.boxNums[index].text = item.Value.ToString();
                    if (item.Key == 1)
                    {
                        owner.boxes[index].spriteName = "HUD_Box_2_01";
                    }
                    else if (item.Key == 2)
                    {
                        owner.boxes[index].spriteName = "HUD_Box_2_02";
                    }
                    else
                    {
                        owner.boxes[index].spriteName = "HUD_Box_2_03";
                    }
                    NGUITools.SetActive(owner.boxes[index].gameObject, true);
                }
            }
            
            if (AudioManager.GetInstance())
            {
                AudioManager.GetInstance().StopAudio("ScoreUp", null);
                AudioManager.GetInstance().StopAudio("ScoreUpBgm", null);
            }
        }
    }

    /// <summary>
    /// Moves the star reward icon out of its opened box into the reward grid, one slot after the
    /// last grid icon.
    /// </summary>
    private class RewardState : State<StoryModeStatistic>
    {
        private float timer;
        private IconItem icon;
        private Vector3 dest;

        public RewardState(StoryModeStatistic owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            icon = owner.rewardViewBoxesOpen[owner.rewrdScoreIndex].GetComponentsInChildren<IconItem>(true)[0];
            icon.transform.parent = owner.rewardGridView.transform;
            if (owner.rewardIcons.Length <= 0)
            {
                dest = Vector3.zero;
            }
            else
            {
                // rewardMaxIoncIndex - 1 is the most recently created icon. For example, with
                // slots 0 to 5 filled, the icon at x = 500 is used.
                dest = owner.rewardIcons[owner.rewardMaxIoncIndex - 1].transform.localPosition;
            }

            // Offsetting by one slot width places the moved icon right after the last grid icon.
            // With an empty grid it lands at x = 100.
            dest.Set(dest.x + StoryModeStatistic.REWARD_ICON_OFFSETX, dest.y, dest.z);
            icon.transform.localPosition = dest;
        }
    }
    /// <summary>
    /// Registered in Start with no behaviour of its own beyond the base State.
    /// </summary>
    private class AllEndState : State<StoryModeStatistic>
    {
        private float timer;

        public AllEndState(StoryModeStatistic owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }
    }
    #endregion
}
