// Engine stand-in: UnityEngine.MonoBehaviour, the game's scripts (lifecycle, coroutines, Invoke).
using System;
using System.Collections;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        public bool useGUILayout { get; set; }

        public Coroutine StartCoroutine(IEnumerator routine) { return null; }
        public Coroutine StartCoroutine(string methodName) { return null; }
        public Coroutine StartCoroutine(string methodName, object value) { return null; }
        public void StopCoroutine(IEnumerator routine) { }
        public void StopCoroutine(Coroutine routine) { }
        public void StopCoroutine(string methodName) { }
        public void StopAllCoroutines() { }

        public void Invoke(string methodName, float time) { }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { }
        public void CancelInvoke() { }
        public void CancelInvoke(string methodName) { }
        public bool IsInvoking() { return false; }
        public bool IsInvoking(string methodName) { return false; }

        public static void print(object message) { Debug.Log(message); }
    }

    public partial class YieldInstruction { }

    public sealed partial class Coroutine : YieldInstruction { }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        public WaitForSeconds(float seconds) { }
    }

    public sealed partial class WaitForEndOfFrame : YieldInstruction { }

    public sealed partial class WaitForFixedUpdate : YieldInstruction { }

    public partial class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) { return null; }
        public static T CreateInstance<T>() where T : ScriptableObject { return null; }
    }

    public partial class TextAsset : Object
    {
        public string text { get { return null; } }
        public byte[] bytes { get { return null; } }
    }
}
