/// <summary>
/// 菜单名
/// </summary>
public static class MenuItemEnum
{
    /// <summary>
    /// Each value is the exact text of its constant's name.
    /// </summary>
    public const string PVPMenu = "PVPMenu";
    public const string PVPSearchMenu = "PVPSearchMenu";
}
