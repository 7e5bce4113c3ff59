/// <summary>
/// 分模块的调试日志, 每条带上模块名
/// </summary>
public static class DebugHelper
{
    /// <summary>
    /// Each wrapper only fixes the module tag; a new module needs one more such line.
    /// </summary>
    public static void LogSkill(string message) { Log("Skill", message); }

    public static void LogSetting(string message) { Log("Setting", message); }

    public static void LogSell(string message) { Log("Sell", message); }

    public static void LogItemIcon(string message) { Log("ItemIcon", message); }

    public static void LogStartGameButton(string message) { Log("StartGameButton", message); }

    public static void LogMenuTween(string message) { Log("MenuTween", message); }

    public static void LogTask(string message) { Log("Task", message); }

    public static void LogForMaxViewLevel(string message) { Log("MaxViewLevel", message); }

    public static void LogSuitSkill(string message) { Log("SuitSkill", message); }

    public static void LogItemGradeColor(string message) { Log("ItemGradeColor", message); }

    /// <summary>
    /// All wrappers funnel here, so changing the prefix format changes every module's lines.
    /// </summary>
    private static void Log(string module, string message)
    {
        // LogSkill("cd ready") logs "[Skill] cd ready" through GameDebug.Log.
        GameDebug.Log("[" + module + "] " + message);
    }
}
