/*
 * Base MonoBehaviour for pets. Awake creates the state machine before calling the subclass's
 * OnAwake, so subclasses can register their states on hsm. Each frame, Update ticks the machine
 * before OnUpdate. ChangeState does nothing unless a subclass overrides it.
 */
using UnityEngine;

public abstract class BasePet : MonoBehaviour
{
    public Animator animator;
    public AnimatorStateController animatorStateController;
    public bool enableDebug;

    /// <summary>
    /// Both fields are set by PetController.AddPet when the pet is attached.
    /// </summary>
    internal bool enableAttack;
    internal PetController owner;

    protected HierarchicalStateMachine hsm;

    protected abstract void OnAwake();

    private void Awake()
    {
        hsm = new HierarchicalStateMachine(enableDebug, gameObject);
        OnAwake();
    }

    private void Start()
    {
        OnStart();
    }

    private void Update()
    {
        hsm.Update();
        OnUpdate();
    }

    public virtual void ChangeState(string state) { }
    protected virtual void OnStart() { }
    protected virtual void OnUpdate() { }
}
