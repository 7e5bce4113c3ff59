/// <summary>
/// 商城购买的货币类型
/// </summary>
public enum EnumBuyType
{
    BT_Gold = (int)PKGMETA.ITEM_TYPE.ITEM_TYPE_GOLD,
    BT_Diamond = (int)PKGMETA.ITEM_TYPE.ITEM_TYPE_DIAMOND,
}
