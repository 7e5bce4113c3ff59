/*
 * Plays the counter animation chosen by the counter controller's combo stage and returns to
 * IdleState once the Counter animator state ends. Exiting clears the matching trigger and any
 * specified targets and makes mainCharacter invincible for invincibleTimeAfterCounter seconds.
 */
using UnityEngine;

public partial class Knight
{
	private class CounterState : State<Knight>
	{
		public CounterState(Knight owner, HierarchicalStateMachine hsm)
			: base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			// Stages other than 0, 1 or 2 set no trigger.
			switch (owner.counterController.CounterComboStage)
			{
			case 0:
				owner.animationController.SetTrigger("CounterA");
				break;
			case 1:
				owner.animationController.SetTrigger("CounterB");
				break;
			case 2:
				owner.animationController.SetTrigger("CounterC");
				break;
			}
			// In the air, the character also starts its air combo.
			if (owner.mainCharacter.IsInAir)
			{
				owner.mainCharacter.DoAirCombo();
			}
		}

		public override void OnExit()
		{
			switch (owner.counterController.CounterComboStage)
			{
			case 0:
				owner.animationController.ResetTrigger("CounterA");
				break;
			case 1:
				owner.animationController.ResetTrigger("CounterB");
				break;
			case 2:
				owner.animationController.ResetTrigger("CounterC");
				break;
			}
			owner.specifiedTargets = null;
			owner.mainCharacter.SetInvincible(owner.invincibleTimeAfterCounter);
		}

		public override void Update()
		{
			if (owner.animatorStateController.CheckAnimatorStateExit(Knight.CounterAnimatorState))
			{
				hsm.ChangeState("IdleState", true);
			}
		}
	}
}
