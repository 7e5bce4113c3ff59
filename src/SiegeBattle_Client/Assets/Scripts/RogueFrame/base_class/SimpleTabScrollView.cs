/*
 * Splits a flat list of models into horizontally swiped pages, each a TabManager cloned from
 * tab_prefabs that holds at most tabCapacity items. CommitChange creates or destroys pages to
 * match the list and hands each page its slice. DragEnd and TurnTo move current_index with
 * wraparound: they tween the old page out to left_position or right_position, tween the new one in
 * to the origin, and fill a page the first time it is shown. When a tween finishes,
 * ChildTweenFinished deactivates the other pages. Update keeps marking the UIPanel dirty while a
 * swipe runs and for rebuildingTimes frames afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimpleTabScrollView : MonoBehaviour
{

    [System.Serializable]
    public class GridInfo
    {
        public int maxperLine;
        public UIGrid.Arrangement arrangement = UIGrid.Arrangement.Vertical;
        public float cellWidth = 200f;
        public float cellHeight = 200f;
        public UIWidget.Pivot pivot;
    }

    public GridInfo gridInfo;
    /// <summary>
    /// Applied to each new page after gridInfo, so these override gridInfo's cell sizes; cellWidth
    /// is also the page spacing that Reposition uses.
    /// </summary>
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    public Transform left_position;
    public Transform right_position;
    
    public int depth = 200;
    public int rendererQ = 3000;
    public int tab_size_max = 0;
    public int tabCapacity = 15;
    public int rebuildingTimes = 20;
    public GameObject tab_prefabs;
    public UILabel lbl_count_info;
    public GameObject arrowTips;

    /// <summary>
    /// Set when a swipe starts and cleared one frame after the tween ends; while it is set, Update
    /// dirties the panel every frame.
    /// </summary>
    private bool needRebuilding;
    /// <summary>
    /// Index into tabs of the page on screen; it drives Drag, the page label and which page stays
    /// active.
    /// </summary>
    private int current_index;
    private int last_index;

    private List<TabManager> tabs = new List<TabManager>();
    private List<GameObject> items_temp;
	[System.NonSerialized]
    public List<BaseBagMenuItem> sortedList;

    // Properties 

    public int pageNumber
    {
        get
        {
            return tabs.Count;
        }
    }
    public int count
    {
        get
        {
            // Items instantiated across all pages plus the GameObjects queued through AddItem.
            int itemCount = 0;
            foreach(var tab in tabs)
            {
                itemCount += tab.count;
            }
            return itemCount + items_temp.Count;
        }
    }
    public bool CanDrag
    {
        get
        {
            return tabs.Count > 1;
        }
    }
    // 返回 所有的子节点
    public List<Transform> items
    {
        get
        {
            // Builds a new list on each access, in page order and then grid child order, including
            // inactive children.
            List<Transform> res = new List<Transform>();
            foreach(TabManager tab in tabs)
            {
                foreach(Transform t in tab.grid.transform)
                {
                    res.Add(t);
                }
            }
            return res;
        }
    }

    void Awake()
    {
        items_temp = new List<GameObject>();
    }

    public void AddItem(GameObject go)
    {
        if(items_temp == null)
        {
            items_temp = new List<GameObject>();
        }
        items_temp.Add(go);
    }

    public void CommitChange(GameObject prefab, List<object> list, System.Action<object, GameObject> customSetItem)
    {
        int processedNumber = list.Count;

        // Ceiling division: 31 models with tabCapacity 15 give 2 + 1 = 3 pages, and an empty list
        // gives 0, which removes every page below.
        int pageNumber = processedNumber / tabCapacity + ((processedNumber % tabCapacity) == 0 ? 0 : 1);

        // 创建新的页面
        while (pageNumber > tabs.Count)
        {
            GameObject go = GameObject.Instantiate(tab_prefabs) as GameObject;
            go.transform.parent = transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;

            // The end of each page's tween calls ChildTweenFinished, which deactivates the
            // off-screen pages after a swipe.
            EventDelegate.Add(go.GetComponent<TweenPosition>().onFinished, new EventDelegate.Callback(ChildTweenFinished));

            TabManager tabmanager = go.GetComponent<TabManager>();
            if (tabmanager)
            {
				tabmanager.GridInfo = gridInfo;

				tabmanager.cellHeight = cellHeight;
                tabmanager.cellWidth = cellWidth;

                tabs.Add(tabmanager);
                tabmanager.SimpleTabScrollView = this;
                tabmanager.item_max_count = tabCapacity;
                
                // The page's inner panel copies this panel's clip size but only constrains,
                // leaving clipping to the outer panel, and takes the configured render queue and
                // depth.
                UIPanel childpan = tabmanager.scrollview.GetComponent<UIPanel>();
                UIPanel pan = GetComponent<UIPanel>();
                if (childpan && pan)
                {
                    Vector4 bCR = pan.baseClipRegion;
                    childpan.clipping = UIDrawCall.Clipping.ConstrainButDontClip;
                    childpan.SetRect(0, 0, bCR.z, bCR.w);
                    childpan.startingRenderQueue = rendererQ;
                    childpan.depth = depth;
                }
            }
        }

        // 删除多余的页面
        while(tabs.Count > pageNumber)
        {
            // DeleteLastPage may move current_index back through DragEnd when the removed page was
            // the one on screen.
            DeleteLastPage();
        }

        if(tabs.Count == pageNumber)
        {
            // Reset Content
            foreach(var tab in tabs)
            {
                // Each page takes a full tabCapacity while at least that many models remain, else
                // the remainder: 31 models split 15, 15, 1. The models are removed from the
                // caller's list, so list is empty afterwards.
                var processNumber = processedNumber / tabCapacity >= 1 ? tabCapacity : (processedNumber % tabCapacity);
                var processList = new List<object>();
                for(int i = 0; i < processNumber; ++i)
                {
                    processList.Add(list[i]);
                }
                list.RemoveRange(0, processNumber);
                // The page keeps processList and consumes it as it instantiates items.
                tab.ChangeItems(prefab, processList, customSetItem);
                processedNumber -= processNumber;
            }
        }
    }

    public void InvalidItems()
    {
        foreach(var tab in tabs)
        {
            if(tab != null)
            {
                tab.InvalidItems();
            }
        }
    }

    void OnEnable()
    {
        // Restarts the dirty-frame counter, so the panel is rebuilt for rebuildingTimes frames
        // after each enable.
        times = 0;
    }

    int times = 0;
    void Update()
    {
        // times only advances while current_index points at an existing page, so with no pages the
        // counter never moves.
        if (needRebuilding || times < rebuildingTimes)
        {
            if(tabs != null)
            {
                if (current_index < tabs.Count)
                {
                    UIPanel pan = GetComponent<UIPanel>();
                    if(pan)
                    {
                        pan.SetDirty();
                    }
                    times++;
                }
            }
        }
    }

    public void Drag(Vector2 delta)
    {
        // A single page cannot be swiped, so the drag is ignored; otherwise only the current page
        // follows the horizontal delta.
        if(tabs.Count <= 1)
        {
            return;
        }
        Vector3 tempPos;
        tempPos = new Vector3();
        tempPos.x = delta.x;
        tempPos.y = 0f;
        tempPos.z = transform.localPosition.z;
        tabs[current_index].transform.localPosition += tempPos;
    }

    public void ChildTweenFinished()
    {
        // Leaves only the current page active once a swipe tween ends, then clears needRebuilding
        // on the next frame.
        foreach(var tab in tabs)
        {
            if(tab != tabs[current_index])
            {
                tab.gameObject.SetActive(false);
            }
        }

        tabs[current_index].gameObject.SetActive(true);

        StartCoroutine(SetMoveFactor(false));
    }

    System.Collections.IEnumerator SetMoveFactor(bool flag)
    {
        // Waits one frame before clearing the flag and resetting times, so the panel gets
        // rebuildingTimes more dirty frames after the page settles.
        yield return null;
        needRebuilding = flag;
        times = 0;
    }

    // left or right
    public void DragEnd(bool left)
    {
        if(tabs.Count == 0)
        {
            return;
        }

        // left advances to the next page, wrapping from the last page to 0, and slides the old
        // page out to the left; otherwise it steps back, wrapping from 0 to the last page, and
        // slides the old page out to the right. With one page the index does not change and the
        // page springs back.
        last_index = current_index;
        if (left)// right index += 1
        {
            current_index++;
            if (current_index >= tabs.Count)
            {
                current_index = 0;
            }
            if (last_index != current_index)
            {
                // 转移物体
                BeginTweenPostion(tabs[last_index], 0.6f, left_position.localPosition);
                tabs[current_index].gameObject.SetActive(true);
                tabs[current_index].transform.localPosition = right_position.localPosition;
                BeginTweenPostion(tabs[current_index], 0.6f, Vector3.zero);
                needRebuilding = true;
            }
            else
            {
                SpringToOrigin();
            }
        }
        else 
        {
            current_index--;
            if (current_index < 0)
            {
                current_index = tabs.Count - 1;
            }
            if (last_index != current_index)
            {
                // 转移物体
                if(last_index < tabs.Count)
                {
                    BeginTweenPostion(tabs[last_index], 0.6f, right_position.localPosition);
                }
                tabs[current_index].gameObject.SetActive(true);
                tabs[current_index].transform.localPosition = left_position.localPosition;
                BeginTweenPostion(tabs[current_index], 0.6f, Vector3.zero);
                needRebuilding = true;
            }
            else
            {
                SpringToOrigin();
            }
        }

		// A page fills its items only on first display; after the flag is set, later CommitChange
		// calls refill it straight away through ChangeItems.
		if (!tabs [current_index].autoInitFlag) {
			tabs [current_index].autoInitFlag = true;
			tabs [current_index].LazyInit ();
		}

        tabs[current_index].ResetPosition();

        // The label is one-based: current_index 2 of 3 pages shows "3/3".
        int pageoffset = tabs.Count == 0 ? 0 : 1;
        if (lbl_count_info != null)
        {
            lbl_count_info.text = (current_index + pageoffset).ToString() + "/" + tabs.Count.ToString();
        }
    }

    public void SpringToOrigin()
    {
        UIPanel pan = GetComponent<UIPanel>();
        if(pan != null)
        {
            pan.Refresh();
        }
        // After a drag that did not change page, springs the current page back to the origin with
        // strength 13.
        SpringPosition.Begin(tabs[current_index].gameObject, Vector3.zero, 13f);
    }
    public void Reposition()
    {
        // Lays every page out side by side at cellWidth steps and activates all of them. The
        // current page then comes from this view's x offset: x -450 with cellWidth 200 gives index
        // 2.
        for (int i = 0; i < tabs.Count; i++)
        {
            // 不调用 切换 而直接设置下标
            Vector3 tempPos = new Vector3(cellWidth * i, tabs[i].transform.localPosition.y, tabs[i].transform.localPosition.z);
            tabs[i].transform.localPosition = tempPos;
            tabs[i].gameObject.SetActive(true);
        }
        current_index = (int)(Mathf.Abs(transform.localPosition.x) / cellWidth);
    }
    
    public void GetChidrenList(ref List<TabManager> list)
    {
        if(list == null)
        {
            list = new List<TabManager>();
        }

        // clear the list
        list.Clear();

        // Collects TabManagers from the hierarchy, inactive ones included, without using the tabs
        // list; a null list is replaced through ref.
        TabManager[] all = GetComponentsInChildren<TabManager>(true);

        list.AddRange(all);
    }

    public void Init() {
        ViewUpdate ();
    }

    public void ViewUpdate() {

        // Clamps an out-of-range index to the first page and stops any running tween so the page
        // sits exactly at the origin. It also fills the page on first display.
        if (tabs.Count > 0) {
            if (current_index >= tabs.Count) {
                current_index = 0;
            }
            DisableTweenPositon(tabs[current_index]);
            tabs[current_index].gameObject.SetActive(true);
            tabs[current_index].transform.localPosition = Vector3.zero;

            if (!tabs[current_index].autoInitFlag) {
                tabs[current_index].autoInitFlag = true;
                tabs[current_index].LazyInit();
            }
        }

        // With no pages this loop body never runs, so tabs[current_index] is not read.
        foreach (var tab in tabs)
        {
            if (tab != tabs[current_index])
            {
                tab.gameObject.SetActive(false);
            }
        }

        int pageoffset = tabs.Count == 0 ? 0 : 1;
        if (lbl_count_info != null) {
            lbl_count_info.text = (current_index + pageoffset).ToString() + "/" + tabs.Count.ToString();
        }

		// Arrow hints show only when there is more than one page to swipe to.
		if (tabs.Count<= 1) {
			if(arrowTips)
			arrowTips.SetActive (false);
		} else {
			if(arrowTips)
			arrowTips.SetActive (true);
		}
    }

    // Delete All Items
    public void DeleteAllItems()
    {
        while (tabs.Count > 0)
        {
            DeleteLastPage();
        }
    }

    public void DeleteLastItems(int number)
    {
        if (number == 0) return;
        // Whole trailing pages are dropped while number covers them, recursing with the rest.
        // Pages of 15, 15 and 4 with number 10 drop the 4-item page, then remove 6 items from the
        // second page, leaving 9.
        if (number >= tabs[tabs.Count - 1].count)
        {
            int pageItemNumber = DeleteLastPage();
            number -= pageItemNumber;
            DeleteLastItems(number);
        }
        else
        {
            tabs[tabs.Count - 1].DeleteLastItems(number);
            // A page that partial deletion has emptied is removed as well.
            if(tabs[tabs.Count - 1].count == 0)
            {
                DeleteLastPage();
            }
        }
    }
    private int DeleteLastPage()
    {
        TabManager tab = tabs[tabs.Count - 1];
        // Returns how many items the removed page held, so DeleteLastItems can work out the
        // remainder.
        int ret = tab.count;
        tabs.RemoveAt(tabs.Count - 1);
        GameObject.Destroy(tab.gameObject);
        // If the removed page was on screen, DragEnd(false) steps back to the new last page.
        if(current_index == tabs.Count)
        {
            DragEnd(false);
        }
        return ret;
    }

    public void TurnTo(bool left)
    {
        DragEnd(left);
    }

    // Change GameObject's position smoothly with animation
    private void BeginTweenPostion(TabManager tm, float duration, Vector3 pos)
    {
        TweenPosition twpos = TweenPosition.Begin(tm.gameObject, duration, pos);
        // A per-page animationCurve replaces the tween's default easing.
        if(tm.animationCurve != null)
        {
            twpos.animationCurve = tm.animationCurve;
        }
    }

    private void DisableTweenPositon(TabManager tm)
    {
        TweenPosition twpos = tm.GetComponent<TweenPosition>();
        if(twpos != null)
        {
            twpos.enabled = false;
        }
    }
}
