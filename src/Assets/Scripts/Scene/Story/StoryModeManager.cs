/*
 * Builds client-side tables of levels and chapters for a normal story mode and a hero mode from
 * the resource container, sends task, reward, unlock and settlement requests through the network
 * manager's shared send package, and applies the server's replies to those tables. The constructor
 * registers five reply handlers and then builds the tables, normal levels before normal chapters
 * because chapter creation writes key counts into level nodes. A task-list notification runs
 * UpdateChapterNode (which calls UpdateLevelNode per chapter), then ResetMaxlevelID, then
 * CheckNewLevel, then levelNodeUpdate. Most Action<int> callbacks are one-shot: the matching
 * handler invokes them with the server return code and then sets them to null. Release drops
 * callbacks and tables and unregisters the handlers.
 */
using System;
using System.Collections.Generic;
using PKGMETA;
using OvRes;
using UnityEngine;

public class StoryModeManager
{
    /// <summary>
    /// Bit flags, so CheckNewLevel can report both values at once (NewLevelUnlock | NewChapterOpen
    /// = 0x3) when the next level opens a new chapter.
    /// </summary>
    [Flags]
    public enum LevelChange
    {
        None = 0,
        NewLevelUnlock = 0x1,
        NewChapterOpen = 0x2,
    }

    /// <summary>
    /// Keys of the dictionaries passed to rewardData: BaseReward entries come from the reply's
    /// stRewardList and StarReward entries from stStarRewardList.
    /// </summary>
    public enum RewardType
    {
        BaseReward,
        StarReward,
    }
    /// <summary>
    /// The five Action&lt;int&gt; callbacks are one-shot: a caller assigns one before sending the
    /// matching request, and the reply handler invokes it with iRet and then sets it to null, so a
    /// later reply is not reported unless it is assigned again.
    /// </summary>
    public Action<int> chapterRewardResponse;
    public Action<int> levelRewardResponse;
    /// <summary>
    /// Unlike the Action&lt;int&gt; callbacks, rewardData, levelNodeUpdate and heroModeUnlocked are
    /// not cleared by the handlers and fire on every qualifying reply.
    /// </summary>
    public Action<Dictionary<RewardType, DT_REWARD_EQUIP[]>, Dictionary<RewardType, DT_REWARD_MONEY[]>, Dictionary<RewardType, DT_REWARD_FRA[]>> rewardData;
    public Action<int> levelCheckResponse;
    public Action<int> levelStatisticResponse;
    public Action levelNodeUpdate;
    public Action<int> unlockLevelResponse;
    public Action<bool> heroModeUnlocked;

    /// <summary>
    /// Updated only from normal-mode task-list notifications; hero-mode notifications leave it
    /// unchanged.
    /// </summary>
    private int currentKeyNumber;
    public int CurrentKeyNumber
    {
        get { return currentKeyNumber; }
    }

    /// <summary>
    /// Highest finished level id, -1 when none; UpdateChapterNode only ever raises these two values
    /// through Mathf.Max. With -1, ResetMaxlevelID marks id 0 Unlocked and every id from 1 up
    /// Locked.
    /// </summary>
    private int currentMaxLevelID = -1;
    private int heroModeMaxLevelID = -1;

    /// <summary>
    /// Level ids are grouped so that chapter N's key-gated level is id N * 8; for example chapter 3
    /// gates on level 24. CheckNewLevel's shift by 3 divides non-negative ids by this same 8.
    /// </summary>
    public static readonly int LevelCountEachChapter = 8;
    /// <summary>
    /// Item id of the extra key reward slot that CreateLevelNode appends, looked up with item type
    /// 0.
    /// </summary>
    public static readonly int keyResourceId = 090;

    private Dictionary<int, StoryModeController.LevelNode> levelNodeList;                   //levelID與Node的映射表 ，全部activity關卡
    private Dictionary<int, StoryModeController.ChapterData> chapterNodeList;               //chapterID與Node的映射表 ，全部activity莫章節
    private Dictionary<int, StoryModeController.LevelNode> heroModeNodeList;                //Herolevel與 Node的映射表 ，全部Hero關卡
    private Dictionary<int, StoryModeController.ChapterData> heroModeChapterList;           //Herolevel與Node的映射表 ，全部Hero章節

    /// <summary>
    /// Each list holds a chapter's nodes in the order the resource dictionary was enumerated;
    /// UpdateChapterNode matches bit k of dwFinishedBmp to the k-th node of this list.
    /// </summary>
    private Dictionary<int, List<StoryModeController.LevelNode>> normalLevelNodeList;       //chapterID與關卡列表的映射，該章節下的所有activity關卡(以chapter分類
    private Dictionary<int, List<StoryModeController.LevelNode>> heroLevelNodeList;         //chapterID與關卡列表的映射，該章節下的所有hero關卡(以chapter分類
    public Dictionary<int, StoryModeController.LevelNode> LevelNodeList
    {
        get { return levelNodeList; }
    }

    public Dictionary<int, StoryModeController.ChapterData> ChapterNodeList
    {
        get { return chapterNodeList; }
    }

    public Dictionary<int, StoryModeController.ChapterData> HeroModeChapterList
    {
        get { return heroModeChapterList; }
    }

    public Dictionary<int, StoryModeController.LevelNode> HeroModeNodeList
    {
        get { return heroModeNodeList; }
    }

    public int CurrentMaxLevelID
    {
        get
        {
            return currentMaxLevelID;
        }
    }

    public int HeroModeMaxLevelID
    {
        get { return heroModeMaxLevelID; }
    }

    /// <summary>
    /// Pending result of CheckNewLevel; the getter returns it and resets it to None, so a second
    /// read without a new check returns None.
    /// </summary>
    private LevelChange levelChangeFlag = LevelChange.None;
    public LevelChange LevelChangeFlag
    {
        get
        {
            LevelChange current = levelChangeFlag;
            levelChangeFlag = LevelChange.None;
            return current;
        }
    }
    public bool loginState = true;

    /// <summary>
    /// Set to true by ResetMaxlevelID once any normal chapter has all its levels Passed; the code
    /// here never sets it back to false.
    /// </summary>
    public bool heroModeNodeState;
    /// <summary>
    /// Starts true, so CheckNewLevel returns immediately and leaves the flags at None until outside
    /// code sets this to false.
    /// </summary>
    public bool ignoreCheckNewLevel;

    /// <summary>
    /// Receivers are registered before the tables are built; the builds then run with both max ids
    /// at -1, so normal level 0 starts Unlocked and every later normal level starts Locked.
    /// </summary>
    public StoryModeManager(OvResContainer resContainer)
    {
        levelNodeList = new Dictionary<int, StoryModeController.LevelNode>();
        chapterNodeList = new Dictionary<int, StoryModeController.ChapterData>();
        heroModeChapterList = new Dictionary<int, StoryModeController.ChapterData>();
        heroModeNodeList = new Dictionary<int, StoryModeController.LevelNode>();

        normalLevelNodeList = new Dictionary<int, List<StoryModeController.LevelNode>>();
        heroLevelNodeList = new Dictionary<int, List<StoryModeController.LevelNode>>();

        currentMaxLevelID = -1;
        heroModeMaxLevelID = -1;
        ignoreCheckNewLevel = true;
        loginState = true;

        InitMsgReceiver();
        CreateLevelNodeList(resContainer);
        // Must follow CreateLevelNodeList: it looks up level id chapter * 8 in levelNodeList to
        // set unlockKeyCount, and a missing node is silently skipped.
        CreateChapterNodeList(resContainer);
        CreateHeroModeLevelNodeList(resContainer);
        CreateHeroModeChapterNodeList(resContainer);
    }

    /// <summary>
    /// Drops every callback and table, then unregisters the handlers; after this the tables are
    /// null, so any method that reads them needs a new instance.
    /// </summary>
    public void Release()
    {
        chapterRewardResponse = null;
        levelRewardResponse = null;
        rewardData = null;
        levelCheckResponse = null;
        levelStatisticResponse = null;
        levelNodeUpdate = null;
        unlockLevelResponse = null;
        heroModeUnlocked = null;

        levelNodeList = null;
        chapterNodeList = null;
        heroModeNodeList = null;
        heroModeChapterList = null;
        normalLevelNodeList = null;
        heroLevelNodeList = null;

        RemoveMsgReciever();
    }

    /// <summary>
    /// Every request method writes into the single NetworkManager.Instance.sendPkg object: it sets
    /// the header message id, replaces the relevant body field and sends, passing the optional
    /// timeout message through. The task-list reply arrives through LevelNodeListNotify.
    /// </summary>
    public void GetChapterDataRequest(TASK_TYPE type, int mapIndex, NetworkTimeOutManager.TimeoutMessage message = null)
    {
        CSPkg pkg = NetworkManager.Instance.sendPkg;
        pkg.stHead.wMsgID = MSGID.CS_PKG_ID_TASK_LIST_REQ;/*msg id=1152*/
        pkg.stBody.stTaskListReq = new CS_PKG_TASK_LIST_REQ();
        pkg.stBody.stTaskListReq.dwType = (uint)type;
        pkg.stBody.stTaskListReq.iMapIndex = mapIndex;
        NetworkManager.Instance.SendPackage(message);
    }

    /// <summary>
    /// Checks one level: normal mode maps to TASK_TYPE_DAILY and hero mode to TASK_TYPE_HERO; the
    /// reply is delivered to levelCheckResponse by LevelCheckResponse.
    /// </summary>
    public void LevelCheckRequest(int levelID, StoryModeController.StoryMode storyMode, NetworkTimeOutManager.TimeoutMessage message = null)
    {
        CSPkg pkg = NetworkManager.Instance.sendPkg;
        pkg.stHead.wMsgID = MSGID.CS_PKG_ID_TASK_CHECK_REQ;/*msg id=1153*/
        pkg.stBody.stTaskCheckReq = new CS_PKG_TASK_CHECK_REQ();
        if (storyMode == StoryModeController.StoryMode.Normal)
        {
            pkg.stBody.stTaskCheckReq.dwType = (uint)TASK_TYPE.TASK_TYPE_DAILY;
        }
        else
        {
            pkg.stBody.stTaskCheckReq.dwType = (uint)TASK_TYPE.TASK_TYPE_HERO;
        }
        pkg.stBody.stTaskCheckReq.dwTaskId = (uint)levelID;
        NetworkManager.Instance.SendPackage(message);
    }

    /// <summary>
    /// Claims one of a chapter's three star chests; it shares its message id with LevelReward, and
    /// the map-level task types set here are what make GetRewardData route the reply to
    /// chapterRewardResponse.
    /// </summary>
    public void ChapterReward(int chapterID, int rewardIndex, StoryModeController.StoryMode storyMode, NetworkTimeOutManager.TimeoutMessage message = null)
    {
        CSPkg pkg = NetworkManager.Instance.sendPkg;
        pkg.stHead.wMsgID = MSGID.CS_PKG_ID_TASK_GET_REWARD_REQ;
        pkg.stBody.stTaskGetReward = new CS_PKG_TASK_GET_REWARD_REQ();
        if (storyMode == StoryModeController.StoryMode.Normal)
        {
            pkg.stBody.stTaskGetReward.dwType = (uint)TASK_TYPE.TASK_TYPE_MAP_DAILY;
        }
        else
        {
            pkg.stBody.stTaskGetReward.dwType = (uint)TASK_TYPE.TASK_TYPE_MAP_HERO;
        }

        pkg.stBody.stTaskGetReward.dwTaskId = (uint)chapterID;
        // rewardIndex is the chest slot 0 to 2, the same index CreateChapterNode stores in each
        // chapter reward's rewardIndex.
        pkg.stBody.stTaskGetReward.dwChestIndex = (uint)rewardIndex;
        NetworkManager.Instance.SendPackage(message);
    }

    /// <summary>
    /// Claims a single level's reward with the level-level task types and no chest index;
    /// GetRewardData routes the reply to levelRewardResponse.
    /// </summary>
    public void LevelReward(int levelID, StoryModeController.StoryMode storyMode ,NetworkTimeOutManager.TimeoutMessage message = null)
    {
        CSPkg pkg = NetworkManager.Instance.sendPkg;
        pkg.stHead.wMsgID = MSGID.CS_PKG_ID_TASK_GET_REWARD_REQ; //msd id 1126
        pkg.stBody.stTaskGetReward = new CS_PKG_TASK_GET_REWARD_REQ();

        if (storyMode == StoryModeController.StoryMode.Normal)
        {
            pkg.stBody.stTaskGetReward.dwType = (uint)TASK_TYPE.TASK_TYPE_DAILY;
        }
        else
        {
            pkg.stBody.stTaskGetReward.dwType = (uint)TASK_TYPE.TASK_TYPE_HERO;
        }

        pkg.stBody.stTaskGetReward.dwTaskId = (uint)levelID;
        NetworkManager.Instance.SendPackage(message);
    }

    /// <summary>
    /// Asks to unlock a chapter's key-gated level; the reply is handled by UnlockLevelReply, which
    /// is registered under message id 1171.
    /// </summary>
    public void UnlockLevel(int chapterId, StoryModeController.StoryMode storyMode, NetworkTimeOutManager.TimeoutMessage message = null)
    {
        CSPkg pkg = NetworkManager.Instance.sendPkg;
        pkg.stHead.wMsgID = 0x0492; // msg id 1170
        pkg.stBody.stMapDeLockReq = new CS_PKG_MAP_DELOCK_REQ();
        pkg.stBody.stMapDeLockReq.dwMapIndex = (uint)chapterId;
        if (storyMode == StoryModeController.StoryMode.Normal)
            pkg.stBody.stMapDeLockReq.dwMapType = (uint)TASK_TYPE.TASK_TYPE_MAP_DAILY;
        else
            pkg.stBody.stMapDeLockReq.dwMapType = (uint)TASK_TYPE.TASK_TYPE_MAP_HERO;

        NetworkManager.Instance.SendPackage(message);
    }

    /// <summary>
    /// Sends a level's settlement; StatisticSuccess handles the reply and accepts only the two
    /// chapter type values written below.
    /// </summary>
    public void StoryModeStatistic(int levelID, int score, int goldNumber, int comboNumber, StoryModeController.StoryMode storyMode, NetworkTimeOutManager.TimeoutMessage message = null)
    {
        CSPkg pkg = NetworkManager.Instance.sendPkg;
        // Clamping before the uint casts keeps a negative input from wrapping: a score of -5 is
        // sent as 0 rather than 4294967291.
        score        = Mathf.Clamp(score, 0, int.MaxValue);
        goldNumber   = Mathf.Clamp(goldNumber, 0, int.MaxValue);
        comboNumber  = Mathf.Clamp(comboNumber, 0, int.MaxValue);

        #region network package settup
        // Returns before any header or body field is written when the shared package is missing.
        if (pkg == null)
        {
            GameDebug.LogError("Network manager's sendPkg pointer is null");
            return;
        }

        pkg.stHead.wMsgID = MSGID.CS_PKG_ID_SETTLE_ACOUNT_REQ; //msd id 1013
        pkg.stBody.stSettleAcountReq = new CS_PKG_SETTLE_ACOUNT_REQ();
        if (storyMode == StoryModeController.StoryMode.Normal)
        {
            pkg.stBody.stSettleAcountReq.dwChapterType = 5;
        }
        else
        {
            pkg.stBody.stSettleAcountReq.dwChapterType = 6;
        }
        pkg.stBody.stSettleAcountReq.dwTaskId = (uint)levelID;
        pkg.stBody.stSettleAcountReq.dwScore = (uint)score;
        pkg.stBody.stSettleAcountReq.dwGetGold = (uint)goldNumber;
        pkg.stBody.stSettleAcountReq.dwCombo = (uint)comboNumber;
        pkg.stBody.stSettleAcountReq.dwTaskCount = 70;
        // Fills the request's astTasks array in place through the ref parameter.
        DataManager.GetInstance().taskData.GetAllTaskData(ref pkg.stBody.stSettleAcountReq.astTasks);
        NetworkManager.Instance.SendPackage(message);
        #endregion
    }

    /// <summary>
    /// Returns the first entry of a chest, or null when the data manager is missing, the chest id
    /// is unknown or the chest has fewer than one entry.
    /// </summary>
    public ChestItem GetChestItem(int id)
    {
        if (DataManager.GetInstance() == null)
        {
            return null;
        }

        OvResContainer resContainer = DataManager.GetInstance().resContainer;
        if (!resContainer.HasResChest(id))
        {
            return null;
        }

        ResChest reschest = resContainer.GetResChest(id);
        if (reschest.bParaNum < 1)
        {
            return null;
        }

        return reschest.astPara[0];
    }

    /// <summary>
    /// Returns the chest's whole entry array with count set to bParaNum; only the first count
    /// entries are meant to be read. On a null return count keeps the caller's value, so callers
    /// that start it at 0 loop zero times.
    /// </summary>
    public ChestItem[] GetChestItems(int id, ref int count)
    {
        if (DataManager.GetInstance() == null)
        {
            return null;
        }

        OvResContainer resContainer = DataManager.GetInstance().resContainer;
        if (!resContainer.HasResChest(id))
        {
            return null;
        }

        ResChest reschest = resContainer.GetResChest(id);

        count = reschest.bParaNum;
        return reschest.astPara;
    }

    /// <summary>
    /// Resolves an item id and type to its resource data object, or null when the data manager is
    /// missing.
    /// </summary>
    public IResDataGetter GetItemInstance(int id, ITEM_TYPE itemType)
    {
        if (DataManager.GetInstance() == null)
        {
            return null;
        }

        OvResContainer resContainer = DataManager.GetInstance().resContainer;
        return resContainer.GetDataPointer(itemType, id);
    }

    /// <summary>
    /// Recomputes a chapter's evaluation from its levels: Passed only when every level node in the
    /// chapter's list is Passed, and Prefect when it is Passed and currentStar equals 8 *
    /// MAX_STAR_NUMBER, which is every level at full stars.
    /// </summary>
    public void UpdateEvalutionState(int chapterID, StoryModeController.StoryMode storyMode)
    {
        Dictionary<int, StoryModeController.ChapterData> mapChapterList = null;
        Dictionary<int, List<StoryModeController.LevelNode>> mapLevelNodeList = null;

        if (storyMode == StoryModeController.StoryMode.Normal)
        {
            mapChapterList = chapterNodeList;
            mapLevelNodeList = normalLevelNodeList;
        } else
        {
            mapChapterList = heroModeChapterList;
            mapLevelNodeList = heroLevelNodeList;
        }

        // An unknown chapter id is logged and leaves every state unchanged.
        StoryModeController.ChapterData chapter = mapChapterList.ContainsKey(chapterID) ? mapChapterList[chapterID] : null;
        if(chapter == null)
        {
            GameDebug.LogError("Invalid chapter id " + chapterID);
            return;
        }

        chapter.evaluationState = StoryModeController.EvaluationState.Passed;

        // The chapter's level list is read without a ContainsKey check, so any chapter in the
        // chosen chapter table is expected to have a list in the matching level table.
        foreach (var levelNode in mapLevelNodeList[chapterID])
        {
            if (levelNode.levelLockState != StoryModeController.LevelLockState.Passed)
            {
                chapter.evaluationState = StoryModeController.EvaluationState.None;
                break;
            }
        }

        if (chapter.evaluationState == StoryModeController.EvaluationState.Passed &&
            chapter.currentStar == (LevelCountEachChapter * StoryModeController.MAX_STAR_NUMBER))
            chapter.evaluationState = StoryModeController.EvaluationState.Prefect;
    }

    /// <summary>
    /// Rewrites every lock state of one mode from its max id alone; with max 10, ids up to 10
    /// become Passed, 11 becomes Unlocked and 12 and above Locked. For normal mode it then opens
    /// hero levels of chapters whose normal levels are all Passed.
    /// </summary>
    private void ResetMaxlevelID(StoryModeController.StoryMode storyMode = StoryModeController.StoryMode.Normal)
    {
        int maxlevel = 0;
        Dictionary<int, StoryModeController.LevelNode> mapLevelNodeList = null;
        if (storyMode == StoryModeController.StoryMode.Normal)
        {
            maxlevel = currentMaxLevelID;
            mapLevelNodeList = levelNodeList;
        }
        else
        {
            maxlevel = heroModeMaxLevelID;
            mapLevelNodeList = heroModeNodeList;
        }

        // unlock levelnode
        foreach (KeyValuePair<int, StoryModeController.LevelNode> item in mapLevelNodeList)
        {
            if (item.Key <= maxlevel)
                item.Value.levelLockState = StoryModeController.LevelLockState.Passed;
            else if (item.Key == maxlevel + 1)
                item.Value.levelLockState = StoryModeController.LevelLockState.Unlocked;
            else
                item.Value.levelLockState = StoryModeController.LevelLockState.Locked;
        }

        // Hero mode stops here; only normal progress opens hero chapters.
        if (storyMode == StoryModeController.StoryMode.HeroMode)
        {
            return;
        }

        // unlock all hero level
        foreach (KeyValuePair<int, List<StoryModeController.LevelNode>> item in normalLevelNodeList)
        {
            // Despite its name this local becomes true when some level in the chapter is not yet
            // Passed, and the chapter is then skipped.
            bool heroModeUnlock = false;
            foreach (var levelNode in item.Value)
            {
                if (levelNode.levelLockState != StoryModeController.LevelLockState.Passed)
                {
                    heroModeUnlock = true;
                    break;
                }
            }
            
            if (heroModeUnlock)
                continue;

            // Runs for each fully passed chapter, so heroModeUnlocked(true) can fire several times
            // in one call, once per such chapter.
            heroModeNodeState = true;
            if (heroModeUnlocked != null)
            {
                heroModeUnlocked(true);
            }

            // A passed normal chapter without hero levels still fires the callback above but has
            // nothing to open.
            if (!heroLevelNodeList.ContainsKey(item.Key))
                continue;

            foreach (StoryModeController.LevelNode levelNode in heroLevelNodeList[item.Key])
            {
                levelNode.heroModeLocked = false;
            }
        }
    }

    /// <summary>
    /// Builds one normal level node per entry of the level resource table, keyed by the table key,
    /// sets its lock state from currentMaxLevelID and appends it to its chapter's list in
    /// normalLevelNodeList.
    /// </summary>
    private void CreateLevelNodeList(OvResContainer resContainer)
    {
        Dictionary<int, OvRes.ResMapChapter> mapChapterTable = resContainer.GetResMapChapterDictionary();
        levelNodeList.Clear();
        int nodeOrder = 0;
        foreach (KeyValuePair<int, OvRes.ResMapChapter> pair in mapChapterTable)
        {
            levelNodeList.Add(pair.Key, CreateLevelNode(pair.Value));
            // Same rule as ResetMaxlevelID; during construction the max is -1, so only key 0 is
            // Unlocked.
            if (pair.Key == currentMaxLevelID + 1)
            {
                levelNodeList[pair.Key].levelLockState = StoryModeController.LevelLockState.Unlocked;
            }
            else if (pair.Key <= currentMaxLevelID)
            {
                levelNodeList[pair.Key].levelLockState = StoryModeController.LevelLockState.Passed;
            }
            else
            {
                levelNodeList[pair.Key].levelLockState = StoryModeController.LevelLockState.Locked;
            }

          
            int chapterID = levelNodeList[pair.Key].chapterID;
            StoryModeController.LevelNode node = levelNodeList[pair.Key];

            if(normalLevelNodeList.ContainsKey(chapterID))
            {
                normalLevelNodeList[chapterID].Add(node);
            }
            else
            {
                normalLevelNodeList.Add(chapterID, new List<StoryModeController.LevelNode>());
                normalLevelNodeList[chapterID].Add(node);
            }

            nodeOrder++;
        }
    }

    /// <summary>
    /// Hero nodes get no lock state here; CreateHeroModeLevelNode marks them heroModeLocked, and
    /// ResetMaxlevelID clears that per chapter.
    /// </summary>
    private void CreateHeroModeLevelNodeList(OvResContainer resContainer)
    {
        var mapChapterTable = resContainer.GetResMapChapterHeroDictionary();
        heroModeNodeList.Clear();
        
        foreach (var pair in mapChapterTable)
        {
            heroModeNodeList.Add(pair.Key, CreateHeroModeLevelNode(pair.Value));
            
            int chapterID = heroModeNodeList[pair.Key].chapterID;
            StoryModeController.LevelNode node = heroModeNodeList[pair.Key];
            
            if (heroLevelNodeList.ContainsKey(chapterID))
            {
                heroLevelNodeList[chapterID].Add(node);
            }
            else
            {
                heroLevelNodeList.Add(chapterID, new List<StoryModeController.LevelNode>());
                heroLevelNodeList[chapterID].Add(node);
            }
        }
    }

    /// <summary>
    /// Builds normal chapters and copies each chapter's required key count onto its key-gated
    /// level; for chapter 2 the count goes to level 16.
    /// </summary>
    private void CreateChapterNodeList(OvResContainer resContainer)
    {
        var mapChapter = resContainer.GetResMapDictionary();
        chapterNodeList.Clear();

        foreach (KeyValuePair<int, ResMap> pair in mapChapter)
        {
            chapterNodeList.Add(pair.Key, CreateChapterNode(pair.Value));

            int levelNodeId = pair.Key * LevelCountEachChapter;
            StoryModeController.LevelNode node = levelNodeList.ContainsKey(levelNodeId) ? levelNodeList[levelNodeId] : null;

            if (node == null)
            {
                continue;
            }

            node.unlockKeyCount = (int)pair.Value.dwNeedKeyNum;
        }
    }

    /// <summary>
    /// Hero chapters carry no key counts, so no level node is touched here.
    /// </summary>
    private void CreateHeroModeChapterNodeList(OvResContainer resContainer)
    {
        var heroMap = resContainer.GetResMapHeroDictionary();
        heroModeChapterList.Clear();

        foreach (KeyValuePair<int, ResMapHero> pair in heroMap)
        {
            heroModeChapterList.Add(pair.Key, CreateHeroModeChapterNode(pair.Value));
        }
    }

    /// <summary>
    /// Copies level fields from the resource row and builds a reward preview of at most five
    /// distinct items gathered from the level's chests.
    /// </summary>
    private StoryModeController.LevelNode CreateLevelNode(ResMapChapter mapChapter)
    {
        StoryModeController.LevelNode levelNode = new StoryModeController.LevelNode();

        levelNode.chapterID = (int)mapChapter.dwMapID;
        levelNode.levelNodeID = (int)mapChapter.dwID;
        levelNode.monsterCapacity = (int)mapChapter.dwFighter;
        levelNode.monsterLevel = (int)mapChapter.dwMonsterLv;
        levelNode.monsterDifficulty = (StoryModeController.MosterLevel)mapChapter.dwDifficult;
        
        levelNode.sceneName = TdrHelper.ConvertTDRString(mapChapter.szScene);
        levelNode.staminaConsume = (int)mapChapter.dwConsumeHP;
        levelNode.levelName = TdrHelper.ConvertTDRString(mapChapter.szName);
        levelNode.levelDesc = TdrHelper.ConvertTDRString(mapChapter.szDesc);
        levelNode.bossIcon = TdrHelper.ConvertTDRString(mapChapter.szMonsterIcon);
        
        //get reward
        // key no duplicated
        Dictionary<int, ITEM_TYPE> itemIDs = new Dictionary<int, ITEM_TYPE>();

        string specialIconName = TdrHelper.ConvertTDRString(mapChapter.szStarAwardIcon);

        uint[] ChestIDs;

        // When the star award icon name is empty, the three star reward chests are appended after
        // the regular chests in order 1, 2, 3; with dwChestNum 2 the array is [chest0, chest1,
        // star1, star2, star3].
        if (specialIconName == string.Empty)
        {
            ChestIDs = new uint[mapChapter.dwChestNum + 3];
            for (int i = 0; i < mapChapter.dwChestNum; i++)
            {
                ChestIDs[i] = mapChapter.ChestItem[i];
            }
            ChestIDs[ChestIDs.Length - 1] = mapChapter.dwStarReward3;
            ChestIDs[ChestIDs.Length - 2] = mapChapter.dwStarReward2;
            ChestIDs[ChestIDs.Length - 3] = mapChapter.dwStarReward1;
        }
        else
        {
            ChestIDs = new uint[mapChapter.dwChestNum];
            for (int i = 0; i < mapChapter.dwChestNum; i++)
            {
                ChestIDs[i] = mapChapter.ChestItem[i];
            }
        }

        // Collects distinct item ids across the chests in order; the first type seen for an id is
        // kept. The break only leaves the inner loop, but every later chest breaks at once too, so
        // the dictionary never exceeds five entries. A missing chest yields count 0 and adds
        // nothing.
        for (int i = 0; i < ChestIDs.Length; i++)
        {
            int chestID = (int)ChestIDs[i];
            int itemCount = 0;
            ChestItem[] chestItems = GetChestItems(chestID, ref itemCount);
            for (int j = 0; j < itemCount; j++)
            {
                int itemId = (int)chestItems[j].dwItemID;
                ITEM_TYPE iType = (ITEM_TYPE)chestItems[j].dwItemType;

                if (itemIDs.Count == 5)
                {
                    break;
                }

                if (!itemIDs.ContainsKey(itemId))
                {
                    itemIDs.Add(itemId, iType);
                }
            }
        }

        // With a star award icon, one extra slot is reserved at the end for the key reward written
        // below.
        if (specialIconName == string.Empty)
        {
            levelNode.reward = new StoryModeController.Reward[itemIDs.Count];
        }
        else
        {
            levelNode.reward = new StoryModeController.Reward[itemIDs.Count + 1];
        }

        // Both counters start at the daily limit; UpdateLevelNode later recomputes remainCount
        // from the finished count unless it is -1.
        levelNode.remainCount = mapChapter.iFinTimeDaily;
        levelNode.maxCount = mapChapter.iFinTimeDaily;

        int index = 0;

        // Each preview reward shows quantity 1 whatever the chest holds; the order follows the
        // dictionary's enumeration.
        foreach (var item in itemIDs)
        {
            StoryModeController.Reward reward = new StoryModeController.Reward();
            reward.storyMode = StoryModeController.StoryMode.Normal;
            reward.iconId = item.Key;
            reward.itemType = item.Value;
            reward.number = 1;

            // GetIconName is called on the result without a null check, so every collected item id
            // and type must resolve to resource data.
            IResDataGetter resdata = GetItemInstance(reward.iconId, reward.itemType);
            reward.iconName = resdata.GetIconName();
            reward.dataPointer = resdata;
            levelNode.reward[index] = reward;

            index++;
        }

        // The extra slot holds the key item: its data pointer and id use keyResourceId, and its
        // icon is the level's special icon name rather than the item's own.
        if (specialIconName != string.Empty)
        {
            levelNode.reward[levelNode.reward.Length - 1] = new StoryModeController.Reward();
            levelNode.reward[levelNode.reward.Length - 1].dataPointer = GetItemInstance(keyResourceId, 0);
            levelNode.reward[levelNode.reward.Length - 1].iconName = specialIconName;
            levelNode.reward[levelNode.reward.Length - 1].number = 1;
            levelNode.reward[levelNode.reward.Length - 1].itemType = 0;
            levelNode.reward[levelNode.reward.Length - 1].id = keyResourceId;
        }

        levelNode.storyMode = StoryModeController.StoryMode.Normal;

        levelNode.friendData = new List<FriendInforData>();
        // Every level id that is a multiple of 8 starts key-locked, which includes 0, 8 and 16;
        // UpdateChapterNode later overwrites keyLocked for every level of a chapter it receives.
        if (levelNode.levelNodeID % LevelCountEachChapter == 0)
        {
            levelNode.keyLocked = true;
        }

        return levelNode;
    }

    /// <summary>
    /// Builds a hero level node with one reward per chest, each taken from the chest's first entry
    /// with that entry's quantity; hero nodes start heroModeLocked and never key-locked.
    /// </summary>
    private StoryModeController.LevelNode CreateHeroModeLevelNode(ResMapChapterHero mapChapter)
    {
        StoryModeController.LevelNode levelNode = new StoryModeController.LevelNode();

        levelNode.chapterID = (int)mapChapter.dwMapID;
        levelNode.levelNodeID = (int)mapChapter.dwID;
        levelNode.monsterCapacity = (int)mapChapter.dwFighter;
        levelNode.monsterLevel = (int)mapChapter.dwMonsterLv;
        levelNode.monsterDifficulty = (StoryModeController.MosterLevel)mapChapter.dwDifficult;

        levelNode.sceneName = TdrHelper.ConvertTDRString(mapChapter.szScene);
        levelNode.staminaConsume = (int)mapChapter.dwConsumeHP;
        levelNode.levelName = TdrHelper.ConvertTDRString(mapChapter.szName);
        levelNode.levelDesc = TdrHelper.ConvertTDRString(mapChapter.szDesc);
        
        //get reward
        levelNode.reward = new StoryModeController.Reward[mapChapter.dwChestNum];
        levelNode.remainCount = mapChapter.iFinTimeDaily;
        levelNode.maxCount = mapChapter.iFinTimeDaily;
        for (int i = 0; i < mapChapter.dwChestNum; i++)
        {
            StoryModeController.Reward reward = new StoryModeController.Reward();
            reward.storyMode = StoryModeController.StoryMode.HeroMode;
            
            //resType: item type
            //resId: reschest else other type id
            //Reschest dwchestID to find sth

            int chestId = (int)mapChapter.ChestItem[i];
            // The result is dereferenced at once, so each chest id listed for the level must exist
            // and hold at least one entry.
            ChestItem chestItem = GetChestItem(chestId);
            reward.iconId = (int)chestItem.dwItemID;
            reward.itemType = (ITEM_TYPE)chestItem.dwItemType;
            reward.number = (int)chestItem.dwItemNum;
            
            IResDataGetter resdata = GetItemInstance(reward.iconId, reward.itemType);
            reward.iconName = resdata.GetIconName();
            reward.dataPointer = resdata;
            levelNode.reward[i] = reward;
        }

        levelNode.storyMode = StoryModeController.StoryMode.HeroMode;
        levelNode.heroModeLocked = true;
        levelNode.friendData = new List<FriendInforData>();

        levelNode.keyLocked = false;

        return levelNode;
    }

    /// <summary>
    /// Builds a normal chapter with three fixed reward and star-condition slots; only the first
    /// dwChestNum slots are filled and any others stay null. UpdateChapterNode marks slot j when
    /// bit j of the reward bitmap is set.
    /// </summary>
    private StoryModeController.ChapterData CreateChapterNode(ResMap chapterData)
    {
        StoryModeController.ChapterData chapter = new StoryModeController.ChapterData();
        chapter.chapterId = (int)chapterData.dwID;
        chapter.chapterName = TdrHelper.ConvertTDRString(chapterData.szName);

        chapter.rewardCondition = new int[3];
        chapter.reward = new StoryModeController.Reward[3];
        for (int i = 0; i < chapterData.dwChestNum; i++)
        {
            StoryModeController.Reward reward = new StoryModeController.Reward();
            reward.storyMode = StoryModeController.StoryMode.Normal;
            
            //resType: item type
            //resId: reschest else other type id
            //Reschest dwchestID to find sth

            int chestId = (int)chapterData.astChestList[i].dwChestID;
            ChestItem chestItem = GetChestItem(chestId);
            reward.iconId = (int)chestItem.dwItemID;
            reward.itemType = (ITEM_TYPE)chestItem.dwItemType;
            reward.number = (int)chestItem.dwItemNum;
            
            IResDataGetter resdata = GetItemInstance(reward.iconId, reward.itemType);
            reward.iconName = resdata.GetIconName();
            reward.dataPointer = resdata;
            
            // rewardCondition[i] is the star total needed to claim chest slot i.
            chapter.rewardCondition[i] = (int)chapterData.astChestList[i].dwNeedStarNum;
            chapter.reward[i] = reward;
            // The chapter id and slot index stored here are the two values ChapterReward takes to
            // claim this chest.
            reward.id = (int)chapterData.dwID;
            reward.rewardIndex = i;
        }

        chapter.storyMode = StoryModeController.StoryMode.Normal;

        return chapter;
    }

    /// <summary>
    /// Same layout as CreateChapterNode but builds a HeroModeChapterData, which also carries the
    /// condition description, and returns it through the ChapterData type.
    /// </summary>
    private StoryModeController.ChapterData CreateHeroModeChapterNode(ResMapHero chapterData)
    {
        var chapter = new StoryModeController.HeroModeChapterData();
        
        chapter.chapterId = (int)chapterData.dwID;
        chapter.chapterName = TdrHelper.ConvertTDRString(chapterData.szName);

        chapter.rewardCondition = new int[3];
        chapter.reward = new StoryModeController.Reward[3];
        for (int i = 0; i < chapterData.dwChestNum; i++)
        {
            var reward = new StoryModeController.Reward();
            reward.storyMode = StoryModeController.StoryMode.HeroMode;
            
            //resType: item type
            //resId: reschest else other type id
            //Reschest dwchestID to find sth
            
            int chestId = (int)chapterData.astChestList[i].dwChestID;
            ChestItem chestItem = GetChestItem(chestId);
            reward.iconId = (int)chestItem.dwItemID;
            reward.itemType = (ITEM_TYPE)chestItem.dwItemType;
            reward.number = (int)chestItem.dwItemNum;
            
            IResDataGetter resdata = GetItemInstance(reward.iconId, reward.itemType);
            reward.iconName = resdata.GetIconName();
            reward.dataPointer = resdata;
            
            chapter.rewardCondition[i] = (int)chapterData.astChestList[i].dwNeedStarNum;
            chapter.reward[i] = reward;
            reward.id = (int)chapterData.dwID;
            reward.rewardIndex = i;
        }

        chapter.conditionDesc = TdrHelper.ConvertTDRString(chapterData.szCondDesc);
        chapter.storyMode = StoryModeController.StoryMode.HeroMode;

        return chapter;
    }

    /// <summary>
    /// Registers the five reply handlers; RemoveMsgReciever removes exactly the same message id and
    /// handler pairs.
    /// </summary>
    private void InitMsgReceiver()
    {
        NetworkManager.Instance.AddMsgReceiver(MSGID.SC_PKG_ID_TASK_LIST_NOTIFY, LevelNodeListNotify);
        NetworkManager.Instance.AddMsgReceiver(MSGID.SC_PKG_ID_TASK_CHECK_RSP, LevelCheckResponse);
        NetworkManager.Instance.AddMsgReceiver(MSGID.SC_PKG_ID_SETTLE_ACOUNT_RSP, StatisticSuccess);
        NetworkManager.Instance.AddMsgReceiver(MSGID.SC_PKG_ID_TASK_GET_REWARD_NEW_RSP, GetRewardData);
        NetworkManager.Instance.AddMsgReceiver(1171, UnlockLevelReply);
    }

    private void RemoveMsgReciever()
    {
        NetworkManager.Instance.RemoveMsgReceiver(MSGID.SC_PKG_ID_TASK_LIST_NOTIFY, LevelNodeListNotify);
        NetworkManager.Instance.RemoveMsgReceiver(MSGID.SC_PKG_ID_TASK_CHECK_RSP, LevelCheckResponse);
        NetworkManager.Instance.RemoveMsgReceiver(MSGID.SC_PKG_ID_SETTLE_ACOUNT_RSP, StatisticSuccess);
        NetworkManager.Instance.RemoveMsgReceiver(MSGID.SC_PKG_ID_TASK_GET_REWARD_NEW_RSP, GetRewardData); 
        NetworkManager.Instance.RemoveMsgReceiver(1171, UnlockLevelReply);
    }

    /// <summary>
    /// On a nonzero iRet only the unlock callback is told. On success it stores the diamond count,
    /// reports 0 and then, for the chapter's nodes in the table matching dwMapType, sets level
    /// chapterId * 8 to Unlocked and clears keyLocked on every level of the chapter.
    /// </summary>
    private bool UnlockLevelReply(SCPkg pkg)
    {
        SC_PKG_MAP_DELOCK_RSP msg = pkg.stBody.stMapDeLockRsp;
        if (msg.iRet != 0)
        {
            if (unlockLevelResponse != null)
            {
                unlockLevelResponse(msg.iRet);
                unlockLevelResponse = null;
            }
            return false;
        }

        PlayerCharacters.Instance.PlayerBag.RoleDiamond = msg.dwCurDiamond;

        int chapterId = (int)msg.dwMapIndex;
        Dictionary<int, List<StoryModeController.LevelNode>> levelNodes = null;

        // Any other map type is only logged; levelNodes stays null and the method returns false
        // after reporting.
        if (msg.dwMapType == (int)TASK_TYPE.TASK_TYPE_MAP_DAILY)
        {
            levelNodes = normalLevelNodeList;
        }
        else if (msg.dwMapType == (int)TASK_TYPE.TASK_TYPE_MAP_HERO)
        {
            levelNodes = heroLevelNodeList;
        }
        else
        {
            GameDebug.Log("Invalid type " + (TASK_TYPE)msg.dwMapType);
        }

        //unlockLevelResponse
        if (unlockLevelResponse != null)
        {
            unlockLevelResponse(msg.iRet);
            unlockLevelResponse = null;
        }

        if (levelNodes == null || !levelNodes.ContainsKey(chapterId))
        {
            return false;
        }
        foreach (StoryModeController.LevelNode levelNode in levelNodes[chapterId])
        {
            // For chapterId 3 only level 24 changes lock state; the other levels keep theirs and
            // only lose keyLocked.
            if (levelNode.levelNodeID == chapterId * LevelCountEachChapter)
            {
                levelNode.levelLockState = StoryModeController.LevelLockState.Unlocked;
            }
            levelNode.keyLocked = false;
        }

        return true;
    }

    /// <summary>
    /// Handles only map-level task lists of either mode; the key count comes only from normal
    /// lists. The shown paths all return false.
    /// </summary>
    private bool LevelNodeListNotify(SCPkg pkg)
    {
        SC_PKG_TASK_LIST_NOTIFY msg = pkg.stBody.stTaskListNotify;

        //pkg   SC_PKG_TASK_LIST_NOTIFY            stTaskListNotify        MSGID: 1125  
        if (msg == null)
        {
            return false;
        }
        if (msg.dwType != (uint)TASK_TYPE.TASK_TYPE_MAP_DAILY && msg.dwType != (uint)TASK_TYPE.TASK_TYPE_MAP_HERO)
        {
            return false;
        }

        StoryModeController.StoryMode storyMode = msg.dwType == (uint)TASK_TYPE.TASK_TYPE_MAP_HERO ? StoryModeController.StoryMode.HeroMode : StoryModeController.StoryMode.Normal;
        if (storyMode == StoryModeController.StoryMode.Normal)
        {
            currentKeyNumber = (int)msg.dwCurKeyNum;
        }

        // The order matters: UpdateChapterNode raises the max id and sets maxLevelIDChanged,
        // ResetMaxlevelID rewrites lock states from that max, and CheckNewLevel reads the
        // rewritten state of the next level.
        UpdateChapterNode(msg.astMapList, (int)msg.dwMapCount, storyMode);
        ResetMaxlevelID(storyMode);
        CheckNewLevel(storyMode);

        if (levelNodeUpdate != null)
            levelNodeUpdate();

        return false;
    }

    /// <summary>
    /// Applies per-level progress to the nodes of one mode; wChapterId holds a level id and unknown
    /// ids are skipped.
    /// </summary>
    private void UpdateLevelNode(DT_MAP_CHAPTER[] message, int count, StoryModeController.StoryMode storyMode = StoryModeController.StoryMode.Normal)
    {
        //DT_MAP_CHAPTER level id  // DT_MAP_INFO chapter id
        Dictionary<int, StoryModeController.LevelNode> mapLevelNodeList = null;

        if (storyMode == StoryModeController.StoryMode.Normal)
        {
            mapLevelNodeList = levelNodeList;
        }
        else
        {
            mapLevelNodeList = heroModeNodeList;
        }

        for (int i = 0; i < count; i++)
        {
            //update number of challenge times
            DT_MAP_CHAPTER chapter = message[i];

            if (!mapLevelNodeList.ContainsKey((int)chapter.wChapterId))
            {
                continue;
            }
            StoryModeController.LevelNode levelNode = mapLevelNodeList[(int)chapter.wChapterId];
            // A limit of -1 is left as -1; otherwise with maxCount 5 and iFinishedTimes 2 the node
            // shows 3 remaining.
            if (levelNode.remainCount != -1)
            {
                levelNode.remainCount = levelNode.maxCount - chapter.iFinishedTimes;
            }

            levelNode.appraiseLevel = chapter.wCurStarNum;
        }
    }

    /// <summary>
    /// For each chapter in the message: stores its star total, marks claimed chest slots, sets key
    /// locks on its levels, raises the mode's max id from finished levels and then applies its
    /// level details. maxLevelIDChanged is cleared first, so it reflects only this message.
    /// </summary>
    private void UpdateChapterNode(DT_MAP_INFO[] message, int count, StoryModeController.StoryMode storyMode = StoryModeController.StoryMode.Normal)
    {
        Dictionary<int, StoryModeController.ChapterData> mapChapterList = null;
        Dictionary<int, List<StoryModeController.LevelNode>> mapLevelNodeList = null;
        maxLevelIDChanged = false;
        if (storyMode == StoryModeController.StoryMode.Normal)
        {
            mapChapterList = chapterNodeList;
            mapLevelNodeList = normalLevelNodeList;
        }
        else
        {
            mapChapterList = heroModeChapterList;
            mapLevelNodeList = heroLevelNodeList;
        }

        for (int i = 0; i < count; i++)
        {
            DT_MAP_INFO chapter = message[i];

            if (!mapChapterList.ContainsKey((int)chapter.wMapId))
            {
                continue;
            }

            StoryModeController.ChapterData chapterData = mapChapterList[(int)chapter.wMapId];
            chapterData.currentStar = chapter.wCurStarNum;

            int bitmask = 1;
            // Bits 0 to 2 of dwGetRewardBmp map to reward slots 0 to 2; a value of 5 (binary 101)
            // marks slots 0 and 2. A clear bit does not reset a slot already marked.
            for (int j = 0; j < 3; j++)
            {
                if ((((chapter.dwGetRewardBmp >> j) & bitmask) == bitmask))
                    chapterData.reward[j].iconState = StoryModeController.RewardIconState.RewardGot;
            }

            //unlockstate
            bool keyLockState = false;
            // Only a normal chapter with wLockState 0 key-locks its levels; every hero chapter and
            // any other lock value clears keyLocked on all of the chapter's levels.
            if (chapter.wLockState == 0 && storyMode != StoryModeController.StoryMode.HeroMode)
            {
                keyLockState = true;
            }

            if (mapLevelNodeList.ContainsKey((int)chapter.wMapId))
            {
                int nodeIndex = 0;
                foreach (StoryModeController.LevelNode levelNode in mapLevelNodeList[(int)chapter.wMapId])
                {
                    levelNode.keyLocked = keyLockState;
                    // Bit nodeIndex of dwFinishedBmp belongs to the nodeIndex-th node in the
                    // chapter's list, so the list order decides which level a bit refers to.
                    if (((chapter.dwFinishedBmp >> (nodeIndex)) & 1) != 0)
                    {
                        if (levelNode.storyMode == StoryModeController.StoryMode.Normal)
                        {
                            int originalMaxLevelID = currentMaxLevelID;
                            // Mathf.Max keeps the largest finished id seen so far; finishing
                            // levels 8, 9 and 10 with a max of 7 moves it to 10 and sets
                            // maxLevelIDChanged.
                            currentMaxLevelID = Mathf.Max(-1, currentMaxLevelID, levelNode.levelNodeID);
                            if (currentMaxLevelID > originalMaxLevelID)
                            {
                                maxLevelIDChanged = true;
                            }
                        }
                        else
                        {
                            int originalMaxLevelID = heroModeMaxLevelID;
                            heroModeMaxLevelID = Mathf.Max(-1, heroModeMaxLevelID, levelNode.levelNodeID);
                            if (heroModeMaxLevelID > originalMaxLevelID)
                            {
                                maxLevelIDChanged = true;
                            }
                        }
                    }
                    nodeIndex++;
                }
            }

            // Level details come from the chapter entry's own array, of which only the first
            // wCount entries are read.
            UpdateLevelNode(chapter.astChapterList, chapter.wCount, storyMode);
        }
    }

    /// <summary>
    /// Handles reward replies. New-list types are ignored. A nonzero iRet goes to the error handler
    /// and, for -41 or -61, refreshes diamonds and gold from the reply before returning false. On
    /// success the reward goes to the bag, the matching one-shot callback gets iRet, rewardData
    /// receives copies of the base and star lists, and gold and diamonds are refreshed.
    /// </summary>
    private bool GetRewardData(SCPkg pkg)
    {
        SC_PKG_TASK_GET_REWARD_NEW_RSP rewardMsg = pkg.stBody.stTaskGetRewardNew;
        if (rewardMsg.dwType == (uint)TASK_TYPE.TASK_TYPE_LIST_NEW)
        {
            return false;
        }
        if (rewardMsg.iRet != 0)
        {
            ErrorMsgHandler.HandleErrorMsg(rewardMsg.iRet);
            if (rewardMsg.iRet == -41 || rewardMsg.iRet == -61)
            {
                PlayerCharacters.Instance.PlayerBag.RoleDiamond = rewardMsg.dwCurDiamond;
                PlayerCharacters.Instance.PlayerBag.RoleMoney = rewardMsg.dwCurGold;
            }
            return false;
        }
        
        // The bag update runs for any successful reply of a non-new-list type, before the type
        // filter below.
        Growth.PlayerBagManager.GetInstance().AddReward(rewardMsg);
        
        // Map-level types are chapter chest claims and level types are single-level claims,
        // matching the dwType values ChapterReward and LevelReward send.
        if (rewardMsg.dwType == (uint)TASK_TYPE.TASK_TYPE_MAP_DAILY || rewardMsg.dwType == (uint)TASK_TYPE.TASK_TYPE_MAP_HERO)
        {
            if (chapterRewardResponse != null)
            {
                chapterRewardResponse(rewardMsg.iRet);
                chapterRewardResponse = null;
            }
        } else if (rewardMsg.dwType == (uint)TASK_TYPE.TASK_TYPE_DAILY || rewardMsg.dwType == (uint)TASK_TYPE.TASK_TYPE_HERO)
        {
            if (levelRewardResponse != null)
            {
                levelRewardResponse(rewardMsg.iRet);
                levelRewardResponse = null;
            }
        }

        if (rewardMsg == null || (rewardMsg.dwType !=(uint)TASK_TYPE.TASK_TYPE_MAP_DAILY &&
           rewardMsg.dwType != (uint)TASK_TYPE.TASK_TYPE_DAILY &&
           rewardMsg.dwType != (uint)TASK_TYPE.TASK_TYPE_MAP_HERO &&
           rewardMsg.dwType != (uint)TASK_TYPE.TASK_TYPE_HERO))
        {
            return false;
        }

        if (rewardData != null)
        {
            Dictionary<RewardType, DT_REWARD_EQUIP[]> mapEquipTable = new Dictionary<RewardType, DT_REWARD_EQUIP[]>();
            Dictionary<RewardType, DT_REWARD_MONEY[]> mapMoneyTable = new Dictionary<RewardType, DT_REWARD_MONEY[]>();
            Dictionary<RewardType, DT_REWARD_FRA[]> mapFraTable = new Dictionary<RewardType, DT_REWARD_FRA[]>();
            // Arrays are sized by the reply's counts, and only that many leading entries of each
            // server list are copied.
            DT_REWARD_EQUIP[] equipmentArray = new DT_REWARD_EQUIP[rewardMsg.stRewardList.bRewardItemCount];
            DT_REWARD_MONEY[] moneyArray = new DT_REWARD_MONEY[rewardMsg.stRewardList.bRewardMoneyCount];
            DT_REWARD_FRA[] friendsArray = new DT_REWARD_FRA[rewardMsg.stRewardList.bRewardFraCount];

            DT_REWARD_EQUIP[] equipmentStarArray = new DT_REWARD_EQUIP[rewardMsg.stStarRewardList.bRewardItemCount];
            DT_REWARD_MONEY[] moneyStarArray = new DT_REWARD_MONEY[rewardMsg.stStarRewardList.bRewardMoneyCount];
            DT_REWARD_FRA[] friendsStarArray = new DT_REWARD_FRA[rewardMsg.stStarRewardList.bRewardFraCount];

            for (int i = 0; i < equipmentArray.Length; i++)
            {
                equipmentArray[i] = rewardMsg.stRewardList.astRewardItemList[i];
            }
            mapEquipTable.Add(RewardType.BaseReward, equipmentArray);

            for (int i = 0; i < equipmentStarArray.Length; i++)
            {
                equipmentStarArray[i] = rewardMsg.stStarRewardList.astRewardItemList[i];
            }
            mapEquipTable.Add(RewardType.StarReward, equipmentStarArray);

            for (int i = 0; i < moneyArray.Length; i++)
            {
                moneyArray[i] = rewardMsg.stRewardList.astRewardMoneyList[i];
            }
            mapMoneyTable.Add(RewardType.BaseReward, moneyArray);

            for (int i = 0; i < moneyStarArray.Length; i++)
            {
                moneyStarArray[i] = rewardMsg.stStarRewardList.astRewardMoneyList[i];
            }
            mapMoneyTable.Add(RewardType.StarReward, moneyStarArray);

            for (int i = 0; i < friendsArray.Length; i++)
            {
                friendsArray[i] = rewardMsg.stRewardList.astRewardFraList[i];
            }
            mapFraTable.Add(RewardType.BaseReward, friendsArray);

            for (int i = 0; i < friendsStarArray.Length; i++)
            {
                friendsStarArray[i] = rewardMsg.stStarRewardList.astRewardFraList[i];
            }
            mapFraTable.Add(RewardType.StarReward, friendsStarArray);
            rewardData(mapEquipTable, mapMoneyTable, mapFraTable);
        }
	    // Any nonzero iRet returned earlier, so iRet is 0 here and gold and diamonds are always
	    // refreshed on this path.
	    if (rewardMsg.iRet == 0 || rewardMsg.iRet == -41)
		{
			PlayerCharacters.Instance.PlayerBag.RoleMoney = rewardMsg.dwCurGold;
			PlayerCharacters.Instance.PlayerBag.RoleDiamond = rewardMsg.dwCurDiamond;
		}
        return true;
    }

    /// <summary>
    /// Set by UpdateChapterNode when a max id grows and cleared by CheckNewLevel once it has been
    /// acted on.
    /// </summary>
    private bool maxLevelIDChanged;

    /// <summary>
    /// Compares the max finished level with the next one to fill levelChangeFlag. With max 7 and
    /// next 8, 7 &gt;&gt; 3 is 0 and 8 &gt;&gt; 3 is 1, so both NewLevelUnlock and NewChapterOpen
    /// are set when 8 is Unlocked; with max 10 and next 11 only NewLevelUnlock is set.
    /// </summary>
    private void CheckNewLevel(StoryModeController.StoryMode storyMode)
    {
        if (ignoreCheckNewLevel || !maxLevelIDChanged)
        {
            return;
        }

        maxLevelIDChanged = false;

        // Earlier pending flags are dropped here even when the two nodes below are not found,
        // which leaves the result None.
        levelChangeFlag = LevelChange.None;

        int maxID = 0;
        Dictionary<int, StoryModeController.LevelNode> mapLevelNodeList = null;
        if (storyMode == StoryModeController.StoryMode.HeroMode)
        {
            maxID = heroModeMaxLevelID;
            mapLevelNodeList = heroModeNodeList;
        }
        else
        {
            maxID = currentMaxLevelID;
            mapLevelNodeList = levelNodeList;

        }

        // A max of -1 is treated as 0, so the comparison is between levels 0 and 1.
        if (maxID == -1)
        {
            maxID = 0;
        }

        if (mapLevelNodeList.ContainsKey(maxID) && mapLevelNodeList.ContainsKey(maxID + 1))
        {   
            StoryModeController.LevelNode formerNode = mapLevelNodeList[maxID];
            StoryModeController.LevelNode nextNode = mapLevelNodeList[maxID + 1];
            
            if (nextNode.levelLockState == StoryModeController.LevelLockState.Unlocked)
            {
                levelChangeFlag |= LevelChange.NewLevelUnlock;
            }
            if ((formerNode.levelNodeID >> 3) != (nextNode.levelNodeID >> 3) &&
                nextNode.levelLockState == StoryModeController.LevelLockState.Unlocked)
            {
                levelChangeFlag |= LevelChange.NewChapterOpen;
            }

            GameDebug.Log(levelChangeFlag.ToString());
        }
    }

    /// <summary>
    /// Handles settlement replies of the two chapter type values StoryModeStatistic sends; gold is
    /// stored only on success, the one-shot callback gets iRet either way, and the handler returns
    /// false.
    /// </summary>
    private bool StatisticSuccess(SCPkg pkg)
    {
        SC_PKG_SETTLE_ACOUNT_RSP msg = pkg.stBody.stSettleAcountRSP;
        //PKG   SC_PKG_SETTLE_ACOUNT_RSP   stSettleAcountRSP   MSGID 1014

        if (msg.dwChapterType != 5 &&
           msg.dwChapterType != 6)
        {
            return false;
        }
        if (msg != null && msg.iRet == 0)
        {
            PlayerCharacters.Instance.PlayerBag.RoleMoney = msg.dwCurGold;
        }

        if (levelStatisticResponse != null)
        {
            levelStatisticResponse(msg.iRet);
            levelStatisticResponse = null;
        }
        return false;
    }

    /// <summary>
    /// Forwards the check result for level and map task types of both modes to the one-shot
    /// levelCheckResponse; other types return false without touching the callback.
    /// </summary>
    private bool LevelCheckResponse(SCPkg pkg)
    {
        SC_PKG_TASK_CHECK_RSP msg = pkg.stBody.stTaskCheckRsp;
        //pkg   SC_PKG_TASK_CHECK_RSP              stTaskCheckRsp          MSGID:1154  task normal
        if (msg.dwType != (uint)TASK_TYPE.TASK_TYPE_DAILY &&
            msg.dwType != (uint)TASK_TYPE.TASK_TYPE_MAP_DAILY &&
            msg.dwType != (uint)TASK_TYPE.TASK_TYPE_HERO &&
            msg.dwType != (uint)TASK_TYPE.TASK_TYPE_MAP_HERO)
        {
            return false;
        }

        if (levelCheckResponse != null)
        {
            levelCheckResponse(msg.iRet);
            levelCheckResponse = null;
        }
        return true;
    }
}
