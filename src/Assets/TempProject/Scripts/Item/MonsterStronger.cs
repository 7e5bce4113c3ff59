/*
 * Holds an on/off flag and hp and attack multipliers for strengthened monsters, reached through a
 * lazily found scene instance.
 */
using UnityEngine;

/// <summary>
/// 怪物强化: 玩家进入强化区域后, 新出生的怪物生命和攻击按比例提高
/// </summary>
public class MonsterStronger : MonoBehaviour
{
    public float hpScale = 1.5f;
    public float attackScale = 1.5f;

    private bool isEnabled;

    private static MonsterStronger instance;

    public static MonsterStronger GetInstance()
    {
        // Unity's overloaded bool test also treats a destroyed instance as missing.
        if (!instance)
        {
            instance = FindObjectOfType(typeof(MonsterStronger)) as MonsterStronger;
        }
        return instance;
    }

    void OnDisable()
    {
        // Clearing on disable makes the next GetInstance search the scene again.
        instance = null;
    }

    public bool IsEnabled
    {
        get { return isEnabled; }
    }

    public void EnableMonsterStronger()
    {
        isEnabled = true;
    }

    public void DisableMonsterStronger()
    {
        isEnabled = false;
    }
}
