/*
 * Detail pane for the selected activity group. Awake wires the STSVManager to the scroll view, the
 * item prefab and BindViewItem, and subscribes Show to ACTIVITY_SHOW. Show turns on one of the
 * normal, single or month-card nodes according to the EventArg type. Only the normal type fills
 * the list, by handing the items to the manager and refreshing; each item then reaches an
 * ActivityItemView through BindViewItem.
 */
using UnityEngine;

public class ActivitiesShowCanvas : MonoBehaviour
{
    public const string ACTIVITY_SHOW = "ACTIVITY_SHOW";

    public GameObject normalNode;
    public GameObject singleNode;
    public GameObject monthNode;

    void Awake()
    {
        // The manager field initializer runs before Awake, so it already exists here.
        manager.SimpleTabScrollView = stsv;
        manager.customSetItem = this.BindViewItem;
        manager.itemPrefab = viewItemPrefab;
        EventManager.RegisterHandler(ACTIVITY_SHOW, this.Show);
    }

    void OnDestroy()
    {
        EventManager.RemoveHandler(ACTIVITY_SHOW, this.Show);
    }

    private void Show(object obj)
    {
        ActivityGroupItem.EventArg arg = obj as ActivityGroupItem.EventArg;

        // A null argument or type none hides all three nodes, which is how the list tabs clear
        // this pane.
        if (arg == null || arg.type == ActivityShowType.none)
        {
            normalNode.SetActive(false);
            singleNode.SetActive(false);
            monthNode.SetActive(false);
            return;
        }

        if (arg.type == ActivityShowType.normal)
        {
            normalNode.SetActive(true);
            singleNode.SetActive(false);
            monthNode.SetActive(false);

            manager.ModelList = arg.datas;
            manager.Refresh();
        }
        else if (arg.type == ActivityShowType.single)
        {
            normalNode.SetActive(false);
            singleNode.SetActive(true);
            monthNode.SetActive(false);
        }
        else if (arg.type == ActivityShowType.month_card)
        {
            normalNode.SetActive(false);
            singleNode.SetActive(false);
            monthNode.SetActive(true);
        }
        

    }	

    STSVManager<ActivityItemData, ActivityItemView> manager = new STSVManager<ActivityItemData, ActivityItemView>();


    public SimpleTabScrollView stsv;
    /// <summary>
    /// 物品预制体
    /// </summary>
    public GameObject viewItemPrefab;

    private void BindViewItem(ActivityItemData m, ActivityItemView v)
    {
        v.ActivityItemData = m;
    }
}
