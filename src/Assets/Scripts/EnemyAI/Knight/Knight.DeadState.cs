/*
 * On death, clears every pending animator trigger and plays Dead; the state has no exit of its
 * own.
 */
using UnityEngine;

public partial class Knight
{
	private class DeadState : State<Knight>
	{
		public DeadState(Knight owner, HierarchicalStateMachine hsm)
			: base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			owner.ResetAnimation();
			owner.animationController.SetTrigger("Dead");
		}
	}
}
