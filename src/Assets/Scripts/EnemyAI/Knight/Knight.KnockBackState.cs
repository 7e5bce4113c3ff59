/*
 * Like HurtState but for knockback: clears triggers, plays KnockBack with a color flash and
 * returns to IdleState after knockbackDuration seconds.
 */
using UnityEngine;

public partial class Knight
{
	private class KnockBackState : State<Knight>
	{
		private float timer;

		public KnockBackState(Knight owner, HierarchicalStateMachine hsm)
			: base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			owner.ResetAnimation();
			owner.animationController.SetTrigger("KnockBack");
			owner.animationController.SetTrigger("StartColor");
			timer = 0f;
		}

		public override void Update()
		{
			timer += Time.deltaTime;
			if (timer > owner.knockbackDuration)
			{
				hsm.ChangeState("IdleState", true);
			}
		}
	}
}
