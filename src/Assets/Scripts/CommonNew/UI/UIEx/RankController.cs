/*
 * Builds a ranking list from config rows and pages through it ten entries at a time in a fixed set
 * of pooled cards. Awake loads the card prefab, finds the scroll view parts, fills the id list and
 * creates the cards, in that order. Start then works out the player's own rank from the saved
 * score and fills the first page. Paging happens only when the list is scrolled to an edge and the
 * first touch has just been lifted.
 */
using System.Collections.Generic;
using gamedef;
using UnityEngine;
using UnityEngine.UI;

public class RankListController : BaseSingleton<RankListController> {
    /// <summary>
    /// Number of pooled cards made in InitSubRank; paging elsewhere steps by a fixed 10, so each
    /// card maps to one entry of a page while this stays 10.
    /// </summary>
    private int showCount = 10;
    /// <summary>
    /// Used both as the pool key for the cards and as the save-data key for the player's score in
    /// CheckPlayerRank.
    /// </summary>
    private const string key = "Rank";

    private GameObject rankChild;

    private Transform showRank;

    private ScrollRect rank_List;

    private Text playerRank;

    /// <summary>
    /// Zero-based page number; the first id shown is list[index * 10].
    /// </summary>
    private int index;

    private List<int> list = new List<int>();

    private int currentRank;

    private GameObject back;

    private void Awake() {
        rankChild = Resources.Load("UIPrefab/RankChild") as GameObject;

        showRank = UITools.RecursiveSearch(transform, "Content");
        rank_List = UITools.RecursiveSearch(transform, "ShowRank").GetComponent<ScrollRect>();
        playerRank = UITools.RecursiveSearch(transform, "Text_MyRank").GetComponent<Text>();
        back = UITools.RecursiveSearch(transform, "Image_Back").gameObject;
        GetRankByTable();
        InitSubRank();
    }

    void Start()	//小卡片的宽度是860,高度是90;小卡片间的空隙是15
    {
        transform.localPosition = Vector3.back * 1500;
        CheckPlayerRank();
        // currentRank stays 0 when the saved score reaches no entry's Goal, which takes the red
        // fallback text.
        if (currentRank > 0 && currentRank <= 50)
        {
            playerRank.text = currentRank.ToString();
        }
        else
        {
            playerRank.text = "<color=red>1000</color>" + "以外";
        }
        UpdateChild(1.0f);
        rank_List.onValueChanged.RemoveAllListeners();
        rank_List.onValueChanged.AddListener((p) =>
            {
                UpdateSubShow();
            });
        UIEventListenerForUGUI.Get(back).onClick = (p) =>
            {
                UIManager.Instance.Close();
            };

    }
    /// <summary>
    /// Set true by ChangeTouchState when the first touch ends and false when one begins, so
    /// UpdateSubShow can page only after the finger is lifted; UpdateChild clears it again so one
    /// release turns at most one page.
    /// </summary>
    bool touch = false;
    void Update()
    {
        ChangeTouchState();
    }
    void ChangeTouchState()
    {
        if (Input.touchCount == 0)
        {
            return;
        }
        if (Input.GetTouch(0).phase == TouchPhase.Began)
        {
            touch = false;
        }
        else if (Input.GetTouch(0).phase == TouchPhase.Ended)
        {
            touch = true;
        }
    }
    /// <summary>
    /// 生成排行榜卡片
    /// </summary>
    void InitSubRank()
    {
        for (int i = 0; i < showCount; i++)
        {
            GameObject child = GameObjectPool.CreateObject(key, rankChild, Vector3.zero, Quaternion.identity);
            child.transform.SetParent(showRank);
            child.transform.localScale = new Vector3(1, 1, 1);
        }
        // Each card takes 105 units (90 height plus a 15 gap, as noted on Start), plus 10 extra:
        // 10 cards give a content height of 1060.
        showRank.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 105 * showCount + 10);
    }

    /// <summary>
    /// 滑到底部或顶部时翻页刷新卡片
    /// </summary>
    void UpdateSubShow()
    {
        float size = rank_List.verticalScrollbar.size;
        // A vertical scrollbar value of 0 is the bottom edge and 1 the top; the handle must be
        // under a quarter of the track, so the content is well taller than the view.
        if (rank_List.verticalScrollbar.value <= 0 && size < 0.25 && touch)
        {
            index++;
            // Last page is list.Count / 10 - 1: with 50 ids, pages run 0 to 4 and a sixth request
            // is clamped back to 4 with no refresh.
            if (index > list.Count / 10 - 1)
            {
                index = list.Count / 10 - 1;
                return;
            }
            // After moving to the next page the view jumps to the top (1.0); after moving back it
            // jumps to the bottom (0).
            UpdateChild(1.0f);
        }
        else if (rank_List.verticalScrollbar.value >= 1 && size < 0.25 && touch)
        {
            index--;
            if (index < 0)
            {
                index = 0;
                return;
            }
            UpdateChild(0);
        }

    }
    /// <summary>
    /// 卡片容器清空
    /// </summary>
    void ClearChild()
    {
        for (int i = 0; i < showRank.childCount; i++)
        {
            GameObjectPool.MyDestory(showRank.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// 从表里获取排行榜条目的ID列表
    /// </summary>
    void GetRankByTable()
    {
        // Row 100000 stores the entry count in its Rank field; the entries are the consecutive ids
        // after it, e.g. Rank 50 gives 100001 to 100050.
        int index = 100000;
        var tableDate = RankConfigHelper.Instance.Get(index);
        for (int i = 0; i < tableDate.Rank; i++)
        {
            list.Add(index + 1 + i);
        }
    }
    /// <summary>
    /// 更新卡片的显示,并校正排行榜的玩家自己的名次	
    /// </summary>
    void UpdateChild(float value)
    {
        // Card i shows id changeIndex + i, which relies on the ids in list being consecutive, as
        // GetRankByTable builds them; list must hold at least index * 10 + 1 entries.
        int changeIndex = list[index * 10];
        for (int i = 0; i < showRank.childCount; i++)
        {
            RankSubData subData = showRank.GetChild(i).GetComponent<RankSubData>();
            bool isSelf = false;
            var rankDate = RankConfigHelper.Instance.Get(changeIndex + i);
            // The card is marked as the player's when the row's Rank equals the rank found in
            // CheckPlayerRank.
            if (currentRank == rankDate.Rank)
            {
                isSelf = true;
            }
            subData.UpdateData(changeIndex + i, isSelf);
        }
        touch = false;
        rank_List.verticalScrollbar.value = value;
    }
    void CheckPlayerRank()
    {
        // Walks list in order and takes the Rank of the first row whose Goal the saved score
        // reaches, then stops; rows are expected in descending Goal order for this to be the best
        // rank.
        for (int i = 0; i < list.Count; i++)
        {
            var define = RankConfigHelper.Instance.Get(list[i]);
            int score = BaseSingleton<SaveDataManager>.Instance.Get<int>(key);
            if (score >= define.Goal)
            {
                currentRank = define.Rank;
                break;
            }
        }
    }
}
