/// <summary>
/// 状态机中的一个状态, owner为状态所属的对象, hsm为所在的状态机
/// </summary>
public class State<T> : IState
{
    protected T owner;
    protected HierarchicalStateMachine hsm;

    private string name;

    // 所属的复合状态, 顶层状态为null
    internal IState parent;

    public State(T owner, HierarchicalStateMachine hsm) : this(owner, hsm, null) { }

    public State(T owner, HierarchicalStateMachine hsm, string name)
    {
        this.owner = owner;
        this.hsm = hsm;
        // A null or empty name falls back to the runtime type name, e.g. a subclass ComboBState is
        // named "ComboBState".
        this.name = string.IsNullOrEmpty(name) ? GetType().Name : name;
    }

    public virtual void OnEnter() { }

    public virtual void OnExit() { }

    // 切换子状态, 只有复合状态才有子状态
    public virtual void OnStateChange(string newState) { }

    public virtual void Update() { }

    public virtual void FixedUpdate() { }

    public virtual bool IsCompositeState { get { return false; } }

    public string Name { get { return name; } }

    public string HierachicalName
    {
        // Built recursively through parents: state B inside composite A inside top state Top gives
        // "Top::A::B", the form CurrentStateName reports.
        get { return parent == null ? name : parent.HierachicalName + HierarchicalStateMachine.Separator + name; }
    }
}
