using UnityEngine;

namespace SocialPlatform
{
    /// <summary>
    /// 日志: d/Log 调试, w 警告, e/Error 错误, 输出到引擎的Debug
    /// </summary>
    public static class Logger
    {
        public static void d(object message) { Debug.Log(message); }

        public static void Log(object message) { Debug.Log(message); }

        public static void w(object message) { Debug.LogWarning(message); }

        public static void e(object message) { Debug.LogError(message); }

        public static void Error(object message) { Debug.LogError(message); }
    }
}
