/*
 * Plays the gun shot, counts it in shootTimes, slows the boost and adds the shoot skill status. It
 * returns to IdleState when the GunShoot animator state ends.
 */
using UnityEngine;

public partial class Knight
{
	private class FireState : State<Knight>
	{
		public FireState(Knight owner, HierarchicalStateMachine hsm)
			: base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			owner.shootTimes++;
			owner.animationController.SetTrigger("GunShoot");
			owner.mainCharacter.BoostController.SpeedDown();
			if ((bool)CharacterSkillManager.GetInstance())
			{
				CharacterSkillManager.GetInstance().AddShootSkillStatus();
			}
			if ((bool)AudioManager.GetInstance())
			{
				AudioManager.GetInstance().PlayAudio("ShootRelease");
			}
		}

		public override void OnExit()
		{
			// Charge and tier are reset on exit, so the next charge starts from tier 0.
			owner.charge = 0f;
			owner.chargeStage = 0;
		}

		public override void Update()
		{
			if (owner.animatorStateController.CheckAnimatorStateExit(Knight.GunShootAnimatorState))
			{
				hsm.ChangeState("IdleState", true);
			}
		}
	}
}
