// NGUI stand-in: EventDelegate, a callback kept in a list: a delegate, or a target and method name called by reflection with its parameters.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public partial class EventDelegate
{
    public delegate void Callback();

    [Serializable]
    public class Parameter
    {
        public UnityEngine.Object obj;
        public string field;
        object mValue;
        bool mHasValue;

        public Parameter() { }
        public Parameter(UnityEngine.Object obj, string field) { this.obj = obj; this.field = field; }
        public Parameter(object val) { mValue = val; mHasValue = true; }

        // The fixed value, or the object, or the named field/property of the object.
        public object value
        {
            get
            {
                if (mHasValue) return mValue;
                if (obj == null || string.IsNullOrEmpty(this.field)) return obj;
                Type type = obj.GetType();
                FieldInfo fi = type.GetField(this.field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (fi != null) return fi.GetValue(obj);
                PropertyInfo pi = type.GetProperty(this.field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                return pi != null ? pi.GetValue(obj, null) : null;
            }
        }
    }

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    public bool oneShot;

    Callback mCallback;
    MethodInfo mMethod;
    Parameter[] mParameters;

    public EventDelegate() { }
    public EventDelegate(Callback call) { mCallback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

    public MonoBehaviour target { get { return mTarget; } set { mTarget = value; mMethod = null; mParameters = null; } }
    public string methodName { get { return mMethodName; } set { mMethodName = value; mMethod = null; mParameters = null; } }

    // One slot per parameter of the target method.
    public Parameter[] parameters
    {
        get
        {
            Cache();
            return mParameters;
        }
    }

    void Cache()
    {
        if (mMethod != null || mCallback != null || mTarget == null || string.IsNullOrEmpty(mMethodName)) return;
        mMethod = FindMethod(mTarget.GetType(), mMethodName);
        // A prefab file names the target's object only: the script is the one on it that has the method.
        foreach (MonoBehaviour mb in mTarget.GetComponents<MonoBehaviour>())
            if (mMethod == null && (mMethod = FindMethod(mb.GetType(), mMethodName)) != null) mTarget = mb;
        if (mMethod == null) return;
        ParameterInfo[] infos = mMethod.GetParameters();
        mParameters = new Parameter[infos.Length];
        for (int i = 0; i < infos.Length; ++i) mParameters[i] = new Parameter();
    }

    static MethodInfo FindMethod(Type type, string name)
    {
        for (; type != null; type = type.BaseType)
            foreach (MethodInfo mi in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (mi.Name == name) return mi;
        return null;
    }

    public bool Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        Cache();
        if (mMethod == null || mTarget == null) return false;
        object[] args = new object[mParameters.Length];
        for (int i = 0; i < args.Length; ++i) args[i] = mParameters[i] != null ? mParameters[i].value : null;
        mMethod.Invoke(mTarget, args);
        return true;
    }

    public override bool Equals(object obj)
    {
        EventDelegate other = obj as EventDelegate;
        if (other == null) return false;
        if (mCallback != null || other.mCallback != null) return Equals(mCallback, other.mCallback);
        return ReferenceEquals(mTarget, other.mTarget) && mMethodName == other.mMethodName;
    }

    public override int GetHashCode()
    {
        return mCallback != null ? mCallback.GetHashCode() : (mMethodName ?? "").GetHashCode();
    }

    // Runs every delegate of the list; one-shot ones are taken out, and a delegate taken out by an earlier one is skipped.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray())
        {
            if (del == null || !list.Contains(del)) continue;
            // The one-shot delegate is taken out before it runs, whereas NGUI runs it first and
            // removes it afterwards.
            if (del.oneShot) list.Remove(del);
            del.Execute();
        }
    }

    // Runs the list with the sender's static 'current' pointing at the sender, as the callbacks read it.
    public static void Execute<T>(List<EventDelegate> list, ref T current, T sender) where T : class
    {
        T before = current;
        current = sender;
        try { Execute(list); }
        finally { current = before; }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        return Add(list, new EventDelegate(callback), oneShot);
    }

    public static EventDelegate Add(List<EventDelegate> list, EventDelegate ev)
    {
        return Add(list, ev, ev.oneShot);
    }

    public static EventDelegate Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        // A null list throws here at IndexOf, while NGUI's Add logs a warning and adds nothing.
        int i = list.IndexOf(ev);
        if (i >= 0) return list[i];
        ev.oneShot = oneShot;
        list.Add(ev);
        return ev;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        return list != null && list.Remove(new EventDelegate(callback));
    }
}
