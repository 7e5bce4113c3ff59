/// <summary>
/// 奖励、背包中的一项物品：类型、编号、数量
/// </summary>
public class Item
{
    public PKGMETA.ITEM_TYPE itemType;
    public int id;
    public int number;
}
