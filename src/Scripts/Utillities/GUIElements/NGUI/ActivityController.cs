/*
 * Builds the activity list panel. On each enable or ACTIVITY_UPDATE event, the player's activity
 * data is regrouped by group ID into festival and daily dictionaries. The tab whose toggle is on
 * then rebuilds the table: old rows are destroyed, one ActivityGroupItem is instantiated per
 * group, the rows are laid out and the first is selected. Each tab switch first broadcasts
 * ACTIVITY_SHOW with type none to clear the detail canvas. The VIP tab just empties the table and
 * asks for the month-card view.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivityController : MonoBehaviour 
{
    /// <summary>
    /// The string begins with a space, so senders must use this constant instead of retyping the
    /// name.
    /// </summary>
    public const string ACTIVITY_UPDATE = " ACTIVITY_UPDATE";

    public GameObject prefabGroupItem;    
    public UIToggle festivalToggle;
    public UIToggle dailyToggle;
    public UIToggle vipToggle;
    public UIScrollView scrollView;

    public Dictionary<int,List<ActivityItemData>> festivalActivities = new Dictionary<int,List<ActivityItemData>>();

    public Dictionary<int, List<ActivityItemData>> dailyActivities = new Dictionary<int, List<ActivityItemData>>();

    void OnEnable()
    {
        // Refreshing before registering shows current data at once instead of waiting for the
        // first update event.
        UpdateView();
        EventManager.RegisterHandler(ACTIVITY_UPDATE, UpdateView);
    }

    void OnDisable()
    {
        EventManager.RemoveHandler(ACTIVITY_UPDATE, UpdateView);
    }

    void UpdateView()
    {
        InitData();
        OnFestivalToggleValueChange();
        OnDailyToggleValueChange();
        OnVIPToggleValueChange();        
    }

    public void OnFestivalToggleValueChange()
    {
        // Toggle callbacks fire when a toggle turns off as well, so only the tab that is on
        // rebuilds.
        if (!festivalToggle.value)
            return;
        ShowFestival();
    }

    public void OnDailyToggleValueChange()
    {
        if (!dailyToggle.value)
            return;
        ShowDaily();
    }

    public enum ActivityMainType
    {
        festival=0,//节日活动
        daily,     //每日活动
        vip        //VIP活动
    }

    public void OnVIPToggleValueChange()
    {
        if (!vipToggle.value)
            return; 
        ShowVIP();
    }

    void InitData()
    {
        festivalActivities.Clear();
        dailyActivities.Clear();
            
        foreach (var item in PlayerCharacters.Instance.activities.ActivityDatas)
        {
            // An activityTypeID of 0 maps to festival, 1 to daily and 2 to vip. VIP entries and
            // any other values are not stored.
            ActivityMainType t = (ActivityMainType)item.activityTypeID;

            switch (t)
            {
                case ActivityMainType.festival:
                    // Each group's list is created the first time one of its items appears.
                    if (!festivalActivities.ContainsKey((int)item.activityGroupID))
                    {
                        festivalActivities[(int)item.activityGroupID] = new List<ActivityItemData>();
                    }

                    festivalActivities[(int)item.activityGroupID].Add(item);

                    break;
                case ActivityMainType.daily:
                    if (!dailyActivities.ContainsKey((int)item.activityGroupID))
                    {
                        dailyActivities[(int)item.activityGroupID] = new List<ActivityItemData>();
                    }

                    dailyActivities[(int)item.activityGroupID].Add(item);
                    break;
                case ActivityMainType.vip:
                    break;
            }
        }
    }

    public UITable table; 

    void InitViewData(Dictionary<int, List<ActivityItemData>> datas,int toggleGroupID)
    {
        Transform tr = table.transform;
        // Children are copied first because unparenting changes the child indices. Setting parent
        // to null detaches each row at once, while Destroy only takes effect at the end of the
        // frame, so Reposition does not lay out dying rows.
        List<Transform> list=new List<Transform>();
        for (int i = 0; i < tr.childCount; i++)
	    {
		    list.Add(tr.GetChild(i));
	    }

        foreach (var item in list)
        {
            item.parent = null;
            Destroy(item.gameObject);
        }

        foreach (var item in datas)
        {
            GameObject itemObj = GameObject.Instantiate(prefabGroupItem) as GameObject;
            itemObj.transform.parent = tr;
            itemObj.transform.localPosition = Vector3.zero;
            itemObj.transform.localScale = Vector3.one;
            itemObj.transform.localEulerAngles = Vector3.zero;

            ActivityGroupItem agItem = itemObj.GetComponent<ActivityGroupItem>();
            // Each tab passes its own toggle group number, so only one row per tab can be selected
            // at a time.
            agItem.SetData(item.Value,item.Key,toggleGroupID);
        }

        table.Reposition();
        scrollView.ResetPosition();

        //默认选择第一个条目
        if (tr.childCount > 0)
        {
            // Turning on the first row's toggle makes the detail view start on the first group.
            UIToggle toggle = tr.GetChild(0).GetComponent<UIToggle>();
            if (toggle != null)
            {
                toggle.value = true;
            }
        }
    }

    void ShowFestival()
    {
        EventManager.InvokeEventDelegate(ActivitiesShowCanvas.ACTIVITY_SHOW, new ActivityGroupItem.EventArg(string.Empty, null,ActivityShowType.none));
        InitViewData(festivalActivities,117);
    }

    void ShowDaily()
    {
        EventManager.InvokeEventDelegate(ActivitiesShowCanvas.ACTIVITY_SHOW, new ActivityGroupItem.EventArg(string.Empty, null, ActivityShowType.none));
        InitViewData(dailyActivities,118);
    }

    void ShowVIP()
    {
        Transform tr = table.transform;
        for (int i = 0; i < tr.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so childCount stays fixed while this
            // loop runs.
            Destroy(tr.GetChild(i).gameObject);
        }

        EventManager.InvokeEventDelegate(ActivitiesShowCanvas.ACTIVITY_SHOW, new ActivityGroupItem.EventArg(string.Empty,null,ActivityShowType.month_card));
    }
}
