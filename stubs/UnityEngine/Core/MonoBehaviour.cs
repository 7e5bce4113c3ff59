// Engine stand-in: UnityEngine.MonoBehaviour, the game's scripts (lifecycle, coroutines, Invoke), run by Loop.Frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_OnEnableCalled;

        // The GameObject became active in the hierarchy (or this was added to an active one).
        internal void Activate()
        {
            if (!m_Awoken)
            {
                m_Awoken = true;
                Loop.CallMessage(this, "Awake");
            }
            if (m_Enabled && !m_Destroyed && m_GameObject.activeInHierarchy) CallOnEnable();
        }

        internal void CallOnEnable()
        {
            if (m_OnEnableCalled) return;
            m_OnEnableCalled = true;
            Loop.CallMessage(this, "OnEnable");
        }

        internal void CallOnDisable()
        {
            if (!m_OnEnableCalled) return;
            m_OnEnableCalled = false;
            Loop.CallMessage(this, "OnDisable");
        }

        internal void Deactivate()
        {
            CallOnDisable();
            StopAllCoroutines();
        }

        internal void CallStart()
        {
            m_Started = true;
            object result = Loop.CallMessage(this, "Start");
            if (result is IEnumerator routine) StartCoroutine(routine);
        }

        // Runs the routine now up to its first yield; Loop.Frame resumes it. Not on an inactive GameObject, as in Unity.
        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Loop.FindMessage(GetType(), methodName, value);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)Loop.Call(this, m, m.GetParameters().Length == 0 ? null : new[] { value });
            return routine == null ? null : StartCoroutine(routine, methodName);
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (m_Destroyed || m_GameObject == null || m_GameObject.m_IsAsset || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine, methodName);
            Loop.s_Coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in Loop.s_Coroutines) if (co.m_Owner == this && co.m_Root == routine) co.Stop();
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.m_Owner == this) routine.Stop(); }
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in Loop.s_Coroutines) if (co.m_Owner == this && co.m_MethodName == methodName) co.Stop();
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Loop.s_Coroutines) if (co.m_Owner == this) co.Stop();
        }

        // Calls methodName after time seconds of game time (Time.time), then every repeatRate seconds if repeating.
        public void Invoke(string methodName, float time) { Loop.s_Invokes.Add(new Loop.Invoke(this, methodName, Time.time + time, -1f)); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Loop.s_Invokes.Add(new Loop.Invoke(this, methodName, Time.time + time, repeatRate));
        }
        public void CancelInvoke() { Loop.s_Invokes.RemoveAll(i => i.owner == this); }
        public void CancelInvoke(string methodName) { Loop.s_Invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
        public bool IsInvoking() { return Loop.s_Invokes.Exists(i => i.owner == this); }
        public bool IsInvoking(string methodName) { return Loop.s_Invokes.Exists(i => i.owner == this && i.method == methodName); }
    }

    public partial class YieldInstruction { }

    // A running coroutine: a stack of enumerators (nested IEnumerators run inside their parent) and what it waits for.
    public sealed partial class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, FixedUpdate, Other }

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        internal readonly string m_MethodName;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal Wait m_Wait;
        float m_ResumeAt;
        object m_WaitOn;
        int m_StepFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_Root = routine;
            m_MethodName = methodName;
            m_Stack.Push(routine);
        }

        internal void Stop() { m_Done = true; m_Stack.Clear(); }

        // Whether the coroutine may go on in the given phase of the frame.
        internal bool Ready(Wait phase)
        {
            if (m_Done) return false;
            if (m_Wait == Wait.EndOfFrame || m_Wait == Wait.FixedUpdate) return phase == m_Wait;
            if (phase != Wait.NextFrame) return false;
            switch (m_Wait)
            {
                case Wait.Seconds: return m_StepFrame < Time.frameCount && Time.time >= m_ResumeAt;
                case Wait.Other:
                    if (m_WaitOn is Coroutine co) return co.m_Done;
                    if (m_WaitOn is AsyncOperation op) return op.isDone;
                    return m_StepFrame < Time.frameCount;
                default: return m_StepFrame < Time.frameCount;
            }
        }

        internal void Step()
        {
            m_StepFrame = Time.frameCount;
            while (m_Stack.Count > 0 && !m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (m_Done) return;
                if (!more) { m_Stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested) { m_Stack.Push(nested); continue; }
                m_WaitOn = current;
                if (current is WaitForSeconds w) { m_Wait = Wait.Seconds; m_ResumeAt = Time.time + w.m_Seconds; }
                else if (current is WaitForEndOfFrame) m_Wait = Wait.EndOfFrame;
                else if (current is WaitForFixedUpdate) m_Wait = Wait.FixedUpdate;
                else m_Wait = current is Coroutine || current is AsyncOperation ? Wait.Other : Wait.NextFrame;
                return;
            }
            m_Done = true;
        }
    }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed partial class WaitForEndOfFrame : YieldInstruction { }

    public sealed partial class WaitForFixedUpdate : YieldInstruction { }
}
