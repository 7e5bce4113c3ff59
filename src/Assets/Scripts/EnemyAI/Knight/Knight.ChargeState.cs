/*
 * Builds up gun charge while active and swaps the charge fx each time the charge crosses a tier,
 * leaving charge and chargeStage for Shoot to read. Leaving with chargeStage still 0 fires
 * GunCancel.
 */
using UnityEngine;

public partial class Knight
{
	private class ChargeState : State<Knight>
	{
		private int lastStage;

		public ChargeState(Knight owner, HierarchicalStateMachine hsm)
			: base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			owner.animationController.SetTrigger("GunCharge");
			owner.charge = 0f;
			owner.chargeStage = 0;
			lastStage = 0;
			// Tier 0's charge fx starts at once, so shoots needs at least one entry.
			GameHelper.PlayFx(owner.attackConfig.shoots[lastStage].chargeFx);
			if ((bool)AudioManager.GetInstance())
			{
				AudioManager.GetInstance().PlayAudio("ShootCharge");
			}
		}

		public override void OnExit()
		{
			ShootData[] shoots = owner.attackConfig.shoots;
			foreach (ShootData shootData in shoots)
			{
				GameHelper.StopFx(shootData.chargeFx);
			}
			if (owner.chargeStage == 0)
			{
				owner.animationController.SetTrigger("GunCancel");
			}
			if ((bool)AudioManager.GetInstance())
			{
				AudioManager.GetInstance().StopAudio("ShootCharge");
			}
		}

		public override void Update()
		{
			owner.charge += owner.chargeSpeed * Time.deltaTime;
			owner.charge = Mathf.Min(owner.charge, owner.maxCharge);
			// Tier is charge scaled to ChargeSlot. Example: 3 slots, maxCharge 100 and charge 40
			// give (int)1.2 = 1.
			int chargeStage = (int)(owner.charge * (float)owner.ChargeSlot / owner.maxCharge);
			owner.chargeStage = chargeStage;
			// At full charge the tier equals ChargeSlot, which has no shoots entry, so the last
			// tier's fx keeps playing.
			if (chargeStage != lastStage && chargeStage != owner.ChargeSlot)
			{
				GameHelper.StopFx(owner.attackConfig.shoots[lastStage].chargeFx);
				GameHelper.PlayFx(owner.attackConfig.shoots[chargeStage].chargeFx);
			}
			lastStage = chargeStage;
		}
	}
}
