/*
 * Plays the smash success animation on the knight, root and horse animators together and clears
 * the same three triggers on exit. It forces IdleState once the SmashSuccess animator state, bound
 * to layer 1 by ResetAnimator, ends.
 */
using UnityEngine;

public partial class Knight
{
	private class SmashSuccessState : State<Knight>
	{
		public SmashSuccessState(Knight owner, HierarchicalStateMachine hsm)
			: base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			owner.animationController.SetTrigger("SmashSuccess");
			owner.mainCharacter.rootAnimator.SetTrigger("SmashSuccess");
			owner.mainCharacter.horseAnimator.SetTrigger("SmashSuccess");
		}

		public override void OnExit()
		{
			owner.animationController.ResetTrigger("SmashSuccess");
			owner.mainCharacter.rootAnimator.ResetTrigger("SmashSuccess");
			owner.mainCharacter.horseAnimator.ResetTrigger("SmashSuccess");
		}

		public override void Update()
		{
			if (owner.animatorStateController.CheckAnimatorStateExit(Knight.SmashSucessAnimatorState))
			{
				// ForceChangeState is used here, as EnableSmash does when entering and leaving the
				// smash.
				hsm.ForceChangeState("IdleState");
			}
		}
	}
}
