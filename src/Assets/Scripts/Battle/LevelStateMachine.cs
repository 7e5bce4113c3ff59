/*
 * Wraps a hierarchical state machine with two states that set Time.timeScale when entered.
 * NormalState runs time at 1, and PauseState stops it at 0. Other code switches between them by
 * state name through ChangeState, and the machine is ticked every frame from Update.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 关卡状态机: 正常进行(NormalState)和暂停(PauseState)
/// </summary>
public class LevelStateMachine : MonoBehaviour
{
    public bool enableDebug;

    private HierarchicalStateMachine hsm;

    private static LevelStateMachine instance;

    public static LevelStateMachine GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(LevelStateMachine)) as LevelStateMachine;
            if (!instance)
            {
                GameDebug.Log("Can not find LevelStateMachine instance");
            }
        }
        return instance;
    }

    public bool IsPaused
    {
        get { return hsm.CurrentStateName == "PauseState"; }
    }

    void Awake()
    {
        hsm = new HierarchicalStateMachine(enableDebug, gameObject);
        List<IState> states = new List<IState>();
        states.Add(new NormalState(this, hsm));
        states.Add(new PauseState(this, hsm));
        // NormalState is given as the machine's starting state.
        hsm.Init(states, "NormalState");
    }

    void OnDisable()
    {
        // Clearing the cache on disable makes GetInstance search the scene again.
        instance = null;
    }

    void Update()
    {
        hsm.Update();
    }

    public void ChangeState(string stateName)
    {
        hsm.ChangeState(stateName, true);
    }

    private class NormalState : State<LevelStateMachine>
    {
        public NormalState(LevelStateMachine owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            Time.timeScale = 1f;
        }
    }

    private class PauseState : State<LevelStateMachine>
    {
        public PauseState(LevelStateMachine owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            // A timeScale of 0 stops motion driven by Time.deltaTime, such as DashController's
            // dash, while Unity still calls Update here.
            Time.timeScale = 0f;
        }
    }
}
