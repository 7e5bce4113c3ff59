/*
 * Drives the story-mode map menu. It picks which level and chapter to show and lets the player
 * swipe or tap between chapters. It toggles between normal and hero mode, and it starts, unlocks
 * or claims rewards for levels through the story-mode manager. Level and chapter lookups go
 * through two dictionaries: Start builds them from the inspector lists when useExternalData is
 * off, and they are rebound to the manager's normal or hero lists on each mode selection (when a
 * DataManager exists) and on every server update. One dragIndex is the shared position:
 * EnterChapterMenu derives it from a level id, OnChangeChapter moves it and derives
 * currentChapterId from it, and the map view and drag redirector are refreshed from both. Network
 * actions send a request and then assign a response handler on the manager, so a later request of
 * the same kind replaces the earlier handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Story mode menu controller
/// </summary>
public class StoryModeController : MonoBehaviour
{

    /// <summary>
    /// Monster difficulty of a level node; getDetailPanel sends Simple and Normal to the first
    /// detail panel and Hard and Max to the second.
    /// </summary>
    public enum MosterLevel
    {
        Simple = 0,
        Normal = 1,
        Hard = 2,
        Max = 3
    }

    /// <summary>
    /// Lock state of a level; JumpLevel opens the detail panel for any state except Locked.
    /// </summary>
    public enum LevelLockState
    {
        Locked = 0,
        Unlocked = 1,
        Passed = 2,
    }

    public enum EvaluationState
    {
        None = 0,
        Passed = 1,
        Prefect = 2
    }

    /// <summary>
    /// Normal and ConditionNotSatisfied share the value 0, so they compare equal; GetChapterReward
    /// sets RewardGot after a successful claim.
    /// </summary>
    public enum RewardIconState
    {
        Normal = 0,
        ConditionNotSatisfied = Normal,
        ConditionSatisfied = 1,
        RewardGot = 2
    }

    /// <summary>
    /// NormalMode is an alias of Normal (both 0); the controller's own comparisons use Normal and
    /// HeroMode.
    /// </summary>
    public enum StoryMode
    {
        Normal = 0,
        NormalMode = Normal,
        HeroMode = 1,
    }

    /// <summary>
    /// One playable level on the map, keyed by levelNodeID in levelNodeDictionary; EnterChapterMenu
    /// turns the id into a drag position and uses chapterID to pick the chapter.
    /// </summary>
    [Serializable]
    public class LevelNode
    {
        public StoryMode storyMode;
        /// <summary>
        /// Key in levelNodeDictionary; shifted right by two it gives the drag position, so id 13
        /// gives 3.
        /// </summary>
        public int levelNodeID;
        public int chapterID;
        public LevelLockState levelLockState;
        public MosterLevel monsterDifficulty;
        public string levelName;
        public string sceneName;

        /// <summary>
        /// Index begin at 1
        /// </summary>
        [Tooltip("Index begin at 1")]
        public int appraiseLevel;

        public int monsterCapacity;
        /// <summary>
        /// LoadGameLevel compares this with the player's current stamina before asking the server,
        /// and refuses when stamina minus this is below zero.
        /// </summary>
        public int staminaConsume;
        public int remainCount;
        public int unlockKeyCount;
        public bool keyLocked;
        public bool heroModeLocked;
        public string levelDesc;
        public string bossIcon;
        public Reward[] reward;

        /// <summary>
        /// Do not modify directly
        /// </summary>
        [Tooltip("Do not modify directly")]
        public List<FriendInforData> friendData;

        internal int monsterLevel;
        /// <summary>
        /// Reset to false when a level is started through LoadGameLevel or LoadScene, and set to
        /// true by the UnlockLevel path.
        /// </summary>
        internal bool challengeSuccess;
        internal int maxCount; // Maximum challenge count
    }

    /// <summary>
    /// One reward icon; the internal id, rewardIndex and storyMode identify it in the
    /// chapter-reward request, and iconName, itemType and number fill the reward popup.
    /// </summary>
    [Serializable]
    public class Reward
    {
        public int iconId;
        public string iconName;
        public int number;
        public RewardIconState iconState;
        public PKGMETA.ITEM_TYPE itemType;
        internal IResDataGetter dataPointer;
        internal int rewardIndex;
        internal int id;
        internal StoryMode storyMode;
    }

    [Serializable]
    public class ChapterData
    {
        public StoryMode storyMode;
        public int chapterId;
        public string chapterName;
        public Reward[] reward;
        public int[] rewardCondition;
        internal int currentStar;
        internal EvaluationState evaluationState;
    }

    [Serializable]
    public class HeroModeChapterData : ChapterData
    {
        public string conditionDesc;
        public bool locked;        
    }
    
    [Serializable]
    public class EquipmentUnit
    {
        public PKGMETA.ITEM_TYPE equipmentType;
        public int equipmentId;
        public int equipmentLevel;
        public BaseEquipmentItem.GradeColor grade;
    }

    [Serializable]
    public class FriendData
    {
        public int maxLevelId;
        public int heroModeMaxLevelId;
        public string iconName;
        public string friendName;
        public int endlessLevelScore;
        public string url;
        public EquipmentUnit[] equipment;        
    }

    /// <summary>
    /// Receives JumpChapter and ChapterChanged so the swipe view follows dragIndex, and holds the
    /// background tint; Start, OnEnable and OnClickChangeMode set its colour directly, so it must
    /// be assigned.
    /// </summary>
    public DragEventRedirector eventRedirector;
    public UIButton changeModeButton;
    public UILabel changeModeText;
    /// <summary>
    /// Index 0 is the normal-mode sprite and index 1 the hero-mode sprite, so at least two entries
    /// are required.
    /// </summary>
    public string[] changeModeButtonSprite;

    [Header("Swipe config data")]
    //滑动判定距离
    public float minDistance = 15f;
    //垂直判定偏角
    public float maxAngle = 30f;
    /// <summary>
    /// OnDragEnd projects each drag onto this vector: a positive projection within the angle moves
    /// to the previous position, a negative one to the next.
    /// </summary>
    public Vector2 leftDirection = new Vector2(1f, 0f);
    public Vector2 rightDirection = new Vector2(-1f, 0f);
    public Color heroModeTintColor = Color.red;

    //chapter
	public static int MAX_STAR_NUMBER = 3;
    
	/// <summary>
	/// Upper clamp for dragIndex; Start and the mode selectors reload it from the map view for the
	/// active mode.
	/// </summary>
	int MAX_CHAPTER_ID = 8;
    
    [Tooltip("chapter data list , modify it in debug mode")]
    public List<ChapterData> chapterData;
    
    [Tooltip("Level node data list , modify it in debug mode")]
    public List<LevelNode> levelList;
    
    [Tooltip("Friend data list , modify it in debug mode")]
    public List<FriendInforData> friendDataList;

    //detail
    //0 for simple/normal monster , 1 for hard/max monster
    public LevelNodeDetail[] detailPanels;
    /// <summary>
    /// Picks the detail panel for a difficulty; detailPanels needs at least two entries.
    /// </summary>
    public LevelNodeDetail getDetailPanel (MosterLevel level)
    {
        // The literal 0 matches Simple, whose value is 0.
        if(level == 0)
        {
            return detailPanels[0];
        }
        else if (level == MosterLevel.Normal)
        {
            return detailPanels[0];
        }
        else
        {
            // Hard, Max and any other value share the second panel.
            return detailPanels[1];
        }
    }
    public FriendsScrollView friendPanel;

    //map
    public StoryMapControl chapterMapView;

    public UnlockChapterControl unlockLevelPanel;

    [Tooltip ("the element 0 must be the menu root node")]
    public string[] upgradeMenuList;

	/// <summary>
	/// When false, Start builds the dictionaries from the inspector lists; when true, it takes them
	/// from the story-mode manager and subscribes to its updates.
	/// </summary>
	public bool useExternalData = false;
	/// <summary>
	/// Shows the debug window in OnGUI; Start turns it off when the DataManager reports IsPublic.
	/// </summary>
	public bool cheatMode = true;

    public bool enableDebug = false;
    public Rect windowRect;
    public int windowID = 0;
    public LegacyAnimationPlayer animationPlayer;
    public string motionClip = "StoryModeMenuMotion";
    /// <summary>
    /// Text of the debug window field; after each unlock it holds the next level id.
    /// </summary>
    string unlockLevelIndex = string.Empty;

    /// <summary>
    /// Chapter id shown on the map; set from a node's chapterID on entry and from dragIndex halved
    /// on every chapter change.
    /// </summary>
    int currentChapterId = 0;
    /// <summary>
    /// Swipe position; each chapter spans two positions because OnChangeChapter halves it to get
    /// the chapter id.
    /// </summary>
    int dragIndex = 0;
    StoryMode currentStoryMode = StoryMode.Normal;

    public IconItem chapterReward;
    
    public UILabel keyNumber;
    public UILabel playerCapacity;
    public UILabel scoreScale;
    public UI2DSprite energyIcon;
    public Sprite[] energyIconSprites;

    /// <summary>
    /// Level id to node for the active mode; replaced, not copied into, whenever a mode is selected
    /// or server data arrives.
    /// </summary>
    Dictionary<int, LevelNode> levelNodeDictionary;
    public Dictionary<int, LevelNode> LevelNodeDictionary
    {
        get
        {
            return levelNodeDictionary;
        }
    }
    /// <summary>
    /// Chapter id to chapter data for the active mode; GetChapterData reads it.
    /// </summary>
    Dictionary<int,ChapterData> chapterNodeDictionary;
    public int DragIndex
    {
        get
        {
            return dragIndex;
        }
    }
    public int CurrentChapterId
    {
        get
        {
            return currentChapterId;
        }
    }
    /// <summary>
    /// Cosine of maxAngle, compared with the drag's dot product in OnDragEnd.
    /// </summary>
    float cosAngle = 0;

    /// <summary>
    /// Invoked by LoadScene just before the scene loads; Start adds the statistics recorder and
    /// OnDestroy clears it.
    /// </summary>
    internal System.Action loadSceneInitAction;
    /// <summary>
    /// Set at the end of Start; OnEnable skips level selection until then.
    /// </summary>
    bool initFinished = false;
    /// <summary>
    /// Wires the child views to this controller and builds or fetches the level data. It then opens
    /// the chapter of the level to show: the level just challenged if the DataManager still holds
    /// one, otherwise the level after the highest one passed.
    /// </summary>
    void Start ()
    {	
        if(DataManager.GetInstance() && DataManager.GetInstance().IsPublic)
        {
	    	cheatMode = false;
        }

        //cache for performance
        cosAngle = Mathf.Cos(maxAngle);
		// Both dictionaries must exist before UpdateNodeDictionary, which clears and refills them.
		levelNodeDictionary = new Dictionary<int, LevelNode>();
        chapterNodeDictionary = new Dictionary<int, ChapterData> ();
        
        if(GameUnlockManage.GetInstance())
        {
            GameUnlockManage.GetInstance().storyController = this;           
        }
        
        //initialize data
        foreach(LevelNodeDetail panel in detailPanels)
        {
            if(panel)
            {
                panel.viewController = this;
            }
        }
        if (chapterMapView)
        {
            chapterMapView.controller = this;
            // The menu starts in normal mode, so the drag range comes from the normal-mode map.
            MAX_CHAPTER_ID = chapterMapView.GetMaxChapterId(StoryMode.Normal);
        }
        if(unlockLevelPanel)
        {
            unlockLevelPanel.controller = this;
        }
        
        if(changeModeButton)
        {
            // The button is hooked to OnClickChangeMode by name, so renaming that method breaks
            // the button.
            var del = new EventDelegate(this, "OnClickChangeMode");
            EventDelegate.Add(changeModeButton.onClick, del);
        }        
        LevelNode levelNode = null;
        StoryModeManager manager = null;
        if (!useExternalData)
        {
            // Offline path: level and chapter data come from the inspector lists.
            UpdateNodeDictionary();
            UpdateLevelNodeFriendData (levelNodeDictionary , StoryMode.Normal);
        }
        else//the game is started with logic
        {

            if (DataManager.GetInstance())
            {
                manager = DataManager.GetInstance().storyModeManager;		
                // A non-null challenge record means the menu is returning from a level, so that
                // level is shown instead of the progress-based one.
                levelNode = DataManager.GetInstance().levelChallengeData;

                // Subscribe before the first pull so later server pushes rebind the dictionaries;
                // OnDestroy removes this handler.
                manager.levelNodeUpdate += UpdateDataFromServer;
                UpdateDataFromServer();
                GetFriendsData();
                // Friends are placed into both the normal and hero level lists, each by its own
                // chapter field.
                UpdateLevelNodeFriendData (manager.LevelNodeList , StoryMode.Normal);
                UpdateLevelNodeFriendData (manager.HeroModeNodeList , StoryMode.HeroMode);
            }
        }

        if(levelNode == null)
        {
			// A negative max level id becomes 0; without a manager the menu starts from level 0.
			int newIndex = (manager == null) ? 0 : Mathf.Clamp(manager.CurrentMaxLevelID , 0 , Int32.MaxValue);
            //to check the first game login
            if(manager != null && manager.loginState == true)
            {
                // On login the next, not yet passed level is chosen, and the flag is cleared so
                // this happens once. Example: CurrentMaxLevelID 7 with loginState true looks up 8.
                newIndex++;
                manager.loginState = false;
            }

            //To get next node or the node which have just passed
            levelNode = levelNodeDictionary.ContainsKey(newIndex) ? levelNodeDictionary[newIndex] : null ;
            // If that id has no node, for example past the last level, fall back to the previous
            // id and finally to level 0, which must exist.
            if(levelNode == null)
            {
                levelNode = levelNodeDictionary.ContainsKey(newIndex - 1) ? levelNodeDictionary[newIndex-1] : levelNodeDictionary[0];
            }

            EnterChapterMenu(levelNode);

            if (eventRedirector)
            {
                // Jump the swipe view to the dragIndex that EnterChapterMenu just computed.
                eventRedirector.JumpChapter(dragIndex , false , true);
            }
        }
        else
        {
            //enter chapter node 
            EnterChapterMenu(levelNode);

            if(eventRedirector)
            {
                eventRedirector.JumpChapter(dragIndex , false , true);
            }
            // Match the button sprite and label to the mode of the level being returned to.
            UpdateModeChangeButton(levelNode.storyMode);
        }
        initFinished = true;
        UpdateButtonState();

        // Hero-mode levels tint the background; any other case resets it to white.
        if(levelNode != null && levelNode.storyMode == StoryMode.HeroMode)
        {
            eventRedirector.SetBackgroundColor(heroModeTintColor);
        }
        else
        {
            eventRedirector.SetBackgroundColor(Color.white);
        }

        if(DataStatistics.GetInstance())
        {
            loadSceneInitAction += DataStatistics.GetInstance().UpdateStoryModeRecord;
        }
    }

    void OnGUI()
    {
        if(cheatMode)
        {
            // GUI.Window returns the possibly dragged rectangle, so storing it back keeps the
            // window where it was dropped.
            windowRect = GUI.Window(windowID, windowRect, DebugWindow, "Debug StoryMode");
        }
    }

    /// <summary>
    /// Lets a tester unlock levels one id at a time and refresh the chapter view by hand.
    /// </summary>
    void DebugWindow(int id)
    {
        GUILayout.BeginVertical();
        unlockLevelIndex = GUILayout.TextField(unlockLevelIndex);
        if (GUILayout.Button("Unlock Nodes"))
        {
            // The field must hold an integer; int.Parse throws on anything else.
            int number = int.Parse(unlockLevelIndex);
            
            // Ids outside 0 to 48 are reset to 0 before the lookup.
            if(number > 48 || number < 0)
            {
                number = 0;
            }
            // The id must be a key of levelNodeDictionary, or the indexer throws.
            UnlockLevel(levelNodeDictionary[number]);
            // Advance the field so repeated presses unlock consecutive levels, for example 5
            // becomes 6.
            unlockLevelIndex = (number+1).ToString();
        }
        if (GUILayout.Button("UpdateView"))
        {
            UpdateLevelNodeData(false);
        }
        GUILayout.EndVertical();
        // Called last so the window area becomes a drag handle after the controls above have taken
        // their clicks.
        GUI.DragWindow();
    }
    
    /// <summary>
    /// Plays the opening animation and hides main-menu objects on every enable. Once Start has run,
    /// it also re-selects the level after the highest one passed and then honours a pending
    /// jumpLevel.
    /// </summary>
    void OnEnable()
    {
		animationPlayer.PlayForward(motionClip , PlayMode.StopSameLayer);
        EventManager.InvokeEventDelegate("MOVE_DOWN" , null);
		Resources.UnloadUnusedAssets();
        ObjectStorage.SetActive("PetButton" , false);
		ObjectStorage.SetActive ("MainLine" , false);
        
		if(null != ObjectStorage.Instance)
		{
            ObjectStorage.SetActive("MenuScene" , false);
		}
        // Unity calls OnEnable before Start on first activation, when the dictionaries are not
        // built yet, so the rest waits for Start.
        if(!initFinished)
        {
            return;
        }
        
        StoryModeManager manager = null;
        if(DataManager.GetInstance())
        {
            manager = DataManager.GetInstance().storyModeManager;
        }
        if(manager == null)
        {
            return;
        }
        
        if(DataManager.GetInstance() == null)
		{
			return;
		}
		LevelNode result = DataManager.GetInstance().levelChallengeData;		

		result = null;
        if(result == null)
        {
			// Next level after the highest one passed, clamped to the last index of the normal
			// list. Example: CurrentMaxLevelID 10 gives 11; with 48 nodes, 47 or more gives 47.
			int newIndex = Mathf.Clamp(manager.CurrentMaxLevelID + 1 , 0 , manager.LevelNodeList.Count - 1);
            // The lookup uses the normal-mode list, since newIndex was clamped against its count.
            levelNodeDictionary = manager.LevelNodeList;
            result = levelNodeDictionary[newIndex];
            //enter chapter node 
            EnterChapterMenu(result);
            
            if (eventRedirector)
            {
                eventRedirector.JumpChapter(dragIndex , false , true);
            }
            UpdateModeChangeButton(result.storyMode);
        }
        else
        {
            //enter chapter node 
            EnterChapterMenu(result);

            if(eventRedirector)
            {
                eventRedirector.JumpChapter(dragIndex , false , true);
            }
            DataManager.GetInstance().levelChallengeData = null;
            UpdateModeChangeButton(result.storyMode);
        }
        
        UpdateButtonState();

        if(result != null && result.storyMode == StoryMode.HeroMode)
        {
            eventRedirector.SetBackgroundColor(heroModeTintColor);
        }
        else
        {
            eventRedirector.SetBackgroundColor(Color.white);
        }

        // -1 means no pending jump; OnDisable resets it to that value.
        if(DataManager.GetInstance().jumpLevel != -1)
        {
            JumpLevel(DataManager.GetInstance().jumpLevel);
        }
    }

    /// <summary>
    /// Restores the main-menu objects hidden by OnEnable and clears any pending level jump.
    /// </summary>
    void OnDisable()
    {
        if(DataManager.GetInstance() != null)
        {
            DataManager.GetInstance().jumpLevel = -1;
        }
        ObjectStorage.SetActive("PetButton" , true);
        ObjectStorage.SetActive ("MainLine" , true);
        // Any exception from reactivating MenuScene is swallowed so that asset unloading below
        // still runs.
        try
        {
            if(null != ObjectStorage.Instance)
            {
                ObjectStorage.SetActive("MenuScene" , true);
            }
        }
        catch(Exception)
        {

        }
        
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Detaches every callback this controller left on shared objects.
    /// </summary>
    void OnDestroy()
    {
        if(DataStatistics.GetInstance())
        {
            loadSceneInitAction += DataStatistics.GetInstance().UpdateStoryModeRecord;
        }
        // Drops every handler, including the statistics recorder, so nothing runs after this
        // controller is gone.
        loadSceneInitAction = null;
        if(PlayerCharacters.Instance.stamina != null)
        {
            // Clears the stamina callback that CheatStatistic installs, which captures the manager
            // and a level node.
            PlayerCharacters.Instance.stamina.staminaDeleted = null;
        }

        if(DataManager.GetInstance() == null)
        {
            return;
        }
        StoryModeManager manager = DataManager.GetInstance().storyModeManager;
        // Removes the subscription made in Start.
        manager.levelNodeUpdate -= UpdateDataFromServer;
    }

    /// <summary>
    /// Rebinds to hero-mode data, then opens the level after the highest hero level passed.
    /// Example: HeroModeMaxLevelID 5 opens 6; 47 or more opens 47, so hero ids up to 47 must exist.
    /// </summary>
    void SwitchToHeroMode()
    {
        SelectHeroMode();
        
        // Requires a DataManager instance.
        StoryModeManager manager = DataManager.GetInstance().storyModeManager;
        int newIndex = Mathf.Clamp(manager.HeroModeMaxLevelID + 1 , 0 , 47);
        LevelNode levelNode = levelNodeDictionary[newIndex];

        EnterChapterMenu(levelNode);
    }

    void SwitchToNormalMode()
    {
        SelectNormalMode();
        StoryModeManager manager = DataManager.GetInstance().storyModeManager;
        // Same as the hero switch but driven by the normal-mode progress; the id is also clamped
        // to 47.
        int newIndex = Mathf.Clamp(manager.CurrentMaxLevelID + 1 , 0 , 47);
        LevelNode levelNode = levelNodeDictionary[newIndex];
        EnterChapterMenu(levelNode);
    }

    /// <summary>
    /// Sets the active mode and drag range, then swaps both dictionaries to the manager's hero
    /// lists; without a DataManager only the mode and range change.
    /// </summary>
    void SelectHeroMode()
    {
        currentStoryMode = StoryMode.HeroMode;
        if(chapterMapView)
        {
            MAX_CHAPTER_ID = chapterMapView.GetMaxChapterId(StoryMode.HeroMode);
        }

        if(DataManager.GetInstance() == null)
        {
            return;
        }

        StoryModeManager manager = DataManager.GetInstance().storyModeManager;

        levelNodeDictionary = manager.HeroModeNodeList;
        chapterNodeDictionary = manager.HeroModeChapterList;
    }

    /// <summary>
    /// Mirror of SelectHeroMode for the manager's normal-mode lists.
    /// </summary>
    void SelectNormalMode()
    {
        currentStoryMode = StoryMode.Normal;
        
        if(chapterMapView)
        {
            MAX_CHAPTER_ID = chapterMapView.GetMaxChapterId(StoryMode.Normal);
        }

        if(DataManager.GetInstance() == null)
        {
            return;
        }

        StoryModeManager manager = DataManager.GetInstance().storyModeManager;
       
        levelNodeDictionary = manager.LevelNodeList;
        chapterNodeDictionary = manager.ChapterNodeList;
    }

	/// <summary>
	/// Handler for the manager's levelNodeUpdate; rebinds both dictionaries to the manager's
	/// normal-mode lists whatever the current mode is.
	/// </summary>
	public void UpdateDataFromServer ()
	{
		if(DataManager.GetInstance() == null)
		{
			return;
		}
		StoryModeManager manager = DataManager.GetInstance().storyModeManager;
		if(manager == null)
		{
			return;
		}

		levelNodeDictionary = manager.LevelNodeList;
		chapterNodeDictionary = manager.ChapterNodeList;

		// With enableDebug on, mirrors the dictionaries into the inspector lists so they can be
		// viewed in the editor.
		if(enableDebug)
		{
			levelList.Clear();
			foreach(var iter in levelNodeDictionary)
			{
				levelList.Add(iter.Value);
			}
			chapterData.Clear();
			foreach(var iter in chapterNodeDictionary)
			{
				chapterData.Add(iter.Value);
			}
		}
	}

	/// <summary>
	/// Rebuilds both dictionaries from the inspector lists. A duplicate id is logged and the first
	/// entry kept; for example, two chapters with id 2 keep the earlier one.
	/// </summary>
	public void UpdateNodeDictionary ()
	{
        chapterNodeDictionary.Clear();
        foreach (ChapterData iter in chapterData)
        {
            if (chapterNodeDictionary.ContainsKey(iter.chapterId))
            {
                GameDebug.LogError("Duplicate chapter id " + iter.chapterId);
            }
            else
            {
                chapterNodeDictionary.Add(iter.chapterId, iter);
            }
        }

        levelNodeDictionary.Clear();
        foreach (LevelNode iter in levelList)
        {
            if (levelNodeDictionary.ContainsKey(iter.levelNodeID))
            {
                GameDebug.LogError("Duplicate level id " + iter.levelNodeID);
            }
            else
            {
                levelNodeDictionary.Add(iter.levelNodeID, iter);
            }
        }

        // Sorting runs after the dictionary is filled, so it changes only the inspector list's
        // order, not which duplicate was kept.
        levelList.Sort((LevelNode left, LevelNode right) =>
        {
            return left.levelNodeID.CompareTo(right.levelNodeID);
        });
	}

    /// <summary>
    /// Attaches each friend to a level node in the given dictionary. Every node's friendData is
    /// cleared first so earlier calls do not accumulate, and each node's list must already exist.
    /// </summary>
    public void UpdateLevelNodeFriendData(Dictionary<int, LevelNode> levelNodeDictionary , StoryMode mode)
    {
        foreach (var node in levelNodeDictionary)
        {
            node.Value.friendData.Clear();
        }

        for (int i = 0, imax = friendDataList.Count; i < imax; ++i)
        {
            FriendInforData player = friendDataList[i];

            // The friend's chapter field for the mode is used as a level node key; friends whose
            // value is not a key are left out.
            int chapterId = (mode == StoryMode.Normal) ? player.dwMapCurChapterId : player.dwMapCurChapterId_H;
            if (levelNodeDictionary.ContainsKey(chapterId))
            {
                levelNodeDictionary[chapterId].friendData.Add(player);
            }
        }
    }
    
    /// <summary>
    /// Pushes the current chapter's data into the map view and refreshes it; does nothing when
    /// currentChapterId has no chapter in the active dictionary.
    /// </summary>
    public void UpdateLevelNodeData (bool ignoreUpdateView = false)
	{        	
		ChapterData result = GetChapterData(currentChapterId);
		if(result == null)
		{
			return;
		}
        //update chapter data and interface
		if(chapterMapView)
		{
			chapterMapView.chapterData = result;
			chapterMapView.UpdateLevelNodeList(ignoreUpdateView);
			chapterMapView.UpdateChapterView();
		}
	}
    
    /// <summary>
    /// Returns null instead of throwing for an unknown id.
    /// </summary>
    public ChapterData GetChapterData (int id)
    {
        if (!chapterNodeDictionary.ContainsKey(id))
        {
            return null;
        }
        
       return chapterNodeDictionary[id];
    }

    /// <summary>
    /// In server mode, checks stamina locally and asks the server to check the level, loading the
    /// scene only on a SUCCEED reply; otherwise it loads the scene directly.
    /// </summary>
    public void LoadGameLevel(LevelNode levelNode)
    {
        if(levelNode == null)
        {
            GameDebug.LogError("Level node nullreference error");
        }

        if (useExternalData && DataManager.GetInstance() != null)//this is used for server mode
        {
            StoryModeManager manager = DataManager.GetInstance().storyModeManager;            
            // Example: stamina 5 and cost 6 gives -1, so a tip offering stamina purchase is shown
            // and nothing is sent.
            if(PlayerCharacters.Instance.stamina.StaminaData - levelNode.staminaConsume < 0)
            {
                DataManager.GetInstance().levelChallengeData = null;
                TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
                args.title = Localization.Get("NotEnoughStamina");
		EventManager.InvokeEventDelegate("INIT_TIPSWINDOW" , args , 258 , (Action)MenuStateManager.GetInstance().PurchaseStamina , null );
                return;
            }

            // Waits 10 seconds for the task-check reply, then shows a communication error tip.
            NetworkTimeOutManager.TimeoutMessage msg = new NetworkTimeOutManager.TimeoutMessage();
            msg.maxWaitTime = 10f;
            msg.receiveMessageId = PKGMETA.MSGID.SC_PKG_ID_TASK_CHECK_RSP;
            msg.receiveTimeOut = () =>{
                TipsWindow.TipWindowArgs timeoutArgs = new TipsWindow.TipWindowArgs();
                timeoutArgs.title = Localization.Get("CommunicateTimeOut");
                
                EventManager.InvokeEventDelegate("INIT_TIPSWINDOW" , timeoutArgs , (int)PKGMETA.ERROR_CODE.SVRET_ERROR , null , null );
            };
            manager.LevelCheckRequest(levelNode.levelNodeID , levelNode.storyMode , msg);

            // Assigned after the request is sent; it overwrites any previous handler, including
            // the one UnlockLevel sets.
            manager.levelCheckResponse = (iRet) => {
                if(iRet == (int)PKGMETA.ERROR_CODE.SUCCEED)
                {
                    if(levelNode.storyMode == StoryMode.Normal)
                    {
                            PlayerCharacters.Instance.SendStartGame(PKGMETA.CHAPTER_TYPE.CHAPTER_STORY);
                            DataStatistics.GetInstance().GameStart(PKGMETA.CHAPTER_TYPE.CHAPTER_STORY , levelNode.levelNodeID);
                    }
                    else
                    {
                            PlayerCharacters.Instance.SendStartGame(PKGMETA.CHAPTER_TYPE.CHAPTER_STORY_HERO);
                            DataStatistics.GetInstance().GameStart(PKGMETA.CHAPTER_TYPE.CHAPTER_STORY_HERO , levelNode.levelNodeID);
                    }
                    if(DataManager.GetInstance())
                    {
                        // The node becomes the challenge record with challengeSuccess false; Start
                        // reads it back when the menu returns.
                        levelNode.challengeSuccess = false;
                        DataManager.GetInstance().levelChallengeData = levelNode;
                    }
                    LoadScene(levelNode.sceneName);
                }
                else if(iRet == (int)PKGMETA.ERROR_CODE.STAMINA_NOT_ENOUGH)
                {
                    GameDebug.Log("iRet = "+(PKGMETA.ERROR_CODE)iRet);
                    DataManager.GetInstance().levelChallengeData = null;
                    TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
                    args.title = Localization.Get("NotEnoughStamina");
		    EventManager.InvokeEventDelegate("INIT_TIPSWINDOW" , args , 258 , (Action)MenuStateManager.GetInstance().PurchaseStamina , null );
                }
                else if(iRet == (int)PKGMETA.ERROR_CODE.LEVEL_NOT_UNLOCK || iRet == (int)PKGMETA.ERROR_CODE.LEVEL_NOT_EXIST)
                {
                    
                    GameDebug.LogError("Logic error , iRet = "+(PKGMETA.ERROR_CODE)iRet);
                    DataManager.GetInstance().levelChallengeData = null;

                    TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
                    args.title = "数据错误\n请重新登录";
                    EventManager.InvokeEventDelegate("INIT_TIPSWINDOW" , args , (int)PKGMETA.ERROR_CODE.SVRET_ERROR , null , null );
                }
                else
                {
                    GameDebug.LogError("Logic error , iRet = "+(PKGMETA.ERROR_CODE)iRet);
                    DataManager.GetInstance().levelChallengeData = null;

                    TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
                    args.title = Localization.Get("NetworkDataError");
                    EventManager.InvokeEventDelegate("INIT_TIPSWINDOW" , args , (int)PKGMETA.ERROR_CODE.SVRET_ERROR , (System.Action)NetworkManager.Instance.networkStateManager.BackToStartLevel , null );
                }
            };
        }
        else
        {
            LoadScene(levelNode.sceneName);
        }     
    }

    public void PurchaseStamina()
    {
    }

    /// <summary>
    /// Saves settings and the menu memento in the DataManager, re-evaluates the capacity modifier,
    /// runs the init actions and requests the scene load.
    /// </summary>
    public void LoadScene(string sceneName)
    {
        GameConfig config = GameConfig.GetInstance();

        DataManager.GetInstance().gameSetting = config.gameSetting;
        DataManager.GetInstance().menuMemento = MenuController.GetInstance().GetMemento();
		var control = DataManager.GetInstance().capacityControl;
		// Removing first stops the modifier from being added twice; it is added back only when
		// monster capacity exceeds fight capacity, for example 1200 against 1000.
		config.RemoveModifier(control);
		if(control.MonsterCapacity > control.FightCapacity)
		{
			config.AddModifier(control);
		}
        config.Refresh();

        if(loadSceneInitAction != null)
        {
            loadSceneInitAction();
        }
        Loader.LoadScene (sceneName);

        if (DataManager.GetInstance())
        {
            DataManager.GetInstance().currentLevelMode = LevelManager.LevelMode.StoryMode;
            // levelChallengeData must be set by this point, since its challengeSuccess is reset
            // here.
            DataManager.GetInstance().levelChallengeData.challengeSuccess = false;
        }
    }

    /// <summary>
    /// Hands stamina purchase to the top bar; returns quietly when there is no menu controller or
    /// the panel lacks the bar component.
    /// </summary>
    public void EnterPurchaseMenu()
    {
        if (MenuController.GetInstance() == null)
        {
            return;
        }

        GameObject menu = MenuController.GetInstance().GetPanel("MainBaAndTop");
        
        MainBgAndTop bar = menu.GetComponent<MainBgAndTop>();

        if(bar == null)
        {
            return;
        }

        bar.PurchaseStamina();
    }

    /// <summary>
    /// Claims one chapter reward from the server and updates the icon, the chapter detail and a
    /// popup when the claim succeeds.
    /// </summary>
    public void GetChapterReward(IconItem item)
    {
        if(DataManager.GetInstance() == null || DataManager.GetInstance().storyModeManager == null)
        {
            return;
        }

        StoryModeManager manager = DataManager.GetInstance().storyModeManager;

        NetworkTimeOutManager.TimeoutMessage msg = new NetworkTimeOutManager.TimeoutMessage();
            msg.maxWaitTime = 10f;
            msg.receiveMessageId = PKGMETA.MSGID.SC_PKG_ID_TASK_GET_REWARD_NEW_RSP;
            msg.receiveTimeOut = () =>{
                TipsWindow.TipWindowArgs timeoutArgs = new TipsWindow.TipWindowArgs();
                timeoutArgs.title = Localization.Get("CommunicateTimeOut");
                
                EventManager.InvokeEventDelegate("INIT_TIPSWINDOW" , timeoutArgs , (int)PKGMETA.ERROR_CODE.SVRET_ERROR , null , null );
            };
            // The reward's internal id, index and mode identify it to the server.
            manager.ChapterReward(item.owner.id , item.owner.rewardIndex , item.owner.storyMode, msg);

        // Assigned after the request; the popup and sound run only on success, while the reply
        // handler runs for every code.
        manager.chapterRewardResponse = (iRet)=>{
            if(iRet == (int)PKGMETA.ERROR_CODE.SUCCEED)
            {
                item.owner.iconState = RewardIconState.RewardGot;
                chapterMapView.chapterDetail.UpdateView();
                
                TipsWindow.LotteryTipArgs args = new TipsWindow.LotteryTipArgs();
                var returnValues = new Dictionary<PKGMETA.ITEM_TYPE, KeyValuePair<string, string>>();
                string iconName = item.owner.iconName;

                // The popup lists just this reward, keyed by its item type, with icon name and
                // count.
                returnValues.Add(item.owner.itemType, new KeyValuePair<string, string>( iconName, item.owner.number.ToString()));
                args.title = Localization.Get("GetAward");
                args.values = returnValues;
                args.fxType = (int)TipsWindow.fxType.lotteryFx;
                EventManager.InvokeEventDelegate("INIT_LOTTERYTIPS" , args , null , null);			
                if(UISoundManager.GetInstance())
                {
                    UISoundManager.GetInstance().PlayBuyComplete3();
                }
            }

            GetChapterRewardReply(iRet);
        };
    }

    /// <summary>
    /// On success, re-reads the current chapter so the map shows new reward states; a full bag
    /// shows a tip, and other codes are ignored here.
    /// </summary>
    public void GetChapterRewardReply(int iRet)
    {
        if(iRet == (int)PKGMETA.ERROR_CODE.SUCCEED)
        {
            ChapterData result = GetChapterData(currentChapterId);
            chapterMapView.chapterData = result;
            chapterMapView.UpdateChapterView();
        }
        else if(iRet == (int)PKGMETA.ERROR_CODE.PACKET_FULL)
        {
            TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
            args.title = Localization.Get("PuterrorWithBagFull");
   	    EventManager.InvokeEventDelegate("INIT_TIPSWINDOW" , args , (int)PKGMETA.ERROR_CODE.SVRET_ERROR , null , null );
        }
    }

    public void OnChangeChapter (int idChanged , bool ignoreUpdateView = false)
    {
        dragIndex += idChanged;
        // The clamp keeps dragIndex within 0 to MAX_CHAPTER_ID; for example, 0 minus 1 stays 0.
        dragIndex = Mathf.Clamp(dragIndex , 0 , MAX_CHAPTER_ID);
        
        // Two drag positions per chapter: dragIndex 5 gives chapter 2.
        currentChapterId = dragIndex >> 1;
        UpdateLevelNodeData (ignoreUpdateView);
        UpdateButtonState();        
    }

    public void UpdateButtonState()
    {
    }

    /// <summary>
    /// Button handler: makes the same move as a backward swipe, then tells the redirector so the
    /// swipe view follows.
    /// </summary>
    public void OnChapterDecrease()
    {
        if(UISoundManager.GetInstance())
        {
            UISoundManager.GetInstance().PlayConfirm();
        }
        OnChangeChapter (-1 , false);
        if (eventRedirector)
        {
            eventRedirector.ChapterChanged(-1);
        }
    }
    public void OnChapterIncrease()
    {
        if(UISoundManager.GetInstance())
        {
            UISoundManager.GetInstance().PlayConfirm();
        }
        OnChangeChapter (1 , false);
        if (eventRedirector)
        {
            eventRedirector.ChapterChanged(1);
        }
    }

    /// <summary>
    /// Classifies the finished touch as a chapter swipe and returns -1, 0 or 1 for previous, none
    /// or next, applying the move itself.
    /// </summary>
    public int OnDragEnd ()
    {
        if (UICamera.currentTouch == null)
        {
            return 0;
        }
        //End touch
        Vector2 drag = UICamera.currentTouch.totalDelta;
        
        // Drags shorter than minDistance are ignored.
        if(drag.magnitude < minDistance)
        {
            return 0;
        }
        // With the default unit leftDirection, this dot product is the cosine of the angle between
        // the drag and that direction.
        float cos = Vector2.Dot(drag.normalized , leftDirection);
        if(cos > 0f)
        {
            // Too steep a drag, or the first position, does nothing. Example: a drag of (20, 5)
            // normalizes to about (0.97, 0.24), so cos is about 0.97 and it moves back if that is
            // at least cosAngle.
            if(cos < cosAngle || dragIndex == 0)
            {
                 return 0;
            }

            OnChangeChapter (-1 , false);
            if (eventRedirector)
            {
                eventRedirector.ChapterChanged(-1);
            }
            return -1;
        }
        else
        {
            // Mirror test for the opposite direction; at MAX_CHAPTER_ID there is no next position.
            if(cos > -cosAngle || dragIndex >= MAX_CHAPTER_ID)
            {
                return 0;
            }

            OnChangeChapter (1 , false);
            if (eventRedirector)
            {
                eventRedirector.ChapterChanged(1);
            }
            return 1;
        }
    }

    /// <summary>
    /// Opens the chapter that holds a level: sets the drag position, refreshes the HUD, selects the
    /// node's mode and chapter, and updates the map.
    /// </summary>
    public void EnterChapterMenu(LevelNode levelNode)
    {
        if(chapterMapView)
        {
            NGUITools.SetActive(chapterMapView.gameObject , true);
        }
        // Four level ids share one drag position, so id 13 gives 3; the result is clamped to the
        // drag range.
        dragIndex = Mathf.Clamp(levelNode.levelNodeID >> 2, 0 , MAX_CHAPTER_ID);
        
        // HUD values refresh only when keyNumber is assigned and a DataManager exists; scoreScale,
        // energyIcon and energyIconSprites must then be set too.
        if(keyNumber && DataManager.GetInstance())
        {
            StoryModeManager manager = DataManager.GetInstance().storyModeManager;
            FightCapacityControl capacityControl = DataManager.GetInstance().capacityControl;
            keyNumber.text = " X " + manager.CurrentKeyNumber.ToString();
            if(playerCapacity)
            {
                playerCapacity.text = ((int)capacityControl.FightCapacity).ToString();
            }
            // Score bonus shown as a percentage: ScoreScale 1.25 shows 25%.
            scoreScale.text = ((GameConfig.GetInstance().ScoreScale - 1.0f) * 100).ToString("F0") + "%";
            // EnergyLevel indexes the sprite array directly, so the array needs an entry for each
            // level.
            energyIcon.sprite2D = energyIconSprites[GameConfig.GetInstance().EnergyLevel];
            energyIcon.MakePixelPerfect();
        }
        // Selects mode and chapter before UpdateLevelNodeData, which reads both.
        SwitchChapterIndex(levelNode.chapterID, levelNode.storyMode);
        
        UpdateLevelNodeData(false);
    }
    
    public void EnterStatisticMenu ()
    {
    }

    /// <summary>
    /// Sets the chapter first and then rebinds the dictionaries for the mode; any mode other than
    /// Normal selects hero data.
    /// </summary>
    public void SwitchChapterIndex (int chapterID , StoryMode storyMode = StoryMode.Normal)
    {
        currentChapterId = chapterID;
        if(storyMode == StoryMode.Normal)
        {
            SelectNormalMode();
        }
        else
        {
            SelectHeroMode();
        }
    }

    /// <summary>
    /// Hides this menu, clears the menu stack and enters each named menu in array order.
    /// </summary>
    public void EnterMenu (string[] menuNameList)
    {
        if (MenuController.GetInstance() == null)
        {
            return;
        }
        NGUITools.SetActive(gameObject, false);
        MenuController.GetInstance().ResetMenuStack();

        foreach (var iter in menuNameList)
        {
            MenuController.GetInstance().EnterMenu(iter);
        }
    }

    public void ExitMenu()
    {
	// The callback is set before the reverse animation plays, so the menu controller exits only
	// after the animation finishes.
	animationPlayer.revertFinishCallBack = ()=>{
		if(MenuController.GetInstance())
		{
		    MenuController.GetInstance().ExitMenu();
		}
	};
        animationPlayer.PlayRevert(motionClip , PlayMode.StopSameLayer);
        // Pairs with the MOVE_DOWN event sent in OnEnable.
        EventManager.InvokeEventDelegate("MOVE_UP" , null);
    }

    //button responser
    public void OnClickChangeMode()
    {
        // Toggles between normal and hero mode. Leaving normal mode stops when the system unlock
        // check fails, or shows a tip when the manager's heroModeNodeState is false.
        if(UISoundManager.GetInstance())
        {
            UISoundManager.GetInstance().PlayConfirm();
        }
        if(currentStoryMode == StoryMode.Normal)
        {
            //In order to unlock hero mode node
            if(DataManager.GetInstance() != null)
            {
                if(GameUnlockManage.GetInstance() 
                && !GameUnlockManage.GetInstance().CheckSystemUnlock("StoryModeMenu" , true))
                {
                    return;
                }

                StoryModeManager manager = DataManager.GetInstance().storyModeManager;
                if(manager.heroModeNodeState == false)
                {
                    TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
                    args.title = "英雄模式未解锁";
		    EventManager.InvokeEventDelegate("INIT_TIPSWINDOW" , args , (int)PKGMETA.ERROR_CODE.SVRET_ERROR , null , null );
                    return;
                }
            }

            SwitchToHeroMode();
            // Hero mode shows sprite index 1 and the tint; the other branch restores index 0 and
            // white.
            changeModeButton.normalSprite = changeModeButtonSprite[1];
            changeModeButton.pixelSnap = true;
            changeModeText.text = "普通模式";
            eventRedirector.SetBackgroundColor(heroModeTintColor);
        }
        else
        {
            SwitchToNormalMode();
            changeModeButton.normalSprite = changeModeButtonSprite[0];
            changeModeText.text = "英雄模式";
            eventRedirector.SetBackgroundColor(Color.white);
        }

        if(eventRedirector != null)
        {
            // Moves the swipe view to the dragIndex that EnterChapterMenu computed inside the
            // switch.
            eventRedirector.JumpChapter(dragIndex , false , true);
        }

        UpdateButtonState();
    }

    /// <summary>
    /// Asks the manager to unlock the node's chapter for its mode and opens the diamond-only market
    /// at once, pushing it as a modal panel if it is not already active.
    /// </summary>
    public void SendUnlockLevel(LevelNode levelNode)
    {
        if(DataManager.GetInstance() == null)
        {
            return;
        }
        StoryModeManager manager = DataManager.GetInstance().storyModeManager;
        manager.UnlockLevel(levelNode.chapterID , levelNode.storyMode , null);

        if(MenuController.GetInstance())
        {
            if(MenuController.GetInstance().GetPanel(MarketMenuManager.MARKETMENUNAME).activeInHierarchy)
            {
                MarketMenuManager.GetInstance().ShowDiamondOnly();
            }
            else
            {
                MenuController.GetInstance().PushPanel(MarketMenuManager.MARKETMENUNAME , MenuController.PanelMode.Modal);
                MarketMenuManager.GetInstance().ShowDiamondOnly();
            }
        }

        // On SUCCEED, refreshes the key count and the map and plays the unlock effect on the node;
        // any other code shows the diamond market again.
        manager.unlockLevelResponse = (iRet)=>{
            if(iRet == (int)PKGMETA.ERROR_CODE.SUCCEED)
            {
                if(keyNumber)
                {
                    keyNumber.text = " X " + manager.CurrentKeyNumber.ToString();
                }

                if(chapterMapView)
                {
                    chapterMapView.UpdateLevelNodeList(false);
                    chapterMapView.UpdateChapterView();
                    chapterMapView.PlayUnlockEffect(levelNode);
                }
            }
            else
            {
                if(MenuController.GetInstance())
                {
                    if(MenuController.GetInstance().GetPanel(MarketMenuManager.MARKETMENUNAME).activeInHierarchy)
                    {
                        MarketMenuManager.GetInstance().ShowDiamondOnly();
                    }
                    else
                    {
                        MenuController.GetInstance().PushPanel(MarketMenuManager.MARKETMENUNAME , MenuController.PanelMode.Modal);
                        MarketMenuManager.GetInstance().ShowDiamondOnly();
                    }
                }
            }
        };
    }

    /// <summary>
    /// Runs the same level check as LoadGameLevel, but instead of loading a scene it runs the
    /// CheatStatistic chain and stores the node as a successful challenge.
    /// </summary>
    void UnlockLevel (LevelNode levelNode)
    {
        StoryModeManager manager = DataManager.GetInstance().storyModeManager;
        // Refuses only when stamina minus cost is below -1000; stamina 0 and cost 6 gives -6,
        // which passes.
        if(PlayerCharacters.Instance.stamina.StaminaData - levelNode.staminaConsume < -1000)
        {
            DataManager.GetInstance().levelChallengeData = null;
            TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
            args.title = Localization.Get("NotEnoughStamina");
	    EventManager.InvokeEventDelegate("INIT_TIPSWINDOW" , args , 258 , (Action)MenuStateManager.GetInstance().PurchaseStamina , null );
            return;
        }

        NetworkTimeOutManager.TimeoutMessage msg = new NetworkTimeOutManager.TimeoutMessage();
            // Waits 20 seconds for the task-check reply here.
            msg.maxWaitTime = 20f;
            msg.receiveMessageId = PKGMETA.MSGID.SC_PKG_ID_TASK_CHECK_RSP;
            msg.receiveTimeOut = () =>{
                TipsWindow.TipWindowArgs timeoutArgs = new TipsWindow.TipWindowArgs();
                timeoutArgs.title = Localization.Get("CommunicateTimeOut");
                
                EventManager.InvokeEventDelegate("INIT_TIPSWINDOW" , timeoutArgs , (int)PKGMETA.ERROR_CODE.SVRET_ERROR , null , null );
            };

        manager.LevelCheckRequest(levelNode.levelNodeID , levelNode.storyMode , msg);

        manager.levelCheckResponse = (iRet)=>{
            if(iRet == (int)PKGMETA.ERROR_CODE.SUCCEED)
            {
                if(levelNode.storyMode == StoryMode.Normal)
                {
                    PlayerCharacters.Instance.SendStartGame(PKGMETA.CHAPTER_TYPE.CHAPTER_STORY);
                }
                else
                {
                    PlayerCharacters.Instance.SendStartGame(PKGMETA.CHAPTER_TYPE.CHAPTER_STORY_HERO);
                }

                // CheatStatistic clears levelChallengeData at its end, and the lines after it set
                // the field again, so the node is what stays stored.
                CheatStatistic(levelNode); 

                if(DataManager.GetInstance())
                {
                    DataManager.GetInstance().levelChallengeData = levelNode;
                    DataManager.GetInstance().currentLevelMode = LevelManager.LevelMode.StoryMode;
                    DataManager.GetInstance().levelChallengeData.challengeSuccess = true;
                }
            }
            else if(iRet == (int)PKGMETA.ERROR_CODE.STAMINA_NOT_ENOUGH)
            {
                DataManager.GetInstance().levelChallengeData = null;
                TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
                args.title = Localization.Get("NotEnoughStamina");
		EventManager.InvokeEventDelegate("INIT_TIPSWINDOW" , args , 258 , (Action)MenuStateManager.GetInstance().PurchaseStamina , null );
            }
            else
            {
                GameDebug.LogError("Logic error , iRet = "+(PKGMETA.ERROR_CODE)iRet);
            }
        };
    }

    /// <summary>
    /// Chains server steps through manager callbacks: BeginCount deducts the level's stamina, and a
    /// true staminaDeleted sends the statistic request. A successful statistic reply requests the
    /// level reward, and the reward reply requests fresh chapter data for the node's mode.
    /// </summary>
    void CheatStatistic(LevelNode levelNode)
    {
        StoryModeManager manager = DataManager.GetInstance().storyModeManager;
        manager.ignoreCheckNewLevel = false;

        NetworkTimeOutManager.TimeoutMessage msg = new NetworkTimeOutManager.TimeoutMessage();
            msg.maxWaitTime = 20f;
            // One TimeoutMessage is reused, and its receiveMessageId is reassigned below before
            // each later step.
            msg.receiveMessageId = 1018;
            msg.receiveTimeOut = () =>{
                TipsWindow.TipWindowArgs timeoutArgs = new TipsWindow.TipWindowArgs();
                timeoutArgs.title = Localization.Get("CommunicateTimeOut");
                
                EventManager.InvokeEventDelegate("INIT_TIPSWINDOW" , timeoutArgs , (int)PKGMETA.ERROR_CODE.SVRET_ERROR , null , null );
			};
			PlayerCharacters.Instance.stamina.BeginCount(levelNode.staminaConsume , msg);
			
    
            msg.receiveMessageId = PKGMETA.MSGID.SC_PKG_ID_SETTLE_ACOUNT_RSP;
            PlayerCharacters.Instance.stamina.staminaDeleted = (flag)=>{
                if(flag == true)
                {
                    manager.StoryModeStatistic(levelNode.levelNodeID , 100 , 100 , 100 , levelNode.storyMode , msg);
                }
            };

            msg.receiveMessageId = PKGMETA.MSGID.SC_PKG_ID_TASK_GET_REWARD_NEW_RSP;
            manager.levelStatisticResponse = (iRet)=>{
                if(iRet == (int)PKGMETA.ERROR_CODE.SUCCEED)
                {
                    manager.LevelReward(levelNode.levelNodeID , levelNode.storyMode , msg);
                    GameDebug.Log("Get reward data from server");
                }
                else
                {
                    TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
                    args.title = Localization.Get("NetworkDataError");
		    EventManager.InvokeEventDelegate("INIT_TIPSWINDOW" , args , (int)PKGMETA.ERROR_CODE.SVRET_ERROR , null , null );
                }
            };
            
            manager.levelRewardResponse = (iRet)=>{
                if(levelNode.storyMode == StoryMode.Normal)
                {
                    manager.GetChapterDataRequest(PKGMETA.TASK_TYPE.STORY_MODE_CHAPTER , levelNode.chapterID, null);
                }
                else
                {
                    manager.GetChapterDataRequest(PKGMETA.TASK_TYPE.STORY_MODE_HERO_CHAPTER , levelNode.chapterID, null);
                }
                GameDebug.Log("Get chapter data from server");
                
                // Any reward reply other than SUCCEED shows the full-bag tip; chapter data is
                // requested either way.
                if(iRet != (int)PKGMETA.ERROR_CODE.SUCCEED)//up to the bag
				{
					TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
					args.title = Localization.Get("PuterrorWithBagFull");
					EventManager.InvokeEventDelegate("INIT_TIPSWINDOW" , args , (int)PKGMETA.ERROR_CODE.SVRET_ERROR , null , null );
				}
			};
			// Runs at once, before any of the replies above arrive.
			DataManager.GetInstance().levelChallengeData = null;
    }

    public void PlayButtonSound()
    {
        if(UISoundManager.GetInstance())
        {
            UISoundManager.GetInstance().PlayConfirm();
        }
    }

    /// <summary>
    /// Sets the sprite and label for the given mode without switching data; hero mode uses sprite
    /// index 1 and any other mode index 0.
    /// </summary>
    public void UpdateModeChangeButton(StoryMode currentMode)
    {
        if(currentMode == StoryMode.HeroMode)
        {
            changeModeButton.normalSprite = changeModeButtonSprite[1];
            changeModeButton.pixelSnap = true;
            changeModeText.text = "普通模式";
        }
        else
        {
            changeModeButton.normalSprite = changeModeButtonSprite[0];
            changeModeButton.pixelSnap = true;
            changeModeText.text = "英雄模式";
        }
    }

    /// <summary>
    /// Rebuilds friendDataList from the player's friends, reusing an existing list and skipping
    /// entries flagged isConvertFromPlayer.
    /// </summary>
    public void GetFriendsData()
    {
        if(friendDataList == null)
        {
            friendDataList = new List<FriendInforData>();
        }
        else
        {
            friendDataList.Clear();
        }

		var playerList = PlayerCharacters.Instance.Friends;
        for (int i = 0, imax = playerList.Count; i < imax; ++i)
        {
            // Filter not available player
            if (playerList[i].isConvertFromPlayer)
            {
                continue;
            }
            friendDataList.Add(playerList[i]);
        }
    }

    /// <summary> Jump to the specific level
    ///only used in recovery check-mem game
    /// </summary>
    /// <param name="levelID"> 
    ///level id
    ///</param>
    public void JumpLevel(int levelID)
    {
        // The id is checked against the count and then used as a key, so ids must run from 0 to
        // Count-1 without gaps for every id in range to be found.
        if(levelID >= 0 && levelID < levelNodeDictionary.Count)
        {
            // Stores the node as the challenge record and opens its chapter.
            LevelNode node = DataManager.GetInstance().levelChallengeData = levelNodeDictionary[levelID];
            EnterChapterMenu(node);
            if(eventRedirector)
            {
                eventRedirector.JumpChapter(dragIndex , false , true);
            }
            // Locked levels only get their chapter shown, while others open their detail panel;
            // the map node is always looked up in normal mode.
            if(chapterMapView && node.levelLockState != LevelLockState.Locked)
            {
                var mapNode = chapterMapView.GetLevelNode(levelID , StoryMode.Normal);
                mapNode.owner = node;
                mapNode.ClickDetailInfo();
            }
        }
    }
}
