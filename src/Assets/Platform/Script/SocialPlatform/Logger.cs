using UnityEngine;

namespace SocialPlatform
{
    /// <summary>
    /// Log lines of the platform layer.
    /// </summary>
    public static class Logger
    {
        public static void d(string msg)
        {
            Debug.Log(msg);
        }

        public static void e(string msg)
        {
            Debug.LogError(msg);
        }
    }
}
