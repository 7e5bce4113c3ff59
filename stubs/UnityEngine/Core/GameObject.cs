// Engine stand-in: UnityEngine.GameObject, the scene object that holds a Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        public GameObject() : this(null) { }
        public GameObject(string name) { }
        public GameObject(string name, params Type[] components) { }

        public Transform transform { get { return null; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; }
        public int layer { get; set; }
        public bool activeSelf { get { return false; } }
        public bool activeInHierarchy { get { return false; } }
        public bool isStatic { get; set; }
        public bool CompareTag(string tag) { return this.tag == tag; }
        public void SetActive(bool value) { }

        public Component AddComponent(Type type) { return null; }
        public T AddComponent<T>() where T : Component { return null; }
        public Component GetComponent(Type type) { return null; }
        public Component GetComponent(string type) { return null; }
        public T GetComponent<T>() { return default(T); }
        public T GetComponentInChildren<T>() { return default(T); }
        public T GetComponentInChildren<T>(bool includeInactive) { return default(T); }
        public Component GetComponentInChildren(Type type) { return null; }
        public T GetComponentInParent<T>() { return default(T); }
        public Component GetComponentInParent(Type type) { return null; }
        public T[] GetComponents<T>() { return new T[0]; }
        public Component[] GetComponents(Type type) { return new Component[0]; }
        public T[] GetComponentsInChildren<T>() { return new T[0]; }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return new T[0]; }
        public Component[] GetComponentsInChildren(Type type) { return new Component[0]; }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return new Component[0]; }
        public T[] GetComponentsInParent<T>() { return new T[0]; }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return new T[0]; }

        public void SendMessage(string methodName) { }
        public void SendMessage(string methodName, object value) { }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { }
        public void SendMessage(string methodName, SendMessageOptions options) { }
        public void SendMessageUpwards(string methodName) { }
        public void SendMessageUpwards(string methodName, object value) { }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { }
        public void BroadcastMessage(string methodName) { }
        public void BroadcastMessage(string methodName, object parameter) { }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { }

        public static GameObject Find(string name) { return null; }
        public static GameObject FindWithTag(string tag) { return null; }
        public static GameObject FindGameObjectWithTag(string tag) { return null; }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return new GameObject[0]; }
    }
}
