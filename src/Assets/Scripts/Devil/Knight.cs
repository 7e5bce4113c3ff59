/*
 * Drives the knight's combat. It reads Attack and Shoot input each frame and routes it through a
 * hierarchical state machine of melee combos, gun charge and fire, counters, boost, dash, hurt,
 * smash and victory states. It also exposes hooks that those states and other components call. The
 * nested state classes work directly on this component's private fields, so comboLevel, nextCombo,
 * comboNumber, charge and chargeStage are state shared between Update, the states and helpers such
 * as EnableWeaponCollider and Shoot. Awake builds the machine. Init (which calls ResetAnimator)
 * and SetAttackSpeed must also run before attacks behave as configured: state exits poll animator
 * hashes bound there, and combo timing depends on comboTimeScale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Knight : MonoBehaviour
{
	public enum KnightType
	{
		Launcelot,
		Caesar,
		Brynhildr,
		Lvbu,
		Kevin,
		Merlin,
		Samurai,
		Valkyrie
	}

	/// <summary>
	/// Labels the current melee swing. Each combo state's OnEnter sets it, EnableWeaponCollider
	/// reads it to choose the damage effect, and DisableWeaponCollider clears it to None.
	/// </summary>
	public enum ComboLevel
	{
		None,
		ComboA,
		ComboB,
		ComboC,
		ComboD,
		ComboE
	}

	[Serializable]
	public class ShootData
	{
		public GameObject bullet;

		public BaseBulletController controller;

		public GameObject chargeFx;

		public GameObject releaseFx;
	}

	[Serializable]
	public class ComboData
	{
		public float minTime;

		public float maxTime;

		public GameObject fx;
	}

	[Serializable]
	public class KnightAttackConfig
	{
		public ComboData comboA;

		public ComboData comboB;

		public ComboData comboC;

		public ComboData comboD;

		public ComboData comboE;

		public ComboData jumpAttack;

		public GameObject counterAFx;

		public GameObject counterBFx;

		public GameObject counterCFx;

		public ShootData[] shoots;

		public Transform shootPoint;

		public ShootData[] weaponShoots;

		public Transform weaponShootPoint;

		public Transform directionalShootPoint;

		public GameObject attackRangeFx;

		public Vector2 attackSpeedRange;

		public DamageEffect comboEffectC;

		public DamageEffect comboEffectD;

		public KnightWeapon.WeaponDetailType weaponName;
	}

	public MainCharacter mainCharacter;

	public CounterController counterController;

	/// <summary>
	/// Seconds of invincibility given to mainCharacter when CounterState exits.
	/// </summary>
	public float invincibleTimeAfterCounter = 0.5f;

	/// <summary>
	/// One-based swing number at which ComboC replaces ComboB when enableComboC is set; combo
	/// states compare comboNumber against this value minus one.
	/// </summary>
	public float indexOfComboC = 5f;

	public float probabilityOfComboB1 = 0.2f;

	/// <summary>
	/// Outer bounds that attackConfig.attackSpeedRange must fit inside, checked by SetAttackSpeed.
	/// </summary>
	public Vector2 attackAnimationSpeedRange;

	/// <summary>
	/// Lerped by the AttackSpeed factor into comboFadeoutTime, the cross-fade length AttackState
	/// uses when it exits.
	/// </summary>
	public Vector2 comboFadeoutTimeRange;

	public GameObject smashFx;

	public GameObject smashSuccessFx;

	public CameraMotion comboDCameraMotion;

	public SlowMotionController slowMotion;

	public bool enableDebug;

	/// <summary>
	/// Hidden from the inspector and assigned elsewhere. ChargeSlot, ResetBulletPool, Shoot and
	/// every combo state read it, so it must be set before any of them run.
	/// </summary>
	[HideInInspector]
	public KnightAttackConfig attackConfig;

	internal KnightWeapon weapon;

	/// <summary>
	/// Seconds HurtState waits before returning to IdleState.
	/// </summary>
	internal float hurtDuration;

	/// <summary>
	/// Seconds KnockBackState waits before returning to IdleState.
	/// </summary>
	internal float knockbackDuration;

	internal KnightAnimationController animationController;

	internal AnimatorStateController animatorStateController;

	internal KnightType knightType;

	/// <summary>
	/// Incremented each time FireState is entered.
	/// </summary>
	internal int shootTimes;

	internal int qtePerfectTimes;

	internal int qteDoneTimes;

	internal int qteFailTimes;

	/// <summary>
	/// Asked by ComboCState before moving to ComboD. It is evaluated only after the enableComboC
	/// and count conditions hold, and must be assigned before a chain can reach that point.
	/// </summary>
	internal Func<bool> CheckValidComboTarget;

	private HierarchicalStateMachine hsm;

	private ComboLevel comboLevel;

	/// <summary>
	/// Built up by ChargeState at chargeSpeed per second and capped at maxCharge. GetCharge reports
	/// it as a fraction, and FireState resets it.
	/// </summary>
	private float charge;

	public float chargeSpeed = 10f;

	public float maxCharge = 100f;

	public float timeToCharge = 0.5f;

	public float timeToQte = 0.5f;

	/// <summary>
	/// Charge tier from 0 to ChargeSlot, computed by ChargeState. Shoot maps it to a shoots index
	/// as chargeStage - 1, clamped to the array.
	/// </summary>
	private int chargeStage;

	/// <summary>
	/// Buffered press. Attack writes 1 to 5 for the combo substate active at the press, and that
	/// substate advances only when the value matches its own number; 0 means nothing is buffered.
	/// </summary>
	private int nextCombo;

	/// <summary>
	/// Swings counted since AttackState was entered, EnableCombo(true) was called or ComboE began.
	/// Every combo OnEnter except ComboE's increments it.
	/// </summary>
	private int comboNumber;

	/// <summary>
	/// Gate for the C, D and E branch; while it is false the chain only alternates A and B.
	/// </summary>
	private bool enableComboC;

	/// <summary>
	/// Multiplier for ComboData times, set to 1 / weaponSpeed by SetAttackSpeed. While it still
	/// holds its default 0, any positive timer passes CheckComboTime.
	/// </summary>
	private float comboTimeScale;

	private float comboFadeoutTime;

	/// <summary>
	/// Armed when each swing and the jump attack are entered, disarmed on their exit and by
	/// WeaponShoot itself, so at most one weapon shot fires per arming.
	/// </summary>
	private bool weaponShootEnabled;

	/// <summary>
	/// Targets for the next counter; null lets counterController choose its own. Cleared after
	/// DoCounterAttack uses it and when CounterState exits.
	/// </summary>
	private List<GameObject> specifiedTargets;

	/// <summary>
	/// Receives the smash messages. Set by EnableSmash(true), cleared by EnableSmash(false) and by
	/// SmashSuccess.
	/// </summary>
	private GameObject smashTarget;

	/// <summary>
	/// Set by Update when Attack is pressed during a smash; SmashState consumes it once per press.
	/// </summary>
	private bool smashInputFlag;

	/// <summary>
	/// While true, Update ignores both melee and shoot input. EnableAttack toggles it and
	/// ResetKnight clears it.
	/// </summary>
	private bool disableAttack;

	/// <summary>
	/// Optional supplier of the hit prefab handed to bullet controllers; when unassigned, null is
	/// passed instead.
	/// </summary>
	internal Func<GameObject> GetWeaponHitPrefab;

	/// <summary>
	/// Animator state hashes. ResetAnimator binds each one to a layer, and the states pass them to
	/// CheckAnimatorStateExit to know when to return to idle.
	/// </summary>
	private static readonly int GunShootAnimatorState = Animator.StringToHash("GunShoot");

	private static readonly int CounterAnimatorState = Animator.StringToHash("Counter");

	private static readonly int SmashAnimatorState = Animator.StringToHash("Smash");

	private static readonly int SmashSucessAnimatorState = Animator.StringToHash("SmashSuccess");

	/// <summary>
	/// Number of charge tiers, equal to the length of the shoots array.
	/// </summary>
	public int ChargeSlot
	{
		get
		{
			return attackConfig.shoots.Length;
		}
	}

	/// <summary>
	/// Full path of the active state, with substates joined by "::", such as
	/// "AttackState::ComboAState". The string comparisons throughout this class depend on that
	/// form.
	/// </summary>
	public string CurrentStateName
	{
		get
		{
			return hsm.CurrentStateName;
		}
	}

	public bool IsCharging
	{
		get
		{
			return CurrentStateName == "ChargeState";
		}
	}

	public bool InCounterState
	{
		get
		{
			return hsm.CurrentState.Name == "CounterState";
		}
	}

	/// <summary>
	/// Compares only the top-level state's Name, so it is true during any combo substate, unlike
	/// the CurrentStateName comparisons.
	/// </summary>
	public bool IsAttacking
	{
		get
		{
			return hsm.CurrentState.Name == "AttackState";
		}
	}

	public bool InSmashState
	{
		get
		{
			return hsm.CurrentStateName == "SmashState" || hsm.CurrentStateName == "SmashSuccessState";
		}
	}

	public bool DisableAttack
	{
		get
		{
			return disableAttack;
		}
	}

	/// <summary>
	/// Raised by OnWeaponAttack for every object the weapon hits, breakables included.
	/// </summary>
	public event Action<GameObject> AttackTarget;

	/// <summary>
	/// Registers all fifteen states and starts the machine in IdleState. The names the states
	/// register under must match the strings passed to ChangeState across this class.
	/// </summary>
	private void Awake()
	{
		hsm = new HierarchicalStateMachine(enableDebug, base.gameObject);
		List<IState> states = new List<IState>
		{
			new IdleState(this, hsm),
			new AttackState(this, hsm),
			new ChargeState(this, hsm),
			new FireState(this, hsm),
			new CounterState(this, hsm),
			new BoostState(this, hsm),
			new DashState(this, hsm),
			new HurtState(this, hsm),
			new KnockBackState(this, hsm),
			new BoostChargeState(this, hsm),
			new DeadState(this, hsm),
			new JumpAttackState(this, hsm),
			new VictoryState(this, hsm),
			new SmashState(this, hsm),
			new SmashSuccessState(this, hsm)
		};
		hsm.Init(states, "IdleState");
	}

	/// <summary>
	/// animationController and animatorStateController are internal fields filled elsewhere and
	/// must be set before this runs. A null weapon is tolerated.
	/// </summary>
	public void Init()
	{
		DisableWeaponCollider();
		ResetAnimator();
	}

	/// <summary>
	/// Empties the shared bullet pool, then re-registers the bullet of every shoots and
	/// weaponShoots entry. Each is preloaded at its controller's PreloadBulletNumber, or 6 when it
	/// has no controller, before the pool is initialised.
	/// </summary>
	public void ResetBulletPool()
	{
		GenericObjectPool pool = BulletObjectPool.GetInstance().pool;
		pool.CleanUp();
		ShootData[] shoots = attackConfig.shoots;
		foreach (ShootData shootData in shoots)
		{
			int num = 6;
			if (shootData.controller != null)
			{
				num = shootData.controller.PreloadBulletNumber;
			}
			pool.RegisterPreloadPrefab(shootData.bullet, num);
		}
		ShootData[] weaponShoots = attackConfig.weaponShoots;
		foreach (ShootData shootData2 in weaponShoots)
		{
			int num2 = 6;
			if (shootData2.controller != null)
			{
				num2 = shootData2.controller.PreloadBulletNumber;
			}
			pool.RegisterPreloadPrefab(shootData2.bullet, num2);
		}
		pool.Init();
	}

	/// <summary>
	/// Binds the GunShoot, Counter and Smash tags to layer 2 and SmashSuccess to layer 1.
	/// FireState, CounterState and SmashSuccessState check these hashes with
	/// CheckAnimatorStateExit.
	/// </summary>
	public void ResetAnimator()
	{
		animatorStateController.BindTagLayer(GunShootAnimatorState, 2);
		animatorStateController.BindTagLayer(CounterAnimatorState, 2);
		animatorStateController.BindTagLayer(SmashAnimatorState, 2);
		animatorStateController.BindTagLayer(SmashSucessAnimatorState, 1);
		animationController.LogWarning(false);
	}

	/// <summary>
	/// Input is handled before hsm.Update, so the machine updates after any state change requested
	/// this frame.
	/// </summary>
	private void Update()
	{
		GameInput instance = GameInput.GetInstance();
		if (instance.IsButtonDown(GameInput.Button.Attack))
		{
			// During a smash, Attack only feeds the press counter that SmashState sends to the
			// target.
			if (InSmashState)
			{
				smashInputFlag = true;
			}
			else
			{
				bool flag = false;
				// The counter controller sees every Attack press, even ones the gate below
				// rejects. While it is waiting for input, the press is not used as an attack.
				counterController.SetInput();
				if (!counterController.IsWaitingInput && !mainCharacter.InFloatState && !mainCharacter.IsDead && !disableAttack && mainCharacter.BoostController.CurrentStateName != "ChargeState" && !mainCharacter.IsBoltForm && !mainCharacter.IsKnockBack)
				{
					flag = true;
				}
				if (flag)
				{
					// In the air from idle the press becomes a jump attack. The ground check below
					// then fails, so no combo swing starts in the same frame.
					if (mainCharacter.IsInAir && CurrentStateName == "IdleState")
					{
						hsm.ChangeState("JumpAttackState", true);
					}
					// On the ground, a press from idle starts the combo and a press during a swing
					// is buffered. A press during JumpAttackState, after landing, starts a new
					// AttackState.
					if (!mainCharacter.IsInAir && (CurrentStateName == "IdleState" || CurrentStateName == "JumpAttackState" || IsAttacking))
					{
						Attack();
					}
				}
			}
		}
		// Shooting starts only from IdleState with enough boost energy. The energy itself is spent
		// in Shoot.
		if (instance.IsButtonDown(GameInput.Button.Shoot) && !mainCharacter.IsBoltForm && CurrentStateName == "IdleState" && mainCharacter.BoostController.IsEnergyReadyForShoot && !InSmashState && !mainCharacter.InFloatState && !mainCharacter.IsDead && !disableAttack)
		{
			hsm.ChangeState("FireState", true);
		}
		hsm.Update();
	}

	/// <summary>
	/// Turns the weapon collider on and labels the hit. comboLevel picks the damage effect, and
	/// only ComboC and ComboD carry one. The state-name check after the switch then overrides
	/// damageActionType for ComboA and ComboB and sets their animationName, so it must stay after
	/// the switch. WakeUp forces the rigidbody awake so the re-enabled collider takes part in
	/// physics.
	/// </summary>
	public void EnableWeaponCollider()
	{
		weapon.GetComponent<Collider>().enabled = true;
		switch (comboLevel)
		{
		case ComboLevel.ComboC:
			weapon.effect = attackConfig.comboEffectC;
			weapon.damageActionType = DamageActionType.ComboC;
			break;
		case ComboLevel.ComboD:
			weapon.effect = attackConfig.comboEffectD;
			weapon.damageActionType = DamageActionType.ComboD;
			break;
		default:
			weapon.effect = DamageEffect.None;
			weapon.damageActionType = DamageActionType.None;
			break;
		}
		if (CurrentStateName == "AttackState::ComboAState")
		{
			weapon.animationName = "Right";
			weapon.damageActionType = DamageActionType.ComboA;
		}
		else if (CurrentStateName == "AttackState::ComboBState")
		{
			weapon.animationName = "Left";
			weapon.damageActionType = DamageActionType.ComboB;
		}
		else
		{
			weapon.animationName = null;
		}
		weapon.GetComponent<Rigidbody>().WakeUp();
	}

	/// <summary>
	/// Does nothing while weapon is null. Because it also resets comboLevel, the next swing's
	/// OnEnter must set the level again.
	/// </summary>
	public void DisableWeaponCollider()
	{
		if (!(weapon == null))
		{
			weapon.animationName = null;
			weapon.GetComponent<Collider>().enabled = false;
			comboLevel = ComboLevel.None;
		}
	}

	/// <summary>
	/// Maps an fx event name to the matching configured effect, then forwards the same name to
	/// counterController.PlaySfx, including names that match no case.
	/// </summary>
	private void PlayFx(string name)
	{
		switch (name)
		{
		case "AttackA":
			GameHelper.PlayFx(attackConfig.comboA.fx);
			break;
		case "AttackB":
			GameHelper.PlayFx(attackConfig.comboB.fx);
			break;
		case "AttackC":
			GameHelper.PlayFx(attackConfig.comboC.fx);
			break;
		case "AttackD":
			GameHelper.PlayFx(attackConfig.comboD.fx);
			break;
		case "AttackE":
			GameHelper.PlayFx(attackConfig.comboE.fx);
			break;
		case "JumpAttack":
			GameHelper.PlayFx(attackConfig.jumpAttack.fx);
			break;
		case "CounterA":
			GameHelper.PlayFx(attackConfig.counterAFx);
			break;
		case "CounterB":
			GameHelper.PlayFx(attackConfig.counterBFx);
			break;
		case "CounterC":
			GameHelper.PlayFx(attackConfig.counterCFx);
			break;
		case "Smash":
			GameHelper.PlayFx(smashFx);
			break;
		case "PlayerSuccess":
			GameHelper.PlayFx(smashSuccessFx);
			break;
		}
		counterController.PlaySfx(name);
	}

	/// <summary>
	/// Plays the named audio when an AudioManager exists and does nothing otherwise.
	/// </summary>
	private void PlaySfx(string name)
	{
		if (!(AudioManager.GetInstance() == null))
		{
			AudioManager instance = AudioManager.GetInstance();
			instance.PlayAudio(name);
		}
	}

	/// <summary>
	/// Only a "KnockBack" request during BoostState has any effect; BoostState.OnExit resets
	/// boostDamageEffect to None.
	/// </summary>
	private void SetAttackEffect(string effect)
	{
		if (effect == "KnockBack" && CurrentStateName == "BoostState")
		{
			mainCharacter.BoostController.boostDamageEffect = DamageEffect.KnockBack;
		}
	}

	/// <summary>
	/// Uses the targets stored by CounterAttack(targets) once, then clears them so later counters
	/// fall back to counterController.Attack.
	/// </summary>
	private void DoCounterAttack()
	{
		if (specifiedTargets == null)
		{
			counterController.Attack();
			return;
		}
		counterController.AttackTargets(specifiedTargets);
		specifiedTargets = null;
	}

	/// <summary>
	/// Fires the swing's projectile. The flag is cleared before the bounds check, so an
	/// out-of-range index still uses up the shot. Indices 0 to 3 take ComboAttackA, ComboAttackC
	/// with comboEffectC, ComboAttackD with comboEffectD, and ComboAttackE damage; any higher index
	/// inside the array fires with 0 damage and no effect. Example: with three weaponShoots, index
	/// 3 fails the check and nothing fires.
	/// </summary>
	private void WeaponShoot(int shootIndex)
	{
		if (!weaponShootEnabled)
		{
			return;
		}
		weaponShootEnabled = false;
		if (shootIndex <= attackConfig.weaponShoots.Length - 1)
		{
			ShootData shootData = attackConfig.weaponShoots[shootIndex];
			float damage = 0f;
			DamageEffect effect = DamageEffect.None;
			switch (shootIndex)
			{
			case 0:
				damage = GameConfig.GetInstance().ComboAttackA;
				break;
			case 1:
				damage = GameConfig.GetInstance().ComboAttackC;
				effect = attackConfig.comboEffectC;
				break;
			case 2:
				damage = GameConfig.GetInstance().ComboAttackD;
				effect = attackConfig.comboEffectD;
				break;
			case 3:
				damage = GameConfig.GetInstance().ComboAttackE;
				break;
			}
			GameObject bulletPrefab = shootData.bullet;
			GameObject hitPrefab = ((GetWeaponHitPrefab != null) ? GetWeaponHitPrefab() : null);
			Vector3 position = attackConfig.weaponShootPoint.position;
			if (shootData.controller != null)
			{
				shootData.controller.Shoot(position, bulletPrefab, damage, hitPrefab, effect);
			}
			GameHelper.PlayFx(attackConfig.weaponShoots[shootIndex].releaseFx);
			if (enableDebug)
			{
				GameDebug.Log("WeaponShoot " + shootIndex, base.gameObject);
			}
		}
	}

	/// <summary>
	/// Spends ShootEnergyConsume boost energy and fires the shoots entry for the current charge
	/// tier. With three entries, stages 0 and 1 both fire entry 0 and stage 3 fires entry 2. A
	/// missing controller skips the bullet but releaseFx still plays.
	/// </summary>
	public void Shoot()
	{
		mainCharacter.BoostController.ChangeEnergy(0f - GameConfig.GetInstance().ShootEnergyConsume);
		int index = Mathf.Clamp(chargeStage - 1, 0, attackConfig.shoots.Length - 1);
		ShootData shootData = attackConfig.shoots[index];
		GameObject bulletPrefab = shootData.bullet;
		GameObject hitFxPrefab = ((GetWeaponHitPrefab != null) ? GetWeaponHitPrefab() : null);
		Vector3 position = attackConfig.shootPoint.position;
		float damage = GameConfig.GetInstance().ShootAttack;
		if (shootData.controller != null)
		{
			shootData.controller.Shoot(position, bulletPrefab, damage, hitFxPrefab);
		}
		GameHelper.PlayFx(attackConfig.shoots[index].releaseFx);
		// Shows the ChargeAttack hint when a HintGUI exists.
		if ((bool)HintGUI.GetInstance())
		{
			HintGUI.GetInstance().EnableHint("ChargeAttack", true);
		}
	}

	/// <summary>
	/// Inside a combo substate the press is only buffered in nextCombo as that substate's number
	/// (A=1 through E=5); the substate's own Update decides whether to advance. From any other
	/// state it enters AttackState. Every call, buffered or not, counts one Done_Attack for the
	/// daily challenge when a DataManager exists.
	/// </summary>
	public void Attack()
	{
		if (hsm.CurrentStateName == "AttackState::ComboAState")
		{
			nextCombo = 1;
		}
		else if (hsm.CurrentStateName == "AttackState::ComboBState")
		{
			nextCombo = 2;
		}
		else if (hsm.CurrentStateName == "AttackState::ComboCState")
		{
			nextCombo = 3;
		}
		else if (hsm.CurrentStateName == "AttackState::ComboDState")
		{
			nextCombo = 4;
		}
		else if (hsm.CurrentStateName == "AttackState::ComboEState")
		{
			nextCombo = 5;
		}
		else
		{
			hsm.ChangeState("AttackState", true);
		}
		if ((bool)DataManager.GetInstance())
		{
			ChallengeConditionData conditionData = DataManager.GetInstance().challengeTaskData.conditionData;
			conditionData.AddConditionData(DailyChallengeCondition.Done_Attack, 1);
		}
	}

	/// <summary>
	/// Skips the change when already in CounterState, so repeated calls do not restart the counter.
	/// </summary>
	public void CounterAttack()
	{
		if (hsm.CurrentStateName != "CounterState")
		{
			hsm.ChangeState("CounterState", true);
		}
	}

	/// <summary>
	/// Copies the targets into a new list and switches to CounterState without the already-in-state
	/// check that the parameterless overload makes.
	/// </summary>
	public void CounterAttack(IEnumerable<GameObject> targets)
	{
		specifiedTargets = new List<GameObject>();
		specifiedTargets.AddRange(targets);
		hsm.ChangeState("CounterState", false);
	}

	/// <summary>
	/// Clears all animator triggers first so none stays pending after the return to IdleState.
	/// </summary>
	public void CancelAttack()
	{
		ResetAnimation();
		hsm.ChangeState("IdleState", true);
	}

	public void SetBoost(bool enabled)
	{
		if (enabled)
		{
			hsm.ChangeState("BoostState", true);
		}
		else
		{
			hsm.ChangeState("IdleState", true);
		}
	}

	public void SetDash(bool enabled)
	{
		if (enabled)
		{
			hsm.ChangeState("DashState", true);
		}
		else
		{
			hsm.ChangeState("IdleState", true);
		}
	}

	/// <summary>
	/// IMGUI row showing counterController.CounterEnabled. GUILayout calls only work when this runs
	/// inside an OnGUI call.
	/// </summary>
	public void DrawGUI()
	{
		GUILayout.BeginHorizontal();
		GUILayout.Label("Counter Target");
		GUILayout.Label(counterController.CounterEnabled.ToString());
		GUILayout.EndHorizontal();
	}

	public void ChangeState(string name)
	{
		hsm.ChangeState(name, false);
	}

	/// <summary>
	/// Charge as a fraction from 0 to 1. ChargeState caps charge at maxCharge, so the result stays
	/// at or below 1.
	/// </summary>
	public float GetCharge()
	{
		return charge / maxCharge;
	}

	/// <summary>
	/// Clears every listed trigger so none fires after a forced state change, then sends layers 1
	/// and 2 back to their "New State" entry.
	/// </summary>
	public void ResetAnimation()
	{
		animationController.ResetTrigger("GunCharge");
		animationController.ResetTrigger("GunShoot");
		animationController.ResetTrigger("GunCancel");
		animationController.ResetTrigger("EndBoost");
		animationController.ResetTrigger("AttackA");
		animationController.ResetTrigger("AttackB0");
		animationController.ResetTrigger("AttackC");
		animationController.ResetTrigger("Counter");
		animationController.ResetTrigger("JumpAttack");
		animationController.ResetTrigger("StartDash");
		animationController.ResetTrigger("EndDash");
		animationController.ResetTrigger("StartColor");
		animationController.ResetTrigger("EndColor");
		animationController.ResetTrigger("Dead");
		animationController.ResetTrigger("Hurt");
		animationController.ResetTrigger("StartFall");
		animationController.ResetTrigger("EndFall");
		animationController.ResetTrigger("JumpUp");
		animationController.ResetTrigger("JumpDown");
		animationController.ResetTrigger("KnockBack");
		animationController.ResetTrigger("Charge");
		animationController.ResetTrigger("Counter");
		animationController.ResetTrigger("StartSmash");
		animationController.ResetTrigger("EndSmash");
		animationController.ResetTrigger("SkillA");
		animationController.ResetTrigger("StartSkillB");
		animationController.ResetTrigger("EndSkillB");
		animationController.ResetTrigger("StartFloat");
		animationController.ResetTrigger("EndFloat");
		animationController.Play("New State", 1);
		animationController.Play("New State", 2);
	}

	/// <summary>
	/// Turning the C, D and E branch on restarts the swing count from 0; turning it off leaves the
	/// count as it is.
	/// </summary>
	public void EnableCombo(bool enabled)
	{
		if (enabled)
		{
			comboNumber = 0;
		}
		enableComboC = enabled;
	}

	/// <summary>
	/// Forces SmashState or IdleState regardless of the current state. target must be non-null
	/// while smashing, since SmashState sends it a message on each press.
	/// </summary>
	public void EnableSmash(bool enabled, GameObject target = null)
	{
		if (enabled)
		{
			smashTarget = target;
			hsm.ForceChangeState("SmashState");
		}
		else
		{
			smashTarget = null;
			hsm.ForceChangeState("IdleState");
		}
	}

	/// <summary>
	/// Sends "BossSmashFailed" to the current smash target and then drops it, so it needs a target
	/// set by EnableSmash(true).
	/// </summary>
	private void SmashSuccess()
	{
		smashTarget.SendMessage("BossSmashFailed");
		smashTarget = null;
	}

	public void EnterSmashSuccessState()
	{
		hsm.ForceChangeState("SmashSuccessState");
	}

	/// <summary>
	/// Does nothing when no attackRangeFx is configured. The Idle, Attack and JumpAttack states
	/// turn it on in OnEnter and off in OnExit.
	/// </summary>
	private void EnableAttackRange(bool enabled)
	{
		if (!attackConfig.attackRangeFx)
		{
			return;
		}
		if (enabled)
		{
			GameHelper.PlayFx(attackConfig.attackRangeFx);
		}
		else
		{
			GameHelper.StopFx(attackConfig.attackRangeFx);
		}
	}

	public void SetAnimationTrigger(string triggerName)
	{
		animationController.SetTrigger(triggerName);
	}

	public void ResetAnimationTrigger(string triggerName)
	{
		animationController.ResetTrigger(triggerName);
	}

	public void EnableAttack(bool enabled)
	{
		disableAttack = !enabled;
	}

	/// <summary>
	/// Returns the knight to a neutral combat state: attacks re-enabled, counter reset, IdleState
	/// forced, triggers cleared and all three counter fx stopped.
	/// </summary>
	public void ResetKnight()
	{
		disableAttack = false;
		counterController.ResetCounter();
		hsm.ForceChangeState("IdleState");
		ResetAnimation();
		GameHelper.StopFx(attackConfig.counterAFx);
		GameHelper.StopFx(attackConfig.counterBFx);
		GameHelper.StopFx(attackConfig.counterCFx);
	}

	/// <summary>
	/// Example: a maxTime of 0.6 with weaponSpeed 1.2 gives a scale of 1/1.2, so the swing times
	/// out once the timer passes 0.5 s.
	/// </summary>
	private bool CheckComboTime(float timer, float comboTime)
	{
		if (timer > comboTime * comboTimeScale)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Turns GameConfig's AttackSpeed factor into weapon timing. Mathf.Lerp clamps the factor to
	/// 0..1. weaponSpeed is lerped over attackConfig.attackSpeedRange, comboTimeScale is its
	/// inverse, and comboFadeoutTime is lerped over comboFadeoutTimeRange by the same factor.
	/// Example: a range of (0.8, 1.2) and a factor of 0.5 give weaponSpeed 1.0 and comboTimeScale
	/// 1. A config range outside attackAnimationSpeedRange logs an error and keeps the previous
	/// values.
	/// </summary>
	public void SetAttackSpeed()
	{
		if (attackConfig.attackSpeedRange.x < attackAnimationSpeedRange.x || attackConfig.attackSpeedRange.y > attackAnimationSpeedRange.y)
		{
			GameDebug.LogError("Invalid attack speed range");
			return;
		}
		float speedFactor = GameConfig.GetInstance().AttackSpeed;
		float weaponSpeed = Mathf.Lerp(attackConfig.attackSpeedRange.x, attackConfig.attackSpeedRange.y, speedFactor);
		float animationScale = Mathf.InverseLerp(attackAnimationSpeedRange.x, attackAnimationSpeedRange.y, weaponSpeed);
		animationController.SetFloat("AttackSpeed", 1f);
		comboTimeScale = 1f / weaponSpeed;
		comboFadeoutTime = Mathf.Lerp(comboFadeoutTimeRange.x, comboFadeoutTimeRange.y, speedFactor);
		if (enableDebug)
		{
			string text = string.Format("SetAttackSpeed, speed factor: {0}, weaponSpeed: {1}, animationScale: {2}, comboFadeout: {3}", speedFactor, weaponSpeed, animationScale, comboFadeoutTime);
			GameDebug.Log(text, base.gameObject);
		}
	}

	/// <summary>
	/// Notifies AttackTarget subscribers of every hit. Objects tagged Breakable do not roll on-hit
	/// skill effects.
	/// </summary>
	private void OnWeaponAttack(GameObject target)
	{
		if (this.AttackTarget != null)
		{
			this.AttackTarget(target);
		}
		if (!target.CompareTag("Breakable"))
		{
			AddStatus();
		}
	}

	/// <summary>
	/// Rolls the on-hit skill effects and returns early when there is no DataManager or player
	/// info. ShockWaveDamage is tried first. WeaponAbsorbHP is rolled only when the player lacks
	/// ShockWaveDamage or fails its probability roll, so a shock wave held back only by its
	/// cooldown does not fall through.
	/// </summary>
	private void AddStatus()
	{
		if (!DataManager.GetInstance())
		{
			return;
		}
		DataManager.PlayerInfo pi = DataManager.GetInstance().playerInfo;
		if (pi == null)
		{
			return;
		}
		if (pi.HasSkillEffectType(SkillEffectType.ShockWaveDamage) && GameHelper.TestProbability(pi.GetSkillEffectUnit(SkillEffectType.ShockWaveDamage).triggerRate))
		{
			SkillObj.SkillEffectValeUnit skillEffectUnit = pi.GetSkillEffectUnit(SkillEffectType.ShockWaveDamage);
			// Cooldown check: a new AirSword needs more than interval seconds of real time since
			// startSkillTime, which the initializer below resets when it runs.
			if ((bool)CharacterStatusManager.GetInstance() && Time.realtimeSinceStartup - skillEffectUnit.startSkillTime > skillEffectUnit.interval)
			{
				CharacterStatusManager.GetInstance().AddStatusEffectToTarget("AirSword", delegate(BaseCharacterStatus statusEffect)
				{
					statusEffect.externalDataInit = false;
					statusEffect.isDeadRemove = true;
					AirSword airSword = statusEffect as AirSword;
					if (!(airSword == null) && (bool)DataManager.GetInstance())
					{
						DataManager.PlayerInfo playerInfo = DataManager.GetInstance().playerInfo;
						playerInfo.GetSkillEffectUnit(SkillEffectType.ShockWaveDamage).startSkillTime = Time.realtimeSinceStartup;
						// Shock wave damage is the skill value times the configured WeaponAttack.
						airSword.damagePoint = playerInfo.GetSkillEffectValue(SkillEffectType.ShockWaveDamage) * GameConfig.GetInstance().WeaponAttack;
						airSword.statusDuration.valueType = SkillEffectType.ShockWaveDamage;
					}
				}, true);
			}
		}
		else if (pi.HasEquipSkill(EquipmentSkillObj.SkillType.WeaponAbsorbHP) && GameHelper.TestProbability(pi.GetEquipSkillObj(EquipmentSkillObj.SkillType.WeaponAbsorbHP).SkillProbability))
		{
			EquipmentSkillObj equipSkillObj = pi.GetEquipSkillObj(EquipmentSkillObj.SkillType.WeaponAbsorbHP);
			// CanTrigger is the equipment skill's own gate, checked after the probability roll.
			if ((bool)CharacterStatusManager.GetInstance() && equipSkillObj.CanTrigger)
			{
				CharacterStatusManager.GetInstance().AddStatusEffectToTarget("HemophagiaStatus", delegate(BaseCharacterStatus statusEffect)
				{
					statusEffect.statusDuration.value = 1f;
					statusEffect.externalDataInit = false;
					statusEffect.isDeadRemove = true;
					HemophagiaStatus hemophagiaStatus = statusEffect as HemophagiaStatus;
					if (!(hemophagiaStatus == null) && (bool)DataManager.GetInstance())
					{
						hemophagiaStatus.isScale = false;
					}
				}, true);
			}
		}
	}
}
