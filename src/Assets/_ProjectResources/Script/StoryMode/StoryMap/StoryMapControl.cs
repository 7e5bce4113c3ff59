/*
 * Runs a chapter-based level map for story mode. For each mode (index 0 or 1 of nodeRoot) it keeps
 * a root object with one child per chapter, and each chapter's children carry LevelNodeControl
 * components. Each update activates the mode's root and gathers node controls: every chapter on
 * the first pass, then only the chapter at controller.DragIndex. It binds each node to its entry
 * in the controller's LevelNodeDictionary and to shared panels. LineProcess then links each node
 * to the next one and chooses which connecting lines light up or animate. Line-finished callbacks
 * pass control to the next node or, at a chapter boundary, to AutoChangeChapter.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class StoryMapControl : MonoBehaviour
{
	/// <summary>
	/// One mode's map: root is the object toggled when switching modes, and rootNode holds its
	/// chapter objects, indexed by chapter position.
	/// </summary>
	[Serializable]
	public class RootNodeData
	{
		public GameObject root;

		public List<GameObject> rootNode;
	}

	public UIFont fontMat;

	/// <summary>
	/// Fonts whose material is reset from matRef every time a node is configured, so each node
	/// starts from the materials captured in Awake.
	/// </summary>
	[Tooltip("Simple Normal Hard")]
	public UIFont[] levelNumberColor;

	public GameObject fullScreenCollider;

	/// <summary>
	/// Index 0 is used for every non-hero mode and index 1 for HeroMode. Lookups cast StoryMode to
	/// an index here, so fewer than two entries is logged as an error by the lookup methods.
	/// </summary>
	public List<RootNodeData> nodeRoot;

	public ChapterDetailControl chapterDetail;

	public GameObject unlockFx;

	public GameObject unlockSfx;

	public Action<int> OnChapterChange;

	internal StoryModeController controller;

	internal StoryModeController.ChapterData chapterData;

	/// <summary>
	/// Snapshot of each levelNumberColor material taken in Awake, parallel to levelNumberColor by
	/// index.
	/// </summary>
	private Material[] matRef;

	/// <summary>
	/// Holds either the current chapter's nodes (after GetNodeList) or every node of the mode
	/// (after UpdateAllLevelNodeList), always sorted by levelID; LineProcess walks whatever it
	/// holds.
	/// </summary>
	private List<LevelNodeControl> levelNodeControlList = new List<LevelNodeControl>();

	/// <summary>
	/// Set once the full pass in UpdateAllLevelNodeList has run; it switches UpdateLevelNodeList
	/// from the full pass to the per-chapter path.
	/// </summary>
	private bool hasInitialAll;

	private void Awake()
	{
		// Caches the starting materials before any node is configured, because node setup writes
		// them back into the shared fonts.
		matRef = new Material[levelNumberColor.Length];
		for (int i = 0; i < levelNumberColor.Length; i++)
		{
			matRef[i] = levelNumberColor[i].material;
		}
		// Registers GetLevelNode with the tutorial manager only when one exists, so the tutorial
		// can locate a level node by id.
		if ((bool)TutorialManage.GetInstance())
		{
			TutorialManage.GetInstance().GetLevelNodeGameObject = GetLevelNode;
		}
	}

	private void OnDisable()
	{
		// Hides the input-blocking collider so it does not stay up if the object is disabled while
		// a line animation is playing.
		fullScreenCollider.SetActive(false);
	}

	public int OnDragEnd()
	{
		return controller.OnDragEnd();
	}

	/// <summary>
	/// Always works on Normal-mode nodes, whatever the current mode. Each node gets its own clone
	/// of the 3D model chosen by casting monsterDifficulty to an index into levelNodeModels, so
	/// nodes never share a model instance.
	/// </summary>
	private void InitialAllLevelNodes()
	{
		List<LevelNodeControl> allLevelNode = GetAllLevelNode(StoryModeController.StoryMode.Normal);
		LevelNodeContainer3D instance = LevelNodeContainer3D.GetInstance();
		LevelNodeContainer3D.LevelNodeModel[] levelNodeModels = instance.levelNodeModels;
		foreach (LevelNodeControl item in allLevelNode)
		{
			item.owner = controller.LevelNodeDictionary[item.levelID];
			item.detailPanel = controller.getDetailPanel(item.owner.monsterDifficulty);
			item.friendPanel = controller.friendPanel;
			item.unlockLevelPanel = controller.unlockLevelPanel;
			item.unlockSfx = unlockSfx;
			item.fontMat = fontMat;
			item.levelNumberColor = levelNumberColor;
			int num = 0;
			int num2 = levelNumberColor.Length;
			while (num < num2)
			{
				levelNumberColor[num].material = matRef[num];
				num++;
			}
			StoryModeController.LevelNode owner = item.owner;
			int monsterDifficulty = (int)owner.monsterDifficulty;
			LevelNodeContainer3D.LevelNodeModel levelNodeModel = LevelNodeContainer3D.cloneNodeModel(levelNodeModels[monsterDifficulty]);
			instance.SetLevelNodeModel(item.levelIcon.gameObject, levelNodeModel);
			instance.InitModel(item.levelID, levelNodeModel, item.levelIcon);
		}
	}

	/// <summary>
	/// Collects the controls of every chapter in the given mode and activates all chapters and
	/// their children along the way. The sort runs after each chapter is appended, so the returned
	/// list ends up ordered by levelID across chapters.
	/// </summary>
	public List<LevelNodeControl> GetAllLevelNode(StoryModeController.StoryMode storyMode)
	{
		List<LevelNodeControl> list = new List<LevelNodeControl>();
		List<GameObject> list2 = nodeRoot[(int)storyMode].rootNode;
		if (chapterDetail.viewController == null)
		{
			chapterDetail.viewController = controller;
		}
		// The chapter at DragIndex and its two neighbours are activated first; the loop below then
		// activates every chapter anyway.
		GameObject gameObject = list2[controller.DragIndex];
		if (controller.DragIndex - 1 >= 0)
		{
			list2[controller.DragIndex - 1].SetActive(true);
		}
		if (controller.DragIndex + 1 < list2.Count)
		{
			list2[controller.DragIndex + 1].SetActive(true);
		}
		gameObject.SetActive(value: true);
		int count = list2.Count;
		for (int i = 0; i < count; i++)
		{
			gameObject = list2[i];
			gameObject.SetActive(value: true);
			int num = 0;
			foreach (Transform item in gameObject.transform)
			{
				LevelNodeControl component = item.GetComponent<LevelNodeControl>();
				num++;
				list.Add(component);
				item.gameObject.SetActive(value: true);
			}
			list.Sort((LevelNodeControl left, LevelNodeControl right) => left.levelID.CompareTo(right.levelID));
		}
		return list;
	}

	/// <summary>
	/// Fills levelNodeControlList with only the chapter at DragIndex, sorted by levelID, and
	/// returns the number of chapters in the mode rather than the number of nodes.
	/// </summary>
	public int GetNodeList(StoryModeController.StoryMode storyMode)
	{
		if (nodeRoot.Count < 2)
		{
			GameDebug.LogError("Invalid node root array dimension " + nodeRoot.Count);
			return 0;
		}
		List<GameObject> list = nodeRoot[(int)storyMode].rootNode;
		if (chapterDetail.viewController == null)
		{
			chapterDetail.viewController = controller;
		}
		GameObject gameObject = list[controller.DragIndex];
		if (controller.DragIndex - 1 >= 0)
		{
			list[controller.DragIndex - 1].SetActive(true);
		}
		if (controller.DragIndex + 1 < list.Count)
		{
			list[controller.DragIndex + 1].SetActive(true);
		}
		gameObject.SetActive(value: true);
		levelNodeControlList.Clear();
		int num = 0;
		foreach (Transform item in gameObject.transform)
		{
			LevelNodeControl component = item.GetComponent<LevelNodeControl>();
			num++;
			levelNodeControlList.Add(component);
		}
		levelNodeControlList.Sort((LevelNodeControl left, LevelNodeControl right) => left.levelID.CompareTo(right.levelID));
		return list.Count;
	}

	/// <summary>
	/// Older per-chapter setup that uses 2D icons. The icon set is picked by levelID % 4; for
	/// example, level 9 uses iconControl[1] and iconBottom[1].
	/// </summary>
	public int UpdateLevelNodeList_old(bool ignoreUpdateView = false)
	{
		if (DataManager.GetInstance() == null)
		{
			return 0;
		}
		if (chapterData.storyMode == StoryModeController.StoryMode.HeroMode)
		{
			nodeRoot[1].root.SetActive(value: true);
			nodeRoot[0].root.SetActive(value: false);
		}
		else
		{
			nodeRoot[1].root.SetActive(value: false);
			nodeRoot[0].root.SetActive(value: true);
		}
		int nodeList = GetNodeList(chapterData.storyMode);
		StoryModeManager storyModeManager = DataManager.GetInstance().storyModeManager;
		storyModeManager.UpdateEvalutionState(chapterData.chapterId, chapterData.storyMode);
		int num3 = 0;
		LevelNodeContainer instance = LevelNodeContainer.GetInstance();
		LevelNodeContainer.IconResource[] iconControl = instance.GetIconControl(chapterData.storyMode);
		LevelNodeContainer.BottomIcon[] iconBottom = instance.GetIconBottom(chapterData.storyMode);
		foreach (LevelNodeControl levelControlNode in levelNodeControlList)
		{
			if (!controller.LevelNodeDictionary.ContainsKey(levelControlNode.levelID))
			{
				GameDebug.LogError("Invalid level id " + levelControlNode.levelID);
				continue;
			}
			levelControlNode.owner = controller.LevelNodeDictionary[levelControlNode.levelID];
			num3 += levelControlNode.owner.appraiseLevel;
			levelControlNode.detailPanel = controller.getDetailPanel(levelControlNode.owner.monsterDifficulty);
			levelControlNode.friendPanel = controller.friendPanel;
			levelControlNode.unlockLevelPanel = controller.unlockLevelPanel;
			levelControlNode.unlockSfx = unlockSfx;
			levelControlNode.fontMat = fontMat;
			levelControlNode.levelNumberColor = levelNumberColor;
			int num4 = 0;
			int num5 = levelNumberColor.Length;
			while (num4 < num5)
			{
				levelNumberColor[num4].material = matRef[num4];
				num4++;
			}
			LevelNodeContainer.SetLevelNodeIcon(levelControlNode.levelIcon.gameObject, iconControl[levelControlNode.levelID % 4], iconBottom[levelControlNode.levelID % 4]);
			LevelNodeContainer.InitIcon(levelControlNode.levelID, iconControl, levelControlNode.levelIcon);
			LevelNodeContainer.BottomIcon bottomIcon = iconBottom[levelControlNode.levelID % 4];
			levelControlNode.keyLockedIcon = bottomIcon.keyLockedIcon;
			levelControlNode.lockIcon = bottomIcon.lockIcon;
			levelControlNode.starBg = bottomIcon.starBg;
			levelControlNode.bottomLight = bottomIcon.bottomLight;
		}
		LineProcess(storyModeManager, ignoreUpdateView);
		return nodeList;
	}

	/// <summary>
	/// Returns the chapter count from GetNodeList. The first call is routed to
	/// UpdateAllLevelNodeList, which returns the mode's node count instead and is called with
	/// default arguments.
	/// </summary>
	public int UpdateLevelNodeList(bool ignoreUpdateView = false)
	{
		if (!hasInitialAll)
		{
			return UpdateAllLevelNodeList();
		}
		// Without a DataManager nothing is configured and 0 is returned.
		if (DataManager.GetInstance() == null)
		{
			return 0;
		}
		if (chapterData.storyMode == StoryModeController.StoryMode.HeroMode)
		{
			nodeRoot[1].root.SetActive(value: true);
			nodeRoot[0].root.SetActive(value: false);
		}
		else
		{
			nodeRoot[1].root.SetActive(value: false);
			nodeRoot[0].root.SetActive(value: true);
		}
		int nodeList = GetNodeList(chapterData.storyMode);
		StoryModeManager storyModeManager = DataManager.GetInstance().storyModeManager;
		// Evaluation state is refreshed before the loop, so the LineProcess call below sees the
		// current level data.
		storyModeManager.UpdateEvalutionState(chapterData.chapterId, chapterData.storyMode);
		int num = 0;
		// Nodes whose id is missing from LevelNodeDictionary are skipped; UpdateLevelNode has
		// already logged them.
		foreach (LevelNodeControl levelNodeControl in levelNodeControlList)
		{
			if (!UpdateLevelNode(levelNodeControl))
			{
				continue;
			}
			num += levelNodeControl.owner.appraiseLevel;
		}
		LineProcess(storyModeManager, ignoreUpdateView);
		return nodeList;
	}

	/// <summary>
	/// One-time full pass: it configures every node of the current mode, builds the 3D models, and
	/// runs LineProcess over all of them. Later calls return 0 because hasInitialAll is set at the
	/// end.
	/// </summary>
	public int UpdateAllLevelNodeList(bool ignoreUpdateView = false)
	{
		if (hasInitialAll)
		{
			return 0;
		}
		if (DataManager.GetInstance() == null)
		{
			return 0;
		}
		if (chapterData.storyMode == StoryModeController.StoryMode.HeroMode)
		{
			nodeRoot[1].root.SetActive(value: true);
			nodeRoot[0].root.SetActive(value: false);
		}
		else
		{
			nodeRoot[1].root.SetActive(value: false);
			nodeRoot[0].root.SetActive(value: true);
		}
		levelNodeControlList = GetAllLevelNode(chapterData.storyMode);
		int count = levelNodeControlList.Count;
		StoryModeManager storyModeManager = DataManager.GetInstance().storyModeManager;
		storyModeManager.UpdateEvalutionState(chapterData.chapterId, chapterData.storyMode);
		int num = 0;
		foreach (LevelNodeControl levelNodeControl in levelNodeControlList)
		{
			if (!UpdateLevelNode(levelNodeControl))
			{
				continue;
			}
			num += levelNodeControl.owner.appraiseLevel;
		}
		InitialAllLevelNodes();
		LineProcess(storyModeManager, ignoreUpdateView);
		hasInitialAll = true;
		return count;
	}

	/// <summary>
	/// Binds one node to its level data and to the controller's panels. Returns false and leaves
	/// the node untouched when the id is not in LevelNodeDictionary, so callers can skip it.
	/// </summary>
	public bool UpdateLevelNode(LevelNodeControl levelControllNode)
	{
		if (!controller.LevelNodeDictionary.ContainsKey(levelControllNode.levelID))
		{
			GameDebug.LogError("Invalid level id " + levelControllNode.levelID);
			return false;
		}
		levelControllNode.owner = controller.LevelNodeDictionary[levelControllNode.levelID];
		levelControllNode.detailPanel = controller.getDetailPanel(levelControllNode.owner.monsterDifficulty);
		levelControllNode.friendPanel = controller.friendPanel;
		levelControllNode.unlockLevelPanel = controller.unlockLevelPanel;
		levelControllNode.unlockSfx = unlockSfx;
		levelControllNode.fontMat = fontMat;
		levelControllNode.levelNumberColor = levelNumberColor;
		int i = 0;
		for (int num = levelNumberColor.Length; i < num; i++)
		{
			levelNumberColor[i].material = matRef[i];
		}
		return true;
	}

	/// <summary>
	/// Recomputes the chapter's stars and reward states, then refreshes the chapter detail panel.
	/// It does nothing until both chapterData and chapterDetail are set.
	/// </summary>
	public void UpdateChapterView()
	{
		if (chapterData == null)
		{
			return;
		}
		if (chapterDetail == null)
		{
			return;
		}
		List<StoryModeController.LevelNode> list = new List<StoryModeController.LevelNode>();
		foreach (StoryModeController.LevelNode levelNode in controller.levelList)
		{
			if (levelNode.chapterID == chapterData.chapterId)
			{
				list.Add(levelNode);
			}
		}
		int num = 0;
		// With local data, stars are the sum of appraiseLevel over passed levels of this chapter
		// and are written back to chapterData. With external data, the stored currentStar is
		// trusted as is.
		if (!controller.useExternalData)
		{
			foreach (StoryModeController.LevelNode item in list)
			{
				if (item.levelLockState == StoryModeController.LevelLockState.Passed)
				{
					num += item.appraiseLevel;
				}
			}
			chapterData.currentStar = num;
		}
		else
		{
			num = chapterData.currentStar;
		}
		// Rewards only move from not-satisfied to satisfied, never back. For example, conditions
		// {5,10,15} with 12 stars flip the first two entries.
		for (int i = 0; i < chapterData.rewardCondition.Length; i++)
		{
			if (chapterData.rewardCondition[i] <= num && chapterData.reward[i].iconState == StoryModeController.RewardIconState.ConditionNotSatisfied)
			{
				chapterData.reward[i].iconState = StoryModeController.RewardIconState.ConditionSatisfied;
			}
		}
		chapterDetail.owner = chapterData;
		chapterDetail.UpdateView();
	}

	/// <summary>
	/// Plays the visual unlock effect on the matching node, and plays the sound only when unlockSfx
	/// exists and has an AudioSource.
	/// </summary>
	public void PlayUnlockEffect(StoryModeController.LevelNode levelNode)
	{
		LevelNodeControl levelNode2 = GetLevelNode(levelNode.levelNodeID, levelNode.storyMode);
		levelNode2.PlayUnlockEffect(unlockFx);
		if ((bool)unlockSfx && (bool)unlockSfx.GetComponent<AudioSource>())
		{
			unlockSfx.GetComponent<AudioSource>().Play();
		}
	}

	/// <summary>
	/// Assumes four levels per chapter object: levelId &gt;&gt; 2 selects the chapter, so level 9
	/// is searched in rootNode[2]. Returns null when that chapter index is out of range or no child
	/// has the id.
	/// </summary>
	public LevelNodeControl GetLevelNode(int levelId, StoryModeController.StoryMode storyMode)
	{
		if (nodeRoot.Count < 2)
		{
			GameDebug.LogError("Invalid node root array dimension " + nodeRoot.Count);
			return null;
		}
		List<GameObject> list = nodeRoot[(int)storyMode].rootNode;
		int num = levelId >> 2;
		if (list.Count <= num)
		{
			return null;
		}
		GameObject gameObject = list[num];
		foreach (Transform item in gameObject.transform)
		{
			LevelNodeControl component = item.GetComponent<LevelNodeControl>();
			if (component == null || component.levelID != levelId)
			{
				continue;
			}
			return component;
		}
		return null;
	}

	/// <summary>
	/// Normal-mode lookup that returns the node's detail button object, or null when the node is
	/// not found.
	/// </summary>
	public GameObject GetLevelNode(int levelID)
	{
		LevelNodeControl levelNode = GetLevelNode(levelID, StoryModeController.StoryMode.Normal);
		if (levelNode == null)
		{
			return null;
		}
		return levelNode.detailInfoButton.gameObject;
	}

	/// <summary>
	/// Walks levelNodeControlList in order. For each node it sets nextNodeControl, chains
	/// line-finished callbacks, and chooses between refreshing and resetting the view and between
	/// lighting, animating, or disabling lines.
	/// </summary>
	public void LineProcess(StoryModeManager modelManager, bool ignoreUpdateView = false)
	{
		// num is the 1-based position of the current node, so levelNodeControlList[num] is the
		// following node.
		int num = 1;
		bool canUpdateView = true;
		foreach (LevelNodeControl levelNodeControl in levelNodeControlList)
		{
			StoryModeController.LevelNode owner = levelNodeControl.owner;
			// canUpdateView is read before this node's own unlock check. A node that starts a
			// light-up animation therefore makes the following node reset its view instead of
			// refreshing it.
			if (canUpdateView && !ignoreUpdateView)
			{
				levelNodeControl.UpdateView();
			}
			else
			{
				levelNodeControl.ResetView();
			}
			if (num == levelNodeControlList.Count)
			{
				// The last node in the list has no successor in the list, so its next node is
				// looked up by levelID + 1, which may sit in the next chapter.
				levelNodeControl.nextNodeControl = GetLevelNode(levelNodeControl.levelID + 1, chapterData.storyMode);
			}
			else
			{
				levelNodeControl.nextNodeControl = levelNodeControlList[num];
			}
			if ((bool)levelNodeControl.lineControl && (bool)levelNodeControl.nextNodeControl)
			{
				// The same chapter index means the line's end hides the blocking collider and
				// hands off to the next node. A different chapter index means a successful line
				// end moves to the next chapter.
				if (levelNodeControl.levelID >> 2 == levelNodeControl.nextNodeControl.levelID >> 2)
				{
					// Captured so the callback reads this specific node's nextNodeControl when the
					// animation finishes.
					LevelNodeControl tempDataPointer = levelNodeControl;
					levelNodeControl.lineControl.animationOver = delegate(bool flag)
					{
						if (flag)
						{
							fullScreenCollider.SetActive(value: false);
						}
						tempDataPointer.nextNodeControl.AnimationOver(flag);
					};
				}
				else
				{
					LevelNodeControl tempDataPointer = levelNodeControl;
					levelNodeControl.lineControl.animationOver = delegate(bool flag)
					{
						if (flag)
						{
							AutoChangeChapter(tempDataPointer.nextNodeControl);
						}
					};
				}
			}
			num++;
			// Nodes without a line control stop here, so canUpdateView is not reset by them.
			if (!(levelNodeControl.lineControl != null))
			{
				continue;
			}
			// Both this node's outgoing line and its incoming line are hidden first; the branches
			// below decide what to show again.
			levelNodeControl.lineControl.lineNode.gameObject.SetActive(value: false);
			((UIRect)levelNodeControl.lineControl.lineNode).parent.gameObject.SetActive(value: false);
			if (levelNodeControl.previousLineControl != null)
			{
				levelNodeControl.previousLineControl.lineNode.gameObject.SetActive(value: false);
				((UIRect)levelNodeControl.previousLineControl.lineNode).parent.gameObject.SetActive(value: false);
			}
			// This node unlocks a new level only if it is the mode's current max level and the
			// manager's change flag has the NewLevelUnlock bit set.
			bool flag2 = ((owner.storyMode == StoryModeController.StoryMode.HeroMode) ? (modelManager.HeroModeMaxLevelID == owner.levelNodeID) : (modelManager.CurrentMaxLevelID == owner.levelNodeID));
			bool flag3 = false;
			if (flag2)
			{
				flag3 = (modelManager.LevelChangeFlag & StoryModeManager.LevelChange.NewLevelUnlock) != 0;
			}
			if (flag3)
			{
				// The new unlock plays the full line animation and shows the full-screen collider
				// to block input until the animation callback hides it.
				levelNodeControl.lineControl.PlayLightUpAnimation();
				canUpdateView = false;
				fullScreenCollider.SetActive(value: true);
				continue;
			}
			canUpdateView = true;
			if (owner.levelLockState == StoryModeController.LevelLockState.Passed)
			{
				// A passed node lights its line without the effect only when the level after the
				// mode's max level exists and has a non-zero lock state.
				int num2 = ((owner.storyMode == StoryModeController.StoryMode.Normal) ? modelManager.CurrentMaxLevelID : modelManager.HeroModeMaxLevelID);
				if (controller.LevelNodeDictionary.ContainsKey(num2 + 1))
				{
					StoryModeController.LevelNode levelNode = controller.LevelNodeDictionary[num2 + 1];
					if (levelNode.levelLockState != 0)
					{
						levelNodeControl.lineControl.PlayLightUpAnimation(playEffect: false);
					}
				}
			}
			else
			{
				levelNodeControl.lineControl.DisableLineNode();
				if ((bool)levelNodeControl.previousLineControl)
				{
					levelNodeControl.previousLineControl.DisableLineNode();
				}
			}
			// Nodes with a zero lock state, or with no incoming line, get no incoming-line
			// handling.
			if (owner.levelLockState == 0 || !levelNodeControl.previousLineControl)
			{
				continue;
			}
			if (!flag3 && owner.levelLockState == StoryModeController.LevelLockState.Unlocked)
			{
				// For an unlocked node, the incoming line's end triggers this node's
				// AnimationOver.
				levelNodeControl.previousLineControl.animationOver = levelNodeControl.AnimationOver;
			}
			if (!flag3)
			{
				levelNodeControl.previousLineControl.PlayLightUpAnimation(playEffect: false);
			}
		}
	}

	/// <summary>
	/// Returns the last valid chapter index for the mode, or 0 after logging when nodeRoot has
	/// fewer than two entries.
	/// </summary>
	public int GetMaxChapterId(StoryModeController.StoryMode storyMode)
	{
		if (nodeRoot.Count < 2)
		{
			GameDebug.LogError("Invalid node root array dimension " + nodeRoot.Count);
			return 0;
		}
		List<GameObject> rootNode = nodeRoot[(int)storyMode].rootNode;
		return rootNode.Count - 1;
	}

	/// <summary>
	/// Called when a line that crosses chapters finishes. It asks the controller to move forward
	/// one chapter, plays the incoming line of the first node there, and raises OnChapterChange
	/// with +1.
	/// </summary>
	public void AutoChangeChapter(LevelNodeControl levelNodeControl)
	{
		if (levelNodeControl == null)
		{
			return;
		}
		controller.OnChangeChapter(1, ignoreUpdateView: false);
		levelNodeControl.ResetView();
		if ((bool)levelNodeControl.previousLineControl)
		{
			levelNodeControl.previousLineControl.PlayLightUpAnimation();
			// When the animation ends successfully, the blocking collider is hidden; then the
			// node's animation end and a view refresh run.
			levelNodeControl.previousLineControl.animationOver = delegate(bool flag)
			{
				if (flag)
				{
					fullScreenCollider.SetActive(value: false);
				}
				levelNodeControl.AnimationOver(flag);
				levelNodeControl.UpdateView();
			};
		}
		if (OnChapterChange != null)
		{
			OnChapterChange(1);
		}
	}

	/// <summary>
	/// Rebuilds nodeRoot from direct children named "NormalMode" or "HeroMode" in hierarchy order,
	/// so their sibling order decides which index each mode gets.
	/// </summary>
	public void GetNodeRoot()
	{
		nodeRoot = new List<RootNodeData>();
		foreach (Transform item in base.transform)
		{
			if (item.name == "NormalMode" || item.name == "HeroMode")
			{
				RootNodeData rootNodeData = new RootNodeData();
				rootNodeData.root = item.gameObject;
				rootNodeData.rootNode = new List<GameObject>();
				nodeRoot.Add(rootNodeData);
			}
		}
		foreach (RootNodeData item2 in nodeRoot)
		{
			foreach (Transform item3 in item2.root.transform)
			{
				item2.rootNode.Add(item3.gameObject);
			}
			// Chapters are ordered by the number in their name: "LevelNodeList3" becomes "03",
			// which parses to 3. Any other text in the name makes int.Parse throw.
			item2.rootNode.Sort(delegate(GameObject left, GameObject right)
			{
				int value2 = int.Parse(left.name.Replace("LevelNodeList", "0"));
				int value3 = int.Parse(right.name.Replace("LevelNodeList", "0"));
				return value2.CompareTo(value3);
			});
		}
	}

	/// <summary>
	/// Returns the local position of the chapter at DragIndex, clamped to the last chapter when
	/// DragIndex is past the end.
	/// </summary>
	public Vector3 GetTargetPosition()
	{
		List<GameObject> list = nodeRoot[(int)chapterData.storyMode].rootNode;
		int dragIndex = controller.DragIndex;
		if (list.Count <= dragIndex)
		{
			return list[list.Count - 1].transform.localPosition;
		}
		return list[controller.DragIndex].transform.localPosition;
	}

	/// <summary>
	/// The scrolled object is the current mode's root.
	/// </summary>
	public GameObject GetScrollObject()
	{
		return nodeRoot[(int)chapterData.storyMode].root;
	}
}
