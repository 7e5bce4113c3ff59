/// <summary>
/// 冲刺相关的事件名
/// </summary>
public static class EventName
{
    public const string BoostStageChanged = "BoostStageChanged";
}
