/*
 * Compares the player's summed attack, defense and HP with the level's monster capacity; Ratio is
 * their quotient when monsters are stronger, else 1. Damage to enemies is divided by Ratio, while
 * damage to the player and the HP decrement scale are multiplied by it. A registered event
 * recomputes capacity and reports the change to listeners.
 */
using UnityEngine;

/// <summary>
/// 战斗力控制: 玩家战斗力(攻击+防御+生命), 关卡怪物战斗力;
/// 怪物战斗力高于玩家时, 玩家造成的伤害按比例降低, 受到的伤害和生命流失按比例提高
/// </summary>
public class FightCapacityControl : IGameSettingModifier
{
    public enum TargetType
    {
        Player,
        Enemy,
    }

    public System.Action capacityChanged;
    public System.Action<float> capacityUpdated;

    private float lastCapacity;

    public FightCapacityControl()
    {
        EventManager.RegisterHandler("UpdateFightingCapality", UpdateFightCapacity);
    }

    public float FightCapacity
    {
        get
        {
            var info = LocalMode.Instance.playerInfo;
            return (float)info.ATK + (float)info.Def + (float)info.HP;
        }
    }

    public float MonsterCapacity
    {
        get
        {
            var levelNode = DataManager.GetInstance() ? DataManager.GetInstance().levelChallengeData : null;
            return levelNode != null ? levelNode.monsterCapacity : 0;
        }
    }

    /// <summary>
    /// 怪物比玩家强多少倍, 不比玩家强时为1
    /// </summary>
    float Ratio
    {
        get
        {
            float fight = FightCapacity;
            float monster = MonsterCapacity;
            // A zero player capacity gives 1, avoiding division by zero. With fight 100 and
            // monster 250 the ratio is 2.5, so 50 damage to an enemy becomes 20.
            return (fight > 0 && monster > fight) ? monster / fight : 1f;
        }
    }

    public void RecalculateDamage(ref float damage, TargetType target)
    {
        if (target == TargetType.Enemy)
        {
            damage /= Ratio;
        }
        else
        {
            damage *= Ratio;
        }
    }

    public void Modify(GameSetting setting)
    {
        setting.hpDecrementScale *= Ratio;
    }

    void UpdateFightCapacity()
    {
        float capacity = FightCapacity;
        // lastCapacity starts at 0, so the first update reports the whole capacity as the
        // difference.
        float diff = capacity - lastCapacity;
        lastCapacity = capacity;

        if (capacityUpdated != null)
        {
            capacityUpdated(diff);
        }
        if (capacityChanged != null)
        {
            capacityChanged();
        }
    }
}
