/*
 * Shows earned chests. SetItems clears the grid and adds one ActivityRewardIcon per id, up to
 * chestNum or the array's length, whichever is smaller. It then lays out the grid and shows the
 * panel.
 */
using UnityEngine;

/// <summary>
/// 活动奖励提示：列出获得的宝箱
/// </summary>
public class ActivityRewardTips : MonoBehaviour
{
    public GameObject rewardPrefab;
    public UIGrid grid;

    public void SetItems(int chestNum, uint[] chestIds)
    {
        foreach (Transform child in grid.transform)
        {
            Destroy(child.gameObject);
        }
        grid.transform.DetachChildren();
        for (int i = 0; i < chestNum && i < chestIds.Length; i++)
        {
            NGUITools.AddChild(grid.gameObject, rewardPrefab).GetComponent<ActivityRewardIcon>().ChestID = (int)chestIds[i];
        }
        grid.Reposition();
        gameObject.SetActive(true);
    }
}
