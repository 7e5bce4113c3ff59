/*
 * Implements the melee combo as a composite state whose five swing substates share the owner's
 * nextCombo, comboNumber, comboLevel and weaponShootEnabled fields. Each swing sets its animator
 * trigger and sound, counts itself and times itself against scaled ComboData values. Past maxTime
 * the attack returns to IdleState; past minTime, a press buffered for that swing advances it.
 * Without enableComboC the swings alternate A, B, A, B. With it, once comboNumber reaches
 * indexOfComboC - 1 the chain moves into C, then D if CheckValidComboTarget agrees, then E, which
 * restarts the count and ends on timeout.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Knight
{
	private class AttackState : CompositeState<Knight>
	{
		public AttackState(Knight owner, HierarchicalStateMachine hsm)
			: base(owner, hsm)
		{
			List<IState> states = new List<IState>
			{
				new ComboAState(owner, hsm),
				new ComboBState(owner, hsm),
				new ComboCState(owner, hsm),
				new ComboDState(owner, hsm),
				new ComboEState(owner, hsm)
			};
			Init(states, "ComboAState");
		}

		/// <summary>
		/// Clears the buffer and the count so every new attack starts at swing 1.
		/// DisableWeaponCollider runs before base.OnEnter so it cannot clear a comboLevel set by a
		/// swing entered there.
		/// </summary>
		public override void OnEnter()
		{
			owner.DisableWeaponCollider();
			owner.EnableAttackRange(true);
			owner.nextCombo = 0;
			owner.comboNumber = 0;
			base.OnEnter();
		}

		public override void OnExit()
		{
			// Layer 2 cross-fades back to "New State" over comboFadeoutTime rather than cutting
			// the swing off.
			owner.animationController.CrossFade("New State", owner.comboFadeoutTime, 2, 0f);
			owner.DisableWeaponCollider();
			owner.EnableAttackRange(false);
			owner.nextCombo = 0;
			owner.comboNumber = 0;
			base.OnExit();
		}
	}

	private class ComboAState : State<Knight>
	{
		/// <summary>
		/// Seconds since this swing began, compared against scaled ComboData times.
		/// </summary>
		private float timer;

		public ComboAState(Knight owner, HierarchicalStateMachine hsm)
			: base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			owner.comboLevel = ComboLevel.ComboA;
			// Re-arms the weapon shot so this swing can fire one WeaponShoot.
			owner.weaponShootEnabled = true;
			owner.comboNumber++;
			timer = 0f;
			owner.animationController.SetTrigger("AttackA");
			if ((bool)AudioManager.GetInstance())
			{
				AudioManager.GetInstance().PlayAudio("AttackA");
			}
		}

		public override void OnExit()
		{
			owner.weaponShootEnabled = false;
			owner.animationController.ResetTrigger("AttackA");
			owner.DisableWeaponCollider();
		}

		public override void Update()
		{
			timer += Time.deltaTime;
			// maxTime is tested before the buffered press, so a press that comes too late does not
			// continue the chain.
			if (owner.CheckComboTime(timer, owner.attackConfig.comboA.maxTime))
			{
				hsm.ChangeState("IdleState", true);
			}
			else if (owner.CheckComboTime(timer, owner.attackConfig.comboA.minTime) && owner.nextCombo == 1)
			{
				// Example with indexOfComboC 5: after C falls back to ComboA because D was
				// refused, comboNumber is 6. The next press in A therefore jumps straight back to
				// C.
				if (owner.enableComboC && (float)owner.comboNumber >= owner.indexOfComboC - 1f)
				{
					hsm.ChangeState("AttackState::ComboCState", true);
				}
				else
				{
					hsm.ChangeState("AttackState::ComboBState", true);
				}
			}
		}
	}

	private class ComboBState : State<Knight>
	{
		private float timer;

		public ComboBState(Knight owner, HierarchicalStateMachine hsm)
			: base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			owner.weaponShootEnabled = true;
			owner.comboNumber++;
			timer = 0f;
			owner.animationController.SetTrigger("AttackB0");
			if ((bool)AudioManager.GetInstance())
			{
				AudioManager.GetInstance().PlayAudio("AttackB");
			}
			owner.comboLevel = ComboLevel.ComboB;
		}

		public override void OnExit()
		{
			owner.weaponShootEnabled = false;
			owner.animationController.ResetTrigger("AttackB0");
			owner.DisableWeaponCollider();
		}

		public override void Update()
		{
			timer += Time.deltaTime;
			if (owner.CheckComboTime(timer, owner.attackConfig.comboB.maxTime))
			{
				hsm.ChangeState("IdleState", true);
			}
			else if (owner.CheckComboTime(timer, owner.attackConfig.comboB.minTime) && owner.nextCombo == 2)
			{
				// Example with indexOfComboC 5: the swings count A1, B2, A3, B4. At B4 the count
				// is 4, which is at least 4, so the fifth swing is ComboC.
				if (owner.enableComboC && (float)owner.comboNumber >= owner.indexOfComboC - 1f)
				{
					hsm.ChangeState("AttackState::ComboCState", true);
				}
				else
				{
					owner.nextCombo = 0;
					hsm.ChangeState("AttackState::ComboAState", true);
				}
			}
		}
	}

	private class ComboCState : State<Knight>
	{
		private float timer;

		public ComboCState(Knight owner, HierarchicalStateMachine hsm)
			: base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			owner.weaponShootEnabled = true;
			owner.comboNumber++;
			timer = 0f;
			owner.comboLevel = ComboLevel.ComboC;
			owner.animationController.SetTrigger("AttackC");
			if ((bool)AudioManager.GetInstance())
			{
				AudioManager.GetInstance().PlayAudio("AttackC");
			}
		}

		public override void OnExit()
		{
			owner.weaponShootEnabled = false;
			owner.animationController.ResetTrigger("AttackC");
			owner.DisableWeaponCollider();
		}

		public override void Update()
		{
			timer += Time.deltaTime;
			if (owner.CheckComboTime(timer, owner.attackConfig.comboC.maxTime))
			{
				hsm.ChangeState("IdleState", true);
			}
			else if (owner.CheckComboTime(timer, owner.attackConfig.comboC.minTime) && owner.nextCombo == 3)
			{
				// Advancing to D also needs CheckValidComboTarget's approval; otherwise the chain
				// falls back to ComboA with comboNumber still above the threshold.
				if (owner.enableComboC && (float)owner.comboNumber >= owner.indexOfComboC - 1f && owner.CheckValidComboTarget())
				{
					hsm.ChangeState("AttackState::ComboDState", true);
				}
				else
				{
					owner.nextCombo = 0;
					hsm.ChangeState("AttackState::ComboAState", true);
				}
			}
		}
	}

	private class ComboDState : State<Knight>
	{
		private float timer;

		public ComboDState(Knight owner, HierarchicalStateMachine hsm)
			: base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			owner.weaponShootEnabled = true;
			owner.comboNumber++;
			timer = 0f;
			owner.comboLevel = ComboLevel.ComboD;
			owner.animationController.SetTrigger("AttackD");
			if ((bool)AudioManager.GetInstance())
			{
				AudioManager.GetInstance().PlayAudio("AttackD");
			}
			// The camera motion started here is stopped in OnExit however the swing ends.
			CameraController.GetInstance().motionCameraEffect.Play(owner.comboDCameraMotion);
		}

		public override void OnExit()
		{
			owner.weaponShootEnabled = false;
			owner.animationController.ResetTrigger("AttackD");
			owner.DisableWeaponCollider();
			CameraController.GetInstance().motionCameraEffect.Stop(owner.comboDCameraMotion);
		}

		public override void Update()
		{
			timer += Time.deltaTime;
			if (owner.CheckComboTime(timer, owner.attackConfig.comboD.maxTime))
			{
				hsm.ChangeState("IdleState", true);
			}
			else if (owner.CheckComboTime(timer, owner.attackConfig.comboD.minTime) && owner.nextCombo == 4)
			{
				if (owner.enableComboC && (float)owner.comboNumber >= owner.indexOfComboC - 1f)
				{
					hsm.ChangeState("AttackState::ComboEState", true);
				}
				else
				{
					owner.nextCombo = 0;
					hsm.ChangeState("AttackState::ComboAState", true);
				}
			}
		}
	}

	private class ComboEState : State<Knight>
	{
		private float timer;

		public ComboEState(Knight owner, HierarchicalStateMachine hsm)
			: base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			owner.weaponShootEnabled = true;
			// Resets comboNumber instead of counting, so a later chain must build up to ComboC
			// again. Slow motion also starts here.
			owner.comboNumber = 0;
			timer = 0f;
			owner.slowMotion.StartSlowdown();
			owner.comboLevel = ComboLevel.ComboE;
			owner.animationController.SetTrigger("AttackE");
			if ((bool)AudioManager.GetInstance())
			{
				AudioManager.GetInstance().PlayAudio("AttackE");
				AudioManager.GetInstance().PlayTauntAudio("AttackETaunt");
			}
		}

		public override void OnExit()
		{
			owner.weaponShootEnabled = false;
			owner.animationController.ResetTrigger("AttackE");
			owner.DisableWeaponCollider();
		}

		/// <summary>
		/// No buffered press is read here; ComboE ends only by timing out to IdleState.
		/// </summary>
		public override void Update()
		{
			timer += Time.deltaTime;
			if (owner.CheckComboTime(timer, owner.attackConfig.comboE.maxTime))
			{
				hsm.ChangeState("IdleState", true);
			}
		}
	}
}
