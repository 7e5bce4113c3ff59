/*
 * Shows one boost result object, chosen by level, and hides all of them duration seconds later.
 */
using UnityEngine;

/// <summary>
/// 玩家界面: 冲刺结束时按冲刺等级显示冲刺结果提示
/// </summary>
public class PlayerGUI : MonoBehaviour
{
    public GameObject[] boostResults;
    public float duration = 1f;

    private static PlayerGUI instance;

    public static PlayerGUI GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(PlayerGUI)) as PlayerGUI;
            if (!instance)
            {
                GameDebug.Log("Can not find PlayerGUI instance");
            }
        }
        return instance;
    }

    void OnDisable()
    {
        instance = null;
    }

    public void ShowBoostResult(int level)
    {
        for (int i = 0; i < boostResults.Length; i++)
        {
            // level indexes boostResults, so 1 shows the second entry, and an out-of-range level
            // leaves every entry hidden.
            boostResults[i].SetActive(i == level);
        }
        // Cancelling first makes a new result restart the hide timer instead of being cut short by
        // an earlier one.
        CancelInvoke("HideBoostResult");
        Invoke("HideBoostResult", duration);
    }

    void HideBoostResult()
    {
        foreach (GameObject result in boostResults)
        {
            result.SetActive(false);
        }
    }
}
