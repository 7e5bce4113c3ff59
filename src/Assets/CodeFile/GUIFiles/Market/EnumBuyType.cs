/// <summary>
/// 商城购买的货币类型
/// </summary>
public enum EnumBuyType
{
    BT_Gold = (int)PKGMETA.ITEM_TYPE.DIAMOND,   // 金币商店的商品用钻石买 (GoldStorePanel)
    BT_Diamond = (int)PKGMETA.ITEM_TYPE.RMB,    // 钻石商店的商品用人民币买 (DiamondStorePanel)
}
