// Stand-in for UnityEngine.Input: no device; the host sets the keys held and the touches (Input.SetKey, Input.SetTouches, the stand-in's own calls).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only Escape and A to Z, at Unity's values; Unity's KeyCode has many more keys.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Escape = 27,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static partial class Input
    {
        static readonly Dictionary<KeyCode, int> held = new Dictionary<KeyCode, int>();
        static Touch[] touches = new Touch[0];

        // Stand-in's own call: presses (down = true) or releases a key; GetKeyDown answers true in the next frame run.
        public static void SetKey(KeyCode key, bool down)
        {
            if (!down) held.Remove(key);
            else if (!held.ContainsKey(key)) held[key] = Time.frameCount + 1;
        }

        // Stand-in's own call: the touches on the screen now.
        public static void SetTouches(params Touch[] current) { touches = current; }

        public static bool GetKey(KeyCode key) { return held.ContainsKey(key); }

        public static bool GetKeyDown(KeyCode key)
        {
            int frame;
            return held.TryGetValue(key, out frame) && frame == Time.frameCount;
        }

        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index) { return touches[index]; }
    }
}
