/// <summary>
/// Declares skill enums: a parameter kind, effect identifiers with a numeric gap, ushort-backed
/// skill types and subtypes starting at 1, and audio phases.
/// </summary>
public enum ParaType
{
    /// <summary>
    /// percent_type is 1 and numerical_type is 0, so default(ParaType) is numerical_type.
    /// </summary>
    percent_type = 1,
    numerical_type = 0
}
public enum SkillEffectType
{
    AddMagnetTime,
    AddBoostDamageScale,
    AddBoostTime,
    AddedEnergyDropScale,
    GetEnergyAfterkillScale,
    GetEnergyAfterDamagedScale,
    RebirthHPScale,
    IgnoreArmorScale,
    IgnoreDamageScale,
    GainMoreCoinScale,
    AddSkillDamageScale,
    ManualBoostCost,
    DropCoinTime,
    StunProbability,
    DropFlyCoinProbability,
    InvisibleTime,
    BleedTime,
    DropFlyEnergyProbability,
    HealScale,
    APStrengthTime,
    MountTreadScale,
    MagicalBall,
    ReviveStrengthScale,
    AddHP,
    /// <summary>
    /// AddHP is 23, and the explicit 27 leaves 24 to 26 unassigned.
    /// </summary>
    QTEDoneShield = 27,
    GPEHurtReduced = 28,
    HurtBounce = 29,
    WeaponCriHitRate = 30,
    ShockWaveDamage = 31,
    HPAbsorb = 32,
    // Super Skill
    SSkillSwordAttack = 33,
    SSkillHPRestore = 34,
    SSKillEnchantment = 35,
    QTEIncrease = 36,
    MagicScattering = 37,
    EnergyStatus = 38,
    SSKillFury = 39,
    //Level Effect
    ArmorLowLevel = 40,
    ArmorMiddleLevel,
    ArmorHighLevel,
    AttackLowLevel,
    AttackMiddleLevel,
    AttackHighLevel,
    HPLowLevel,
    HPMiddleLevel,
    HPHighLevel,
    //Hero Effect
    LvbuAttack,
    LvbuCriticalAttack,
    LvbuAbsorbBlood,
    AurilHP,
    AuriEnergy,
    AuriEnergyRestore,

    /// <summary>
    /// MAX is 55, one past the last effect; because of the gap it is not the number of effects.
    /// </summary>
    MAX
}
/// <summary>
/// Numbering starts at 1, so a zero SkillType or SkillSubType names no member.
/// </summary>
public enum SkillType : ushort
{
    collect = 1,
    ability,
    recover,
    cut_down,
    damage_add,
    damage_mitigation,
    control,
    damage_ward,
}
public enum SkillSubType : ushort
{
    score_add = 1,
    gold_add,
    buff_add,
    exp_add,

}
public enum SkillAudioType
{
    Hold,
    Release,
    Default
}
