/*
 * Computes an enemy's level-scaled stats when Init runs. In challenge and daily-task modes, the
 * configured monster level replaces level whenever that level is above 0. An enabled
 * MonsterStronger then multiplies hp and attack further.
 */
using UnityEngine;

/// <summary>
/// 敌人装备: 敌人的等级和按等级算出的生命, 攻击, 防御, 护盾和击杀得分
/// </summary>
public class EnemyEquipment : MonoBehaviour
{
    public int level = 1;

    public float baseHp = 100f;
    public float baseAttack = 10f;
    public float baseDefence = 0f;
    public float baseShield = 0f;
    public float baseScore = 10f;

    // 每升一级属性增加的比例
    public float levelGrowth = 0.1f;

    internal float hp;
    internal float attack;
    internal float defence;
    internal float shield;
    internal float score;

    /// <summary>
    /// 敌人出生时按等级计算属性, 挑战任务中使用任务配置的怪物等级
    /// </summary>
    public void Init()
    {
        DataManager dataManager = DataManager.GetInstance();
        if (dataManager != null)
        {
            if (dataManager.currentLevelMode == LevelManager.LevelMode.Challenge && dataManager.challengeTaskData.monsterLv > 0)
            {
                level = (int)dataManager.challengeTaskData.monsterLv;
            }
            else if (dataManager.currentLevelMode == LevelManager.LevelMode.DailyTask && dataManager.dailyTaskData.monsterLv > 0)
            {
                level = (int)dataManager.dailyTaskData.monsterLv;
            }
        }

        // Growth is linear from level 1: levelGrowth 0.1 at level 5 gives scale 1.4, so baseHp 100
        // becomes 140, and level 0 gives 0.9.
        float scale = 1 + levelGrowth * (level - 1);

        hp = baseHp * scale;
        attack = baseAttack * scale;
        defence = baseDefence * scale;
        shield = baseShield * scale;
        score = baseScore * scale;

        MonsterStronger stronger = MonsterStronger.GetInstance();
        // Only hp and attack get the extra multiplier; defence, shield and score keep the level
        // scale alone.
        if (stronger != null && stronger.IsEnabled)
        {
            hp *= stronger.hpScale;
            attack *= stronger.attackScale;
        }
    }
}
