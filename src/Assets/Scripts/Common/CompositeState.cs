/*
 * A state that owns a list of child states and passes enter, exit, update and sub-state changes
 * down to one current child. Init sets this as the parent of each child that is a State<T>, so
 * HierachicalName builds the full path. Entering a child records it as the machine's leaf state,
 * hands it the remainder of a path such as "A::B", then calls its OnEnter; on entry the path used
 * is the one saved by an earlier OnStateChange, else the default.
 */
using System.Collections.Generic;

/// <summary>
/// 复合状态: 拥有自己的子状态, 进入时进入默认子状态(或指定的子状态), 退出时先退出当前子状态
/// </summary>
public class CompositeState<T> : State<T>
{
    private List<IState> states = new List<IState>();
    private string defaultState;
    private string enterState;
    private IState currentState;

    public CompositeState(T owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

    public CompositeState(T owner, HierarchicalStateMachine hsm, string name) : base(owner, hsm, name) { }

    protected void Init(List<IState> states, string defaultState)
    {
        this.states = states;
        this.defaultState = defaultState;
        foreach (IState state in states)
        {
            State<T> s = state as State<T>;
            if (s != null)
            {
                s.parent = this;
            }
        }
    }

    public override bool IsCompositeState { get { return true; } }

    public IState CurrentState { get { return currentState; } }

    public override void OnEnter()
    {
        string path = enterState ?? defaultState;
        // Cleared so a later re-entry falls back to the default unless a new path is saved.
        enterState = null;
        Enter(path);
    }

    public override void OnExit()
    {
        if (currentState != null)
        {
            currentState.OnExit();
            currentState = null;
        }
    }

    // newState为子状态路径, 如 "ComboBState" 或 "A::B"; 未进入时记下, 进入时使用
    public override void OnStateChange(string newState)
    {
        // No current child means not entered yet or already exited, so the path is kept for the
        // next OnEnter.
        if (currentState == null)
        {
            enterState = newState;
            return;
        }
        string rest;
        IState next = HierarchicalStateMachine.Find(states, newState, out rest);
        if (next == null)
        {
            GameDebug.LogError("Invalid sub state " + newState + " of " + HierachicalName);
            return;
        }
        // Same child with a deeper path only forwards it, e.g. current A and "A::B" calls
        // A.OnStateChange("B"); the same child with no deeper path is exited and re-entered.
        if (next == currentState && rest != null)
        {
            next.OnStateChange(rest);
            return;
        }
        currentState.OnExit();
        currentState = null;
        Enter(newState);
    }

    public override void Update()
    {
        if (currentState != null)
        {
            currentState.Update();
        }
    }

    public override void FixedUpdate()
    {
        if (currentState != null)
        {
            currentState.FixedUpdate();
        }
    }

    private void Enter(string path)
    {
        string rest;
        currentState = HierarchicalStateMachine.Find(states, path, out rest);
        if (currentState == null)
        {
            GameDebug.LogError("Invalid sub state " + path + " of " + HierachicalName);
            return;
        }
        hsm.leafState = currentState;
        if (rest != null)
        {
            // Called before OnEnter, so a composite child still has no current state and stores
            // rest as its entry path.
            currentState.OnStateChange(rest);
        }
        currentState.OnEnter();
    }
}
