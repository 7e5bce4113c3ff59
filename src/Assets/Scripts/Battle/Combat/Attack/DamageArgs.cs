/*
 * Packages one hit's damage amount, category, source action and flag-set effects into a single
 * object. Weapons and explosions build it and pass it to a target's "Damage" receiver through
 * SendMessage. The effect flags are private: only the constructors and SetDamageEffect write them,
 * and only CheckDamageEffect reads them.
 */
using UnityEngine;

public enum DamageType
{
    Attack,
    CounterAttack,
    Bullet,
    Boost,
    GPE,
    Bomb,
    Bleed,
    SkillExplosion,
    /// <summary>
    /// These aliases share Attack's value, so a switch cannot tell them apart, and a test against
    /// Normal also matches every Attack.
    /// </summary>
    Normal = Attack, Default = Attack, TouchEnemy = Attack, // 玩家的普通攻击
}

public enum DamageAlgorithm
{
    Subtraction,
    Percentage,
}

/// <summary>
/// Each member is its own bit, so one value can hold several effects, for example KnockBack |
/// Critical = 5.
/// </summary>
[System.Flags]
public enum DamageEffect
{
    None = 0,
    KnockBack = 1 << 0,
    NoAnimation = 1 << 1,
    Critical = 1 << 2,
    Dizzy = 1 << 3,
}

public enum DamageActionType
{
    None,
    Shoot,
    Boost,
    Skill,
    Pet,
    ComboA,
    ComboB,
    ComboC,
    ComboD,
    ComboE,
}

public class DamageArgs
{
    public float damage;
    public DamageType type;
    public DamageActionType actionType; // source of damage
    public DamageAlgorithm algorithm;
    public string stringValue;
    public int intValue;
    public GameObject sender; // who cause damage
    DamageEffect damageEffect;

    public DamageArgs(DamageType type, float damage)
    {
        this.type = type;
        this.damage = damage;
    }

    public DamageArgs(DamageType type, float damage, DamageEffect effect)
    {
        this.type = type;
        this.damage = damage;
        this.damageEffect = effect;
    }

    public DamageArgs(DamageType type, float damage, DamageEffect effect,GameObject sender)
    {
        this.type = type;
        this.damage = damage;
        this.damageEffect = effect;
        this.sender = sender;
    }

    public bool CheckDamageEffect(DamageEffect effect)
    {
        // Returns true when any requested bit is present, so a combined argument matches on one
        // shared flag, and None always returns false.
        return (damageEffect & effect) != DamageEffect.None;
    }

    public void SetDamageEffect(DamageEffect effect)
    {
        // Only ORs bits in; no member clears a flag once it is set.
        damageEffect |= effect;
    }
}
