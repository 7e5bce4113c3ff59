/*
 * Fills one task row with title, description, reward slots under the "Reward" child and one of
 * three status badges. ShowOneTaskContent must run first, because it stores the task ID and the
 * parsed reward lists that the claim handler later reads. The reward package comes from the task's
 * LinkID. Its item IDs and counts are '/'-separated strings paired by position. Claiming marks the
 * task Received in save data, adds every reward to the bag and redraws the badges.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TaskContentShow : MonoBehaviour
{
    private Text taskName;
    private Text taskDes;
    private GameObject notFinish;
    private GameObject getNow;
    private GameObject receivedNow;

    private Transform reward;

    private List<Transform> rewardList = new List<Transform>();

    /// <summary>
    /// Item IDs and counts share positions, so rewardItem[i] pairs with rewardCount[i].
    /// </summary>
    private List<int> rewardItem = new List<int>();
    private List<int> rewardCount = new List<int>();

    /// <summary>
    /// Set by ShowOneTaskContent and read by the claim button to know which task to mark Received.
    /// </summary>
    private int taskCurrentId;



    private void Awake()
    {
        taskName = UITools.RecursiveSearch(transform, "Text_TaskName").GetComponent<Text>();
        taskDes = UITools.RecursiveSearch(transform, "Text_Des").GetComponent<Text>();

        notFinish = UITools.RecursiveSearch(transform, "Image_NotFinish").gameObject;
        getNow = UITools.RecursiveSearch(transform, "Image_Get").gameObject;
        receivedNow = UITools.RecursiveSearch(transform, "Image_Received").gameObject;

        reward = UITools.RecursiveSearch(transform, "Reward");
        
        GetRewardInfor();
    }

    private void Start()
    {
        UIEventListenerForUGUI.Get(getNow).onClick = SaveTaskState;
    }

    private void GetRewardInfor()
    {
        rewardList.Clear();
        // With no reward children there is nothing to cache or hide.
        if (reward.childCount<=0)
        {
            return;
        }

        for (int i = 0; i < reward.childCount; i++)
        {
            rewardList.Add(reward.GetChild(i));
            reward.GetChild(i).gameObject.SetActive(false);
        }
    }

    public void ShowOneTaskContent(int taskId)
    {
        taskCurrentId = taskId;
        gamedef.TaskMainDefine task = TaskConfigHelper.Instance.Get(taskId);

        taskName.text = task.Title;
        taskDes.text = task.Des;

        gamedef.PackageDefine package = PackageConfigHelper.Instance.Get((uint)task.LinkID);
        ReadItemInfor(package.RewardID);
        ReadItemCountInfor(package.Count);

        // All slots are hidden first, so slots left over from a task with more rewards do not stay
        // visible.
        for (int i = 0; i < reward.childCount; i++)
        {
            reward.GetChild(i).gameObject.SetActive(false);
        }
        
        // Slot i shows reward i, with the count label reading "×" plus the amount, e.g. "×5".
        for (int i = 0; i < rewardItem.Count; i++)
        {
            reward.GetChild(i).gameObject.SetActive(true);
            Image icon = UITools.RecursiveSearch(reward.GetChild(i), "Image_Icon").GetComponent<Image>();
            Text count = UITools.RecursiveSearch(reward.GetChild(i), "Text_RewardCount").GetComponent<Text>();
            count.text = "×" + rewardCount[i];
            gamedef.ItemDefine item = ItemConfigHelper.Instance.Get((uint)rewardItem[i]);
            // The icon is matched by sprite name against the item's IconName; if several sprites
            // match the last one wins, and with no match the slot keeps its previous sprite.
            foreach (Sprite it in BaseSingleton<TaskController>.Instance.itemIcon)
            {
                if (it.name==item.IconName)
                {
                    icon.sprite = it;
                }
            }
        }

        CheckTaskIsComplete(taskId);
    }

    private void ReadItemInfor(string itemIdList)
    {
        rewardItem.Clear();

        // Splits on '/', e.g. "101/102" gives items 101 and 102; int.Parse throws on any part that
        // is not an integer.
        string[] itemId = itemIdList.Split('/');
        
        for (int i = 0; i < itemId.Length; i++)
        {
            rewardItem.Add(int.Parse(itemId[i]));
        }
    }
    private void ReadItemCountInfor(string itemCountList)
    {
        rewardCount.Clear();

        string[] itemCount = itemCountList.Split('/');
        for (int i = 0; i < itemCount.Length; i++)
        {
            rewardCount.Add(int.Parse(itemCount[i]));
        }
    }

    void CheckTaskIsComplete(int taskId)
    {
        SaveDataManager.TaskData task = SaveDataManager.Instance.GetTaskData(taskId);
        // A task with no save entry leaves the badges as they were.
        if (task != null)
            switch (task.state)
            {
                case SaveDataManager.TaskData.TaskState.NotComplete:
                    notFinish.SetActive(true);
                    getNow.SetActive(false);
                    receivedNow.SetActive(false);
                    break;
                case SaveDataManager.TaskData.TaskState.Complete:
                    notFinish.SetActive(false);
                    getNow.SetActive(true);
                    receivedNow.SetActive(false);
                    break;
                case SaveDataManager.TaskData.TaskState.Received:
                    notFinish.SetActive(false);
                    getNow.SetActive(false);
                    receivedNow.SetActive(true);
                    break;
            }
    }

    /// <summary>
    /// Saves the Received state before paying out, then writes one bag entry per reward pair and
    /// redraws the badges, which now show the received badge.
    /// </summary>
    void SaveTaskState(GameObject go)
    {
        SaveDataManager.Instance.SaveTaskData(new SaveDataManager.TaskData(taskCurrentId,
            SaveDataManager.TaskData.TaskState.Received));
        AudioController.Instance.PlaySound(global::AudioController.SoundType.renwu_lingqu);

        for (int i = 0; i < rewardItem.Count; i++)
        {
            SaveDataManager.Instance.SaveBagData(new SaveDataManager.BagData(rewardItem[i], rewardCount[i]));
        }
        CheckTaskIsComplete(taskCurrentId);
    }
}
