/*
 * Tags a hint trigger as belonging to either a normal monster or a boss.
 */
using UnityEngine;

/// <summary>
/// BOSS提示触发器: 区分普通怪物和BOSS的提示区域
/// </summary>
public class BossHintTrigger : MonoBehaviour
{
    public enum MonsterType
    {
        Normal,
        Boss,
    }

    public MonsterType monsterType;
}
