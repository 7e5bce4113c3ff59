/*
 * Plays the victory animation; the state has no exit of its own.
 */
using UnityEngine;

public partial class Knight
{
	private class VictoryState : State<Knight>
	{
		public VictoryState(Knight owner, HierarchicalStateMachine hsm)
			: base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			owner.animationController.SetTrigger("Victory");
		}
	}
}
