/// <summary>
/// 菜单移动的事件名
/// </summary>
public static class CommandEvent
{
    /// <summary>
    /// Each value is the same string as its constant's name.
    /// </summary>
    public const string MOVE_UP = "MOVE_UP";
    public const string MOVE_DOWN = "MOVE_DOWN";
}
