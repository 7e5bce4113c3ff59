/*
 * One row of the activity list, standing for one activity group. SetData stores the group's items
 * and looks up the group's name, banner and show type in the resource container. It also joins the
 * row's toggle to the tab's radio group. When the row's toggle turns on, OnValueChange broadcasts
 * ACTIVITY_SHOW with an EventArg that ActivitiesShowCanvas reads.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivityGroupItem : MonoBehaviour
{
    public UIToggle toggle;
    public UILabel groupName;

    /// <summary>
    /// 每个子活动数据
    /// </summary>
    List<ActivityItemData> itemDatas;

    string banner;
    /// <summary>
    /// 打开活动时的显示类型：0-普通 1-单档 2-月卡
    /// </summary>
    ActivityShowType itemShowType;

    /// <summary>
    /// A new EventArg is built on every read, but it carries the same item list reference.
    /// </summary>
    public EventArg eventArg
    {
        get
        {
            EventArg a = new EventArg(banner, itemDatas, itemShowType);
            return a;
        }
    }

    public class EventArg
    {
        public ActivityShowType type;
        public string banner;
        public List<ActivityItemData> datas; 

        public EventArg(string b,List<ActivityItemData>d,ActivityShowType t)
        {
            banner = b;
            datas = d;
            type = t;
        }
    }

    /// <summary>
    /// 活动组ID
    /// </summary>
    public int GroupID
    {
        set
        {
            // For an unknown group ID the label, banner and show type keep their previous values.
            if (DataManager.GetInstance().resContainer. HasResActivityGroupType(value))
            {                
                var oRes = DataManager.GetInstance().resContainer.GetResActivityGroupType(value);
                groupName.text = TdrHelper.ConvertTDRString(oRes.szGroupActivityName);
                banner = TdrHelper.ConvertTDRString(oRes.szBanner);
                itemShowType = (ActivityShowType)oRes.bShowType;
            }
        }
    }

    public void SetData(List<ActivityItemData> datas, int groupID,int toggleGroupID)
    {
        this.itemDatas = datas;
        this.GroupID = groupID;
        this.toggle.group = toggleGroupID;
    }

    public void OnValueChange()
    {
        // Rows that are inactive in the hierarchy never broadcast, even when their toggle changes.
        if (gameObject.activeInHierarchy)
        {
            UIToggle toggle = GetComponent<UIToggle>();

            if (toggle != null && toggle.value)
            {
                EventManager.InvokeEventDelegate(ActivitiesShowCanvas.ACTIVITY_SHOW, eventArg);
            }
        }
    }
}
