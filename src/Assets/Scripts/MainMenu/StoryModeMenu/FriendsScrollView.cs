/*
 * Fills a grid with one FriendItem per entry of friendDataList. UpdateView empties the grid, shows
 * the close button only when independentPanel is set, and adds items in list order. A null list
 * leaves the grid empty.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 好友列表：显示交给它的好友数据
/// </summary>
public class FriendsScrollView : MonoBehaviour
{
    public GameObject itemPrefab;
    public UIGrid grid;
    public GameObject closeButton;

    public bool independentPanel = true;
    public List<FriendInforData> friendDataList;

    public void EnterScrollView(bool enter)
    {
        gameObject.SetActive(enter);
    }

    public void UpdateView()
    {
        foreach (Transform child in grid.transform)
        {
            Destroy(child.gameObject);
        }
        // Destroy takes effect at the end of the frame, so detaching keeps the old children out of
        // the Reposition below.
        grid.transform.DetachChildren();
        closeButton.SetActive(independentPanel);
        if (friendDataList == null)
        {
            return;
        }
        foreach (FriendInforData data in friendDataList)
        {
            NGUITools.AddChild(grid.gameObject, itemPrefab).GetComponent<FriendItem>().FriendData = data;
        }
        grid.Reposition();
    }

    public void OnClickClose()
    {
        EnterScrollView(false);
    }
}
