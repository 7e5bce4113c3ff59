/*
 * Shows in-battle task goals and progress for the current level mode. Awake reads the mode from
 * DataManager. Daily and challenge levels build an array of condition units from resource tables,
 * then show a start panel and pause the level until ButtonClick resumes it and fills one taskUIs
 * slot per condition. Endless levels pick one unfinished daily task whose type is in processTypes
 * and show it in the single taskUi. Each frame Update pulls live counters, redraws labels and bars
 * when they change, and marks goals as met; other modes hide the task UI.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TaskUiController : MonoBehaviour
{
	/// <summary>
	/// Inspector-wired widgets for one task slot; refNum is passed by reference to
	/// InfoGUI.CheckUpdateNeeded, which decides whether the slot is redrawn.
	/// </summary>
	[Serializable]
	public class TaskUI
	{
		public AchieveTaskType taskType;
		public GameObject parentNode;
		public GameObject ui;
		public GameObject[] fxs;
		public GameObject[] sfx;
		public UISprite progressBar;
		public UILabel taskDesc;
		public UILabel maxProgress;
		public UILabel curProgress;
		internal int refNum;
	}

    /// <summary>
    /// One line of the start panel: a head marker and a label for one comma-separated piece of the
    /// condition text.
    /// </summary>
    [Serializable]
    public class TaskUnitDesc
    {
        public GameObject head;
        public UILabel desc;
    }

    [Serializable]
    public class TaskStartControll
    {
        public GameObject rootNode;
        public TaskUnitDesc[] descUnits;
    }
	
	public enum TaskType
	{
        None = 0,
        DailyTask = 1,
        ChallengeTask,//挑战任务
		AchieveTask,
	}
	
	public enum FinishType
	{
        Type_Event = 1,
        Type_Num,//到达指定数值
	}
	
	/// <summary>
	/// Task types allowed in endless mode; GetValidTaskData keeps only daily tasks whose type
	/// appears here.
	/// </summary>
	public AchieveTaskType[] processTypes;
	public TaskUI taskUi;
    public TaskUI[] taskUIs;
	public GameObject completeUi;
	public Color textColor;
	public TaskType taskType;
    public TaskStartControll startUI;

	/// <summary>
	/// Daily task shown in endless mode; null when none qualifies, which stops InitAchieveTask and
	/// the endless branch of Update.
	/// </summary>
	TaskObj taskObj;
	/// <summary>
	/// Task progress saved before this battle; UpdateViewData adds it to the in-battle count.
	/// </summary>
	int currentProcessRef;
	/// <summary>
	/// Set once the endless task is done, which stops its checks in Update; the challenge check
	/// also sets it.
	/// </summary>
	bool missionComplete;
    /// <summary>
    /// One unit per daily or challenge condition, matched by index to taskUIs; null if the resource
    /// row is missing or lists no conditions.
    /// </summary>
    ChallengeConditionData.ConditionUnit[] conditionData;

	void Awake() 
	{
		// Without DataManager the object is deactivated, so Update never runs.
		if(DataManager.GetInstance() == null) 
		{
			gameObject.SetActive(false);
			return;
		}

        // The start panel stays hidden until ChallengeWait shows it.
        NGUITools.SetActive(startUI.rootNode, false);

		LevelManager.LevelMode mode = DataManager.GetInstance().currentLevelMode;
        DataManager dataMgr = DataManager.GetInstance();

        switch(mode)
        {
            case LevelManager.LevelMode.DailyTask:
                {
                    // taskType is set before GetConditionData because each overload creates units
                    // only when taskType matches its mode; otherwise the array keeps null entries.
                    taskType = TaskType.DailyTask;
                    conditionData = GetConditionData(dataMgr.dailyTaskData);
                    StartCoroutine("ChallengeWait");
                }
                break;
            case LevelManager.LevelMode.Challenge://挑战任务
                {
                    taskType = TaskType.ChallengeTask;
                    conditionData = GetConditionData(dataMgr.challengeTaskData);
                    StartCoroutine("ChallengeWait");
                }
                break;
            // Endless mode skips the start panel: it chooses a task and fills the single slot at
            // once.
            case LevelManager.LevelMode.Endless:
                {
                    taskType = TaskType.AchieveTask;
                    GetValidTaskData();
                    InitAchieveTask();
                }
                break;
            // Any other mode turns off task display, and Update returns at once.
            default:
                {
                    taskType = TaskType.None;
                    taskUi.ui.SetActive(false);
                    taskUIs[0].parentNode.SetActive(false);
                }
                break;
        }
	}

    /// <summary>
    /// Waits half a second of scaled time, shows the start panel and switches the level to
    /// PauseState. Every description slot is hidden first, then the first condition's description
    /// is split on the full-width comma and each piece fills the next slot. Pieces beyond the
    /// number of slots are dropped, for example "A，B，C" with two slots shows A and B.
    /// </summary>
    IEnumerator ChallengeWait()
    {
        yield return new WaitForSeconds(0.5f);
        NGUITools.SetActive(startUI.rootNode, true);
        if (LevelStateMachine.GetInstance())
        {
            LevelStateMachine.GetInstance().ChangeState("PauseState");
        }

        foreach (TaskUnitDesc unit in startUI.descUnits)
        {
            NGUITools.SetActive(unit.head, false);
            NGUITools.SetActive(unit.desc.gameObject, false);
        }

        // With no conditions the panel still shows, but all its slots stay hidden.
        if (conditionData == null)
            yield break;

        string[] descs = conditionData[0].conditionDesc.Split('，');
        int index = 0;
        foreach (string unitDesc in descs)
        {
            if (startUI.descUnits.Length <= index)
                continue;
            NGUITools.SetActive(startUI.descUnits[index].head, true);
            NGUITools.SetActive(startUI.descUnits[index].desc.gameObject, true);
            startUI.descUnits[index].desc.text = unitDesc;
            index++;
        }
    }

    /// <summary>
    /// Wired to the start panel's button: returns the level to NormalState, hides the panel, and
    /// only then fills the per-condition slots.
    /// </summary>
    public void ButtonClick()
    {
        if (LevelStateMachine.GetInstance())
            LevelStateMachine.GetInstance().ChangeState("NormalState");
       
        NGUITools.SetActive(startUI.rootNode, false);

        InitChallengeTask();
    }

    /// <summary>
    /// Fills slot i from conditionData[i]. It shows the current count and " / target", turns the
    /// slot on, and uses piece i of the comma-split description as its text.
    /// </summary>
    void InitChallengeTask()
    {
        for (int i = 0; conditionData != null && i < conditionData.Length; i++)
        {
            if (conditionData == null)
                return;

            if (completeUi != null)
                completeUi.SetActive(false);

            if (taskUIs[i].maxProgress)
                taskUIs[i].maxProgress.text = " / " + conditionData[i].conditionNumber;

            if (taskUIs[i].curProgress)
                taskUIs[i].curProgress.text = conditionData[i].curProgress.ToString();

            if (taskUIs[i].ui != null)
            {
                taskUIs[i].parentNode.SetActive(true);
                taskUIs[i].ui.SetActive(true);
            }

            if (taskUIs[i].taskDesc)
                taskUIs[i].taskDesc.text = conditionData[i].conditionDesc.Split('，')[i];
        }   
    }

    /// <summary>
    /// Shows the chosen endless task in taskUi and records its saved progress as the base that
    /// UpdateViewData adds to.
    /// </summary>
    void InitAchieveTask()
    {
        if (taskObj == null)
            return;

        if (completeUi != null)
            completeUi.SetActive(false);

        if (taskUi.maxProgress)
            taskUi.maxProgress.text = " / " + taskObj.maxProgress;

        if (taskUi.curProgress)
        {
            // An unfinished task of the finish-only completion type reads "0%" instead of a count.
            if(taskObj.completType == (int)PKGMETA.COMPLET_TYPE.COMPLET_TYPE_ONLYFINISH && taskObj.curProgress < taskObj.maxProgress)
                taskUi.curProgress.text = "0%";
            else
                taskUi.curProgress.text = taskObj.curProgress.ToString();
        }
        if (taskUi.ui != null)
        {
            taskUi.ui.SetActive(true);
        }

        if (taskUi.taskDesc)
            taskUi.taskDesc.text = taskObj.descripe;

        // For example, a task saved at 5 sets the base to 5, so 3 counted in battle later shows 8.
        currentProcessRef = (int)taskObj.curProgress;
    }

	
	void Update()
	{
		if(taskType == TaskType.None)
			return;

        switch (taskType)
        {
            case TaskType.AchieveTask:
                {
                    if (taskObj == null || missionComplete)
                        return;

                    DataManager dataMgr = DataManager.GetInstance();
                    if (dataMgr == null || dataMgr.taskData == null)
                        return;

                    AchieveTaskData taskData = dataMgr.taskData;

                    CheckAchieveTaskComplete(taskData);
                    UpdateViewData(taskData);
                } break;
            case TaskType.DailyTask:
            case TaskType.ChallengeTask:
                {
                    if (conditionData == null)
                        return;

                    CheckChallengeTaskComplete();
                    UpdateChallengeData();
                } break;
        }
	}

	/// <summary>
	/// Asks AchieveTaskData whether the task is done; if so, it swaps the task slot for completeUi
	/// and sets missionComplete. If either UI object is missing, the check repeats next frame.
	/// </summary>
	void CheckAchieveTaskComplete(AchieveTaskData taskData)
	{
		if(!taskData.CheckTask(taskObj))
			return;

		if(taskUi.ui == null || completeUi == null) 
			return;

		taskUi.ui.SetActive(false);
		completeUi.SetActive(true);

		missionComplete = true;
	}

    /// <summary>
    /// A positive condition is met when progress reaches the target and turns green. A negative
    /// one, made from a negative table value, is broken once progress exceeds the limit and turns
    /// red. Example: a limit of 3 with progress 4 goes red, while progress 3 keeps its colour.
    /// </summary>
    void CheckChallengeTaskComplete()
    {
        for (int i = 0; i < conditionData.Length; i++)
        {
            if (conditionData[i].isPositive)
            {
                if (conditionData[i].conditionNumber > conditionData[i].curProgress)
                    continue;
            }
            else
            {
                if (conditionData[i].conditionNumber >= conditionData[i].curProgress)
                    continue;
            }

            // Slots without a UI object, or with no completeUi, are left uncoloured.
            if (taskUIs[i].ui == null || completeUi == null)
                continue;

            missionComplete = true;

            if (conditionData[i].isPositive)
            {
                taskUIs[i].curProgress.color = Color.green;
                taskUIs[i].maxProgress.color = Color.green;
            }
            else
            {
                taskUIs[i].curProgress.color = Color.red;
                taskUIs[i].maxProgress.color = Color.red;
            }
        }
    }

    /// <summary>
    /// Reads each condition's live count from the challenge task data by condition type and
    /// refreshes the label and bar. The count is copied into the unit, for
    /// CheckChallengeTaskComplete to read, only when the slot has a count label.
    /// </summary>
    void UpdateChallengeData()
    {
        if (DataManager.GetInstance() == null)
            return;
        DataManager dataMgr = DataManager.GetInstance();

        for (int i = 0; i < conditionData.Length; i++)
        {
            int curNum = dataMgr.challengeTaskData.conditionData.GetConditionData((uint)conditionData[i].conditionType).curProgress;
            if (InfoGUI.CheckUpdateNeeded(ref taskUIs[i].refNum, curNum) == false)
                continue;

            if (taskUIs[i].curProgress)
            {
                taskUIs[i].curProgress.text = curNum.ToString();
                conditionData[i].curProgress = curNum;
            }

            if (taskUIs[i].progressBar)
            {
                // Fill is progress over target clamped to 0..1, so 2 of 5 gives 0.4 and 7 of 5
                // gives 1.
                taskUIs[i].progressBar.fillAmount = Mathf.Clamp01((float)curNum / (float)conditionData[i].conditionNumber);
            }
        }
    }

	/// <summary>
	/// Shows saved progress plus the in-battle count for the task's type, and writes the sum back
	/// into taskObj. Example: base 5, battle 3 and maxProgress 10 give a label of 8 and a bar of
	/// 0.8.
	/// </summary>
	void UpdateViewData(AchieveTaskData taskData)
	{
		int curNum = (int)taskData.GetTaskData(taskObj.taskType) + currentProcessRef;
		
		if(InfoGUI.CheckUpdateNeeded(ref taskUi.refNum, curNum) == false)
			return;
		
		if(taskUi.curProgress) 
		{
			taskUi.curProgress.text = curNum.ToString();
			taskObj.curProgress = (uint)curNum;
		}
		
		if(taskUi.progressBar) 
		{
			taskUi.progressBar.fillAmount = Mathf.Clamp01((float)curNum / taskObj.maxProgress);
		}
	}
	
	
	/// <summary>
	/// Collects unachieved daily tasks whose type is listed in processTypes and picks one at
	/// random, each equally likely. With none, taskObj becomes null and the slot is hidden.
	/// </summary>
	void GetValidTaskData()
	{
		List<TaskObj> processList = new List<TaskObj>();
		List<TaskObj> dailyList = PlayerCharacters.Instance.task.dailyList;
		foreach(TaskObj task in dailyList) 
		{
			if(task.IsAchieve())
				continue;
			
			bool isValid = false;
			foreach(AchieveTaskType type in processTypes) 
			{
				if(task.taskType == type) 
				{
					isValid = true;
					break;
				}
			}
			
			if(isValid == false)
				continue;
			
			processList.Add(task);
		}

		
		if(processList.Count < 1) 
		{
			taskObj = null;
			if(taskUi.ui) 
			{
				taskUi.ui.SetActive(false);
			}
			return;
		}
		
		// Random.Range with int arguments excludes the upper bound, so the index stays inside the
		// list.
		taskObj = processList[UnityEngine.Random.Range(0, processList.Count)];
	}

    /// <summary>
    /// Builds condition units for a challenge level from its title resource row, or returns null if
    /// the row is absent or lists no conditions. Every unit gets the same whole description, which
    /// InitChallengeTask later splits per slot. A negative table value marks a limit: -3 becomes
    /// isPositive false with conditionNumber 3.
    /// </summary>
    ChallengeConditionData.ConditionUnit[] GetConditionData(DataManager.ChallengeTaskData owner)
    {
        if (DataManager.GetInstance() == null)
            return null;
        OvResContainer resMgr = DataManager.GetInstance().resContainer;
        OvRes.ResChallengeTitle resData = resMgr.HasResChallengeTitle(owner.taskId) ? resMgr.GetResChallengeTitle(owner.taskId) : null;
        if (resData == null || resData.dwCondNum < 1)
            return null;

        ChallengeConditionData.ConditionUnit[] ret = new ChallengeConditionData.ConditionUnit[resData.dwCondNum];
        // Units are created only in challenge mode; in any other mode the returned array holds
        // nulls.
        if (taskType == TaskType.ChallengeTask)
        {
            for (int i = 0; i < resData.dwCondNum; i++)
            {
                ChallengeConditionData.ConditionUnit unit = new ChallengeConditionData.ConditionUnit();
                unit.conditionType = (DailyChallengeCondition)resData.astCondList[i].dwTypeID;
                unit.conditionDesc = TdrHelper.ConvertTDRString(resData.szCondDesc);
                if (resData.astCondList[i].iValue < 0)
                {
                    unit.isPositive = false;
                    unit.conditionNumber = -resData.astCondList[i].iValue;
                }
                else
                {
                    unit.isPositive = true;
                    unit.conditionNumber = resData.astCondList[i].iValue;
                }

                unit.curProgress = 0;

                ret[i] = unit;
            }
        }

        return ret;
    }

	/// <summary>
	/// Builds condition units for a daily level from its condition resource and the task's
	/// parameter list. It also replaces DataManager's dailyTaskData.unit with an array holding the
	/// same unit objects. Signs work as in the challenge overload: a parameter of -3 gives a limit
	/// of 3.
	/// </summary>
	ChallengeConditionData.ConditionUnit[] GetConditionData(DataManager.DailyTaskData task)
	{
        OvResContainer resMgr = DataManager.GetInstance().resContainer;
        OvRes.ResChallengeCondInfo resData = resMgr.HasResChallengeCondInfo(task.condId) ? resMgr.GetResChallengeCondInfo(task.condId) : null;
        if (resData == null || resData.dwCondNum < 1)
            return null;

        DataManager.GetInstance().dailyTaskData.unit = new ChallengeConditionData.ConditionUnit[resData.dwCondNum];
        ChallengeConditionData.ConditionUnit[] tmp = DataManager.GetInstance().dailyTaskData.unit;

        ChallengeConditionData.ConditionUnit[] ret = new ChallengeConditionData.ConditionUnit[resData.dwCondNum];
        if (taskType == TaskType.DailyTask)
        {
            for (int i = 0; i < resData.dwCondNum; i++)
            {
                ChallengeConditionData.ConditionUnit unit = new ChallengeConditionData.ConditionUnit();
                unit.conditionType = (DailyChallengeCondition)resData.astCondList[i].dwTypeID;
                unit.conditionDesc = TdrHelper.ConvertTDRString(resData.szDesc);
                if (task.paraList[i] < 0)
                {
                    unit.isPositive = false;
                    unit.conditionNumber = -task.paraList[i];
                }
                else
                {
                    unit.isPositive = true;
                    unit.conditionNumber = task.paraList[i];
                }

                // The description is filled with absolute parameter values, so a parameter of -3
                // shows as 3.
                unit.conditionDesc = FormatConditionDesc(unit.conditionDesc, task, resData.dwCondNum);              
                unit.curProgress = 0;

                ret[i] = unit;
                tmp[i] = unit;
            }
        }

        return ret;
	}

    /// <summary>
    /// Passes the first one to three parameters, as absolute values, to string.Format according to
    /// the condition count. A count of 0 or above 3 returns the text unchanged. Example: count 2
    /// with parameters -4 and 6 fills {0} with 4 and {1} with 6.
    /// </summary>
    string FormatConditionDesc(string formatStr, DataManager.DailyTaskData task, uint length)
    {
        switch (length)
        {
            case 0:
                return formatStr;
            case 1:
                return string.Format(formatStr, Mathf.Abs(task.paraList[0]));
            case 2:
                return string.Format(formatStr, Mathf.Abs(task.paraList[0]), Mathf.Abs(task.paraList[1]));
            case 3:
                return string.Format(formatStr, Mathf.Abs(task.paraList[0]), Mathf.Abs(task.paraList[1]), Mathf.Abs(task.paraList[2]));
            default:
                return formatStr;
        }
    }	
}
