/*
 * Runs the airborne attack. It triggers the jump attack animation, arms one weapon shot and starts
 * the character's air combo, then returns to IdleState after jumpAttack.maxTime, scaled like the
 * ground swings.
 */
using UnityEngine;

public partial class Knight
{
	private class JumpAttackState : State<Knight>
	{
		private float timer;

		public JumpAttackState(Knight owner, HierarchicalStateMachine hsm)
			: base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			timer = 0f;
			owner.animationController.SetTrigger("JumpAttack");
			owner.EnableAttackRange(true);
			owner.weaponShootEnabled = true;
			owner.mainCharacter.DoAirCombo();
			if ((bool)AudioManager.GetInstance())
			{
				AudioManager.GetInstance().PlayAudio("JumpAttack");
			}
		}

		public override void OnExit()
		{
			owner.weaponShootEnabled = false;
			// JumpAttack is cleared as a bool here; the weapon shot is disarmed and both the
			// collider and the range fx are turned off.
			owner.animationController.SetBool("JumpAttack", false);
			owner.EnableAttackRange(false);
			owner.DisableWeaponCollider();
		}

		public override void Update()
		{
			timer += Time.deltaTime;
			if (owner.CheckComboTime(timer, owner.attackConfig.jumpAttack.maxTime))
			{
				hsm.ChangeState("IdleState", true);
			}
		}
	}
}
