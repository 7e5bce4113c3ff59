/*
 * Enters the boost charge pose by clearing all animator triggers, then setting Charge.
 */
using UnityEngine;

public partial class Knight
{
	private class BoostChargeState : State<Knight>
	{
		public BoostChargeState(Knight owner, HierarchicalStateMachine hsm)
			: base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			owner.ResetAnimation();
			owner.animationController.SetTrigger("Charge");
		}
	}
}
