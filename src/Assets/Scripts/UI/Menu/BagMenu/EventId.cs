/// <summary>
/// 背包菜单的事件名
/// </summary>
public static class EventId
{
    /// <summary>
    /// Every value repeats its constant's name; event senders and listeners match on these exact
    /// strings.
    /// </summary>
    public const string INIT_TIPSWINDOW = "INIT_TIPSWINDOW";
    public const string SHOW_ITEM_DETIAL_WITH_CHARAINFO = "SHOW_ITEM_DETIAL_WITH_CHARAINFO";
    public const string HIDE_ITEM_DETIAL_WITH_CHARAINFO = "HIDE_ITEM_DETIAL_WITH_CHARAINFO";
    public const string UPDATE_BAG_MENU = "UPDATE_BAG_MENU";
    public const string EQUIP_BAG_MENU = "EQUIP_BAG_MENU";
    /// <summary>
    /// Raised by BaseBagMenuItem with a BagMenuSellNotify on each sale toggle.
    /// </summary>
    public const string ONSELLITEM_BAGMENU = "ONSELLITEM_BAGMENU";
    public const string ONCOMPOSEITEM_BAGMENU = "ONCOMPOSEITEM_BAGMENU";
}
