/*
 * Displays one task of an activity. Assigning ActivityItemData activates the view and shows the
 * description and "current/total" progress. It chooses between the claim button and the claimed
 * tip, and rebuilds the reward icons from the chest IDs. GetReward sends the stored taskID to the
 * player's activities.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivityItemView : MonoBehaviour 
{
    public UILabel progress;
    public UILabel desc;
    public UITable table; 
    public GameObject getBtn;   
    public GameObject hasGetTips;
    public GameObject rewardPrefab;

    private int id;

    public ActivityItemData ActivityItemData
    {
        set
        {
            gameObject.SetActive(true);

            id = value.taskID;
            desc.text = value.describe;
            progress.text = value.currentProgress + "/" + value.totalProgress;
            // Below total, neither control shows. At or above total, the claim button shows until
            // isGetReward is set, then the claimed tip replaces it. For example, 3/5 shows
            // nothing, while 5/5 unclaimed shows the button.
            if (value.currentProgress >= value.totalProgress)
            {
                if(value.isGetReward){
                    hasGetTips.SetActive(true);
                    getBtn.SetActive(false);
                }
                else
                {
                    hasGetTips.SetActive(false);
                    getBtn.SetActive(true);
                }
            }
            else
            {
                hasGetTips.SetActive(false);
                getBtn.SetActive(false);
            }
            Transform parent = table.transform;
            List<Transform> list = new List<Transform>();
            for (int i = 0; i < parent.childCount; i++)
            {
                list.Add(parent.GetChild(i));                    
            }

            // Detaching removes old icons from the table at once, since Destroy is deferred and
            // Reposition would still see them.
            parent.DetachChildren();

            foreach (var item in list)
            {                
                Destroy(item.gameObject);
            }
            // One icon is made per chest, using chestIDs[i]. An instance is parented only when it
            // has an ActivityRewardIcon.
            for (int i = 0; i < value.chestNum; i++)
            {
                GameObject itemObj = GameObject.Instantiate(rewardPrefab) as GameObject;
               
                ActivityRewardIcon icon = itemObj.GetComponent<ActivityRewardIcon>();
                if (icon != null)
                {
                    itemObj.transform.parent = parent;
                    itemObj.transform.localScale = Vector3.one;
                    icon.ChestID = (int)value.chestIDs[i];
                }
            }

            table.Reposition();
        }

    }

    public void GetReward()
    {
        PlayerCharacters.Instance.activities.GetReward((uint)this.id);
    }
}
