/*
 * Drives the task menu's daily, achievement and liveness tabs, reading task lists from
 * PlayerCharacters.Instance.task. On enable it picks a tab, refreshes the completion badges and
 * both lists, and starts the RefreshProgress coroutine; the TASK_UPDATE event repeats the same
 * refresh. Each list passes through CombineSameTask, which folds chained tasks of one achievement
 * type and sorts the rest. The result goes to one STSVManager, which is pointed at whichever
 * scroll view is being filled and whose customSetItem is MakeTaskItem. Reward and goto clicks come
 * back from TaskMenuItem through OnGetReward and OnClickGoto, and the liveness chest buttons call
 * GetLivenessAward by slot index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using OvSDKUtilFunc;

public class TaskMenu : MonoBehaviour
{
    public const string OBJ_NAME = "TaskMenu";

    public GameObject dailyTable ;
    public GameObject achieveTable;
    public GameObject itemPrefab;
    public UIScrollView dailyScrollView;
    public UIScrollView achieveScrollView;
    public UIToggle dailyToggle;
    public UIToggle achieveToggle;
	public UIToggle activiteToggle;
	public UIToggle livenessToggle;
	public UIProgressBar progressBar;
    public NumAndBg dailyCompleteNum;
    public NumAndBg achieveCompleteNum;
	public UISprite[] livelessLotteryicon;
	public UILabel[] livelessLotteryNum;
	public GameObject[] iconFxs;
	public GameObject[] getButtons;
	public GameObject[] rewardTips;
	public UILabel livenessTitleNum;

	public List<UIToggle> allToggles;
	public GameObject taskItemDragView;
	public GameObject livenessPanel;
	public SimpleTabScrollView dailySTSV;
	public SimpleTabScrollView achieveSTSV;
    
    /// <summary>
    /// One manager serves both tab views: UpdateItem swaps its SimpleTabScrollView before each
    /// refresh, so after UpdateItems it is left on the daily view.
    /// </summary>
    private STSVManager<TaskObj, TaskMenuItem> stsvManager;
	/// <summary>
	/// Sum of livelessNum over daily tasks whose reward is claimed; RefreshProgress rebuilds it
	/// from zero on each run.
	/// </summary>
	private int livenessProgress;  // 活跃度进度
    /// <summary>
    /// Passed to StartCoroutine by name, so it must stay equal to the RefreshProgress method name.
    /// </summary>
    public const string REFRESH_LIVENESS_PROGRESS = "RefreshProgress";
    /// <summary>
    /// Event name that triggers UpdateLivenessPoint; it is registered in Awake and removed in
    /// OnDestroy.
    /// </summary>
    public const string REFRESH_LIVENESS_PONIT = "RefreshLivenessPoint";

    public void ShowDailyOnly()
    {
        List<TaskObj> list = PlayerCharacters.Instance.task.dailyList;
        UpdateItem(list, dailySTSV, true);
    }

    public void ShowAchieveOnly()
    {
        List<TaskObj> list = PlayerCharacters.Instance.task.achieveList;
        UpdateItem(list, achieveSTSV, false);
    }
	
	/// <summary>
	/// Parameterless wrappers that call GetLivenessAward with slots 0 to 4.
	/// </summary>
	public void GetFirstLivenessAward()
	{
		GetLivenessAward(0);
	}

	public void GetSecondLivenessAward()
	{
		GetLivenessAward(1);
	}

	public void GetThirdLivenessAward()
	{
		GetLivenessAward(2);
	}

	public void GetFouthLivenessAward()
	{
		GetLivenessAward(3);
	}

    public void GetFifthLivenessAward()
    {
        GetLivenessAward(4);
    }

	/// <summary>
	/// Builds a throwaway TaskObj of liveness type whose id is the slot index and whose chest data
	/// comes from the liveness resource at that index, then sends it as a reward claim; no local
	/// state changes here.
	/// </summary>
	public void GetLivenessAward(int id)
	{
        var resContainer = DataManager.GetInstance().resContainer;
        TaskObj obj = new TaskObj();
        obj.type = PKGMETA.TASK_TYPE.TASK_TYPE_LIVENESS;
        obj.id = (uint)id;
        obj.ChestIdList = resContainer.GetResLiveness(id).ChestIdList;
        obj.dwChestNum = resContainer.GetResLiveness(id).dwChestNum;
        PlayerCharacters.Instance.task.SendGetReward(obj);
	}

	/// <summary>
	/// Fills the chest slots in list order, so livelessLotteryicon, livelessLotteryNum, iconFxs,
	/// getButtons and rewardTips must each have at least as many entries as livenessList.
	/// </summary>
	public void UpdateLivenessPoint()
	{ 
		List<TaskObj> list = PlayerCharacters.Instance.task.livenessList;
		
		for (int i = 0;  i < list.Count; i++)
		{ 
			 TaskObj obj = list[i];
		     livelessLotteryicon[i].spriteName = obj.icon;
             livelessLotteryicon[i].GetComponent<UISprite>().MakePixelPerfect();
			 // Only the first reward description is shown, so each liveness entry needs at least
			 // one.
			 livelessLotteryNum[i].text = obj.rewardDes[0];

			// Achieved and unclaimed: the count, the effect and the get button show. Achieved and
			// claimed: only the tip shows. Not achieved: both buttons hide, while the count label
			// and the effect keep their previous state.
			if (obj.IsAchieve())
			{
				livelessLotteryNum[i].gameObject.SetActive(obj.hasGetReward ? false : true);
				iconFxs[i].SetActive(obj.hasGetReward ? false : true);

				if (obj.hasGetReward)
				{
					getButtons[i].SetActive(false);
					rewardTips[i].SetActive(true);
				}
				else
				{ 
					getButtons[i].SetActive(true);
					rewardTips[i].SetActive(false);
				}
			}
			else
			{
				getButtons[i].SetActive(false);
				rewardTips[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Waits one frame, then redraws the chest slots and the bar. The last liveness entry's
	/// maxProgress is the bar's full value, so the list must not be empty. Example: claimed daily
	/// tasks worth 20 and 30 with a last maxProgress of 100 give a bar value of 0.5 and the label
	/// 50/100.
	/// </summary>
	IEnumerator RefreshProgress()
	{ 
		yield return null;
		List<TaskObj> list = PlayerCharacters.Instance.task.livenessList;
		int maxLivenessNum = (int)list[list.Count - 1].maxProgress;

		UpdateLivenessPoint();
		List<TaskObj> dailyList = PlayerCharacters.Instance.task.dailyList;
		livenessProgress = 0;

		foreach (TaskObj item in dailyList)
		{
			if (item.hasGetReward)
			{
				livenessProgress += item.livelessNum;
			}
		}
		progressBar.value = livenessProgress * 1.0f / maxLivenessNum;
		livenessTitleNum.text = livenessProgress + "/" + maxLivenessNum;

	}

	/// <summary>
	/// Acts only while the liveness toggle is on; the liveness panel then replaces the task list
	/// and that toggle's base sprite is hidden.
	/// </summary>
	public void ShowLivenessOnly()
	{
		if (!livenessToggle.value)
			return;
	
		ShowBaseSpr(livenessToggle);
		ShowLivenessPanel();
	}

    /// <summary>
    /// Returns early while inactive, because Unity cannot start a coroutine on an inactive
    /// GameObject. The badge counts come first, then the achievement list, then the daily list, so
    /// the shared STSVManager ends on the daily view; the liveness bar refresh runs one frame
    /// later.
    /// </summary>
    public void UpdateItems()
    {
        if( gameObject.activeSelf == false )
        {
            return;
        }
        UpdateCompleteCount();
        ShowAchieveOnly();
        ShowDailyOnly();
        StartCoroutine(REFRESH_LIVENESS_PROGRESS);
    }

    /// <summary>
    /// Resets both views now and again one frame later through DelayToReset.
    /// </summary>
    public void RestScrollView()
    {
        dailyScrollView.ResetPosition();
        achieveScrollView.ResetPosition();
        StartCoroutine(DelayToReset());
    }

    /// <summary>
    /// The tab choice reads the badge numbers before UpdateItems refreshes them, so it uses the
    /// counts from the previous refresh. Completed achievements open the achievement tab; otherwise
    /// the daily tab opens.
    /// </summary>
    void OnEnable()
    {
        if (achieveCompleteNum.number > 0) {
            achieveToggle.value = true;
        }
        else if (dailyCompleteNum.number > 0) {
            dailyToggle.value = true;
        }
        else {
            dailyToggle.value = true;
        }
        StartCoroutine(DelayToReset());
        // Top bar colliders stay disabled while the menu is open and are re-enabled in OnDisable.
        EventManager.InvokeEventDelegate("DISABLE_TOP_COLLIDERS",null);
        UpdateItems();
    }

    /// <summary>
    /// Calls Release on the shared manager. Awake does not run again, so the same manager is reused
    /// on the next enable.
    /// </summary>
    void OnDisable()
    {
        EventManager.InvokeEventDelegate("ENABLE_TOP_COLLIDERS",null);
        stsvManager.Release();
    }

    /// <summary>
    /// Runs once, so the event handlers and the STSVManager exist before the first OnEnable;
    /// OnDestroy removes the same handlers.
    /// </summary>
    void Awake()
    {
        EventManager.RegisterHandler("TASK_UPDATE", UpdateItems);
        EventManager.RegisterHandler(REFRESH_LIVENESS_PONIT, UpdateLivenessPoint);
        stsvManager = new STSVManager<TaskObj, TaskMenuItem>(dailySTSV, itemPrefab);
        stsvManager.customSetItem = MakeTaskItem;
    }

    void OnDestroy()
    {
        EventManager.RemoveHandler("TASK_UPDATE", UpdateItems);
        EventManager.RemoveHandler(REFRESH_LIVENESS_PONIT, UpdateLivenessPoint);
    }

    /// <summary>
    /// Enables the base sprite of every toggle except exclude, whose sprite is disabled.
    /// </summary>
    void ShowBaseSpr(UIToggle exclude)
    {
        foreach( UIToggle toggle in allToggles )
        {
            toggle.GetComponent<UISprite>().enabled = ( toggle != exclude );
        }
    }
    
    void ShowLivenessPanel()
    {
        taskItemDragView.SetActive( false );
        livenessPanel.SetActive( true );
    }

    void ShowTaskItemDragView()
    {
        taskItemDragView.SetActive( true );
        livenessPanel.SetActive( false );
    }
    
    /// <summary>
    /// VIP rewards go to Vipitem.SendGetVIPReward and all other rewards to the task's
    /// SendGetReward. The purchase sound plays in both cases when a sound manager exists.
    /// </summary>
    void OnGetReward( TaskObj obj )
    {
        if( obj.isVipReward )
        {
            Vipitem.SendGetVIPReward();
        }
        else if( obj != null)
        {
            PlayerCharacters.Instance.task.SendGetReward(obj);
        }

        if( UISoundManager.GetInstance() ) //留恋度任务领取的是宝箱
        {
            UISoundManager.GetInstance().PlayBuyComplete3();
        }
    }

    /// <summary>
    /// When an unlock manager exists and the target menu is still locked, nothing happens;
    /// otherwise menuName is entered and PopPanel is called, in that order.
    /// </summary>
    void OnClickGoto(TaskObj obj)
    {
        if( GameUnlockManage.GetInstance()&& 
            !GameUnlockManage.GetInstance().CheckSystemUnlock(obj.menuName,true) )
        {
            return;
        }
        MenuController.GetInstance().EnterMenu(obj.menuName);
        MenuController.GetInstance().PopPanel();
    }

    /// <summary>
    /// Combines and sorts the list, points the shared manager at stsv, and refreshes it with the
    /// result.
    /// </summary>
    void UpdateItem(List<TaskObj> list, SimpleTabScrollView stsv, bool isDaily)
    {
        stsvManager.SimpleTabScrollView = stsv;
        stsvManager.ModelList = CombineSameTask(list, isDaily);
        stsvManager.Refresh();
    }

    /// <summary>
    /// Table-based variant that instantiates rows directly under table instead of going through the
    /// STSVManager.
    /// </summary>
    void UpdateItem(List<TaskObj> list, GameObject table, bool isDaily)
    {
        MakeTaskItem(CombineSameTask(list, isDaily), table);
    }

    /// <summary>
    /// Returns null for a null list; otherwise it returns a new list and leaves taskList's order
    /// untouched. Runs of the same taskType are cut after their first unachieved entry. Exchange
    /// passes then order the rest: achieved tasks first by descending id, then unachieved tasks by
    /// falling progress ratio, with zero-progress tasks by ascending id. For daily lists, claimed
    /// tasks sink to the end.
    /// </summary>
    List<TaskObj> CombineSameTask(List<TaskObj> taskList, bool isDaily)
    {
        if( taskList == null )
        {
            return null;
        }
        List<TaskObj> combine = new List<TaskObj>();
        int count = taskList.Count;
        for (int i = 0; i < count; i++)
        {
            // A task is dropped when the entry just before it in taskList has the same taskType
            // and is unachieved. Example: three tasks of one type marked done, not done, not done
            // keep the first two and drop the third.
            if( i != 0 )
            {
                if( taskList[i].taskType == taskList[i - 1].taskType
                    && taskList[i-1].IsAchieve() == false )
                {
                    continue;
                }
            }
            combine.Add(taskList[i]);
        }
        count = combine.Count;

        // After this pass, position i holds an achieved task whenever one exists at i or later, so
        // all achieved tasks lead; the next pass fixes their order.
        for( int i = 0; i < count - 1; i ++ )
        {
            for( int j = i + 1; j < count; j ++ )
            {
                if( combine[j].IsAchieve() )
                {
                    Swap(combine, i, j);
                }
            }
        }
 
        // Sorts achieved tasks by descending id, e.g. ids 3, 7, 5 become 7, 5, 3.
        for( int i = 0; i < count - 1; i ++ )
        {
            for( int j = i + 1; j < count; j ++ )
            {
                if( combine[i].IsAchieve() && combine[j].IsAchieve() && combine[i].id < combine[j].id )
                {
                    Swap(combine, i, j);
                }
            }
        }
        
        // Sorts unachieved tasks by descending curProgress/maxProgress, e.g. 4/5 comes before 1/2.
        for( int i = 0; i < count - 1; i ++ )
        {
            for( int j = i + 1; j < count; j ++ )
            {
                if( combine[i].IsAchieve() == false 
                    && combine[j].IsAchieve() == false
                    && (float)combine[i].curProgress / combine[i].maxProgress
                        < (float)combine[j].curProgress / combine[j].maxProgress)
                {
                    Swap(combine, i, j);
                }
            }
        }

        // curProgress is unsigned, so <= 0 means zero. These tasks all share ratio 0 from the
        // previous pass and are put in ascending id.
        for( int i = 0; i < combine.Count - 1; i ++ )
        {
            for( int j = i + 1; j < combine.Count; j ++ )
            {
                if( combine[j].IsAchieve() == false 
                    && combine[i].IsAchieve() == false
                    && combine[j].curProgress <= 0
                    && combine[i].curProgress <= 0
                    && combine[i].id > combine[j].id)
                {
                    Swap(combine, i, j);
                }
            }
        }

        // A claimed task at i is swapped with each later entry until an unclaimed one reaches i.
        // Claimed tasks therefore end last, while unclaimed ones keep their relative order.
        // Example: C1, U1, C2, U2 becomes U1, U2, C2, C1.
        if( isDaily )
        {
            for( int i = 0; i < count - 1; i ++ )
            {
                for( int j = i + 1; j < count; j ++ )
                {
                    if( combine[i].IsAchieve() && combine[i].hasGetReward )
                    {
                        Swap(combine, i, j);
                    }
                }
            }
        }
        return combine;
    }

    void Swap(List<TaskObj> list, int i, int j)
    {
        TaskObj temp = list[i];
        list[i] = list[j];
        list[j] = temp;
    }

    /// <summary>
    /// Row callback set as the manager's customSetItem. Handlers are attached only when none is
    /// set, so filling the same TaskMenuItem again does not add them twice; the reward button's
    /// collider is switched back on each time.
    /// </summary>
    public void MakeTaskItem( TaskObj m, TaskMenuItem v )
    {
        TaskMenuItem item = v;
        item.SetObj(m);
        if( item.onGetReward == null )
        {
            item.onGetReward += OnGetReward;
        }
        if( item.onClickGoto == null )
        {
            item.onClickGoto += OnClickGoto;
        }

        if( item.BtnReward.GetComponent<Collider>().enabled == false )
        {
            item.BtnReward.GetComponent<Collider>().enabled = true;
        }
    }

    /// <summary>
    /// Places one new prefab per task, 93 units apart on y, filled from the end of list so the
    /// first task sits highest. Example: three tasks put list[2] at y 0, list[1] at 93 and list[0]
    /// at 186.
    /// </summary>
    void MakeTaskItem(List<TaskObj> list, GameObject table )
    {
        for( int i = 0; i < list.Count; i ++ )
        {
            GameObject item = GameObject.Instantiate( itemPrefab ) as GameObject;
            item.transform.parent = table.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = new Vector3( 0, 93 * i, 0);
            TaskMenuItem model = item.GetComponent<TaskMenuItem>();
            model.SetObj(list[list.Count - 1 - i]);
            if( model.onGetReward == null )
            {
                model.onGetReward += OnGetReward;
            }
            if( model.onClickGoto == null )
            {
                model.onClickGoto += OnClickGoto;
            }

            if( model.BtnReward.GetComponent<Collider>().enabled == false )
            {
                model.BtnReward.GetComponent<Collider>().enabled = true;
            }
        }
    }

    /// <summary>
    /// These badge numbers are what OnEnable checks to choose the opening tab.
    /// </summary>
    void UpdateCompleteCount()
    {
        PlayerTask playerTask = PlayerCharacters.Instance.task;
        achieveCompleteNum.SetNum( playerTask.achieveComplete );
        dailyCompleteNum.SetNum( playerTask.dailyComplete );
    }

    IEnumerator DelayToReset()
    {
        yield return null;
        dailyScrollView.ResetPosition();
        achieveScrollView.ResetPosition();
    }
}
