public partial class Knight
{
	private class IdleState : State<Knight>
	{
		public IdleState(Knight owner, HierarchicalStateMachine hsm)
			: base(owner, hsm)
		{
		}

		/// <summary>
		/// Entering idle drops the weapon collider and shows the attack range fx; leaving hides the
		/// fx.
		/// </summary>
		public override void OnEnter()
		{
			owner.DisableWeaponCollider();
			owner.EnableAttackRange(true);
		}

		public override void OnExit()
		{
			owner.EnableAttackRange(false);
		}
	}
}
