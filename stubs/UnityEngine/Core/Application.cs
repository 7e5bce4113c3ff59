// Engine stand-in: UnityEngine.Application, the running player's facts and settings.
using System;
using System.IO;

namespace UnityEngine
{
    public sealed partial class Application
    {
        /// <summary>
        /// Fixed answers stand in for the player's facts: platform is always LinuxPlayer, isPlaying
        /// true, isEditor false and version "1.0", where Unity reports the running build's own.
        /// </summary>
        static string s_PersistentDataPath;

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static string version { get { return "1.0"; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        // Under the temp folder.
        public static string persistentDataPath
        {
            get { return s_PersistentDataPath ?? (s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "GamePersistentData")); }
        }

        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
        public static string loadedLevelName { get; internal set; } = "";
        // The host owns the process: nothing quits here.
        public static void Quit() { }

        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
        public static AsyncOperation LoadLevelAsync(string levelName) { return SceneManagement.SceneManager.LoadSceneAsync(levelName); }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16
    }

    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
}
