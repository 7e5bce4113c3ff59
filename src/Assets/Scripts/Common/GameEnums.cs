/// <summary>
/// Shared game-wide enums, each with explicit integer values. Those values, not declaration order,
/// are what casts and stored numbers use.
/// </summary>
public enum ActorIDMember
{
    TD = 0,
    XQ = 1,
    JWY = 2,
    WSS = 3,
    TSXL = 4,
}

public enum AdjustValueStyle
{
    None = 0,
    Add = 1,
    Subtract = 2,
}

public enum BagViewMode
{
    BagViewMode_hero = 0,
    BagViewMode_weapon = 1,
    BagViewMode_mount = 2,
    BagViewMode_pet = 3,
    BagViewMode_all = 4,
}

public enum ButtonState
{
    Normal = 0,
    Select = 1,
    Open = 2,
}

public enum ColdTime
{
    BRONZE = 28800,
    SILVER = 43200,
    GOLD = 86400,
}

/// <summary>
/// Starts at 1, so default(ConsumeType) is 0, which is not a named member.
/// </summary>
public enum ConsumeType
{
    Gold = 1,
    Diamond = 2,
    Rmb = 3,
}

/// <summary>
/// Values are sparse and out of numeric order (3, 6, 7 and 10 are missing), so they cannot serve as
/// a contiguous index, and casting an arbitrary int can give an unnamed value.
/// </summary>
public enum DailyChallengeCondition
{
    None = 0,
    Kill_Enemy_Soldier = 1,
    Kill_Enemy_FlyingSoldier = 2,
    Kill_Enemy_BombSoldier = 4,
    Kill_Enemy_Defender = 5,
    Kill_Enemy_AxeMan = 8,
    Kill_Enemy_Wizard = 9,
    Kill_Enemy_Tank = 12,
    Kill_Enemy_Dragon = 19,
    Kill_Enemy_BossAxeman = 13,
    Kill_Enemy_BossWizard = 14,
    Kill_Enemy_BossTank = 15,
    Kill_Enemy_Raven = 16,
    QTE_Done_Times = 29,
    KO_Number = 30,
    QTE_Fail_Times = 31,
    Shoot_Times = 32,
    Hurt_Times = 33,
    Hp_Percentage = 34,
    Score = 35,
    Done_Evaluate = 36,
    Done_JumpCount = 37,
    Done_Attack = 38,
    Done_AirJumpCount = 40,
    Done_SSkill = 41,
    CollectNumber_CopperCoin = 51,
    CollectNumber_SilverCoin = 52,
    CollectNumber_GoldCoin = 53,
    CollectNumber_AttackProp = 54,
}

public enum ENEMY_TYPE
{
    /// <summary>
    /// Starts at 1, so an uninitialized field holds 0, which matches no member.
    /// </summary>
    TOTAL_ENEMY_KILL = 1,
    SKELETON_KILL = 2,
    SKELETON_WITH_SHIELD_KILL = 3,
    DEVIL_WITH_BIG_MOUTH_KILL = 4,
    STONE_GHOST_KILL = 5,
    BREAK_TANK = 6,
    FIRST_LORD_KILL = 7,
}

public enum FlowSetp
{
    PAGE1 = 0,
    ENTERPAGE2 = 1,
    ROLLBEGIN = 2,
    ROLLEND = 3,
    ICONFLY = 4,
    RETURN_TO_PAGE1 = 5,
}

/// <summary>
/// Win is 0, so an unassigned GameResult reads as Win.
/// </summary>
public enum GameResult
{
    Win = 0,
    Lose = 1,
}

public enum GpeType
{
    None = 0,
    DragonTurtle = 1,
    Stab = 2,
    Lantern = 3,
    Rocket = 4,
    Obstacle = 5,
}

/// <summary>
/// Declaration order differs from value order: sorted by value, Ornament (8) falls between Mount
/// (7) and Material (9). The value 11 has no name.
/// </summary>
public enum GrowthType
{
    Default = 4,
    Hero = 5,
    Weapon = 6,
    Mount = 7,
    Pet = 12,
    Material = 9,
    All_Type = 10,
    Ornament = 8,
}

public enum LevelType
{
    Endless = 0,
    LevelIn = 1,
    MainTownScene = 2,
}
