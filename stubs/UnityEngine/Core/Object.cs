// Engine stand-in: UnityEngine.Object, Unity's base of every engine object (null meaning "destroyed", Instantiate, Destroy).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Object
    {
        public string name { get; set; }
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return 0; }
        public override string ToString() { return name; }

        public static bool operator ==(Object a, Object b) { return false; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static Object Instantiate(Object original) { return null; }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return null; }
        public static Object Instantiate(Object original, Transform parent) { return null; }
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) { return null; }
        public static T Instantiate<T>(T original) where T : Object { return null; }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return null; }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return null; }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return null; }

        public static void Destroy(Object obj) { }
        public static void Destroy(Object obj, float t) { }
        public static void DestroyImmediate(Object obj) { }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { }
        public static void DestroyObject(Object obj) { }
        public static void DestroyObject(Object obj, float t) { }
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object { return null; }
        public static Object FindObjectOfType(Type type) { return null; }
        public static T[] FindObjectsOfType<T>() where T : Object { return new T[0]; }
        public static Object[] FindObjectsOfType(Type type) { return new Object[0]; }
    }

    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
