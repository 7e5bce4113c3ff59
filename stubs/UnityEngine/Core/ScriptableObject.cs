// Engine stand-in: UnityEngine.ScriptableObject, a data object outside the scene.
using System;

namespace UnityEngine
{
    public partial class ScriptableObject : Object
    {
        // Creates the object and calls its Awake and OnEnable, as Unity does.
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Loop.s_ScriptableObjects.Add(so);
            Loop.CallMessage(so, "Awake");
            Loop.CallMessage(so, "OnEnable");
            return so;
        }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }
}
