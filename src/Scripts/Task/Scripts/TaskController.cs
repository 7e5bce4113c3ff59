/*
 * Runs the task panel: two toggles choose daily or main tasks, and the child tasks of the chosen
 * root are shown five at a time as pooled TaskContent rows. CacheTaskCount splits the child count
 * into pages stored in showContent, and index holds the current page. GenerateTaskContent rebuilds
 * the rows for that page, listing completed tasks first, then unfinished, then received. Scrolling
 * to the bottom or top turns the page once a touch has ended. Type switches go through the
 * GlobalEvent.ShowCurrentTask event, which this object handles only while enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TaskController : BaseSingleton<TaskController>
{
    public enum TaskType
    {
        Day = 1,
        Main = 2,
    }

    private Transform taskContent;

    private Toggle dayTask;
    private Toggle mainTask;

    private GameObject taskItemContent;

    private GameObject back;

    /// <summary>
    /// Maps page number to the number of rows on that page; rebuilt by CacheTaskCount for each task
    /// type.
    /// </summary>
    private Dictionary<int, int> showContent = new Dictionary<int, int>();
    private int showMainCount = 5;

    ScrollRect optionContent;

    /// <summary>
    /// Set false when the first touch begins and true when it ends, so pages turn only after a
    /// finger lifts; with no touches it keeps its value, starting false.
    /// </summary>
    private bool touch = false;
    private int index = 0;

    gamedef.TaskMainDefine taskDf;

    public List<Sprite> itemIcon;

    private void Awake()
    {
        base.Awake();

        back = UITools.RecursiveSearch(transform, "Image_Back").gameObject;

        optionContent = UITools.RecursiveSearch(transform, "OptionContent").GetChild(0).GetComponent<ScrollRect>();

        taskContent = UITools.RecursiveSearch(transform, "Content");

        dayTask = UITools.RecursiveSearch(transform, "DayTask").GetComponent<Toggle>();
        mainTask = UITools.RecursiveSearch(transform, "MainTask").GetComponent<Toggle>();

        taskItemContent = Resources.Load("UIPrefab/TaskContent") as GameObject;

        // The event handler is only subscribed in OnEnable, which Unity runs after Awake, so the
        // direct call below is what fills the list on first load.
        GlobalEvent.DispatchShowCurrentTask((int)TaskType.Day);
        ShowCurrentTask((int)TaskType.Day);
    }

    private void Start()
    {
        transform.localPosition = Vector3.back * 1500;
        optionContent.onValueChanged.RemoveAllListeners();
        // Every scroll movement re-checks whether the list sits at an edge, using the root task
        // kept in taskDf.
        optionContent.onValueChanged.AddListener((Vector2 p) =>
        {
            UpdateSubShow(taskDf);
        });
        dayTask.onValueChanged.RemoveAllListeners();
        dayTask.onValueChanged.AddListener((bool p) =>
        {
            if (p)
            {
                // Switching type starts again at the first page before the event rebuilds the
                // pages.
                index = 0;
                GlobalEvent.DispatchShowCurrentTask((int)TaskType.Day);
            }
        });
        mainTask.onValueChanged.RemoveAllListeners();
        mainTask.onValueChanged.AddListener((bool p) =>
        {
            if (p)
            {
                index = 0;
                GlobalEvent.DispatchShowCurrentTask((int)TaskType.Main);
            }
        });
        UIEventListenerForUGUI.Get(back).onClick = delegate (GameObject p)
        {
            BaseSingleton<UIManager>.Instance.Close();
        };
    }

    /// <summary>
    /// 滑动到列表顶端或底端时，翻页显示上一组或下一组子任务
    /// </summary>
    private void UpdateSubShow(gamedef.TaskMainDefine task)
    {
        // The threshold for the scrollbar handle size depends on the rows in the current page: 10
        // or more gives 0.25, 5 to 9 gives 0.5, fewer gives 0.8; a page turns only when the handle
        // is smaller than that.
        float offset = 0;
        if (showContent[index] >= 10)
        {
            offset = 0.25f;
        }
        else if (showContent[index] < 10 && showContent[index] >= 5)
        {
            offset = 0.5f;
        }
        else if (showContent[index] < 5)
        {
            offset = 0.8f;
        }
        float size = optionContent.verticalScrollbar.size;
        // Value 0 is the bottom of a vertical scrollbar: the next page is built and the view jumps
        // to the top (value 1); past the last page the index is clamped and nothing is rebuilt.
        if (optionContent.verticalScrollbar.value <= 0 && size < offset && touch)
        {
            index++;
            if (index > showContent.Count - 1)
            {
                index = showContent.Count - 1;
                return;
            }
            GenerateTaskContent(task);
            optionContent.verticalScrollbar.value = 1;
        }
        else if (optionContent.verticalScrollbar.value >= 1 && size < offset && touch)
        {
            // At the top (value 1) the previous page is built and the view moves to the bottom;
            // below page 0 the index is clamped at 0 without a rebuild.
            index--;
            if (!optionContent.gameObject.activeSelf)
            {
                optionContent.gameObject.SetActive(true);
            }
            if (index < 0)
            {
                index = 0;
                return;
            }
            GenerateTaskContent(task);
            optionContent.verticalScrollbar.value = 0;
        }
    }


    private void OnEnable()
    {
        GlobalEvent.ShowCurrentTask += ShowCurrentTask;
    }
    private void OnDisable()
    {
        GlobalEvent.ShowCurrentTask -= ShowCurrentTask;
    }
    //显示任务的类型
    private void ShowCurrentTask(int taskType)
    {
        // Main tasks hang under root ID 1000 and daily tasks under 2000; any other value does
        // nothing.
        TaskType taskType_ = (TaskType)taskType;
        switch (taskType_)
        {
            case TaskType.Main:
                //主线任务ID开始
                int mainTaskID = 1000;
                gamedef.TaskMainDefine task = TaskConfigHelper.Instance.Get(mainTaskID);
                this.taskDf = task;
                CacheTaskCount(task);
                GenerateTaskContent(task);
                break;

            case TaskType.Day:
                //每日任务ID
                int dayTaskID = 2000;
                gamedef.TaskMainDefine task1 = TaskConfigHelper.Instance.Get(dayTaskID);
                this.taskDf = task1;
                CacheTaskCount(task1);
                GenerateTaskContent(task1);
                break;
        }
    }

    /// <summary>
    /// 存下子任务
    /// </summary>
    /// <param name="task"></param>
    private void CacheTaskCount(gamedef.TaskMainDefine task)
    {
        // Splits task.Count into pages of showMainCount rows, e.g. 12 gives {0:5, 1:5, 2:2}, 10
        // gives {0:5, 1:5} and 3 gives {0:3}; a count of 0 yields one empty page {0:0}.
        showContent.Clear();
        if (task.Count / showMainCount > 0)
        {
            for (int i = 0; i < task.Count / showMainCount; i++)
            {
                showContent.Add(i, showMainCount);
                if (i == task.Count / showMainCount - 1 && task.Count % showMainCount > 0)
                {
                    showContent.Add(i + 1, task.Count % showMainCount);
                }
            }
        }
        else
        {
            showContent.Add(task.Count / showMainCount, task.Count % showMainCount);
        }
    }

    /// <summary>
    /// Only the first touch is read.
    /// </summary>
    private void ChangeTouchState()
    {
        if (Input.touchCount == 0)
        {
            return;
        }
        if (Input.GetTouch(0).phase == TouchPhase.Began)
        {
            touch = false;
        }
        else if (Input.GetTouch(0).phase == TouchPhase.Ended)
        {
            touch = true;
        }
    }

    private void Update()
    {
        ChangeTouchState();
    }

    /// <summary>
    /// 生成子任务显示在Task中
    /// </summary>
    /// <param name="task"></param>
    public void GenerateTaskContent(gamedef.TaskMainDefine task)
    {
        // Child IDs run from task.ID + 1 to task.ID + task.Count, e.g. root 2000 with Count 3
        // covers 2001 to 2003. Three passes order them Complete, NotComplete, then Received. Each
        // child's state is read directly, so every child needs a save entry.
        List<int> taskContentList = new List<int>();
        for (int i = 0; i < task.Count; i++)
        {
            SaveDataManager.TaskData _task = SaveDataManager.Instance.GetTaskData(task.ID + 1 + i);
            if (_task.state == SaveDataManager.TaskData.TaskState.Complete)
            {
                taskContentList.Add(task.ID + 1 + i);
            }
        }
        for (int i = 0; i < task.Count; i++)
        {
            SaveDataManager.TaskData _task = SaveDataManager.Instance.GetTaskData(task.ID + 1 + i);
            if (_task.state == SaveDataManager.TaskData.TaskState.NotComplete)
            {
                taskContentList.Add(task.ID + 1 + i);
            }
        }
        for (int i = 0; i < task.Count; i++)
        {
            SaveDataManager.TaskData _task = SaveDataManager.Instance.GetTaskData(task.ID + 1 + i);
            if (_task.state == SaveDataManager.TaskData.TaskState.Received)
            {
                taskContentList.Add(task.ID + 1 + i);
            }
        }

        // Old rows go back through the pool before the new page is built; if the current page is
        // not cached, the list is left empty.
        for (int i = 0; i < taskContent.childCount; i++)
        {
            GameObjectPool.MyDestory(taskContent.GetChild(i).gameObject);
        }
        if (!showContent.ContainsKey(index))
        {
            return;
        }
        for (int i = 0; i < showContent[index]; i++)
        {
            GameObject task_ = GameObjectPool.CreateObject("Task",taskItemContent, Vector3.zero, Quaternion.identity);
            task_.transform.SetParent(taskContent);
            task_.transform.localPosition = Vector3.zero;
            task_.transform.localScale = new Vector3(1, 1, 1);
            // Row i of page index shows entry i + index × 5, e.g. the second row of page 2 shows
            // entry 11.
            task_.transform.GetComponent<TaskContentShow>().ShowOneTaskContent(taskContentList[i + index * showMainCount]);
        }
        // Content height is 10 plus 105 per row, e.g. 5 rows give 535.
        taskContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 10 + 105 * showContent[index]);
    }
}
