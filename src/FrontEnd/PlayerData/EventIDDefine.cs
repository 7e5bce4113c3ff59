/// <summary>
/// 提示窗口的事件名
/// </summary>
public static class EventIDDefine
{
    /// <summary>
    /// The string value, not the constant name, is what handlers match.
    /// </summary>
    public const string INIT_TIPSWINDOW = "INIT_TIPSWINDOW";
    public const string INIT_EXPAND_BAG = "INIT_EXPAND_BAG";
}
