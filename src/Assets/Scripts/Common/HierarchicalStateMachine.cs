/*
 * Drives a tree of IState objects addressed by "::" paths: it holds one top-level current state
 * and records the deepest entered state in leafState, whose HierachicalName is CurrentStateName.
 * Init only queues the first path, so nothing is entered, updated or ignored as a duplicate until
 * the first Update applies it through Switch, which exits and enters top states and hands any
 * remaining path to the chosen state.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 分层状态机: 状态名用 "父状态::子状态" 表示层级.
/// ChangeState 在下一次 Update 时切换 (ignoreSame 为 true 时, 已处于该状态则忽略; 为 false 时重新进入),
/// ForceChangeState 立即切换.
/// </summary>
public class HierarchicalStateMachine
{
    public const string Separator = "::";

    private bool enableDebug;
    private GameObject owner;

    private List<IState> states = new List<IState>();
    private IState currentState;
    // 当前最底层的状态
    internal IState leafState;
    private bool entered;
    private string pendingState;
    private string previousStateName;

    public HierarchicalStateMachine(bool enableDebug, GameObject owner)
    {
        this.enableDebug = enableDebug;
        this.owner = owner;
    }

    public IState CurrentState { get { return currentState; } }

    public string CurrentStateName
    {
        get { return leafState != null ? leafState.HierachicalName : null; }
    }

    public string PreviousStateName { get { return previousStateName; } }

    // 初始化顶层状态, 第一次 Update 时进入 firstState
    public void Init(List<IState> states, string firstState)
    {
        this.states = states;
        string rest;
        currentState = Find(states, firstState, out rest);
        leafState = currentState;
        entered = false;
        pendingState = firstState;
    }

    public void ChangeState(string name, bool ignoreSame = true)
    {
        // Checked against both the full leaf path ("A::B") and the top state's own name ("A"), so
        // asking for "A" while in "A::B" is ignored.
        if (ignoreSame && entered && currentState != null
            && (name == CurrentStateName || name == currentState.Name))
        {
            return;
        }
        pendingState = name;
    }

    public void ForceChangeState(string name)
    {
        pendingState = null;
        Switch(name);
    }

    public void CleanPendingState()
    {
        pendingState = null;
    }

    public void Update()
    {
        if (pendingState != null)
        {
            // Cleared before Switch, so a ChangeState made inside OnExit or OnEnter stays pending
            // for the next Update.
            string name = pendingState;
            pendingState = null;
            Switch(name);
        }
        if (entered && currentState != null)
        {
            currentState.Update();
        }
    }

    public void FixedUpdate()
    {
        if (entered && currentState != null)
        {
            currentState.FixedUpdate();
        }
    }

    private void Switch(string path)
    {
        string rest;
        IState next = Find(states, path, out rest);
        if (next == null)
        {
            GameDebug.LogError("Invalid state " + path, owner);
            return;
        }
        string from = entered ? CurrentStateName : null;
        // Same top state with a deeper path only forwards the rest; with no rest the same state is
        // exited and re-entered.
        if (entered && next == currentState && rest != null)
        {
            currentState.OnStateChange(rest);
        }
        else
        {
            if (entered && currentState != null)
            {
                currentState.OnExit();
            }
            currentState = next;
            // Reset to the top state before OnEnter, so a composite child's Enter can move it one
            // level deeper each time.
            leafState = next;
            entered = true;
            if (rest != null)
            {
                currentState.OnStateChange(rest);
            }
            currentState.OnEnter();
        }
        previousStateName = from;
        if (enableDebug)
        {
            GameDebug.Log((owner ? owner.name : "") + " state: " + from + " -> " + CurrentStateName, owner);
        }
    }

    // 在 states 中找路径第一段的状态, rest 为剩下的子状态路径 (没有则为 null)
    internal static IState Find(List<IState> states, string path, out string rest)
    {
        // Example: "Move::Run::Fast" gives first "Move" and rest "Run::Fast"; a path without "::"
        // gives rest null. The first state in list order whose Name matches is returned.
        rest = null;
        string first = path;
        int index = path.IndexOf(Separator);
        if (index >= 0)
        {
            first = path.Substring(0, index);
            rest = path.Substring(index + Separator.Length);
        }
        foreach (IState state in states)
        {
            if (state.Name == first)
            {
                return state;
            }
        }
        return null;
    }
}
