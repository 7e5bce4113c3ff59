/// <summary>
/// 任务相关的事件名
/// </summary>
public static class EventEnum
{
    /// <summary>
    /// Each constant's value equals its name, so subscribers can use either the constant or the
    /// same literal string.
    /// </summary>
    public const string INIT_TIPSWINDOW = "INIT_TIPSWINDOW";
    public const string INIT_LOTTERYTIPS = "INIT_LOTTERYTIPS";
    public const string INIT_EXPAND_BAG = "INIT_EXPAND_BAG";
    public const string TASK_UPDATE = "TASK_UPDATE";
    public const string RefreshLivenessPoint = "RefreshLivenessPoint";
}
