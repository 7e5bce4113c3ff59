/// <summary>
/// Declares seven zero-based enums for selection modes, task rewards, item states, sacrifice kinds,
/// score slots, free summon readiness and summon tiers.
/// </summary>
public enum SelectType
{
	Select_Sell,
	Select_Level_Up_Target,
	Select_Material,
	Select_Upgrade_Target,
	Select_Compose,
	Select_Clear,
	Type_None
}
public enum TaskRewardType
{
    Coin,
    Diamond,
    Treasure,
}
public enum StateType
{
	enable,
	LevleUp,
	GradeUP,
	disable
}

public enum SacrificeType
{
    none,
    equipment,
    material,
}

public enum ScoreValueIndex
{
    VALUE_ENERGY,
    VALUE_GOLD,
    VALUE_COMBO,
    VALUE_SCOREADD,
    VALUE_GOLDADD,
    /// <summary>
    /// Being last, VALUE_MAX is 5, the count of slots above it.
    /// </summary>
    VALUE_MAX
}

public enum SummonTimeState
{
    FREE_IS_COLDING,
    FREE_IS_READY
}

public enum SummonType
{
    BRONZE,
    SILVER,
    GOLD
}
