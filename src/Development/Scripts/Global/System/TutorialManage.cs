/*
 * Runs a scripted, step-by-step UI tutorial for a Unity scene. Awake indexes the
 * inspector-configured entries by step key. ActiveTutorial or the public SetUp methods call
 * StartTutorialItem, which checks the player's progress and the open menu, instantiates the
 * entry's prefab and reads its StepEditor task list. NextStep then shows a dialog or polls for the
 * task's target object and masks, highlights or hooks it; StepDone, called directly or through
 * EventManager, advances currentStep. When the list ends, StepDone destroys the prefabs and chains
 * to the entry's nextTutorialStep. tutorialIndex, currentStep, step and currentObject are the
 * state these calls share and reset.
 */
using Growth;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialManage : MonoBehaviour
{
	/// <summary>
	/// Values run from 0 upward in declaration order, so AllTutorialsDone equals the number of real
	/// steps (35) and NoneBegin (-1) means "no step". CheckItemIsDone compares these ints with
	/// doneTutorialItemIDs, so inserting or reordering entries shifts what each stored id refers
	/// to.
	/// </summary>
	public enum TutorialDoneStep
	{
		NoneBegin = -1,

		Tutorial_1StoryMode1,                      // 第一次进入关卡模式
		Tutorial_2MainLine_StoryModel1,            // 进入1-1
		Tutorial_3RoleUpGrade,                     // 升级1级
        Tutorial_3RoleUpGrade_1,                   // 升级1级-step1
        Tutorial_3RoleUpGrade_2,                   // 升级1级-step2
        Tutorial_3RoleUpGrade_4,                   // 升级1级-step4
        Tutorial_4StoryMode2,                      // 进入1-2
		Tutorial_5MainLine_StoryMode2Done,         // 1-2 done
		Tutorial_6Dialog_ChangeEquip,              // 第一次替换装备对话
		Tutorial_7ChangeEquip,                     // 替换装备
		Tutorial_8StoryMode3,                      // 进入1-3
		Tutorial_9StoryMode3_done,                 // 1-3 done
		Tutorial_10Dialog_Mount,                   // 第一次坐骑对话
		Tutorial_11ChangeMount,                    // 替换坐骑
        Tutorial_12StoryMode4,                     // 进入1-4
		Tutorial_13MianLine_StoryMode4,            // 1-4 done
		Tutorial_14Dialog_RoleUpgrade,             // 第一次升级对话
		Tutorial_15RoleUpgradeToTop,               // 第一次升级
        Tutorial_15RoleUpgradeToTop_1,             // 第一次升级step1
        Tutorial_15RoleUpgradeToTop_2,             // 第一次升级step2
        Tutorial_15RoleUpgradeToTop_3,             // 第一次升级step3
        Tutorial_15RoleUpgradeToTop_4,             // 第一次升级step4
        Tutorial_16CallMaterial,                   // 呼叫支援
        Tutorial_17ContinueStrength,               // 继续强化
		Tutorial_18MainLine_StoryMode5,            // 进入1-5
		Tutorial_19MainLine_StoryMode5_Done,       // 1-5 done
		Tutorial_20MainLine_CallWeapone,           // 呼叫武器
        Tutorial_20MainLine_CallWeapon_Other,      // 其余武器
		Tutorial_21ChangeWeapon,                   // 替换武器
		Tutorial_22MainLine_StoryMode8_Done,       // 1-8 done
		Tutorial_23MainLine_KevinUpStar,           // kevin升星
		Tutorial_24Dialog_All,                     // 所有对话
		Tutorial_25Unlock_StoryMode9,              // 解鎖寵物
        Tutorial_26EndlessModel,                   // 疯狂玛丽隆
        Tutorial_27EndlessModel_Done,              // 疯狂玛丽隆done
		AllTutorialsDone,
	}

	/// <summary>
	/// Event names registered with EventManager in InitTutorial and removed in OnDestroy; raising
	/// them calls NextStep, StepDone or ActiveTutorial.
	/// </summary>
	internal const string nextStep = "EventManage_NextStep";
	internal const string stepDone = "EventManage_StepDone";

	internal const string activeTutorial = "EventManage_ActiveTutorial";

	public bool isDebug;

	public GameObject maskManage, initMaskPanel, tipDialog;
	[Header("Panel Mask")]
	public GameObject maskLight, maskBlack;

	[Header("Tutorials")]
	public List<TutorialItem> launchTutorials;
	public List<TutorialItem> chainTutorials;
	public List<TutorialItem> otherTutorials;

	/// <summary>
	/// Entries from otherTutorials. StartTutorialItem uses them only when none of the entry's
	/// showInMenu menus is open.
	/// </summary>
	private Dictionary<TutorialDoneStep, TutorialItem> otherTutorialDic;

	/// <summary>
	/// Supplied from outside; FindGameObject calls it with 1 for tasks flagged extrenLoad instead
	/// of searching by path.
	/// </summary>
	internal Func<int, GameObject> GetLevelNodeGameObject;

	internal Action<string> LoadLevel;
	
	internal Action advanceAction;

	/// <summary>
	/// Key of the running tutorial stored as an int; StartTutorialItem sets it and StepDone reports
	/// it as done.
	/// </summary>
	private int tutorialIndex;

	/// <summary>
	/// StepEditor of currentObject, cached by NextStep and cleared by StepDone when the last task
	/// finishes.
	/// </summary>
	private StepEditor step;

	/// <summary>
	/// Index into step.taskItems of the task being shown.
	/// </summary>
	private int currentStep;

	/// <summary>
	/// Set when the task after the current dialog is also a dialog; StepDone then keeps tipDialog
	/// open and the black mask stays in place between the two.
	/// </summary>
	private bool nextStepIsDialog = false;

	private GameObject currentObject;

	/// <summary>
	/// Every prefab instantiated for the current tutorial; StepDone destroys them all when its task
	/// list ends.
	/// </summary>
	private List<GameObject> curTutorialList;

	internal float activeTime = 0.5f;

	internal bool isFromBillboard = true;

	private static TutorialManage instance = null;

	private GameObject highLightObj;

	/// <summary>
	/// Parsed pieces of a cloned-object button path, reused by FindGameObject across polling
	/// attempts until CheckGameObjectExist clears it.
	/// </summary>
	private ObjectPath path;

	public TutorialDoneStep GetTutorialIndex
	{
		get
		{
			return (TutorialDoneStep)tutorialIndex;
		}
	}

	/// <summary>
	/// Launch and chain entries keyed by itemKey. StartTutorialItem and CheckDoneTutorialChain
	/// index it directly, so every key they start must appear in one of those two lists.
	/// </summary>
	private Dictionary<TutorialDoneStep, TutorialItem> tutorials;

	private MenuController menuController;

	private DataManager dataManager;

	public static TutorialManage GetInstance()
	{
		// Falls back to a scene search when the cached instance is unset or destroyed; OnDisable
		// clears the cache so the next call searches again.
		if (!instance)
		{
			instance = FindObjectOfType(typeof(TutorialManage)) as TutorialManage;
		}

		return instance;
	}

	void Awake()
	{
        tutorials = new Dictionary<TutorialDoneStep, TutorialItem>();

		// Launch entries are added first, so on a duplicate key the launch entry is kept and the
		// chain entry below is skipped.
		foreach (TutorialItem tutorialItem in launchTutorials)
		{
			if (tutorials.ContainsKey(tutorialItem.itemKey))
                GameDebug.LogError("-----------------------> " + tutorialItem.itemKey.ToString());
			tutorials.Add(tutorialItem.itemKey, tutorialItem);
		}

		foreach (TutorialItem tutorialItem in chainTutorials)
		{
			if (tutorials.ContainsKey(tutorialItem.itemKey))
				continue;

			tutorials.Add(tutorialItem.itemKey, tutorialItem);
		}

		otherTutorialDic = new Dictionary<TutorialDoneStep, TutorialItem>();

		foreach (TutorialItem tutorialItem in otherTutorials)
		{
			if (otherTutorialDic.ContainsKey(tutorialItem.itemKey))
				continue;
			
			otherTutorialDic.Add(tutorialItem.itemKey, tutorialItem);
		}

		curTutorialList = new List<GameObject>();

		// Registers the EventManager handlers here rather than in Start so events raised before
		// the first frame are already handled.
		InitTutorial();
	}

	void OnDisable()
	{
		instance = null;
	}

	// Use this for initialization
	void Start()
	{
		menuController = MenuController.GetInstance();

		dataManager = DataManager.GetInstance();

		maskManage.SetActive(false);

		// With no player data there is no progress to check, so no tutorial is started.
		if (PlayerCharacters.Instance == null) return;

		if (PlayerCharacters.Instance.launchTutorial)
		{
			ActiveTutorial();
		}
	}

	void UnlockAllTutorial()
	{
		// Walks ids 0 to 34, every step before AllTutorialsDone, sending each to
		// TutorialStepDoneRequest with false; FindGameObject calls this when a button lookup
		// fails.
		for (int i = 0; i < 35; i++)
		{
			PlayerCharacters.Instance.TutorialStepDoneRequest((TutorialDoneStep)i, false);
		}
	}

	void OnDestroy()
	{
		EventManager.RemoveHandler(nextStep, NextStep);

		EventManager.RemoveHandler(stepDone, StepDone);

		EventManager.RemoveHandler(activeTutorial, ActiveTutorial);

		GetLevelNodeGameObject = null;

		LoadLevel = null;

		advanceAction = null;
	}

	void InitTutorial()
	{
		path = new ObjectPath();

		EventManager.RegisterHandler(nextStep, NextStep);

		EventManager.RegisterHandler(stepDone, StepDone);

		EventManager.RegisterHandler(activeTutorial, ActiveTutorial);
	}

	public void ActiveTutorial()
	{
		if (PlayerCharacters.Instance == null) return;
	
		// The done count reaching AllTutorialsDone (35) means every step is recorded, so nothing
		// is started.
		if (PlayerCharacters.Instance.doneTutorialItemIDs.Count >= (int)TutorialDoneStep.AllTutorialsDone)
		{
			return;
		}

		UpdateTutorial();

		// Set after UpdateTutorial, so a tutorial started on this first activation waits 0.5 s
		// before its first step, while later ones run NextStep at once.
		PlayerCharacters.Instance.launchTutorial = true;
	}

	void ShowPrincessDialog(StepEditor.TaskItem taskItem)
	{
		// Picks the dialog style from the task's role; after any role the initMaskPanel raised
		// during the transition is hidden.
		switch (taskItem.role)
		{
			case StepEditor.DialogRole.Role_Princess:

				tipDialog.SetActive(true);

				if (taskItem.isNeedIndicate)
					TipDialog.GetInstance().PresentPrincessDialog(taskItem.dialogString.ToString(), true, taskItem.type, -130, -60);
				else
					TipDialog.GetInstance().PresentPrincessDialog(taskItem.dialogString.ToString(), false, taskItem.type, -130, -60);
				break;

			case StepEditor.DialogRole.Role_Normal:

				tipDialog.SetActive(true);

				TipDialog.GetInstance().PresentRoleDialog(taskItem.dialogString.ToString());
				break;

			case StepEditor.DialogRole.Role_MuiltDialog:

				tipDialog.SetActive(true);

				TipDialog.GetInstance().PresentNoneRoleDialog(taskItem.dialogString.ToString());
				break;

			default:
				GameDebug.LogError("Unknown type " + taskItem.role, gameObject);
				break;
		}

		initMaskPanel.SetActive(false);
	}

	public void NextStep()
	{
		// The prefab is created lazily here only when StartTutorialItem or InitCurrentObject has
		// not already done so.
		if (currentObject == null)
		{
			currentObject = Instantiate(tutorials[(TutorialDoneStep)tutorialIndex].item) as GameObject;

			curTutorialList.Add(currentObject);
		}

		if (step == null)
		{
			step = currentObject.GetComponent<StepEditor>();
		}


		// A dialog task either waits for a highlight target (isNeedIndicate) or shows its text at
		// once; any other task goes to the polling coroutine without a yellow highlight.
		if (currentStep < step.taskItems.Length && step.taskItems[currentStep].isDialog)
		{
			StepEditor.TaskItem taskItem1 = step.taskItems[currentStep];

			// A dialog followed by another dialog gets the black mask; the last dialog in a run
			// gets the light mask.
			if (currentStep + 1 < step.taskItems.Length && step.taskItems[(currentStep + 1)].isDialog)
			{
				nextStepIsDialog = true;

				maskBlack.SetActive(true);

				maskLight.SetActive(false);
			}
			else
			{
				maskBlack.SetActive(false);

				maskLight.SetActive(true);
			}
						
			if (taskItem1.isNeedIndicate)
			{
				StartCoroutine(CheckGameObjectExist(0.0f, true, taskItem1));
			}
			else
			{
				
				ShowPrincessDialog(taskItem1);
			}
		}
		else
		{
			// Cleared so the coroutine always searches again instead of reusing the previous
			// step's target.
			highLightObj = null;

			StartCoroutine(CheckGameObjectExist(0.0f, false));
		}
	}

	IEnumerator CheckGameObjectExist(float time, bool isYellowHightLight, StepEditor.TaskItem taskItem = null)
	{
		highLightObj = null;

		// Clears the cached path so this step's btnPath is parsed afresh.
		path.Clean();

		int index = 0;

		// Polls every 0.2 s until the target exists and is active. index passes 50 after the 51st
		// lookup, so the search gives up after about 10.2 s of waiting, and a found-but-inactive
		// object is still used after that.
		while (highLightObj == null || !highLightObj.activeInHierarchy)
		{
			highLightObj = FindGameObject(step.taskItems[currentStep]);

			yield return new WaitForSeconds(0.2f);

			index++;

			if (index > 50)
			{
				GameDebug.LogWarning("High light gameObject is null.");
				break;
			}
		}

		if (highLightObj != null)
		{
			if (isYellowHightLight)
			{
				if (!maskManage.activeInHierarchy)
				{
					maskManage.SetActive(true);
				}

				// The yellow indicator is hidden unless another dialog follows.
				MaskGuiController.GetInstance().isHideYellowIndicate = (nextStepIsDialog) ? false : true;

				MaskGuiController.GetInstance().AddYellowHightLightMask(highLightObj);

				ShowPrincessDialog(taskItem);
			}
			else
			{
				AddMaskAndDelegate();
			}
		}
		else
		{
			// No target after the timeout: the transition panel is removed and the tutorial stalls
			// on this step until StepDone is raised.
			initMaskPanel.SetActive(false);
		}
	}

	void AddMaskAndDelegate()
	{
		// A masked task highlights the target with a finger that may be rotated; an unmasked task
		// only hooks a click callback on it and removes the mask.
		if (step.taskItems[currentStep].isMask)
		{
			if (!maskManage.activeInHierarchy)
			{
				maskManage.SetActive(true);
			}

			// If the target has gone since the search, the task is completed at once so the
			// tutorial does not stall.
			if (!highLightObj)
			{
				StepDone();
				GameDebug.LogWarning("High light gameObject is null.");
				initMaskPanel.SetActive(false);
				return;
			}

			// add yellow little finger light
			MaskGuiController.GetInstance().AddHighLightMask(highLightObj, step.taskItems[currentStep].fingerNeedRoate);
		}
		else
		{
			// click delegate
			MaskGuiController.GetInstance().AddClickDelegate(highLightObj);

			maskManage.SetActive(false);
		}

		initMaskPanel.SetActive(false);
	}

	GameObject FindGameObject(StepEditor.TaskItem taskItem)
	{
		GameObject highLightObj = null;

		string btnPath = taskItem.btnPath;

		string s = "(Clone)";

		if (taskItem == null)
		{
			return null;
		}

		// Tasks flagged extrenLoad take their target from GetLevelNodeGameObject instead of a
		// scene path.
		if (taskItem.extrenLoad)
		{
			highLightObj = GetLevelNodeGameObject(1);

			return highLightObj;
		}

		// Paths through an instantiated list item, with "(Clone)" before the end, or through a
		// chapter-map level node, cannot be found by name alone, because clones share names; the
		// clone segment is replaced by a child index.
		if ((btnPath.Contains(s) && !btnPath.EndsWith(s)) || (btnPath.Contains("ChapterMapMenu") && btnPath.Contains("LevelNode")))
		{
			// Parsing runs only while the cache is incomplete, so repeated polls within one step
			// reuse the split.
			if (string.IsNullOrEmpty(path.objName) || string.IsNullOrEmpty(path.objParentPath) || string.IsNullOrEmpty(path.objCloneName))
			{
				path.Clean();

				// Segments before the first one containing "(Clone)" (other than "tab(Clone)") or
				// equal to "LevelNode" form objParentPath, that segment is objCloneName, and the
				// rest form objName. Example: "Canvas/List/Item(Clone)/Btn/Icon" gives parent
				// "Canvas/List", clone "Item(Clone)" and name "Btn/Icon".
				string[] strTemp = btnPath.Split('/');

				bool parentParse = false;

				foreach (string str in strTemp)
				{
					if (parentParse)
					{
						if (string.IsNullOrEmpty(path.objName))
						{
							path.objName += str;
						}
						else
						{
							path.objName += "/";
							path.objName += str;
						}
					}
					else
					{
						if (str.Contains(s) && !str.Equals("tab(Clone)")
							|| str.Equals("LevelNode"))
						{
							path.objCloneName = str;
							parentParse = true;
						}
						else
						{
							if (string.IsNullOrEmpty(path.objParentPath))
							{
								path.objParentPath += str;
							}
							else
							{
								path.objParentPath += "/";
								path.objParentPath += str;
							}
						}
					}
				}
			}

			try
			{
				GameObject parentObj = GameObject.Find(path.objParentPath);
				
				if (parentObj == null)
				{
					return null;
				}

				GameObject nextParent = null;

				// A negative btnNumber selects the parent's last child, such as the most recently
				// added clone; otherwise btnNumber is a child index. objName is then looked up
				// beneath that child.
				if (taskItem.btnNumber < 0)
				{
					nextParent = parentObj.transform.GetChild(parentObj.transform.childCount - 1).gameObject;

					highLightObj = nextParent.transform.Find(path.objName).gameObject;
				}
				else if (taskItem.btnNumber < parentObj.transform.childCount)
				{
					nextParent = parentObj.transform.GetChild(taskItem.btnNumber).gameObject;

					highLightObj = nextParent.transform.Find(path.objName).gameObject;
				}
				else
				{
					// An out-of-range index sends every step id to TutorialStepDoneRequest and
					// removes the transition panel.
					UnlockAllTutorial();

					initMaskPanel.SetActive(false);

					GameDebug.LogWarning("transform.GetChild(int index): Index is out range.");
				}
			}
			catch (Exception exception)
			{
				UnlockAllTutorial();

				initMaskPanel.SetActive(false);

				GameDebug.LogWarning("Find button (don't clone) error: " + exception.ToString());
			}
		}
		else
		{
			try
			{
				// Plain paths use a scene-wide GameObject.Find, which returns null for a missing
				// or inactive object, so the caller keeps polling.
				highLightObj = GameObject.Find(btnPath);
			}
			catch (Exception exception) 
			{
				UnlockAllTutorial();

				initMaskPanel.SetActive(false);

				GameDebug.LogWarning("Find button error: " + exception.ToString());
			}
		}

		return highLightObj;
	}

	public void StepDone()
	{
		// Raised at once to cover the gap until the next step's dialog or mask hides it again.
		initMaskPanel.SetActive(true);

		if (tipDialog.activeInHierarchy)
		{
			// Tells the dialog whether another dialog follows and keeps tipDialog visible in that
			// case; the flag is then reset for the next step.
			TipDialog.GetInstance().InactiveDialog(nextStepIsDialog);

			if (!nextStepIsDialog) tipDialog.SetActive(false);

			nextStepIsDialog = false;
		}

		if (step)
		{
			// Only tasks flagged sendDoneNotify record the whole tutorial (tutorialIndex) as done
			// with the player data.
			if (step.taskItems[currentStep].sendDoneNotify)
			{
				step.isDone = true;

				PlayerCharacters.Instance.TutorialStepDoneRequest((TutorialDoneStep)tutorialIndex, true);
			}
		}

		// In the other-weapon tutorial, finishing task 1 jumps to task 3, skipping task 2; every
		// other case advances by one.
		if (tutorialIndex == (int)TutorialDoneStep.Tutorial_20MainLine_CallWeapon_Other)
		{
			// skip other tutorial
			if (currentStep == 1)
			{
				currentStep = 3;
			}
			else
			{
				currentStep++;
			}
		}
		else
		{
			currentStep++;
		}


		// Past the last task: all tutorial prefabs are destroyed, state is reset so the next
		// StartTutorialItem begins clean, and the entry's chained successor, if any, is scheduled.
		if (step && currentStep >= step.taskItems.Length)
		{
			step = null;

			currentObject = null;

			foreach (GameObject curTutorial in curTutorialList)
			{
				Destroy(curTutorial);
			}

			curTutorialList.Clear();

			if (tipDialog.activeInHierarchy)
			{
				tipDialog.SetActive(false);
			}
			if (initMaskPanel.activeInHierarchy)
			{
				initMaskPanel.SetActive(false);
			}

			CheckDoneTutorialChain((TutorialDoneStep)tutorialIndex);
		}
		else
		{
			// The upcoming task is flagged isDone before it runs, then NextStep is called after
			// that task's stepTime delay.
			step.taskItems[currentStep].isDone = true;

			StartCoroutine(ReadyNextStep(step.taskItems[currentStep].stepTime));
		}
	}

	IEnumerator ReadyNextStep(float time)
	{
		yield return new WaitForSeconds(time);

		NextStep();
	}

	public void UpdateTutorial()
	{
		var launchList = launchTutorials;

		int launchAmount = launchList.Count;

		// Tries launch entries in list order and stops at the first that actually starts, so at
		// most one tutorial begins per call.
		for (int i = 0; i < launchAmount; i++)
		{
			if (StartTutorialItem(launchList[i].itemKey))
			{
				break;
			}
		}
	}

	void CheckDoneTutorialChain(TutorialDoneStep tutorialStep)
	{
		TutorialItem currentItem = tutorials[tutorialStep];

		// NoneBegin ends the chain. Otherwise the mask is raised at once and the successor is
		// tried after delayTime; it may still not start if its own conditions fail.
		if (currentItem.nextTutorialStep != TutorialDoneStep.NoneBegin)
		{
			StartCoroutine(WaitSecondsInitTutorialItem(currentItem));
		}
	}

	IEnumerator WaitSecondsInitTutorialItem(TutorialItem tutorialItem)
	{
		ActiveMask();

		yield return new WaitForSeconds(tutorialItem.delayTime);

		StartTutorialItem(tutorialItem.nextTutorialStep);
	}



	/// <summary>
	/// Returns true only when a tutorial was instantiated and its first step scheduled. The mask is
	/// raised up front and lowered on every false path.
	/// </summary>
	bool StartTutorialItem(TutorialDoneStep stepItem)
	{
		ActiveMask();

		if (CheckItemIsDone((int)stepItem))
		{
			InActiveMask();

			return false;
		}

		TutorialItem curTutorialItem = tutorials[stepItem];

		bool isflag = false;

		// -1 disables each requirement; otherwise the story level must equal CurrentMaxLevelID
		// exactly and the hero star must equal needHeroStarLevel exactly. Example:
		// needHeroStarLevel 2 with a 3-star hero fails.
		if (curTutorialItem.needStoryModeProgress == -1 || curTutorialItem.needStoryModeProgress == dataManager.storyModeManager.CurrentMaxLevelID)
		{
			if (curTutorialItem.needHeroStarLevel != PlayerBagManager.GetInstance().currentHero.CurrentStar && curTutorialItem.needHeroStarLevel != -1)
			{
				// On a star mismatch the entry's curTutorialStep is recorded as done, so the
				// tutorial is skipped rather than retried.
				if (curTutorialItem.curTutorialStep != TutorialDoneStep.NoneBegin)
				{
					PlayerCharacters.Instance.TutorialStepDoneRequest(curTutorialItem.curTutorialStep, true);
				}

				InActiveMask();

				return false;
			}

			foreach (StepEditor.MenuName menuName in curTutorialItem.showInMenu)
			{
				// The pet-unlock tutorial matches on the top panel's name; every other entry
				// compares the current menu with the menu object fetched by name.
				if (stepItem == TutorialDoneStep.Tutorial_25Unlock_StoryMode9)
				{
					if (menuController.TopPanel.panelName.Equals(menuName.ToString()))
					{
						isflag = true;

						break;
					}
				}
				else
				{
					if (menuController.GetCurrentMenu().Equals(menuController.GetMenu(menuName.ToString())))
					{
						isflag = true;

						break;
					}
				}
			}

			

			if (isflag)
			{
				if (curTutorialItem.isDonePreStep && curTutorialItem.preTutorialStep != TutorialDoneStep.NoneBegin)
				{
					PlayerCharacters.Instance.TutorialStepDoneRequest(curTutorialItem.preTutorialStep, true);
				}

				PlayerCharacters.Instance.tutorialCurrentStep = stepItem;

				ActiveMask();

				currentObject = Instantiate(tutorials[stepItem].item) as GameObject;

				curTutorialList.Add(currentObject);

				tutorialIndex = (int)stepItem;

				currentStep = 0;

				StepEditor stepEditor = currentObject.GetComponent<StepEditor>();

				// Starts at the first task with no menu or with the menu already open. Example: if
				// tasks 0 and 1 need other menus and task 2 needs the open one, currentStep
				// becomes 2; if none match, it ends at taskItems.Length.
				foreach (StepEditor.TaskItem taskItem in stepEditor.taskItems)
				{
					if (taskItem.menuName == StepEditor.MenuName.None || menuController.GetCurrentMenu().Equals(menuController.GetMenu(taskItem.menuName.ToString())))
					{
						break;
					}
					currentStep++;
				}

				// The weapon-star tutorial restarts from task 0 for heroes above 1 star and from
				// task 2 otherwise, overriding the menu-based start.
				if (stepItem == TutorialDoneStep.Tutorial_22MainLine_StoryMode8_Done)
				{
					if (PlayerBagManager.GetInstance().currentHero.CurrentStar > 1)
					{
						currentStep = 0;
					}
					else
					{
						currentStep = 2;
					}
				}

				if (!PlayerCharacters.Instance.launchTutorial)
				{
					StartCoroutine(ReadyNextStep(0.5f));
				}
				else
				{
					NextStep();
				}

				return true;
			}

			// Reached only when no showInMenu menu is open. Entries also listed in otherTutorials
			// still start, using their otherTutorials prefab, with the same menu-based start and a
			// fixed 0.5 s delay.
			if (otherTutorialDic.ContainsKey(stepItem))
			{
				if (curTutorialItem.isDonePreStep && curTutorialItem.preTutorialStep != TutorialDoneStep.NoneBegin)
				{
					PlayerCharacters.Instance.TutorialStepDoneRequest(curTutorialItem.preTutorialStep, true);
				}

				PlayerCharacters.Instance.tutorialCurrentStep = stepItem;

				ActiveMask();

				currentObject = Instantiate(otherTutorialDic[stepItem].item) as GameObject;

				curTutorialList.Add(currentObject);

				tutorialIndex = (int)stepItem;

				currentStep = 0;

				StepEditor stepEditor = currentObject.GetComponent<StepEditor>();

				foreach (StepEditor.TaskItem taskItem in stepEditor.taskItems)
				{
					if (taskItem.menuName == StepEditor.MenuName.None || menuController.GetCurrentMenu().Equals(menuController.GetMenu(taskItem.menuName.ToString())))
					{
						break;
					}
					currentStep++;
				}

				StartCoroutine(ReadyNextStep(0.5f));

				return true;
			}

			InActiveMask();
		}
		else
		{
			InActiveMask();
		}

		return false;
	}

	/// <summary>
	/// Calls func after the delay and discards its result.
	/// </summary>
	IEnumerator WaitSecondsNextStep(float time, Func<bool> func)
	{
		yield return new WaitForSeconds(time);

		func();
	}

	/// <summary>
	/// Recreates the current tutorial's prefab and runs its next step after activeTime, without
	/// resetting currentStep.
	/// </summary>
	void InitCurrentObject()
	{
		ActiveMask();

		currentObject = Instantiate(tutorials[(TutorialDoneStep)tutorialIndex].item) as GameObject;

		curTutorialList.Add(currentObject);

		StartCoroutine(ReadyNextStep(activeTime));
	}

	void ActiveMask()
	{
		initMaskPanel.SetActive(true);

		maskManage.SetActive(true);
	}

	void InActiveMask()
	{
		initMaskPanel.SetActive(false);

		maskManage.SetActive(false);
	}

	bool CheckItemIsDone(int itemId)
	{
		// Reads as not done when there is no player data.
		return PlayerCharacters.Instance != null ? PlayerCharacters.Instance.doneTutorialItemIDs.Contains(itemId) : false;
	}

	IEnumerator WaitSecondsNextStep(float time, TutorialDoneStep stepItem)
	{
		yield return new WaitForSeconds(time);

		StartTutorialItem(stepItem);
	}

	public void SetUpTutorial20MainLineCallWeaponOther()
	{
		// The follow-up weapon tutorial starts only after the first weapon tutorial is done and
		// only once.
		if (CheckItemIsDone((int)TutorialDoneStep.Tutorial_20MainLine_CallWeapone) && !CheckItemIsDone((int)TutorialDoneStep.Tutorial_20MainLine_CallWeapon_Other))
		{
			StartTutorialItem(TutorialDoneStep.Tutorial_20MainLine_CallWeapon_Other);
		}
	}

	public void SetUpTutorial26EndlessModel()
	{
		// The endless-mode tutorial requires the pet-unlock tutorial to be done first.
		if (CheckItemIsDone((int)TutorialDoneStep.Tutorial_25Unlock_StoryMode9) && !CheckItemIsDone((int)TutorialDoneStep.Tutorial_26EndlessModel))
		{
			StartTutorialItem(TutorialDoneStep.Tutorial_26EndlessModel);
		}
	}

	/// <summary>
	/// Schedules the endless-mode tutorial 0.8 s later if it is not yet done; always returns true.
	/// </summary>
	public bool SetUpTutorialEndlessDone()
	{
		if (!CheckItemIsDone((int)TutorialDoneStep.Tutorial_26EndlessModel))
		{
			StartCoroutine(WaitSecondsNextStep(0.8f, TutorialDoneStep.Tutorial_26EndlessModel));
		}

		return true;
	}

	/// <summary>
	/// Starts the pet-unlock tutorial at once if it is not yet done; always returns true.
	/// </summary>
	public bool SetUpStartTutorialPetDone()
	{
		if (!CheckItemIsDone((int)TutorialDoneStep.Tutorial_25Unlock_StoryMode9))
		{
			StartTutorialItem(TutorialDoneStep.Tutorial_25Unlock_StoryMode9);
		}

		return true;
	}

	/// <summary>
	/// Inspector configuration for one tutorial: its key and step prefab, and the start conditions
	/// and chain links StartTutorialItem and CheckDoneTutorialChain read.
	/// </summary>
	[Serializable]
	public class TutorialItem
	{
		public TutorialDoneStep itemKey;
		public GameObject item;
		[Header("Condition")]

		public bool isDonePreStep;
		public float delayTime;
		public List<StepEditor.MenuName> showInMenu;
		public int needStoryModeProgress = -1;
		public int needHeroStarLevel = -1;

		/// <summary>
		/// Recorded as done when this entry starts and isDonePreStep is set.
		/// </summary>
		public TutorialDoneStep preTutorialStep = TutorialDoneStep.NoneBegin;

		/// <summary>
		/// Recorded as done when the hero-star requirement is not met, which skips this entry.
		/// </summary>
		public TutorialDoneStep curTutorialStep = TutorialDoneStep.NoneBegin;

		/// <summary>
		/// Started delayTime seconds after this entry's last task; NoneBegin ends the chain.
		/// </summary>
		public TutorialDoneStep nextTutorialStep = TutorialDoneStep.NoneBegin;
	}

	/// <summary>
	/// Three parts of a split button path; empty strings mean "not yet parsed", and FindGameObject
	/// parses again while any of them is empty.
	/// </summary>
	private class ObjectPath
	{
		public string objName;
		public string objParentPath;
		public string objCloneName;

		public ObjectPath()
		{
			this.objName = string.Empty;
			this.objParentPath = string.Empty;
			this.objCloneName = string.Empty;
		}

		public void Clean()
		{
			objName = string.Empty;
			objParentPath = string.Empty;
			objCloneName = string.Empty;
		}
	}
}
