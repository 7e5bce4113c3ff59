/// <summary>
/// Lifecycle, sub-state change and naming members that every hierarchical machine state implements.
/// </summary>
public interface IState
{
    void OnEnter();
    void OnExit();
    void OnStateChange(string newState);
    void Update();
    void FixedUpdate();
    bool IsCompositeState { get; }
    string Name { get; }
    string HierachicalName { get; }
}
