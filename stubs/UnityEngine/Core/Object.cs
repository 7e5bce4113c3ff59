// Engine stand-in: UnityEngine.Object, Unity's base of every engine object (null meaning "destroyed", Instantiate, Destroy).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Object
    {
        static int s_NextInstanceID = 1;

        string m_Name;
        int m_InstanceID = s_NextInstanceID++;
        // Destroyed for real (Unity's "== null" is true from then on).
        internal bool m_Destroyed;
        // Destroy was called; the object goes at the end of the frame.
        internal bool m_PendingDestroy;

        public string name { get { return GetName(); } set { SetName(value); } }
        public HideFlags hideFlags { get; set; }

        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value; }

        public int GetInstanceID() { return m_InstanceID; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // Unity's comparison: a destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null, bNull = (object)b == null;
            if (aNull && bNull) return true;
            if (bNull) return a.m_Destroyed;
            if (aNull) return b.m_Destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return (object)o != null && !o.m_Destroyed; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && m_Destroyed; }
        public override int GetHashCode() { return m_InstanceID; }

        public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, false, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, null, false, true, position, rotation); }
        public static Object Instantiate(Object original, Transform parent) { return Instantiate(original, parent, false); }
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            return Cloner.Instantiate(original, parent, worldPositionStays, false, Vector3.zero, Quaternion.identity);
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }

        // A plain copy of an object that is not part of a GameObject (ScriptableObject, TextAsset, placeholders).
        internal Object CloneSelf()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_InstanceID = s_NextInstanceID++;
            copy.m_Destroyed = copy.m_PendingDestroy = false;
            copy.m_Name = m_Name + "(Clone)";
            return copy;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (obj == null || obj.m_PendingDestroy) return;
            if (IsAsset(obj)) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            if (t > 0f) { Loop.s_TimedDestroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj)); return; }
            obj.m_PendingDestroy = true;
            Loop.s_PendingDestroys.Add(obj);
        }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (obj == null) return;
            if (IsAsset(obj) && !allowDestroyingAssets) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            Loop.DestroyNow(obj);
        }
        public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
        public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

        static bool IsAsset(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj is Component c ? c.gameObject : null);
            return go != null && go.m_IsAsset;
        }

        // Keeps the object's root GameObject when the scene is unloaded (see Loop.DestroySceneObjects).
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target is Component c ? c.gameObject : null);
            if (go == null) return;
            // Unity keeps only a root GameObject or a component on one, and warns for deeper
            // objects. This stub keeps the target's whole root hierarchy instead.
            Loop.s_DontDestroy.Add(go.transform.root.gameObject);
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
        // Active scene objects only, as in Unity.
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject root in Loop.s_Roots.ToArray())
            {
                // For typeof(Object) this stub gathers only GameObjects and ScriptableObjects,
                // whereas Unity also returns components and other loaded objects.
                if (type == typeof(GameObject) || type == typeof(Object))
                {
                    foreach (Transform t in root.GetComponentsInChildren<Transform>()) found.Add(t.gameObject);
                }
                else
                {
                    found.AddRange(root.GetComponentsInChildren(type));
                }
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(Object))
            {
                foreach (ScriptableObject so in Loop.s_ScriptableObjects) if (type.IsInstanceOfType(so) && so) found.Add(so);
            }
            return found.ToArray();
        }
    }

    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
