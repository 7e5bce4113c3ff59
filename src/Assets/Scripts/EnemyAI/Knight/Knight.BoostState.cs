public partial class Knight
{
	private class BoostState : State<Knight>
	{
		public BoostState(Knight owner, HierarchicalStateMachine hsm)
			: base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			// EndBoost is cleared on entry and fired on exit.
			owner.animationController.SetBool("EndBoost", false);
		}

		public override void OnExit()
		{
			// Drops any KnockBack effect set by SetAttackEffect during the boost.
			owner.mainCharacter.BoostController.boostDamageEffect = DamageEffect.None;
			owner.animationController.SetTrigger("EndBoost");
		}
	}
}
