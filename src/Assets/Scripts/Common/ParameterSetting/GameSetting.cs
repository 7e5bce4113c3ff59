/*
 * Mutable holder for battle parameters: base stats, probabilities, multipliers and per-scene enemy
 * multipliers. Modifiers implementing IGameSettingModifier write into one instance, and
 * GameSettingItem names the tunable entries. Item names are PascalCase while fields are camelCase,
 * so a name-based match differs by the first letter. Several items, such as InitialEnergy,
 * AttackSpeed and the energy consume entries, have no same-named field here. Fields are public and
 * unsynchronized, so the most recent write wins.
 */
using UnityEngine;

/// <summary>
/// Members take implicit values 0, 1, 2 in order, so inserting one mid-list renumbers every later
/// item wherever the ints are stored.
/// </summary>
public enum GameSettingItem
{
    Hp,
    Energy,
    InitialEnergy,
    Armor,
    AttackSpeed,
    DodgeProbability,
    DodgeProbabilityScale,
    ShootEnergyConsume,
    BoostEnergyConsume,
    SkillEnergyConsume,
    MountScoreScale,
    KnightScoreScale,
    WeaponScoreScale,
    AttackScale,
    WeaponAttack,
    MountAttack,
    PetAttack,
    NormalBoostAttackScale,
    PowerBoostAttackScale,
    DashAttackScale,
    NormalCounterAAttackScale,
    PerfectCounterAAttackScale,
    NormalCounterBAttackScale,
    PerfectCounterBAttackScale,
    NormalCounterCAttackScale,
    PerfectCounterCAttackScale,
    SkillAttackScale,
    ShootAttackScale,
    ShootDizzyProbability,
    ComboAttackScaleA,
    ComboAttackScaleB,
    ComboAttackScaleC,
    ComboAttackScaleD,
    ComboAttackScaleE,
    AirAttackScale,
    CriticalAttackScale,
    CriticalAttackProbability,
    ScoreScale,
    GoldCoinScale,
    ExperienceScale,
    ItemTimeExtra,
    HpScale,
    HpDecrementSpeed,
    HpDecrementScale,
    HpRestoreExtra,
    EnergyScale,
    EnergyRestoreSpeed,
    EnergyRestoreSpeedScale,
    EnergyItemExtra,
    EnergyDecrementScale,
    EnergyIncrementScale,
    NormalEnemyAttackScale,
    NormalEnemyDamageScale,
    EliteEnemyAttackScale,
    EliteEnemyDamageScale,
    BossEnemyAttackScale,
    BossEnemyDamageScale,
    GroundEnemyAttackScale,
    GroundEnemyDamageScale,
    FlyingEnemyAttackScale,
    FlyingEnemyDamageScale,
    ProjectileDamageScale,
    StabDamageScale,
    ObstacleDamageScale,
    QTEPerfectTimesForEnergy,
    QTETimeForShield,
    NormalEnemyScoreScale,
    EliteEnemyScoreScale,
    BossEnemyScoreScale,
    FinallyAttackScale,
    FinallyDamageScale,
    SkillEnergyConsumeScale
}

/// <summary>
/// 战斗参数: 由装备, 坐骑, 宠物, 技能等修改 (IGameSettingModifier), 按 GameSettingItem 同名字段读取
/// </summary>
public class GameSetting
{
    // 场景对敌人的修正
    public class SceneSetting
    {
        /// <summary>
        /// Both default to 1, so a scene nobody modifies leaves enemy attack and damage unscaled.
        /// </summary>
        public float enemyAttackScale = 1f;
        public float enemyDamageScale = 1f;
    }

    public float hp;
    public float energy = 100f;   // 能量上限, GameConfig.energyLevels 的第一级
    public float armor;
    public float roleAttack;
    public float weaponAttack;
    public float petAttack;
    /// <summary>
    /// The only string field; it holds a name rather than a number.
    /// </summary>
    public string petName;
    public float hpDecrementSpeed;
    public float hpRestoreExtra;
    public float energyItemExtra;
    public float itemTimeExtra;
    public float criticalAttackProbability;
    public float dodgeProbability;
    public float shootDizzyProbability;
    /// <summary>
    /// These two are ints, unlike the float parameters around them, so fractional modifier values
    /// are truncated when assigned.
    /// </summary>
    public int qtePerfectTimesForEnergy;
    public int qteTimeForShield;

    /// <summary>
    /// Multipliers start at 1 so an unmodified setting leaves products unchanged, for example
    /// attack 50 * attackScale 1 = 50.
    /// </summary>
    public float hpScale = 1f;
    public float attackScale = 1f;
    public float criticalAttackScale = 1f;
    public float dodgeProbabilityScale = 1f;
    public float scoreScale = 1f;
    public float goldCoinScale = 1f;
    public float experienceScale = 1f;
    public float hpDecrementScale = 1f;
    public float energyIncrementScale = 1f;
    public float energyDecrementScale = 1f;
    public float energyRestoreSpeedScale = 1f;
    public float skillEnergyConsumeScale = 1f;
    /// <summary>
    /// Unlike the scales above, these start at 0, so they read as zero until a modifier sets them.
    /// </summary>
    public float finallyAttackScale;
    public float finallyDamageScale;
    public float normalEnemyAttackScale = 1f;
    public float eliteEnemyAttackScale = 1f;
    public float bossEnemyAttackScale = 1f;
    public float flyingEnemyAttackScale = 1f;
    public float groundEnemyAttackScale = 1f;
    public float normalEnemyDamageScale = 1f;
    public float eliteEnemyDamageScale = 1f;
    public float bossEnemyDamageScale = 1f;
    public float flyingEnemyDamageScale = 1f;
    public float groundEnemyDamageScale = 1f;
    /// <summary>
    /// These score multipliers also start at 0 rather than 1.
    /// </summary>
    public float normalEnemyScoreScale;
    public float eliteEnemyScoreScale;
    public float bossEnemyScoreScale;
    public float obstacleDamageScale = 1f;
    public float projectileDamageScale = 1f;
    public float stabDamageScale = 1f;

    /// <summary>
    /// Each scene gets its own instance, so changing one scene's multipliers never affects another.
    /// </summary>
    public SceneSetting sceneForest = new SceneSetting();
    public SceneSetting sceneChina = new SceneSetting();
    public SceneSetting sceneIce = new SceneSetting();
    public SceneSetting scenePalace = new SceneSetting();
    public SceneSetting sceneViking = new SceneSetting();
    public SceneSetting sceneEgypt = new SceneSetting();
    public SceneSetting sceneBoss = new SceneSetting();
}
