/*
 * Shows the end-of-zone results: score, boxes and max combo count up from zero over two seconds,
 * and one star graphic appears after a short wait. OnEnable snapshots the score and picks the star
 * rank, Update animates the labels until the delay has passed, and OnDisable hides the stars
 * again. Chapter score thresholds come from the resource container chosen in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZoneScoreView : MonoBehaviour {
    public UILabel zoneScore;
    public UILabel getBox;
    public UILabel maxCombo;

    public List<GameObject> levelEvaluate;

    /// <summary>
    /// Seconds since OnEnable; the count-up stops once this exceeds timeDelay.
    /// </summary>
    private float curTime;
    private int score;

    public OvResContainer DataContainer
    {
        get
        {
            return dataContainer;
        }
    }

    private OvResContainer dataContainer;
    private float timeDelay = 2f;

    void Update()
    {
        GameData data = GameData.GetInstance();
        if (data == null)
            return;
        // Stops after the frame that pushed curTime past the delay; that frame shows full values
        // because the fraction is clamped to 1.
        if (curTime > timeDelay)
            return;
        curTime += Time.deltaTime;
        int curScore = score;
        // Boxes and combo are read live each frame, while the score uses the OnEnable snapshot. A
        // max combo of zero falls back to the current combo count.
        float curGetBox = data.bossIdList.Count;
        float curMaxCombo = data.maxComboNumber == 0 ? data.comboNumber : data.maxComboNumber;

        // Each label shows its value times the elapsed fraction, truncated, e.g. score 1000 at 0.5
        // s of 2 s reads 250.
        zoneScore.text = ((int)(curScore * Mathf.Clamp01(curTime / timeDelay))).ToString();
        getBox.text = ((int)(curGetBox * Mathf.Clamp01(curTime / timeDelay))).ToString();
        maxCombo.text = ((int)(curMaxCombo * Mathf.Clamp01(curTime / timeDelay))).ToString();
    }

    void OnEnable()
    {
        curTime = 0f;
        GameData data = GameData.GetInstance();
        if (data == null)
            return;
        score = data.Score;
        ShowStar();
    }

    void Awake()
    {
        zoneScore.text = "0";
        getBox.text = "0";
        maxCombo.text = "0";

        // Without a data manager, a separate container is created and loaded so chapter lookups
        // still work.
        if (DataManager.GetInstance() == null)
        {            
            dataContainer = new OvResContainer();
            dataContainer.Load();
        }
        else
        {
            dataContainer = DataManager.GetInstance().resContainer;
        }  
    }

    void OnDisable()
    {
        HideAllStar();
    }

    void ShowStar()
    {
        HideAllStar();

        // The star rank uses the score plus the combo bonus for the current combo count, while the
        // label shows only the score.
        int realScore = score;
        if (GameData.GetInstance())
        {
            GameData data = GameData.GetInstance();
            realScore += (int)data.CalculateComboScore(data.comboNumber);
        }
        int starCount = CalculateStartCount(realScore);
        ShowStarEffect(starCount);
    }

    void ShowStarEffect(int count)
    {
        StartCoroutine(DelayToShowStar(count));
    }

    /// <summary>
    /// After one second, activates levelEvaluate at the star count, so the list needs entries for
    /// counts 0 to 4.
    /// </summary>
    IEnumerator DelayToShowStar(int index)
    {
        yield return new WaitForSeconds(1f);
        levelEvaluate[index].SetActive(true);
    }

    OvRes.ResChapter GetChapterInfo(int id)
    {
        if (!dataContainer.HasResChapter(id))
        {
            GameDebug.LogWarning("Invalid chapter key " + id);
            return null;
        }
        OvRes.ResChapter resChapter = dataContainer.GetResChapter(id);
        return resChapter;
    }

    /// <summary>
    /// Having no GameData or no matching chapter row yields zero stars.
    /// </summary>
    int CalculateStartCount(int score)
    {
        if (GameData.GetInstance() == null)
        {
            GameDebug.LogWarning("GameData is Null ");
            return 0;
        }

        // The chapter row is chosen by the number of collected boss ids.
        int index = GameData.GetInstance().bossIdList.Count;
        OvRes.ResChapter resChapter = GetChapterInfo(index);
        if (resChapter == null)
        {
            GameDebug.Log("chapter data load fail");
            return 0;
        }

        // Thresholds are upper bounds: up to D gives 0, up to C gives 1, up to B gives 2, up to A
        // gives 3, and above A gives 4. E.g. with D=100, C=200, B=300, A=400, a score of 250 gives
        // 2.
        if (score <= resChapter.iScoreD)
        {
            return 0;
        }
        else
        {
            if (resChapter.iScoreD < score && score <= resChapter.iScoreC)
            {
                return 1;
            }
            else
            {
                if (resChapter.iScoreC < score && score <= resChapter.iScoreB)
                {
                    return 2;
                }
                else
                {
                    if (resChapter.iScoreB < score && score <= resChapter.iScoreA)
                    {
                        return 3;
                    }
                    else
                    {
                        return 4;
                    }
                }
            }
        }      
    }

    void HideAllStar()
    {
        foreach (GameObject item in levelEvaluate)
        {
            item.SetActive(false);
        }
    }
}
