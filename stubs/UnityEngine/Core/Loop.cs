// Engine stand-in: the frame driver and the scene's registry (the stand-in's own calls, not Unity's), and UnityEngine.Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Loop
    {
        // The scene registry: root GameObjects of the scene in order, the roots kept by DontDestroyOnLoad,
        // every live MonoBehaviour of the scene (in creation order) and the live ScriptableObjects.
        // SceneManager unloads a scene with Loop.DestroySceneObjects().
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly HashSet<GameObject> s_DontDestroy = new HashSet<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<ScriptableObject> s_ScriptableObjects = new List<ScriptableObject>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Invoke> s_Invokes = new List<Invoke>();
        internal static readonly List<Object> s_PendingDestroys = new List<Object>();
        internal static readonly List<KeyValuePair<float, Object>> s_TimedDestroys = new List<KeyValuePair<float, Object>>();

        internal sealed class Invoke
        {
            public readonly MonoBehaviour owner;
            public readonly string method;
            public float due;
            public readonly float repeat;
            public Invoke(MonoBehaviour owner, string method, float due, float repeat) { this.owner = owner; this.method = method; this.due = due; this.repeat = repeat; }
        }

        // Unity's cap on the fixed steps caught up in one frame (Time.maximumDeltaTime).
        const float MaximumDeltaTime = 0.3333333f;

        // Runs one frame of deltaTime real seconds: Start, FixedUpdate, Update, Invoke timers, coroutines,
        // LateUpdate, OnGUI, end of frame, then the destruction of what Destroy marked.
        public static void Frame(float deltaTime)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.realtimeSinceStartup += deltaTime;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;

            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (!mb.m_Started && Runs(mb)) mb.CallStart();

            int steps = 0;
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time && Time.fixedDeltaTime > 0f)
            {
                if (steps++ * Time.fixedDeltaTime >= MaximumDeltaTime) { Time.fixedTime = Time.time; break; }
                Time.fixedTime += Time.fixedDeltaTime;
                ForEachRunning("FixedUpdate");
                ResumeCoroutines(Coroutine.Wait.FixedUpdate);
            }

            ForEachRunning("Update");
            foreach (Invoke inv in s_Invokes.ToArray())
            {
                if (inv.due > Time.time || !s_Invokes.Contains(inv)) continue;
                if (inv.repeat > 0f) inv.due += inv.repeat; else s_Invokes.Remove(inv);
                if (!inv.owner) { s_Invokes.Remove(inv); continue; }
                MethodInfo m = FindMessage(inv.owner.GetType(), inv.method, null);
                if (m != null) Call(inv.owner, m, null);
                else Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
            }
            ResumeCoroutines(Coroutine.Wait.NextFrame);
            ForEachRunning("LateUpdate");
            GUI.BeginFrame();
            ForEachRunning("OnGUI");
            GUI.EndFrame();
            ResumeCoroutines(Coroutine.Wait.EndOfFrame);

            for (int i = s_TimedDestroys.Count - 1; i >= 0; i--)
            {
                if (s_TimedDestroys[i].Key > Time.time) continue;
                Object.Destroy(s_TimedDestroys[i].Value);
                s_TimedDestroys.RemoveAt(i);
            }
            while (s_PendingDestroys.Count > 0)
            {
                Object obj = s_PendingDestroys[0];
                s_PendingDestroys.RemoveAt(0);
                DestroyNow(obj);
            }
            s_Coroutines.RemoveAll(co => co.m_Done);
        }

        // Destroys every object, clears coroutines, invokes and destroys, and resets Time: each test starts on an empty scene.
        public static void Reset()
        {
            foreach (GameObject root in s_Roots.ToArray()) DestroyNow(root);
            foreach (ScriptableObject so in s_ScriptableObjects.ToArray()) DestroyNow(so);
            s_Roots.Clear();
            s_DontDestroy.Clear();
            s_Behaviours.Clear();
            s_ScriptableObjects.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroys.Clear();
            s_TimedDestroys.Clear();
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.realtimeSinceStartup = Time.timeSinceLevelLoad = Time.fixedTime = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            ResetScene();
        }

        // The scene manager's part of Reset (eng-rest's SceneManager sets the active scene back).
        static partial void ResetScene();

        // Unloading the scene: every root GameObject that DontDestroyOnLoad did not keep is destroyed at the end of the frame.
        internal static void DestroySceneObjects()
        {
            foreach (GameObject root in s_Roots.ToArray()) if (!s_DontDestroy.Contains(root)) Object.Destroy(root);
        }

        static bool Runs(MonoBehaviour mb)
        {
            return !mb.m_Destroyed && mb.m_Enabled && mb.m_Awoken && mb.m_GameObject.activeInHierarchy;
        }

        static void ForEachRunning(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.m_Started && Runs(mb)) CallMessage(mb, message);
        }

        static void ResumeCoroutines(Coroutine.Wait phase)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (co.Ready(phase)) co.Step();
        }

        // Runs change (SetActive, SetParent) and then Awake/OnEnable or OnDisable on the objects whose activeInHierarchy it changed.
        internal static void ChangeActivation(GameObject go, Action change)
        {
            var before = new List<KeyValuePair<GameObject, bool>>();
            Collect(go, before);
            change();
            foreach (var pair in before)
            {
                GameObject g = pair.Key;
                if (g.m_IsAsset || g.m_Destroyed || g.activeInHierarchy == pair.Value) continue;
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_Destroyed) continue;
                    if (pair.Value) mb.Deactivate(); else if (g.activeInHierarchy) mb.Activate();
                }
            }
        }

        static void Collect(GameObject go, List<KeyValuePair<GameObject, bool>> list)
        {
            list.Add(new KeyValuePair<GameObject, bool>(go, go.activeInHierarchy));
            foreach (Transform child in go.m_Transform.m_Children) Collect(child.m_GameObject, list);
        }

        // Destroys obj now: OnDisable and OnDestroy, out of the hierarchy, coroutines and invokes stopped.
        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.m_Transform.m_Children.ToArray()) DestroyNow(child.m_GameObject);
                foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
                go.m_Destroyed = true;
                go.m_Transform.m_Destroyed = true;
                if (go.m_Transform.m_Parent != null) go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
                s_Roots.Remove(go);
                s_DontDestroy.Remove(go);
                return;
            }
            Component comp = obj as Component;
            if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
            if (comp != null) { DestroyComponent(comp); comp.m_GameObject.m_Components.Remove(comp); return; }
            obj.m_Destroyed = true;
            ScriptableObject so = obj as ScriptableObject;
            if (so != null && s_ScriptableObjects.Remove(so)) { CallMessage(so, "OnDisable"); CallMessage(so, "OnDestroy"); }
        }

        static void DestroyComponent(Component c)
        {
            if (c is Transform) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !c.m_Destroyed)
            {
                mb.Deactivate();
                mb.CancelInvoke();
                if (mb.m_Awoken) CallMessage(mb, "OnDestroy");
                s_Behaviours.Remove(mb);
            }
            c.m_Destroyed = true;
        }

        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_Messages = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        // Calls a message method (Awake, Update, ...) without arguments if the object's class has one; returns its result.
        internal static object CallMessage(object target, string name)
        {
            var key = new KeyValuePair<Type, string>(target.GetType(), name);
            MethodInfo m;
            if (!s_Messages.TryGetValue(key, out m))
            {
                m = FindMethod(target.GetType(), name, mi => mi.GetParameters().Length == 0);
                s_Messages[key] = m;
            }
            return m != null ? Call(target, m, null) : null;
        }

        // A method named name with no parameter or one that takes value, declared on type or a base class, any access.
        internal static MethodInfo FindMessage(Type type, string name, object value)
        {
            return FindMethod(type, name, m =>
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) return true;
                if (ps.Length != 1) return false;
                return value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value);
            });
        }

        static MethodInfo FindMethod(Type type, string name, Predicate<MethodInfo> fits)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && fits(m)) return m;
            }
            return null;
        }

        // Calls a script method; an exception is logged and the frame goes on, as in Unity.
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }
    }

    public sealed partial class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }
}
