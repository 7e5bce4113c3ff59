/*
 * Fills one ranking card from a config row, choosing between the player's own view and another
 * entry's view. Awake finds the four texts and the rank image by name; both views hide the image
 * and show the numeric rank text. For the top entry, the score can be replaced by a generated
 * value kept in SaveDate.Goal while the saved date matches today.
 */
using System;
using System.Collections.Generic;
using gamedef;
using UnityEngine;
using UnityEngine.UI;

public class RankSubData : MonoBehaviour
{
    private Text rank;
    private Text playerName;
    private Text goal;
    private Text lvl;
    private Image rank_;

    public List<Sprite> list;

    void Awake()
    {
        rank = UITools.RecursiveSearch(transform, "Text_Rank").GetComponent<Text>();
        playerName = UITools.RecursiveSearch(transform, "Text_PlayerName").GetComponent<Text>();
        goal = UITools.RecursiveSearch(transform, "Text_Goal").GetComponent<Text>();
        lvl = UITools.RecursiveSearch(transform, "Text_Level").GetComponent<Text>();
        rank_ = UITools.RecursiveSearch(transform, "Image_Rank").GetComponent<Image>();
    }

    public void UpdateData(int rankId, bool isPlayer)
    {
        if (isPlayer)
        {
            ShowPlayerData(rankId);
        }
        else
        {
            ShowOtherData(rankId);
        }
    }
    void ShowOtherData(int rankId)
    {
        var define = RankConfigHelper.Instance.Get(rankId);
        rank_.gameObject.SetActive(false);
        rank.gameObject.SetActive(true);
        rank.text = define.Rank.ToString();
        string preDate = BaseSingleton<SaveDataManager>.Instance.Get<string>("Date");
        string date = BaseSingleton<MainTownController>.Instance.GetCurrentDate();

        playerName.text = define.Name.ToString();
        // Random.Range with ints excludes the upper bound; for Rank 1 this is 900 to 2998 plus
        // 500000, giving 500900 to 502998. The value is only used for the Rank 1 row.
        int temp = UnityEngine.Random.Range(900, 3000 - define.Rank * define.Rank) + (50 - define.Rank + 1) * 10000;
        goal.text = define.Goal.ToString();
        // Only when the saved date equals the current date; SaveDate.Goal is generated once while
        // it is 0 and then reused, so the top score stays fixed across cards and refreshes.
        if (preDate == date && define.Rank == 1)
        {
            if (SaveDate.Goal == 0)
            {
                SaveDate.Goal = temp;
            }
            goal.text = SaveDate.Goal.ToString();
        }
        lvl.text = define.Level.ToString();
    }
    void ShowPlayerData(int rankId)
    {
        int data = BaseSingleton<SaveDataManager>.Instance.Get<int>("Rank");
        rank_.gameObject.SetActive(false);
        rank.gameObject.SetActive(true);
        rank.text = RankConfigHelper.Instance.Get(rankId).Rank.ToString();
        // Name, goal and level texts all show the same saved "Rank" integer.
        playerName.text = data.ToString();
        goal.text = data.ToString();
        lvl.text = data.ToString();
    }
}
