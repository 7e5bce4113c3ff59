/*
 * A non-combat pet with three states run by the base state machine: idle, charge and action. Each
 * state plays an animation and sets an emotion. Idle cross-fades to Fly or Idle and fires a Blink
 * emotion at random intervals drawn from blinkRange. Action fires the Action trigger and returns
 * to idle once the animator leaves the Action-tagged state. Charge changes emotion on enter and
 * exit but has no exit test of its own, so leaving it depends on a later ChangeState call.
 */
using System.Collections.Generic;
using UnityEngine;

public class CutePet : BasePet
{
    public AnimatorOverrideController overrideController;
    public EmotionController emotion;
    public bool useFlyAnimation = true;
    public Vector2 blinkRange = new Vector2(2f, 4f);

    protected static readonly int ActionAnimatorState = Animator.StringToHash("Action");

    protected override void OnAwake()
    {
        // The override controller is set in OnAwake, so it is already in place when OnStart forces
        // the first state entry.
        animator.runtimeAnimatorController = overrideController;

        List<IState> states = new List<IState>();
        states.Add(new IdleState(this, hsm));
        states.Add(new ChargeState(this, hsm));
        states.Add(new ActionState(this, hsm));

        // States are looked up by these strings, which must match the nested class names.
        hsm.Init(states, "IdleState");
    }

    protected override void OnStart()
    {
        // Binds the Action tag to animator layer 1; ActionState relies on this to detect when the
        // animation has finished.
        animatorStateController.BindTagLayer(ActionAnimatorState, 1);
        // Runs after the tag binding, so IdleState.OnEnter plays its cross-fade and sets the
        // emotion once Start has run.
        hsm.ForceChangeState("IdleState");
    }

    public override void ChangeState(string state)
    {
        hsm.ChangeState(state, true);
    }

    private void ChangeEmotion(string name)
    {
        emotion.ChangeEmotion(name);
    }

    private class IdleState : State<CutePet>
    {
        private float timer;
        private float blinkDuration;

        public IdleState(CutePet owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            if (owner.useFlyAnimation)
            {
                owner.animator.CrossFade("Fly", 0.5f);
            }
            else
            {
                owner.animator.CrossFade("Idle", 0.5f);
            }
            ResetBlinkDuration();
            owner.ChangeEmotion("Idle");
        }

        public override void Update()
        {
            timer += Time.deltaTime;
            // With blinkRange (2, 4), a blink fires every 2 to 4 seconds, and each blink draws a
            // fresh duration and resets the timer.
            if (timer >= blinkDuration)
            {
                owner.ChangeEmotion("Blink");
                ResetBlinkDuration();
            }
        }

        private void ResetBlinkDuration()
        {
            timer = 0;
            blinkDuration = Random.Range(owner.blinkRange.x, owner.blinkRange.y); ;
        }
    }

    private class ActionState : State<CutePet>
    {
        public ActionState(CutePet owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            owner.animator.SetTrigger("Action");

            owner.ChangeEmotion("Smile");
        }

        public override void Update()
        {
            // Returns to idle once the animator has left the state tagged Action on the bound
            // layer.
            if (owner.animatorStateController.CheckAnimatorStateExit(CutePet.ActionAnimatorState))
            {
                hsm.ChangeState("IdleState", true);
            }
        }
    }

    private class ChargeState : State<CutePet>
    {
        public ChargeState(CutePet owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            owner.animator.SetTrigger("Charge");

            owner.ChangeEmotion("Angry");
        }

        public override void OnExit()
        {
            owner.ChangeEmotion("Howl");
        }
    }
}
