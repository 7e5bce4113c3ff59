// Stand-in for UnityEngine.SceneManagement: scenes are not written, so loading one destroys the objects that
// DontDestroyOnLoad did not keep, records it as the active scene and raises sceneLoaded (where the host may build the scene's objects).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static partial class SceneManager
    {
        static Scene active = new Scene { name = "" };

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // Unlike Unity, where LoadScene completes in the next frame, this stub clears the old
            // objects, sets the active scene and raises sceneLoaded before the call returns;
            // Additive mode only raises sceneLoaded.
            Scene scene = new Scene { name = sceneName };
            if (mode == LoadSceneMode.Single)
            {
                Loop.DestroySceneObjects();
                Time.timeSinceLevelLoad = 0f;
                active = scene;
                Application.loadedLevelName = sceneName;
            }
            if (sceneLoaded != null) sceneLoaded(scene, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        static readonly List<KeyValuePair<AsyncOperation, Action>> pending = new List<KeyValuePair<AsyncOperation, Action>>();

        // Loads in a later frame, once allowSceneActivation is set, then reports done.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation operation = new AsyncOperation { isDone = false };
            pending.Add(new KeyValuePair<AsyncOperation, Action>(operation, () => LoadScene(sceneName, mode)));
            StandInRunner.Ensure();
            return operation;
        }

        internal static void FinishLoads()
        {
            foreach (var entry in pending.ToArray())
            {
                if (!entry.Key.allowSceneActivation) continue;
                pending.Remove(entry);
                entry.Value();
                entry.Key.isDone = true;
            }
        }

        internal static void Reset()
        {
            active = new Scene { name = "" };
            pending.Clear();
        }
    }
}

namespace UnityEngine
{
    public static partial class Loop
    {
        static partial void ResetScene() { SceneManagement.SceneManager.Reset(); }
    }
}
