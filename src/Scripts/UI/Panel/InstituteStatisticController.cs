/*
 * Shows the end-of-level result panel for tutorial, daily-task and challenge levels, picking one
 * outcome from the shared DataManager's current level mode and its success flag. Start decides the
 * outcome and either shows it at once or, when external data is used for a success, asks the
 * knight institute manager to pack the statistics and waits for it to invoke a callback.
 * SetStatisticMode then turns on the matching tip object, writes progress to PlayerPrefs and fills
 * in the condition lists. Awake subscribes to the manager's error callback and OnDestroy removes
 * it and clears the callbacks Start may have set, so the manager stops calling into a destroyed
 * panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class InstituteStatisticController : MonoBehaviour 
{
	/// <summary>
	/// Each value's name is also passed to AudioManager.PlayAudio, so renaming a member changes
	/// which clip SetStatisticMode asks for.
	/// </summary>
	public enum TaskState
	{
		None = 0,
		DailyTaskSuccess,
		DailyTaskFailed,
		TutorialTaskSuccess,
		TutorialTaskFailed,
		ChallengeSuccess,
		ChallengeFailed,
	}

	[Serializable]
	public class RewardControl
	{
		public UILabel coinNum;
		public UILabel itemNum;
		public UISprite itemIcon;
		public UILabel exp;
	}

	public TaskUiController.TaskStartControll taskCondition;

	public RewardControl rewarControl;
	public List<GameObject> allModeTipsList;
	public GameObject cotinueButton;
	public GameObject raySprite;
	public UISprite titleIcon;
	public UILabel detailInfo;
	/// <summary>
	/// When true, successful results wait for the manager's callback and daily-task rewards are
	/// shown; when false, the result is shown straight from Start.
	/// </summary>
	public bool useExternalData;
	/// <summary>
	/// Maps each tip object's GameObject name to the object; built in Start, so it is not ready
	/// before Start runs.
	/// </summary>
	Dictionary<string, GameObject> tipsDictinary;

	#region 挑战任务视频之前显示角色的条件

	[Header("Task Condition")]
	public GameObject taskConditionRoot;
	/// <summary>
	/// One row of the daily-task condition list; InitTaskCondition fills the row with the same
	/// index as a daily-task unit.
	/// </summary>
	[Serializable]
	public class TaskConditionItem
	{
		public GameObject conditionItem;
		public UILabel conditonNo;
		public UILabel content;
		public UILabel done;
	}
	public TaskConditionItem[] taskConditions;

	#endregion

	void Awake()
	{
		// The manager may be absent, for example when the scene runs without DataManager; then no
		// error handling is wired up.
		if (DataManager.GetInstance () == null || DataManager.GetInstance ().knightInstituteManager == null)
			return;
		var knightInstituteManager = DataManager.GetInstance().knightInstituteManager;
		knightInstituteManager.errorCallBack += HandleErrorMsg;
	}

	void OnDestroy()
	{
		if (DataManager.GetInstance () == null || DataManager.GetInstance ().knightInstituteManager == null)
			return;
		var knightInstituteManager = DataManager.GetInstance ().knightInstituteManager;
		knightInstituteManager.errorCallBack -= HandleErrorMsg;
		knightInstituteManager.getStatisticReward = null;
		knightInstituteManager.statisticSuccess = null;
		knightInstituteManager.packStatisticData = null;
	}

	// Use this for initialization
	void Start () 
	{
		tipsDictinary = new Dictionary<string, GameObject> ();
		foreach (var tips in allModeTipsList) {
			// Dictionary.Add throws on a repeated key, so every object in allModeTipsList needs a
			// distinct name.
			tipsDictinary.Add (tips.name, tips);
		}
		// Stays None if DataManager is missing or the level mode matches none of the three
		// branches; SetStatisticMode(None) only hides the success tip.
		var mode = TaskState.None;
		if (DataManager.GetInstance () != null) {
			var data = DataManager.GetInstance ();
			KnightInstituteManager knightInstituteManager = data.knightInstituteManager;
			bool isAccept = false;
			if(data.currentLevelMode == LevelManager.LevelMode.Tutorial)
			{
				if (data.tutorialTaskData.succeed) {
					isAccept = true;
					mode = TaskState.TutorialTaskSuccess;
				} else
					mode = TaskState.TutorialTaskFailed; 
			}else if(data.currentLevelMode == LevelManager.LevelMode.DailyTask) {
				if (data.dailyTaskData.succeed) {
					isAccept = true;
					mode = TaskState.DailyTaskSuccess;
				}
				else
					mode = TaskState.DailyTaskFailed; 
			}else if(data.currentLevelMode == LevelManager.LevelMode.Challenge)
			{
				if (data.challengeTaskData.succeed) {
					isAccept = true;
					mode = TaskState.ChallengeSuccess;
				} else
					mode = TaskState.ChallengeFailed; 
			}
			if (useExternalData) {
				if (isAccept) {
					// The manager gets TimeOut as its failure path; the display is deferred until
					// it invokes one of the callbacks below, each capturing the chosen mode.
					knightInstituteManager.packStatisticData (TimeOut);
					if (mode == TaskState.TutorialTaskSuccess || mode == TaskState.ChallengeSuccess)
						knightInstituteManager.statisticSuccess = () => {
							SetStatisticMode (mode);
						};
					else
						knightInstituteManager.getStatisticReward = () => {
							SetStatisticMode (mode);
						};
				} else {
					// Failures have nothing to fetch, so they are shown immediately even with
					// external data.
					SetStatisticMode (mode);
				}	
			}
		}
		if (!useExternalData) {
			SetStatisticMode (mode);
		}
	}

	void SetStatisticMode(TaskState statisticMode)
	{		
		var data = DataManager.GetInstance ();
		if (AudioManager.GetInstance())
			AudioManager.GetInstance ().PlayAudio (statisticMode.ToString (), null);
		// Cleared first because HandleErrorMsg can call this again later, and the success tip must
		// not stay on beside a failure panel; every name used here must exist in allModeTipsList,
		// or GetTipsByName returns null and SetActive throws.
		GetTipsByName ("TaskSuccess").SetActive (false);
		if (statisticMode == TaskState.DailyTaskSuccess) {
			GetTipsByName ("TaskSuccess").SetActive (true);
			raySprite.SetActive (true);
			cotinueButton.SetActive (true);

			string countKey = string.Format ("DailyTask.{0}.count", data.dailyTaskData.taskName);
			// One use is spent and the result clamped at zero, e.g. 3 remaining stores 2 and 0
			// stays 0.
			var count = Mathf.Max (0, data.dailyTaskData.taskRemainingCount - 1);
			PlayerPrefs.SetInt (countKey, count);
			if (data.dailyTaskData.reward != null && useExternalData) {
				var unpackingItem = data.dailyTaskData.reward;
				rewarControl.itemNum.text = unpackingItem.itemCount.ToString ();
				rewarControl.itemIcon.spriteName = unpackingItem.itemIcon;
			} 
			InitTaskCondition ();
		} else if (statisticMode == TaskState.DailyTaskFailed) {
			InitTaskCondition ();
			GetTipsByName ("TaskFailed").SetActive (true);
			cotinueButton.SetActive (false);
		} else if (statisticMode == TaskState.TutorialTaskSuccess) {
			GetTipsByName ("TutorialSuccess").SetActive (true);
			raySprite.SetActive (true);

			string countKey = string.Format ("Tutorial.{0}", data.tutorialTaskData.taskName);
			PlayerPrefs.SetInt (countKey, 1);
		} else if (statisticMode == TaskState.TutorialTaskFailed) {
			GetTipsByName ("TutorialFailed").SetActive (true);
			cotinueButton.SetActive (false);
		} else if (statisticMode == TaskState.ChallengeSuccess) {
			GetTipsByName ("ChallengeSuccessPanel").SetActive (true);
			cotinueButton.SetActive (false);
			// Title number is zero-padded to two digits, e.g. 5 gives sprite "title05".
			titleIcon.spriteName = string.Format ("title{0:D2}", data.challengeTaskData.title);
			taskCondition.rootNode.SetActive (true);
			SetConditionDesc (taskCondition);
		} else if (statisticMode == TaskState.ChallengeFailed) {
			GetTipsByName ("ChallengeFailedPanel").SetActive (true);
			taskCondition.rootNode.SetActive (true);
			SetConditionDesc (taskCondition);
			cotinueButton.SetActive (false);
		}
	}

	public void BackToKnightInstituteMenu()
	{
		Loader.LoadScene ("MainMenu");
	}

	public void ShareToFriend()
	{
		
	}

	public void TryAgain(){
		if (!DataManager.GetInstance ())
			return;
		var taskData = DataManager.GetInstance().tutorialTaskData;
		taskData.succeed = false;
		taskData.entryPoint = DataManager.TutorialTaskData.EntryPoint.Challenge;
		// Reloads the tutorial scene named by the task, with the success flag reset and the entry
		// point marked as Challenge.
		Loader.LoadScene (taskData.taskName);
	}

	GameObject GetTipsByName(string name)
	{
		if (!tipsDictinary.ContainsKey (name))
			return null;
		return tipsDictinary [name];
	}

	#region error

	void HandleErrorMsg(int error)
	{
		var errorString = new TipsWindow.TipWindowArgs ();
		// Only -41 opens a tip window that leads back to the main menu; -74 shows the daily-task
		// failure and any other code shows the challenge failure.
		if (error == -41) {
			errorString.title = Localization.Get("NoMoreBags");
			EventManager.InvokeEventDelegate ("INIT_TIPSWINDOW", errorString, 260, BackToKnightInstituteMenu, null);
		} else if (error == -74) {
			SetStatisticMode (TaskState.DailyTaskFailed);
		} else {
			SetStatisticMode (TaskState.ChallengeFailed);
		}
	}

	#endregion
	void SetConditionDesc (TaskUiController.TaskStartControll controll)
	{
		if (DataManager.GetInstance () == null)
			return;
		var taskData = DataManager.GetInstance ().challengeTaskData;
		var res = DataManager.GetInstance ().resContainer;
		// Without a title resource for this task the descriptions are left untouched.
		var resTitle = res.HasResChallengeTitle (taskData.taskId) ? res.GetResChallengeTitle (taskData.taskId) : null;
		if (resTitle == null)
			return;

		//清空
		foreach (var item in controll.descUnits) {
			NGUITools.SetActive (item.head, false);
			NGUITools.SetActive (item.desc.gameObject, false);
		}  

		// The description is split on the full-width comma '，', and its pieces are paired by index
		// with the conditions and with descUnits.
		var descArray = TdrHelper.ConvertTDRString (resTitle.szCondDesc).Split ('，');
		var conditions = taskData.conditionData.GetConditionDataList ();
		int itemIndex = 0;
		foreach (var condition in conditions) {
			// Stops when descriptions run out, so extra conditions stay hidden; descUnits must
			// hold at least as many entries as are shown.
			if (itemIndex >= descArray.Length)
				break;
			
			NGUITools.SetActive(controll.descUnits[itemIndex].head, true);
			NGUITools.SetActive(controll.descUnits[itemIndex].desc.gameObject, true);

			controll.descUnits[itemIndex].desc.text = descArray[itemIndex];
			// Completion here needs progress strictly above the target, e.g. 3 of 3 is still gray
			// while 4 of 3 turns green with the marker appended.
			if (condition.curProgress > condition.conditionNumber) {
				controll.descUnits[itemIndex].desc.color = Color.green;
				controll.descUnits[itemIndex].desc.text += " （完成）";
			} else {
				controll.descUnits[itemIndex].desc.color = Color.gray;
			}

			itemIndex++;
		}
	}

	/// <summary>
	/// Passed to the manager in Start as the handler for a failed request; it offers a return to
	/// the main menu.
	/// </summary>
	public void TimeOut ()
	{
		var errorString = new TipsWindow.TipWindowArgs ();
		errorString.title = Localization.Get("CommunicateTimeOut");
		EventManager.InvokeEventDelegate ("INIT_TIPSWINDOW", errorString, 260, BackToKnightInstituteMenu, null);
	}

	#region 初始化每日任务之前的完成情况

	void InitTaskCondition()
	{
		if (DataManager.GetInstance () == null || DataManager.GetInstance ().dailyTaskData == null || DataManager.GetInstance ().dailyTaskData.unit == null)
			return;
		taskConditionRoot.SetActive (true);
		for (int i = 0; i < DataManager.GetInstance ().dailyTaskData.unit.Length; i++) {
			var condition = DataManager.GetInstance ().dailyTaskData.unit [i];
			// taskConditions must have at least as many rows as there are units, or indexing
			// throws.
			var taskObj = taskConditions [i];
			taskObj.conditionItem.SetActive (true);
			// Takes the i-th comma-separated piece of unit i's own description, so unit i's text
			// must contain at least i+1 pieces.
			taskObj.content.text = condition.conditionDesc.Split('，')[i];
			// Positive conditions count as done once progress reaches the target (progress 5,
			// target 5 is done); the others count as done while progress stays at or below it
			// (target 2, progress 1 is done, progress 3 is not).
			if (condition.isPositive) {
				if (condition.curProgress >= condition.conditionNumber) {
					// Done shows "已完成!" with a green outline; otherwise "未完成!" is shown in red.
					taskObj.done.text = "已完成!";
					taskObj.done.effectStyle = UILabel.Effect.Outline;
					taskObj.done.effectDistance = new Vector2 (0.5f, 0.5f);
					taskObj.done.effectColor = new Color (0f, 1f, 0f);
					taskObj.done.color = new Color (0f, 1f, 0f);
				} else {
					taskObj.done.text = "未完成!";
					taskObj.done.effectStyle = UILabel.Effect.Outline;
					taskObj.done.effectDistance = new Vector2 (0.5f, 0.5f);
					taskObj.done.effectColor = new Color (1f, 0f, 0f);
					taskObj.done.color = new Color (1f, 0f, 0f);
				}
			} else {
				if (condition.curProgress <= condition.conditionNumber) {
					taskObj.done.text = "已完成!";
					taskObj.done.effectStyle = UILabel.Effect.Outline;
					taskObj.done.effectDistance = new Vector2 (0.5f, 0.5f);
					taskObj.done.effectColor = new Color (0f, 1f, 0f);
					taskObj.done.color = new Color (0f, 1f, 0f);
				} else {
					taskObj.done.text = "未完成!";
					taskObj.done.effectStyle = UILabel.Effect.Outline;
					taskObj.done.effectDistance = new Vector2 (0.5f, 0.5f);
					taskObj.done.effectColor = new Color (1f, 0f, 0f);
					taskObj.done.color = new Color (1f, 0f, 0f);
				}
			}
		}
	}

	#endregion
}
