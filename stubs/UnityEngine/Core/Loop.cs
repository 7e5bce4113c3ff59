// Engine stand-in: the frame driver (the stand-in's own calls, not Unity's) and UnityEngine.Time.
namespace UnityEngine
{
    public static partial class Loop
    {
        // Runs one frame of deltaTime seconds (scaled by Time.timeScale for the game's clock).
        public static void Frame(float deltaTime) { }

        // Destroys every object, clears coroutines and invokes, resets Time: each test starts on an empty scene.
        public static void Reset() { }
    }

    public static partial class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float smoothDeltaTime { get { return deltaTime; } }
    }
}
