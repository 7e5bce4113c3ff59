/*
 * Merges collected letter flags and, once the set equals All, adds bonusScore to the game score
 * and clears the set to collect again. A lazily found static instance serves callers and is reset
 * on disable, so the next lookup searches the scene anew.
 */
using UnityEngine;

/// <summary>
/// 奖励关卡管理器: 收集B, O, N, U, S五个字母, 集齐后获得奖励分数并重新开始收集
/// </summary>
public class BonusLevelManager : MonoBehaviour
{
    public int bonusScore = 1000;

    private BonusItem.BonusItemType collected;

    private static BonusLevelManager instance;

    public static BonusLevelManager GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(BonusLevelManager)) as BonusLevelManager;
            if (!instance)
            {
                GameDebug.Log("Can not find BonusLevelManager instance");
            }
        }
        return instance;
    }

    void OnDisable()
    {
        instance = null;
    }

    public void CollectBonusItem(BonusItem.BonusItemType itemType)
    {
        // OR makes a repeated pickup of the same letter a no-op.
        collected |= itemType;

        if (collected == BonusItem.BonusItemType.All)
        {
            collected = BonusItem.BonusItemType.None;
            GameData.GetInstance().score += bonusScore;
        }
    }
}
