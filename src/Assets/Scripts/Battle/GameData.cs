/*
 * Collects one battle's statistics on a scene component that GetInstance finds on first use.
 * Kills, boxes, main-line kills and collections are counted in dictionaries through the shared Add
 * helper. The combo, energy and pet-skill score parts build up separately, and Score sums them
 * with the base score. isStopCalculateScore freezes those three parts but not coins or kill
 * counts. Kills raise comboNumber and maxComboNumber, ResetComboNumber returns the broken combo,
 * and UpdateComboScore turns that combo into score.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 一局战斗的统计: 分数, 连击, 金币, 能量, 宝箱, 击杀, 收集
/// </summary>
public class GameData : MonoBehaviour
{
    // 一种敌人的击杀数和得分
    public class ScoreUnit
    {
        public int count;
        public int score;
    }

    public int score;
    public float time;
    public int energyNumber;
    public int maxComboNumber;
    public bool isStopCalculateScore;
    public List<int> propsUsedData = new List<int>();
    public Dictionary<int, int> bossIdList = new Dictionary<int, int>();
    public Dictionary<int, int> boxNumList = new Dictionary<int, int>();
    public Dictionary<int, Dictionary<int, int>> boxIDList = new Dictionary<int, Dictionary<int, int>>();
    public Dictionary<BaseEnemy.EnemyID, ScoreUnit> EnemyKillStatistic = new Dictionary<BaseEnemy.EnemyID, ScoreUnit>();
    public Dictionary<BaseEnemy.EnemyType, Dictionary<DamageActionType, int>> mainLineEnemyKilled = new Dictionary<BaseEnemy.EnemyType, Dictionary<DamageActionType, int>>();
    public Dictionary<SpecialItem.SpecialItemType, int> mainLineCollecttions = new Dictionary<SpecialItem.SpecialItemType, int>();

    public int comboNumber;

    private int coinNumber;
    private int comboScore;
    private int energyScore;
    private int petSkillScore;
    private float distance;
    private HintController.HintType hintInfor;

    private static GameData instance;

    /// <summary>
    /// The instance is cached after the first FindObjectOfType. Unity's null check on a destroyed
    /// component lets a destroyed instance be looked up again.
    /// </summary>
    public static GameData GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(GameData)) as GameData;
        }
        return instance;
    }

    /// <summary>
    /// Base score plus the three bonus parts, e.g. 100 + 25 + 10 + 0 = 135; distance and coins are
    /// not part of it.
    /// </summary>
    public int Score { get { return score + comboScore + energyScore + petSkillScore; } }

    public int CoinNumber { get { return coinNumber; } }

    // 角色每帧前进的距离, 累加成本局的距离
    public float Distance
    {
        get { return distance; }
        // The setter adds rather than assigns: setting Distance = 0.5f twice raises it by 1.0.
        set { distance += value; }
    }

    // 当前提示, 交给 HintController 显示
    public HintController.HintType HintInfor
    {
        get { return hintInfor; }
        set
        {
            hintInfor = value;
            // The hint is stored even when no HintController exists; only the display is skipped.
            if (HintController.GetInstance())
            {
                HintController.GetInstance().DoChangeHint(value);
            }
        }
    }

    public int GetComboScore() { return comboScore; }

    public int GetEnergyScore() { return energyScore; }

    public int GetPetSkillScore() { return petSkillScore; }

    public int GetDistanceScore() { return (int)distance; }

    // 击杀敌人: 记入统计, 连击数加一
    public void UpdateStatisticByName(BaseEnemy enemy, int enemyScore)
    {
        ScoreUnit unit;
        if (!EnemyKillStatistic.TryGetValue(enemy.enemyID, out unit))
        {
            unit = new ScoreUnit();
            EnemyKillStatistic.Add(enemy.enemyID, unit);
        }
        unit.count++;
        unit.score += enemyScore;
        if (enemy.enemyGrade == BaseEnemy.EnemyGrade.Boss)
        {
            Add(bossIdList, (int)enemy.enemyID, 1);
        }
        comboNumber++;
        // maxComboNumber keeps the battle's highest combo, even after ResetComboNumber sets
        // comboNumber back to zero.
        maxComboNumber = Mathf.Max(maxComboNumber, comboNumber);
    }

    // 连击中断: 返回中断的连击数
    public float ResetComboNumber()
    {
        // Returns the combo from before zeroing, as a float although it is counted as an int.
        int combo = comboNumber;
        comboNumber = 0;
        return combo;
    }

    // 连击数的得分
    public float CalculateComboScore(int combo)
    {
        // The score is the square of the combo: a combo of 5 scores 25, and a combo of 10 scores
        // 100.
        return combo * combo;
    }

    public void UpdateComboScore(float combo)
    {
        if (!isStopCalculateScore)
        {
            // The float combo is truncated to int before squaring, e.g. 4.9 counts as 4 and adds
            // 16.
            comboScore += (int)CalculateComboScore((int)combo);
        }
    }

    public void UpdateCoinScore(int value, CollectableItem.ItemType itemType)
    {
        // Coins are counted even while isStopCalculateScore is set.
        coinNumber += value;
    }

    public void UpdateEnergyScore(int value)
    {
        if (!isStopCalculateScore)
        {
            energyScore += value;
        }
    }

    public void UpdatePetSkillScore(int value)
    {
        if (!isStopCalculateScore)
        {
            petSkillScore += value;
        }
    }

    // 拾取宝箱
    public void UpdateBossNumber(int value, int boxType)
    {
        // Each pickup adds one to two counts. boxNumList counts per box type over the battle, and
        // boxIDList counts per value and then per box type.
        Add(boxNumList, boxType, 1);
        Dictionary<int, int> boxes;
        if (!boxIDList.TryGetValue(value, out boxes))
        {
            boxes = new Dictionary<int, int>();
            boxIDList.Add(value, boxes);
        }
        Add(boxes, boxType, 1);
    }

    public void UpdateMainLineKilledEnemy(BaseEnemy.EnemyType enemyType, DamageActionType actionType)
    {
        Dictionary<DamageActionType, int> killed;
        if (!mainLineEnemyKilled.TryGetValue(enemyType, out killed))
        {
            killed = new Dictionary<DamageActionType, int>();
            mainLineEnemyKilled.Add(enemyType, killed);
        }
        Add(killed, actionType, 1);
    }

    public void UpdateMainLineCollections(SpecialItem.SpecialItemType itemType)
    {
        Add(mainLineCollecttions, itemType, 1);
    }

    // 死亡时背包中还有复活道具
    public bool CheckOverProp()
    {
        // Returns false when there is no SaveDataManager instance, so GetBagData is only called
        // when a manager exists.
        return BaseSingleton<SaveDataManager>.Instance != null && BaseSingleton<SaveDataManager>.Instance.GetBagData(206) != null;
    }

    private static void Add<T>(Dictionary<T, int> counts, T key, int value)
    {
        int count;
        // A missing key leaves count at 0, so the first Add stores value itself; calling Add(d, k,
        // 1) twice gives 2.
        counts.TryGetValue(key, out count);
        counts[key] = count + value;
    }
}
