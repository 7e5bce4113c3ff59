/// <summary>
/// 装备存档状态：在背包中 / 穿戴中
/// </summary>
public enum EquipType
{
    OnBag = 0,
    OnUse = 1,
}
