/// <summary>
/// 剧情模式结算的事件名
/// </summary>
public static class EventDefine
{
    public const string INIT_TIPSWINDOW = "INIT_TIPSWINDOW";
}
