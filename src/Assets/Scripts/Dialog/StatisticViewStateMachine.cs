/*
 * Fills the endless-mode result panel each time the object is enabled, so rewardList and
 * surpassFriendList must be set before it is activated.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 无尽模式结算统计：奖励数量与超越的好友
/// </summary>
public class StatisticViewStateMachine : MonoBehaviour
{
    public UILabel rewardCount;
    public UILabel surpassLabel;

    internal EndlessModeStatisticController owner;
    public List<EndlessModeStatisticController.EndlessRewardItem> rewardList;
    public List<FriendInforData> surpassFriendList;

    void OnEnable()
    {
        // A null reward list shows 0; otherwise the item numbers are added up, so items of 3 and 5
        // show 8.
        int count = 0;
        if (rewardList != null)
        {
            foreach (EndlessModeStatisticController.EndlessRewardItem item in rewardList)
            {
                count += item.number;
            }
        }
        rewardCount.text = count.ToString();
        // Only the first surpassed friend is shown, and a null or empty list clears the label.
        surpassLabel.text = surpassFriendList != null && surpassFriendList.Count > 0 ? surpassFriendList[0].name : string.Empty;
    }
}
