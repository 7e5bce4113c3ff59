// Engine stand-in: Object.Instantiate's deep copy (a GameObject tree with its components' serialized fields, references inside pointed at the copy).
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Instantiate copies a non-GameObject through CloneSelf and registers a ScriptableObject copy
    /// with Loop. For a GameObject or a component, CopyTree builds a detached copy of the whole
    /// tree and fills a map from each source object to its copy. CopyFields and CopyValue then copy
    /// each non-Transform component's serialized fields, pointing references inside the tree at
    /// their copies through that map and keeping references to outside objects. Only after that
    /// does the copy join the scene, take its parent and pose, and, if active, get Awake and
    /// OnEnable through Wake. AddComponent uses InitDefaults to fill a game script's null
    /// serialized arrays, lists and plain classes, down to MaxDepth levels.
    /// </summary>
    internal static class Cloner
    {
        // Unity's serialization depth limit for nested plain classes.
        const int MaxDepth = 7;
        static readonly object Skip = new object();

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, bool hasPose, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original is Component c ? c.gameObject : null);
            if (srcGo == null)
            {
                Object copy = original.CloneSelf();
                if (copy is ScriptableObject so) Loop.s_ScriptableObjects.Add(so);
                return copy;
            }

            Transform src = srcGo.transform;
            Vector3 worldPos = src.position, scale = src.localScale;
            Quaternion worldRot = src.rotation;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CopyTree(srcGo, null, map);
            clone.name = srcGo.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map, 0);
            }

            Transform t = clone.transform;
            SetScene(clone);
            t.Attach(parent, -1);
            if (hasPose) { t.position = position; t.rotation = rotation; }
            else if (parent == null || worldPositionStays) { t.position = worldPos; t.rotation = worldRot; }
            t.localScale = scale;
            if (clone.activeInHierarchy) Wake(clone);
            return map[original];
        }

        // The GameObjects and components of the tree, created without lifecycle calls.
        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, true);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            foreach (Component c in src.m_Components)
            {
                Component copy = c is Transform ? go.AddComponent(c.GetType()) : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform))
                {
                    copy.m_GameObject = go;
                    go.m_Components.Add(copy);
                }
                map[c] = copy;
            }
            Transform st = src.transform, t = go.transform;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            if (parent != null) t.Attach(parent, -1);
            foreach (Transform child in st.m_Children) CopyTree(child.gameObject, t, map);
            return go;
        }

        // The copy joins the scene: its behaviours are registered for the frame loop.
        static void SetScene(GameObject go)
        {
            go.m_IsAsset = false;
            foreach (Component c in go.m_Components) if (c is MonoBehaviour mb) Loop.s_Behaviours.Add(mb);
            foreach (Transform child in go.transform.m_Children) SetScene(child.gameObject);
        }

        // Awake and OnEnable, parents first, on the active objects of a new tree.
        internal static void Wake(GameObject go)
        {
            if (go.m_Destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray()) if (c is MonoBehaviour mb && !mb.m_Destroyed) mb.Activate();
            foreach (Transform child in go.transform.m_Children.ToArray()) Wake(child.gameObject);
        }

        // The fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized];
        // for the stand-in libraries' classes also auto-property backing fields (their state).
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                 && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                bool game = t.Assembly.GetName().Name == "Assembly-CSharp";
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), true) || (!game && f.IsDefined(typeof(CompilerGeneratedAttribute), false)))
                        yield return f;
                }
            }
        }

        // Unity's serializer on a new game script: a serialized array or List left null becomes empty, a serialized
        // plain [Serializable] class (and an AnimationCurve) gets an instance, as a scene or AddComponent gives them.
        internal static void InitDefaults(object target, int depth)
        {
            if (target.GetType().Assembly.GetName().Name != "Assembly-CSharp" || depth >= MaxDepth) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null || !Serialized(f.FieldType)) continue;
                Type t = f.FieldType;
                if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType) f.SetValue(target, Activator.CreateInstance(t));
                else if (!typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    object v = Activator.CreateInstance(t, true);
                    InitDefaults(v, depth + 1);
                    f.SetValue(target, v);
                }
            }
        }

        static bool Serialized(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Element(t.GetGenericArguments()[0]);
            return t == typeof(AnimationCurve) || (!t.IsValueType && (t.Attributes & TypeAttributes.Serializable) != 0 && (t.Namespace == null || !t.Namespace.StartsWith("System")));
        }

        static bool Element(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType && t.Namespace == "UnityEngine"
                || (!t.IsArray && !t.IsGenericType && (t.Attributes & TypeAttributes.Serializable) != 0 && (t.Namespace == null || !t.Namespace.StartsWith("System")));
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
            {
                object v = CopyValue(f.GetValue(src), map, depth);
                if (v != Skip) f.SetValue(dst, v);
            }
            if (src is Behaviour b) ((Behaviour)dst).m_Enabled = b.m_Enabled;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (depth >= MaxDepth) return Skip;
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                var src = (Array)v;
                Array arr = Array.CreateInstance(t.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++) { object e = CopyValue(src.GetValue(i), map, depth + 1); arr.SetValue(e == Skip ? null : e, i); }
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) { object e = CopyValue(item, map, depth + 1); list.Add(e == Skip ? null : e); }
                return list;
            }
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return Skip;
            if (t.IsValueType || (t.Attributes & TypeAttributes.Serializable) != 0)
            {
                object copy = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                    ? RuntimeHelpers.GetUninitializedObject(t) : Activator.CreateInstance(t, true);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (t.IsValueType) { object e = CopyValue(f.GetValue(v), map, depth + 1); f.SetValue(copy, e == Skip ? f.GetValue(v) : e); }
                }
                if (!t.IsValueType) CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            return Skip;
        }
    }
}
