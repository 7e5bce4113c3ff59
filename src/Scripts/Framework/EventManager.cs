/*
 * Keeps one static map from event name to a list of delegates, shared by every caller. Dispatch
 * snapshots a name's list and calls each handler by reflection, fitting the given arguments to
 * that handler's own parameters, so one event can feed handlers with different signatures. A
 * handler's exception is logged and the later handlers still run.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 事件管理: 按事件名注册/移除处理函数, 派发时把参数按处理函数的参数个数传入 (少的补默认值, 多的忽略)
/// </summary>
public class EventManager
{
    // 提示窗口的按钮样式 (TipsWindow 的样式掩码: TS_TITLEWITHOUTSUB | TS_WITHCANCELL / TS_WITHOUTCACELL)
    public enum TipsMode
    {
        NormalButtons = 258,
        SingleButton = 260,
    }

    /// <summary>
    /// List order is registration order, which is also the call order.
    /// </summary>
    private static Dictionary<string, List<Delegate>> handlers = new Dictionary<string, List<Delegate>>();

    public static void RegisterHandler(string eventName, Delegate handler)
    {
        List<Delegate> list;
        if (!handlers.TryGetValue(eventName, out list))
        {
            list = new List<Delegate>();
            handlers.Add(eventName, list);
        }
        // Delegate equality compares method and target, so the same method on the same object is
        // stored once, while a lambda with a fresh closure counts as new.
        if (!list.Contains(handler))
        {
            list.Add(handler);
        }
    }

    public static void RemoveHandler(string eventName, Delegate handler)
    {
        List<Delegate> list;
        if (handlers.TryGetValue(eventName, out list))
        {
            // An unknown name or handler is ignored, and an emptied list stays in the map.
            list.Remove(handler);
        }
    }

    // 引擎的 C# 版本里方法组不能直接转成 Delegate: 无参和单参的处理函数走这几个重载
    public static void RegisterHandler(string eventName, Action handler)
    {
        RegisterHandler(eventName, (Delegate)handler);
    }

    public static void RegisterHandler(string eventName, Action<object> handler)
    {
        RegisterHandler(eventName, (Delegate)handler);
    }

    public static void RemoveHandler(string eventName, Action handler)
    {
        RemoveHandler(eventName, (Delegate)handler);
    }

    public static void RemoveHandler(string eventName, Action<object> handler)
    {
        RemoveHandler(eventName, (Delegate)handler);
    }

    public static void ReleaseAllEvent()
    {
        handlers.Clear();
    }

    public static void InvokeEventDelegate(string eventName, params object[] args)
    {
        List<Delegate> list;
        // With no handlers the call returns before args are looked at.
        if (!handlers.TryGetValue(eventName, out list) || list.Count == 0)
        {
            return;
        }
        if (args == null)
        {
            args = new object[0];
        }
        // 处理函数中可能注册或移除处理函数, 用副本遍历
        foreach (Delegate handler in list.ToArray())
        {
            try
            {
                // Only exceptions from inside the handler arrive wrapped in
                // TargetInvocationException; a conversion failure in MatchArguments is not caught
                // and ends the dispatch.
                handler.DynamicInvoke(MatchArguments(handler.Method.GetParameters(), args));
            }
            catch (TargetInvocationException e)
            {
                GameDebug.LogException(e.InnerException);
            }
        }
    }

    // 同上: 提示窗口的确定/取消回调以方法组或 lambda 传入时走这两个重载
    public static void InvokeEventDelegate(string eventName, object arg, object style, Action okAction, Action cancelAction = null)
    {
        // A handler typed (TipWindowArgs, int, Action, Action) receives the values in this order.
        InvokeEventDelegate(eventName, new object[] { arg, style, okAction, cancelAction });
    }

    public static void InvokeEventDelegate(string eventName, object arg, Action okAction, Action cancelAction = null)
    {
        // Without a style the callbacks move to positions one and two.
        InvokeEventDelegate(eventName, new object[] { arg, okAction, cancelAction });
    }

    private static object[] MatchArguments(ParameterInfo[] parameters, object[] args)
    {
        object[] result = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            Type type = parameters[i].ParameterType;
            // Extra arguments are ignored, and missing ones count as null, so a (string, int)
            // handler given only "a" gets 0.
            object arg = i < args.Length ? args[i] : null;
            if (arg == null)
            {
                result[i] = type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            else if (type.IsInstanceOfType(arg))
            {
                result[i] = arg;
            }
            else if (type.IsEnum)
            {
                // An integral value such as 258 becomes that enum member, and a non-integral value
                // throws.
                result[i] = Enum.ToObject(type, arg);
            }
            else
            {
                // The value must be IConvertible: a long 5 or the string "12" fits an int
                // parameter, and anything else throws.
                result[i] = Convert.ChangeType(arg, type);
            }
        }
        return result;
    }
}
