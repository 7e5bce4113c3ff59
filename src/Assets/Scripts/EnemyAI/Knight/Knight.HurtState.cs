/*
 * Plays the hurt reaction with a color flash and returns to IdleState after hurtDuration seconds.
 */
using UnityEngine;

public partial class Knight
{
	private class HurtState : State<Knight>
	{
		private float timer;

		public HurtState(Knight owner, HierarchicalStateMachine hsm)
			: base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			// Triggers are cleared first so none from the interrupted action stays pending.
			owner.ResetAnimation();
			owner.animationController.SetTrigger("Hurt");
			owner.animationController.SetTrigger("StartColor");
			timer = 0f;
		}

		public override void Update()
		{
			timer += Time.deltaTime;
			if (timer > owner.hurtDuration)
			{
				hsm.ChangeState("IdleState", true);
			}
		}
	}
}
