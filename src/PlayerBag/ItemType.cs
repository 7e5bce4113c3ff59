/// <summary>
/// 选择物品请求中的物品类别
/// </summary>
public enum ItemType
{
    EQUIPMENT_PET = (int)GrowthType.Pet,
}
