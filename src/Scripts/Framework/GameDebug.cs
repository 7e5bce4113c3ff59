/*
 * Forwards each log, warning, error and exception call unchanged to UnityEngine.Debug. The
 * overloads that take a context object pass it on, so clicking the console entry selects that
 * object in the editor.
 */
using System;
using UnityEngine;

/// <summary>
/// 游戏日志, 输出到引擎的Debug
/// </summary>
public static class GameDebug
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    public static void Log(object message, UnityEngine.Object context)
    {
        Debug.Log(message, context);
    }

    public static void LogWarning(object message)
    {
        Debug.LogWarning(message);
    }

    public static void LogWarning(object message, UnityEngine.Object context)
    {
        Debug.LogWarning(message, context);
    }

    public static void LogError(object message)
    {
        Debug.LogError(message);
    }

    public static void LogError(object message, UnityEngine.Object context)
    {
        Debug.LogError(message, context);
    }

    public static void LogException(Exception exception)
    {
        Debug.LogException(exception);
    }
}
