/*
 * Dash state with no behavior of its own; SetDash enters and leaves it.
 */
using UnityEngine;

public partial class Knight
{
	private class DashState : State<Knight>
	{
		public DashState(Knight owner, HierarchicalStateMachine hsm)
			: base(owner, hsm)
		{
		}
	}
}
