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
        closeButton.SetActive(independentPanel);
        if (friendDataList == null)
        {
            return;
        }
        int rank = 1;
        foreach (FriendInforData data in friendDataList)
        {
            FriendItem item = NGUITools.AddChild(grid.gameObject, itemPrefab).GetComponent<FriendItem>();
            item.rankNum.text = (rank++).ToString();
            item.playerName.text = data.name;
            item.playerLevel.text = data.level.ToString();
            item.playerScore.text = data.historyMaxScore.ToString();
            item.roleAvatarView.url = data.avatarUrl;
            item.roleAvatarView.isPlayer = false;
            item.roleAvatarView.DownloadImg();
        }
        grid.Reposition();
    }

    public void OnClickClose()
    {
        EnterScrollView(false);
    }
}
