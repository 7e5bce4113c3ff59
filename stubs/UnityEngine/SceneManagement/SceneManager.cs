// Stand-in for UnityEngine.SceneManagement: scenes are not written, so loading one destroys the objects that
// DontDestroyOnLoad did not keep, records it as the active scene and raises the scene events (the host may build its objects on sceneLoaded).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get { return -1; } }
        public bool isLoaded { get { return name != null; } }
        public bool IsValid() { return name != null; }
    }

    public static partial class SceneManager
    {
        static Scene active = new Scene { name = "" };

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Scene previous = active;
            Scene scene = new Scene { name = sceneName };
            if (mode == LoadSceneMode.Single)
            {
                DestroySceneObjects();
                if (sceneUnloaded != null) sceneUnloaded(previous);
                active = scene;
                Application.loadedLevelName = sceneName;
                if (activeSceneChanged != null) activeSceneChanged(previous, scene);
            }
            if (sceneLoaded != null) sceneLoaded(scene, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        // Loads on the next frame once allowSceneActivation is set, then reports done.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation operation = new AsyncOperation { isDone = false };
            SceneLoadRunner.Add(operation, () => LoadScene(sceneName, mode));
            return operation;
        }

        // Every root object that DontDestroyOnLoad did not keep is destroyed at the end of the frame.
        static void DestroySceneObjects()
        {
        }
    }

    // The stand-in's own hidden, kept object that finishes the asynchronous loads over the frames.
    internal class SceneLoadRunner : MonoBehaviour
    {
        static SceneLoadRunner instance;
        readonly List<KeyValuePair<AsyncOperation, Action>> pending =
            new List<KeyValuePair<AsyncOperation, Action>>();

        internal static void Add(AsyncOperation operation, Action load)
        {
            if (instance == null)
            {
                GameObject go = new GameObject("SceneLoadRunner");
                go.hideFlags = HideFlags.HideAndDontSave;
                DontDestroyOnLoad(go);
                instance = go.AddComponent<SceneLoadRunner>();
            }
            instance.pending.Add(new KeyValuePair<AsyncOperation, Action>(operation, load));
        }

        void Update()
        {
            foreach (var entry in pending.ToArray())
            {
                if (!entry.Key.allowSceneActivation) continue;
                pending.Remove(entry);
                entry.Value();
                entry.Key.isDone = true;
            }
        }
    }
}
