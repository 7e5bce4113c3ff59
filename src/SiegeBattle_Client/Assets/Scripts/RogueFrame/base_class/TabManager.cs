/*
 * Runs one page of the pager. It keeps a queue of pending models in modelList and turns them into
 * prefab instances under grid one at a time, binding each through customSetItem and recording the
 * model-to-view pair in MVmap. LazyInit reuses existing children and creates up to initNumber
 * items when the page is first shown. After that, OnPanelClipMove runs on each clip move: it shows
 * items near the visible area and appends more while the last item is in range, up to
 * item_max_count. count tracks the instantiated items, and DeleteLastItems logs an error when it
 * differs from the grid's child count.
 */
using UnityEngine;
using System.Collections.Generic;

public class TabManager : MonoBehaviour
{
    GameObject prefab;
    public AnimationCurve animationCurve;

	[System.NonSerialized]
    public int count;

    public UIScrollView scrollview;
    public UIGrid grid;
    
    System.Action<object, GameObject> customSetItem;
    /// <summary>
    /// Models not yet bound to a view; items consume them from the front.
    /// </summary>
    List<object> modelList;
    /// <summary>
    /// Model-to-view bindings: InvalidItems uses them to rebind, and DeleteLastItems drops the
    /// entries of removed views.
    /// </summary>
    Dictionary<object, GameObject> MVmap;
	/// <summary>
	/// Set when InvalidItems is called while the page is inactive, so the rebind runs on the next
	/// OnEnable.
	/// </summary>
	private bool invalidFlag = false;
    private SimpleTabScrollView simpleTabScrollView;

    public int item_max_count = 15;

	[System.NonSerialized]
	public bool autoInitFlag = false;
    public int initNumber = 6;

    public SimpleTabScrollView SimpleTabScrollView
    {
        get
        {
            // Falls back to the nearest parent pager when none was assigned.
            if (simpleTabScrollView == null)
            {
                simpleTabScrollView = GetComponentInParent<SimpleTabScrollView>();
            }
            return simpleTabScrollView;
        }
        set
        {
            simpleTabScrollView = value;
        }
    }

    public float cellWidth
    {
        set
        {
            if(grid)
            {
                grid.cellWidth = value;
            }
        }
    }
    public float cellHeight
    {
        set
        {
            if(grid)
            {
                grid.cellHeight = value;
            }
        }
    }
    public SimpleTabScrollView.GridInfo GridInfo
    {
        set
        {
            grid.arrangement = value.arrangement;
            grid.maxPerLine = value.maxperLine;
            grid.cellHeight = value.cellHeight;
            grid.cellWidth = value.cellWidth;
            grid.pivot = value.pivot;
        }
    }

    void Awake()
    {
        if(scrollview == null)
        {
            scrollview = GetComponentInChildren<UIScrollView>();
        }
        if (scrollview != null)
        {
            // Every clip move of the scroll panel runs the visibility and load-more pass.
            scrollview.GetComponent<UIPanel>().onClipMove = OnPanelClipMove;
        }
        // Inactive children keep their grid slots, so hiding off-screen items does not reflow the
        // layout.
        grid.hideInactive = false;

        MVmap = new Dictionary<object, GameObject>();
    }

    void OnEnable()
    {
		if (invalidFlag) {
			InvalidItems();
		}
        WrapContent();
    }

    void Start()
    {
        WrapContent();
    }
    void OnDestroy()
    {
        MVmap.Clear();
    }

    public void ChangeItems(GameObject prefab, List<object> list, System.Action<object, GameObject> customSetItem)
    {
        this.customSetItem = customSetItem;
        this.prefab = prefab;
        this.modelList = list;
        // Old bindings are dropped; the views stay in the grid and LazyInit rebinds them.
        MVmap.Clear();

        // Only pages already shown fill at once; others wait for the pager's first LazyInit.
        if(autoInitFlag == true)
        {
            LazyInit();
        }
    }

    public void DeleteLastItems(int number)
    {
        // index is the first child position to remove: count 6 and number 2 remove children 5 and
        // 4.
        int index = count - number;
        if(index < 0)
        {
            GameDebug.LogError("TabManager::DeleteLastItems(" + number + ") param error!");
        }
        else
        {
            List<Transform> need_clean = new List<Transform>();
            for(int i = grid.transform.childCount - 1;  i >= index;  i--)
            {
                need_clean.Add(grid.transform.GetChild(i));
            }
            foreach(Transform t in need_clean)
            {
                // Destroy is deferred to the end of the frame, so detaching first takes the child
                // out of the grid at once; the child count check below depends on this.
                t.parent = null;
                object key = null;
                foreach(KeyValuePair<object, GameObject> pair in MVmap)
                {
                    if(pair.Value == t.gameObject)
                    {
                        key = pair.Key;
                    }
                }
                if(key != null)
                {
                    MVmap.Remove(key);
                }
                GameObject.Destroy(t.gameObject);
            }
            count -= number;
            if(grid.transform.childCount != count)
            {
                GameDebug.LogError("child count not equal!");
            }
        }
    }

	public void LazyInit(){

		if (autoInitFlag) {
            // Views beyond the new model count are removed first: count 6 with 4 models deletes 2.
            if(modelList.Count < count){
                DeleteLastItems(count - modelList.Count);
            }

			List<Transform> children = grid.GetChildList ();
			for (int i = 0; i < children.Count && modelList.Count > 0; i++) {
				InitOnePrefab (children [i].gameObject);
			}

            // New items are created until count reaches the smaller of item_max_count and
            // initNumber, or the models run out. With no items, 15 models and initNumber 6, this
            // creates 6 and leaves 9 for scroll loading.
            while (count < item_max_count && count < initNumber && modelList.Count > 0)
            {
                InitOnePrefab();
            }



            grid.Reposition ();
			ResetPosition ();
			WrapContent();
		}
	}

	public void InvalidItems()
	{
		// Rebinds every mapped model to its view through customSetItem; an inactive page defers
		// this to OnEnable.
		if (!gameObject.activeSelf) {
			invalidFlag = true;
			return;
		}
		foreach (var item in MVmap) {
			customSetItem(item.Key, item.Value);
		}
		invalidFlag = false;
	}
    
    private void InitOnePrefab(GameObject go = null)
    {
        // Only newly instantiated views raise count; reused children are already counted.
        if (go == null)
        {
            go = GameObject.Instantiate(prefab) as GameObject;
            count++;
        }

        go.transform.parent = grid.gameObject.transform;
        go.transform.localScale = Vector3.one;

        // An item without a DragDispatch is parented but not bound, and consumes no model.
        DragDispatch[] ddcs = go.GetComponentsInChildren<DragDispatch>(true);

        if (ddcs != null && ddcs.Length > 0)
        {
            // The first DragDispatch gets both the inner vertical scroll view and the outer pager,
            // so a drag can be routed either way.
            ddcs[0].VerticalSV = scrollview;

            ddcs[0].HorizontalSV = SimpleTabScrollView;
			var obj = modelList [0];
            if (customSetItem != null)
			{
				customSetItem(obj, go);
				MVmap[obj] = go;
            }
			// The caller must leave at least one model in modelList, and every caller checks this.
			// The model is consumed even when customSetItem is null, and in that case it is not
			// recorded in MVmap.
			modelList.RemoveAt(0);
        }
        else
        {
            GameDebug.LogError("can't get DragDispatch! name:" + go.name);
        }

    }
    
    // Wrap items and reset Position
    public void WrapContent()
    {
        OnPanelClipMove(scrollview.GetComponent<UIPanel>());

        scrollview.ResetPosition();
    }

    // Don't reset postion while inited
    // only when swap page ...
    // grid's child had a incresement
    public void ResetPosition()
    {
        UIPanel clip = scrollview.GetComponent<UIPanel>();

        // Activates about one and a half screens of items: a clip 500 high with cells 200 high
        // gives 3 + 1 + 1 = 5, so the first 4 children are turned on.
        int childrenNum = (Mathf.CeilToInt(clip.baseClipRegion.w / grid.cellHeight));

        childrenNum += Mathf.CeilToInt((clip.baseClipRegion.w / grid.cellHeight)) / 2 + 1;

        List<Transform> children = grid.GetChildList();
        
        for (int i = 0; (i < childrenNum - 1) && (i < children.Count); i++)
        {
            children[i].gameObject.SetActive(true);
        }
        
        scrollview.ResetPosition();
    }

    public void OnPanelClipMove(UIPanel pan)
    {
        if (pan == null)
        {
            return;
        }

        // NGUI gives the corners as bottom-left, top-left, top-right, bottom-right; in grid space,
        // corners 0 and 2 give the vertical extent and their midpoint gives the center.
        Vector3[] corners = pan.worldCorners;

        for (int i = 0; i < 4; ++i)
        {
            Vector3 v = corners[i];
            v = this.grid.transform.InverseTransformPoint(v);
            corners[i] = v;
        }

        Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);
        float min = corners[0].y;
        float max = corners[2].y;

        // Widens the range by half the visible cells plus one on each side: a height of 500 with
        // 200 cells gives 1 + 3/2 = 2 cells, 400 units each way.
        int halfCount = 1 + Mathf.CeilToInt((max - min) / this.grid.cellHeight) / 2;

        min -= this.grid.cellHeight * (float)halfCount;
        max += this.grid.cellHeight * (float)halfCount;

        List<Transform> childList = this.grid.GetChildList();

        foreach (Transform child in childList)
        {
            float distance = child.localPosition.y - center.y;

            distance += pan.clipOffset.y - this.grid.transform.localPosition.y;

            // An item under the pointer is left as it is, so it is not deactivated mid-press.
            if (!UICamera.IsPressed(child.gameObject))
            {
                bool visible = distance > min && distance < max;

                if (visible)
                {
                    NGUITools.SetActive(child.gameObject, visible, false);
                }
                else if (scrollview && scrollview.currentMomentum == Vector3.zero)
                {
                    NGUITools.SetActive(child.gameObject, visible, false);
                }
            }
        }

        bool needreset = true;
        childList = this.grid.GetChildList();

        // Keeps appending items while the last child is in range; an empty grid never enters this
        // loop, so LazyInit must place the first item.
        while (childList.Count > 0 && modelList != null && modelList.Count > 0 && count < item_max_count && needreset)
        {
            childList = this.grid.GetChildList();

            Transform Tm = childList[childList.Count - 1];

            float distance = Tm.localPosition.y - center.y;

            distance += pan.clipOffset.y - this.grid.transform.localPosition.y;

            if (distance > min && distance < max)
            {
                InitOnePrefab();
                // Repositions after each addition, so the next check reads the new last child's
                // position.
                grid.Reposition();
            }
            else
            {
                needreset = false;
            }
        }
    }
}
