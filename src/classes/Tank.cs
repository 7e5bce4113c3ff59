/*
 * Drives an enemy through a hierarchical state machine whose states are nested classes that read
 * and write the enemy's private fields directly. OnAwake registers every state and builds the
 * attack table. OnStart re-arms weapons, shield and animator layers and forces IdleState. Each
 * state's Update moves the body through Move or the CharacterController and then names the next
 * state. ChooseNextAttack takes the next attack from AttackController, and most attack chains end
 * in ChooseMovePattern, which walks the tank back to a spot prepareDistance ahead of the player on
 * x before PrepareState chooses again. Damage and OnWeaponAttack react to hits by checking the
 * current state name and forcing knockback, stun, dizzy or death states.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The nested states take the Tank as owner, so the counters and flags below are how Damage,
/// OnWeaponAttack, Shoot and the states pass information to each other.
/// </summary>
public class Tank : BaseEnemy
{
	#region Status
	/// <summary>
	/// Values are cast to int for AttackController and cast back in ChooseNextAttack, so each
	/// number must stay in step with the switch there; Null (-1) is the default terminal mode.
	/// </summary>
	public enum AttackMode
	{
		Null = -1,
		FireBallAttack = 0,
		ShootBullet = 1,
		Crush = 2,
		Bump = 3,
		JumpAttack = 4,
		ChargeAttack = 5,
		RocketAttack = 6,
		WaveAttack = 7,
	}
	#endregion

	/// <summary>
	/// One entry of the inspector attack table; InitAttack copies attackMode as its int value and
	/// probability unchanged into an AttackController.Pattern.
	/// </summary>
	[Serializable]
	public class AttackPattern
	{
		public AttackMode attackMode;

		[Range(0, 1)]
		public float probability = 1f;
	}

	/// <summary>
	/// Adds the pattern list and a terminal mode to the controller's base config; the whole object
	/// is handed to AttackController.InitAttack.
	/// </summary>
	[Serializable]
	public class AttackConfig : AttackController.AttackConfig
	{
		public AttackPattern[] attackPatterns;
		/// <summary>
		/// Cast to int and passed as the last argument of InitAttack; the default Null passes -1.
		/// </summary>
		public AttackMode terminal = AttackMode.Null;
	}

	public AttackConfig attackConfig;

	/// <summary>
	/// Base speed for BumpState, shaped by moveSpeedCurve and passed to Move; BumpState ends only
	/// once the tank is more than maxBumpDistance behind the player on x.
	/// </summary>
	public float bumpSpeed = -20f;

	/// <summary>
	/// BumpState leaves for JumpOutState once tank x + maxBumpDistance &lt; player x; with the
	/// player at 50 and a distance of 10, the tank must pass below x 40.
	/// </summary>
	public float maxBumpDistance = 10f;

	/// <summary>
	/// Ballistic knockback used by KnockBackState and the dizzy float: xSpeed is a constant x
	/// velocity, ySpeed is the starting y velocity, and gravity is added to the y velocity each
	/// second.
	/// </summary>
	[Serializable]
	public class KnockBackData
	{
		public float xSpeed;
		public float ySpeed;
		public float gravity;
	}

	/// <summary>
	/// Used by GroundKnockBackState: xSpeed is sampled over normalized time 0..1 across duration
	/// and scaled by xScale plus a random offset within ±xRandom; gravity is applied as a fixed y
	/// velocity, not as an acceleration.
	/// </summary>
	[Serializable]
	public class GroundKnockBackData
	{
		public AnimationCurve xSpeed;
		public float xScale;
		public float xRandom;
		public float gravity;
		public float duration;
	}

	/// <summary>
	/// attackNumberMin..Max bounds how many landings one jump attack makes, both ends included
	/// because the max is passed to Random.Range plus one; attackDistance is the x gap ahead of the
	/// player that the tank moves to before each jump.
	/// </summary>
	[Serializable]
	public class JumpAttackData
	{
		public int attackNumberMin = 3;
		public int attackNumberMax = 5;
		public float attackDistance = 10f;
	}

	/// <summary>
	/// attackNumberMin..Max (both included) bounds the number of wave jumps, cooldown is the wait
	/// between them in seconds, and attackDistance is the x gap ahead of the player taken before
	/// the first jump.
	/// </summary>
	[Serializable]
	public class WaveAttackData
	{
		public int attackNumberMin = 3;
		public int attackNumberMax = 5;
		public float cooldown = 1f;
		public float attackDistance = 10f;
	}

	/// <summary>
	/// Each shot picks one prefab at random; the shot count is drawn from min..max inclusive, and
	/// cooldown is the pause in seconds between shots.
	/// </summary>
	[Serializable]
	public class FireballAttackData
	{
		public GameObject[] fireballPrefabs;
		public int attackNumberMin = 3;
		public int attackNumberMax = 5;
		public float cooldown = 1f;
	}

	/// <summary>
	/// attackBox damage is equipment.attack times attackScale (or the controller's fury scale);
	/// distance is the x gap ahead of the player where charging starts; chargeDuration and
	/// fireDuration are the seconds spent charging and firing.
	/// </summary>
	[Serializable]
	public class ChargeAttackData
	{
		public EnemyWeapon attackBox;
		public Shield shield;
		public GameObject chargeFx;
		public GameObject attackFx;
		public float attackScale = 2f;
		public float distance = 2f;
		public float chargeDuration = 10f;
		public float fireDuration = 2f;
	}

	/// <summary>
	/// Waits preAttackDuration, spawns a rocket every spawnInterval seconds at a shoot point until
	/// the drawn count (min..max inclusive) is reached, then waits postAttackDuration.
	/// </summary>
	[Serializable]
	public class RocketAttackData
	{
		public float preAttackDuration;
		public float postAttackDuration;
		public GameObject[] rocketPrefabs;
		public Transform[] shootPoints;
		public int rocketNumberMin = 2;
		public int rocketNumberMax = 5;
		public float spawnInterval = 1f;
	}

	/// <summary>
	/// weakFx plays during DizzyState while the Weak status is set, and weakDrop drops on each
	/// dizzy hurt while Weak.
	/// </summary>
	[Serializable]
	public class WeakData
	{
		public GameObject weakFx;
		public DropController weakDrop;
	}

	/// <summary>
	/// dizzySprite is shown while the Dizzy status is set; dizzyKnockback shapes the arc on entry;
	/// duration is the seconds spent dizzy; distanceRange bounds the gap within which the tank
	/// keeps pace with the player.
	/// </summary>
	[Serializable]
	public class DizzyData
	{
		public GameObject dizzySprite;
		public KnockBackData dizzyKnockback;
		public float duration = 4f;
		public Vector2 distanceRange = new Vector2(3, 5);
	}

	/// <summary>
	/// groundKnockback or airKnockback is copied into currentKnockback just before KnockBackState;
	/// air is picked when the hit lands during a jump-down.
	/// </summary>
	public KnockBackData groundKnockback;
	public KnockBackData airKnockback;
	/// <summary>
	/// Shapes the drag used by GroundKnockBackState after boost or bullet knockback hits.
	/// </summary>
	public GroundKnockBackData groundKb;

	public ChargeAttackData chargeAttackData;
	public RocketAttackData rocketAttackData;
	public FireballAttackData fireballAttackData;
	public DizzyData dizzyData;
	public WeakData weakData;

	/// <summary>
	/// Picked at random by Shoot in ShootBulletState, spawned at bulletShootPoint.
	/// </summary>
	public GameObject[] bulletPrefabs;
	public GameObject shootFx;

	public GameObject[] smokeFx;
	public GameObject jumpUpFx;
	public GameObject jumpDownFx;
	public GameObject deadFx;
	public GameObject explosionPrefab;
	public GameObject deadSmokeFx;
	public GameObject boostDragFx;
	public GameObject bumpFx;

	public float knockBackSpeed = 10f;

	/// <summary>
	/// Shared speed ramp for MoveState, BumpState, PreChargeState and PreDeadState: sampled at
	/// elapsed time / moveSpeedDuration and multiplied by a base speed.
	/// </summary>
	public AnimationCurve moveSpeedCurve;
	public float moveSpeedDuration;
	/// <summary>
	/// Target gap on x ahead of the player for PrepareState; with the player at 100 and
	/// prepareDistance 20, the waiting spot is at 120.
	/// </summary>
	public float prepareDistance = 20f;
	/// <summary>
	/// PreDeadState retreats until tank x exceeds player x plus this value.
	/// </summary>
	public float deadBackwardDistance = 10f;
	/// <summary>
	/// PalsyState ends once the player is more than this far ahead of the tank on x.
	/// </summary>
	public float palsyDistance = 10f;
	public float farDistance = 30f;
	
	/// <summary>
	/// PrepareState waits prepareTime ± prepareRandomTime seconds; the defaults give 1 to 3
	/// seconds.
	/// </summary>
	public float prepareTime = 2f;
	public float prepareRandomTime = 1f;
	/// <summary>
	/// airWaitTime is the seconds hidden above the player before JumpDownState, jumpOutTime is the
	/// length of the lerp in JumpOutState and EndState, and deadTime is the seconds in DeadState
	/// before the explosion.
	/// </summary>
	public float airWaitTime = 5f;
	public float jumpOutTime = 2f;
	public float deadTime = 1f;

	/// <summary>
	/// jumpOutOffset is added to the player's position to get the lerp target of JumpOutState and
	/// EndState; jumpUpTime and jumpDownTime time the two halves of each jump.
	/// </summary>
	public Vector3 jumpOutOffset;
	public float jumpUpTime;
	public float jumpDownTime;

	/// <summary>
	/// Multipliers on equipment.attack that OnStart writes into the jump and bump attack boxes.
	/// </summary>
	public float jumpAttackScale = 1;
	public float bumpAttackScale = 1;

	/// <summary>
	/// Refreshed in OnStart and dropped on every non-lethal hit that passes the filters in Damage.
	/// </summary>
	public DropController hurtDrop;

	/// <summary>
	/// Both colliders start disabled in OnStart; BumpState turns the bump box on and off on enter
	/// and exit, and the jump box is switched by EnableWeaponCollider and DisableWeaponCollider.
	/// </summary>
	public GameObject jumpAttackBox;
	public GameObject bumpAttackBox;

	public Transform bulletShootPoint;
	public Transform fireballShootPoint;

	public JumpAttackData jumpAttackData;
	public WaveAttackData waveAttackData;

	/// <summary>
	/// Player singleton cached in OnStart; every position test and most speeds are read from it.
	/// </summary>
	MainCharacter target;
	CharacterController characterController;
	/// <summary>
	/// Player's x movement sampled each frame in OnUpdate and floored at 0; airborne states add it
	/// straight to the transform without scaling by Time.deltaTime.
	/// </summary>
	float targetMovement;
	Renderer[] modelRenderers;
	/// <summary>
	/// Set by Damage (counter hits) or by StuckState just before KnockBackState, which reads it on
	/// entry and on every update.
	/// </summary>
	KnockBackData currentKnockback;

	AttackController attackController;

	/// <summary>
	/// Set by OnWeaponAttack when the player is hit during JumpDownState and cleared on entering
	/// JumpDownState; it makes the landing end in BackwardState instead of PalsyState.
	/// </summary>
	bool shockAttackFlag;

	/// <summary>
	/// Set when the player is hit during a wave jump and cleared on entering WaveAttackState; it
	/// ends the wave sequence after the current jump.
	/// </summary>
	bool waveAttackFlag;

	/// <summary>
	/// Set by QuitBattle; only PrepareState checks it, so the tank leaves only between attacks.
	/// </summary>
	bool quitFlag;

	/// <summary>
	/// May be absent; EnableHealthBar skips it when null.
	/// </summary>
	EnemyHealth healthBar;

	/// <summary>
	/// jumpAttackNumber is drawn on entering JumpAttackState; jumpAttackCounter counts landings in
	/// JumpAttackDownState.
	/// </summary>
	int jumpAttackCounter;
	int jumpAttackNumber;

	/// <summary>
	/// waveAttackNumber is drawn on entering WaveAttackState; waveAttackCounter rises each time a
	/// wave animation ends.
	/// </summary>
	int waveAttackCounter;
	int waveAttackNumber;

	/// <summary>
	/// fireballNumber is drawn on entering FireballAttackState; fireballCounter is bumped by Shoot
	/// each time a fireball spawns.
	/// </summary>
	int fireballNumber;
	int fireballCounter;

	/// <summary>
	/// dizzyTimer is reset when DizzyState is entered and grows in DizzyIdleState and
	/// DizzyHurtState; dizzyDistance is drawn at the same time from dizzyData.distanceRange.
	/// </summary>
	float dizzyTimer;
	float dizzyDistance;

	#region Protected member

	/// <summary>
	/// Hashes of animator states; OnStart binds the first five to layer 1, and states poll
	/// CheckAnimatorStateExit on them to learn when an animation has finished.
	/// </summary>
	protected static readonly int ShootBulletAnimatorState = Animator.StringToHash("ShootBullet");
	protected static readonly int ShootFireBallAnimatorState = Animator.StringToHash("ShootFireBall");
	protected static readonly int JumpDownAnimatorState = Animator.StringToHash("JumpDown");
	protected static readonly int ChargeAttackAnimatorState = Animator.StringToHash("ChargeAttack");
	protected static readonly int WaveAttackAnimatorState = Animator.StringToHash("WaveAttack");
	protected static readonly int FuryAnimatorState = Animator.StringToHash("Fury");

	/// <summary>
	/// True only in the listed bump, jump-down and jump-attack states, compared by full
	/// "Parent::Child" path.
	/// </summary>
	public override bool IsCounterTarget
	{
		get
		{
			return CurrentStateName == "BumpState"
				|| CurrentStateName == "JumpDownState"
				|| CurrentStateName == "JumpAttackState::JumpAttackDizzyState"
				|| CurrentStateName == "JumpAttackState::JumpAttackDownState";
		}
	}

	public override bool IsComboTarget
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// Caches components, registers every top-level state and starts the machine in IdleState, then
	/// builds the attack table, which needs the attackController fetched here.
	/// </summary>
	protected override void OnAwake()
	{
		enemyType = EnemyType.Tank;
		characterController = GetComponent<CharacterController>();
		modelRenderers = GetComponentsInChildren<Renderer>();
		healthBar = GetComponentInChildren<EnemyHealth>();
		attackController = GetComponent<AttackController>();

		List<IState> sb = new List<IState>();
		sb.Add(new IdleState(this, hsm));
		sb.Add(new PrepareState(this, hsm));
		sb.Add(new BumpState(this, hsm));
		sb.Add(new DeadState(this, hsm));
		sb.Add(new ShootBulletState(this, hsm));
		sb.Add(new JumpUpState(this, hsm));
		sb.Add(new JumpDownState(this, hsm));
		sb.Add(new AirWaitState(this, hsm));
		sb.Add(new PalsyState(this, hsm));
		sb.Add(new JumpOutState(this, hsm));
		sb.Add(new InScreenState(this, hsm));
		sb.Add(new FallingState(this, hsm));
		sb.Add(new KnockBackState(this, hsm));
		sb.Add(new EndState(this, hsm));
		sb.Add(new StuckState(this, hsm));
		sb.Add(new GroundKnockBackState(this, hsm));
		sb.Add(new JumpAttackState(this, hsm));
		sb.Add(new ChargeAttackState(this, hsm));
		sb.Add(new PreDeadState(this, hsm));
		sb.Add(new RocketAttackState(this, hsm));
		sb.Add(new WaveAttackState(this, hsm));
		sb.Add(new FireballAttackState(this, hsm));
		sb.Add(new TurnFuryState(this, hsm));
		sb.Add(new DizzyState(this, hsm));

		MoveState forward = new MoveState(this, hsm, "ForwardState");
		// Forward and backward movement are MoveState instances named ForwardState and
		// BackwardState, both ending in PrepareState; the distance is copied here, while
		// ChooseMovePattern reads prepareDistance live.
		forward.Init(prepareDistance, MoveState.Direction.Forward, "PrepareState");
		sb.Add(forward);

		MoveState backward = new MoveState(this, hsm, "BackwardState");
		backward.Init(prepareDistance, MoveState.Direction.Backward, "PrepareState");
		sb.Add(backward);

		hsm.Init(sb, "IdleState");
		InitAttack();
	}

	/// <summary>
	/// Re-arms the enemy for a fight: resets attacks, binds animator tags to layers, writes weapon
	/// damage and owner, disables all attack colliders, sizes and lowers the shield, and forces
	/// IdleState.
	/// </summary>
	protected override void OnStart()
	{
		quitFlag = false;
		attackController.ResetAttack();
		animatorStateController.BindTagLayer(ShootBulletAnimatorState, 1);
		animatorStateController.BindTagLayer(ShootFireBallAnimatorState, 1);
		animatorStateController.BindTagLayer(ChargeAttackAnimatorState, 1);
		animatorStateController.BindTagLayer(WaveAttackAnimatorState, 1);
		animatorStateController.BindTagLayer(FuryAnimatorState, 1);
		animatorStateController.BindTagLayer(HurtAnimatorState, 2);
		// Weapon damage is written once here as equipment.attack times the box's scale; attack 10
		// with jumpAttackScale 1.5 gives 15. FireState rewrites the charge box damage on every
		// entry.
		EnemyWeapon jumpAttackBoxWeapon = jumpAttackBox.GetComponent<EnemyWeapon>();
		jumpAttackBoxWeapon.damagePoint = equipment.attack * jumpAttackScale;
		jumpAttackBoxWeapon.owner = gameObject;

		EnemyWeapon bumpAttackBoxWeapon = bumpAttackBox.GetComponent<EnemyWeapon>();
		bumpAttackBoxWeapon.damagePoint = equipment.attack * bumpAttackScale;
		bumpAttackBoxWeapon.owner = gameObject;

		chargeAttackData.attackBox.damagePoint = equipment.attack * chargeAttackData.attackScale;
		chargeAttackData.attackBox.owner = gameObject;

		EnableRenderers(true);
		ResetAnimation();
		target = MainCharacter.GetInstance();
		// Attack colliders start off; the bump, jump and charge states turn them on only while
		// their attack is live.
		jumpAttackBox.GetComponent<Collider>().enabled = false;
		bumpAttackBox.GetComponent<Collider>().enabled = false;
		chargeAttackData.attackBox.GetComponent<Collider>().enabled = false;
		// Shield HP comes from equipment.shield; the shield stays down until ChargingState raises
		// it.
		chargeAttackData.shield.maxHP = equipment.shield;
		chargeAttackData.shield.EnableShield(false);
		hsm.ForceChangeState("IdleState");

		if (hurtDrop)
		{
			hurtDrop.RefreshData(true);
		}

	}

	/// <summary>
	/// Samples the player's x movement once per frame for the airborne and knockback states;
	/// negative movement is clamped to 0, so those states follow only forward movement.
	/// </summary>
	protected override void OnUpdate()
	{
		targetMovement = Mathf.Max(0f, target.MovementX);
	}

    #endregion

    #region Private member
    /// <summary>
    /// Turns the inspector table into AttackController patterns, one per entry in the same order,
    /// and registers them with the config and the terminal mode; an empty table gives an empty
    /// pattern array.
    /// </summary>
    void InitAttack()
	{
		int n = attackConfig.attackPatterns.Length;
		AttackController.Pattern[] patterns = new AttackController.Pattern[n];
		for (int i = 0; i < n; i++)
		{
			AttackPattern p = attackConfig.attackPatterns[i];
			patterns[i] = new AttackController.Pattern
			{
				attackModeIndex = (int)p.attackMode,
				probability = p.probability,
			};
		}

		attackController.InitAttack(this, attackConfig, patterns, (int)attackConfig.terminal);
	}

    #endregion
    /// <summary>
    /// Picks the next attack. Fury takes priority when the controller reports it should start;
    /// otherwise the controller's next mode selects the attack's first state, and Crush starts at
    /// JumpUpState. A value outside the enum is logged and the state is left unchanged, so when
    /// called from PrepareState it is tried again on the next update.
    /// </summary>
    void ChooseNextAttack()
	{
		if (attackController.CheckFuryEnter())
		{
			// Fury mode is set before switching, so the flag is already true when TurnFuryState
			// and Damage check it.
			attackController.SetFuryMode(true);
			hsm
				.ChangeState("TurnFuryState", false);
			return;
		}

		AttackMode am = (AttackMode)attackController.GetNextAttack();
		switch (am)
		{
			case AttackMode.FireBallAttack:
				hsm
					.ChangeState("FireballAttackState");
				break;

			case AttackMode.ShootBullet:
				hsm
					.ChangeState("ShootBulletState");
				break;

			case AttackMode.Crush:
				hsm
					.ChangeState("JumpUpState");
				break;

			case AttackMode.Bump:
				hsm
					.ChangeState("BumpState");
				break;

			case AttackMode.JumpAttack:
				hsm
					.ChangeState("JumpAttackState");
				break;

			case AttackMode.ChargeAttack:
				hsm
					.ChangeState("ChargeAttackState");
				break;

			case AttackMode.RocketAttack:
				hsm
					.ChangeState("RocketAttackState");
				break;

			case AttackMode.WaveAttack:
				hsm
					.ChangeState("WaveAttackState");
				break;

			default:
				GameDebug.LogError("Invalid attack mode " + am, gameObject);
				break;
		}
	}

	/// <summary>
	/// Leaves IdleState for the first approach; the startFlag and deadFlag guards make it act at
	/// most once while startFlag stays set, and never after death.
	/// </summary>
	void StartMove()
	{
		if (startFlag
			|| deadFlag)
		{
			return;
		}

		ChooseMovePattern();
		startFlag = true;
	}

	/// <summary>
	/// Spawns the projectile for whichever shooting state is active and does nothing in any other
	/// state. In ShootBulletState it fires a random bullet prefab with equipment.attack as both its
	/// normal and reverted damage; in the fireball sub-state it counts the shot first, which is the
	/// count ShootFireBallState compares with fireballNumber.
	/// </summary>
	void Shoot()
	{
		if (enableDebug)
		{
			GameDebug.Log("Shoot bullet", gameObject);
		}

		if (CurrentStateName == "ShootBulletState")
		{
			PlayParticle(shootFx);
			// The int overload of Random.Range excludes the upper bound, so any index from 0 to
			// Length-1 can be picked.
			int index = UnityEngine.Random.Range(0, bulletPrefabs.Length);
			GameObject newBullet = Instantiate(bulletPrefabs[index], bulletShootPoint.position, Quaternion.identity) as GameObject;
			CounterableBullet bullet = newBullet.GetComponent<CounterableBullet>();
			bullet.shooter = gameObject;
			bullet.normalDamagePoint = equipment.attack;
			bullet.revertDamagePoint = equipment.attack;
		}
		else if (CurrentStateName == "FireballAttackState::ShootFireBallState")
		{
			fireballCounter++;
			int index = UnityEngine.Random.Range(0, fireballAttackData.fireballPrefabs.Length);
			GameObject newBullet = Instantiate(fireballAttackData.fireballPrefabs[index], fireballShootPoint.position, Quaternion.identity) as GameObject;
			TankFireBall fb = newBullet.GetComponent<TankFireBall>();
			fb.damagePoint = equipment.attack;
		}
	}

	/// <summary>
	/// Renderers are cached once in OnAwake; AirWaitState hides them and the jump-down states show
	/// them again on their first update.
	/// </summary>
	void EnableRenderers(bool enabled)
	{
		foreach (Renderer r in modelRenderers)
		{
			r.enabled = enabled;
		}
	}

	/// <summary>
	/// The rigidbody is woken along with enabling the collider so a sleeping body resumes collision
	/// checks.
	/// </summary>
	void EnableWeaponCollider()
	{
		jumpAttackBox.GetComponent<Collider>().enabled = true;
		jumpAttackBox.GetComponent<Rigidbody>().WakeUp();
	}

	void DisableWeaponCollider()
	{
		jumpAttackBox.GetComponent<Collider>().enabled = false;
	}

	/// <summary>
	/// Clears every trigger the states set so a stale one cannot fire a transition later, then lets
	/// the base class reset the rest; called on start and on entering StuckState,
	/// GroundKnockBackState and DizzyState.
	/// </summary>
	void ResetAnimation()
	{
		animator.ResetTrigger("Hurt");
		animator.ResetTrigger("StartPalsy");
		animator.ResetTrigger("EndPalsy");
		animator.ResetTrigger("JumpUp");
		animator.ResetTrigger("ShootBullet");
		animator.ResetTrigger("ShootFireBall");
		animator.ResetTrigger("StartStuck");
		animator.ResetTrigger("EndStuck");
		animator.ResetTrigger("KnockBack");
		animator.ResetTrigger("StartCharge");
		animator.ResetTrigger("StartFire");
		animator.ResetTrigger("EndFire");
		animator.ResetTrigger("StartRocket");
		animator.ResetTrigger("EndRocket");
		animator.ResetTrigger("Fury");
		animator.ResetTrigger("StartDizzy");
		animator.ResetTrigger("EndDizzy");
		ResetAnimator();
	}

	/// <summary>
	/// Counterpart of DisableCollider: the up states disable the CharacterController on exit and
	/// the down states call this on exit, so the controller is off for the whole airborne phase and
	/// motion goes through the transform.
	/// </summary>
	void EnableCollider()
	{
		characterController.enabled = true;
		GetComponent<Rigidbody>().WakeUp();
	}

	/// <summary>
	/// Maps an effect name to the jump-up or jump-down particles; any other name is ignored.
	/// </summary>
	void PlayFx(string name)
	{
		if (name == "JumpUp")
		{
			PlayParticle(jumpUpFx);
		}
		else if (name == "JumpDown")
		{
			PlayParticle(jumpDownFx);
		}
	}

	void DisableCollider()
	{
		characterController.enabled = false;
	}

	/// <summary>
	/// Handles the tank's weapon touching something; only objects tagged Player count. The effect
	/// depends on the state at the moment of the hit: during a crush landing it flags the landing
	/// to end in a retreat, during a bump it retreats at once, and during a wave jump it ends the
	/// wave sequence after that jump.
	/// </summary>
	void OnWeaponAttack(GameObject other)
	{
		if (!other.CompareTag("Player"))
		{
			return;
		}

		if (CurrentStateName == "JumpDownState")
		{
			shockAttackFlag = true;
		}
		else if (CurrentStateName == "BumpState")
		{
			hsm
				.ChangeState("BackwardState");
		}
		else if (CurrentStateName == "WaveAttackState::WaveAttackJumpState")
		{
			waveAttackFlag = true;
		}
	}

    /// <summary>
    /// Picks the move toward the waiting spot prepareDistance ahead of the player on x. With the
    /// player at 100 and prepareDistance 20 the spot is 120: a tank at 110 goes to BackwardState,
    /// one at 130 to ForwardState, and one at exactly 120 straight to PrepareState.
    /// </summary>
    void ChooseMovePattern()
	{
		float tgtPos = target.transform.position.x + prepareDistance;
		if (transform.position.x < tgtPos)
		{
			hsm
				.ChangeState("BackwardState");
		}
		else if (transform.position.x > tgtPos)
		{
			hsm
				.ChangeState("ForwardState");
		}
		else
		{
			hsm
				.ChangeState("PrepareState");
		}
	}

	/// <summary>
	/// Same comparison against jumpAttackData.attackDistance; an exact match jumps at once from the
	/// current spot.
	/// </summary>
	void ChooseJumpAttackMovePattern()
	{
		float tgtPos = target.transform.position.x + jumpAttackData.attackDistance;
		if (transform.position.x < tgtPos)
		{
			hsm
				.ChangeState("JumpAttackState::JumpAttackBackwardState");
		}
		else if (transform.position.x > tgtPos)
		{
			hsm
				.ChangeState("JumpAttackState::JumpAttackForwardState");
		}
		else
		{
			hsm
				.ChangeState("JumpAttackState::JumpAttackUpState");
		}
	}

	/// <summary>
	/// Same comparison against waveAttackData.attackDistance; an exact match waits out the cooldown
	/// before the first wave jump.
	/// </summary>
	void ChooseWaveAttackMovePattern()
	{
		float tgtPos = target.transform.position.x + waveAttackData.attackDistance;
		if (transform.position.x < tgtPos)
		{
			hsm
				.ChangeState("WaveAttackState::WaveAttackBackwardState");
		}
		else if (transform.position.x > tgtPos)
		{
			hsm
				.ChangeState("WaveAttackState::WaveAttackForwardState");
		}
		else
		{
			hsm
				.ChangeState("WaveAttackState::WaveAttackWaitState");
		}
	}

	/// <summary>
	/// Ignored once in DeadState; otherwise it only sets quitFlag, which takes effect the next time
	/// PrepareState updates.
	/// </summary>
	void QuitBattle()
	{
		if (CurrentStateName == "DeadState")
		{
			return;
		}

		quitFlag = true;
	}

	/// <summary>
	/// Applies a hit in stages. States where the tank cannot be hurt (dead, leaving, ground
	/// knockback, jumping up, charging or firing, fury) drop the hit entirely. Invincibility blocks
	/// it unless it knocks back or the tank is dizzy, and only touch, boost, counter and bullet
	/// damage count. The damage is then subtracted: lethal hits pick PreDeadState during a landing
	/// or DeadState otherwise, and non-lethal hits start invincibility and pick a reaction by
	/// damage type.
	/// </summary>
	void Damage(DamageArgs args)
	{
		if (CurrentStateName == "DeadState"
			|| CurrentStateName == "EndState"
			|| CurrentStateName == "GroundKnockBackState"
			|| CurrentStateName == "JumpUpState"
			|| CurrentStateName == "JumpAttackState::JumpAttackUpState"
			|| CurrentStateName == "ChargeAttackState::ChargingState"
			|| CurrentStateName == "ChargeAttackState::FireState"
			|| deadFlag
			|| attackController.FuryMode)
		{
			return;
		}

		// A boost hit while stuck restarts the stuck timer before any other check, so continuous
		// boosting keeps the tank pinned even during invincibility.
		if (args.type == DamageType.Boost
			&& CurrentStateName == "StuckState")
		{
			ResetStuckTimer();
		}

		PlayHurtSfx(args, isInvincible);

		// Hits during invincibility still land if they carry the knockback effect or the tank is
		// in any part of DizzyState.
		if (isInvincible
			&& !args.CheckDamageEffect(DamageEffect.KnockBack)
			&& hsm.CurrentState.Name != "DizzyState")
		{
			return;
		}

		if (args.type != DamageType.TouchEnemy
			&& args.type != DamageType.Boost
			&& args.type != DamageType.CounterAttack
			&& args.type != DamageType.Bullet)
		{
			return;
		}

		if (enableDebug)
		{
			GameDebug.Log(gameObject.name + " get damage: " + args.damage + ", type = " + args.type);
		}

		// CalculateDamage runs on args before args.damage is read for the subtraction.
		CalculateDamage(args);
		hp -= args.damage;

		OnDamage(args);

		bool died = hp <= 0f;
		if (died)
		{
			deadFlag = true;
			if (deadDrop)
			{
				deadDrop.Drop();
			}

			// A death while landing from a jump goes through PreDeadState, which slides the tank
			// clear of the player before DeadState.
			if (CurrentStateName == "JumpAttackState::JumpAttackDownState" || CurrentStateName == "JumpDownState")
			{
				hsm.ForceChangeState("PreDeadState");
			}
			else
			{
				hsm.ForceChangeState("DeadState");
			}

		}
		else
		{
			if (hurtDrop)
			{
				hurtDrop.Drop();
			}

			StartInvincible();
			// This check comes first, so while dizzy and idle every hit only flinches, overriding
			// the per-type reactions below.
			if (CurrentStateName == "DizzyState::DizzyIdleState")
			{
				hsm.ChangeState("DizzyState::DizzyHurtState", false);
			}
			else if (args.type == DamageType.TouchEnemy)
			{
				// Touch damage causes no reaction outside DizzyState.
				if (hsm.CurrentState.Name == "DizzyState")
				{
					hsm.ChangeState("DizzyState::DizzyHurtState", false);
				}
			}
			else if (args.type == DamageType.CounterAttack)
			{
				// Counter hits launch the tank; a counter during JumpDownState or a jump-attack
				// landing uses airKnockback, and any other state uses groundKnockback.
				if (CurrentStateName == "JumpDownState" || CurrentStateName == "JumpAttackState::JumpAttackDownState")
				{
					currentKnockback = airKnockback;
				}
				else
				{
					currentKnockback = groundKnockback;
				}
				hsm
					.ChangeState("KnockBackState", false);
			}
			else if (args.type == DamageType.Boost)
			{
				// Boost hits drag the tank along the ground when they knock back and it is
				// grounded; otherwise they pin it in StuckState. A hit while already stuck leaves
				// the state alone, since its timer was reset above.
				if (args.CheckDamageEffect(DamageEffect.KnockBack) && characterController.isGrounded)
				{
					hsm
						.ChangeState("GroundKnockBackState", false);
				}
				else if (CurrentStateName != "StuckState")
				{
					hsm
						.ChangeState("StuckState", false);
				}
			}
			else if (args.type == DamageType.Bullet)
			{
				// Bullets cause nothing further during a wave attack. Otherwise a GameConfig roll
				// may make the tank dizzy (not while it is already dizzy); failing that, a
				// knockback hit on the ground drags it, and anything else plays Hurt.
				if (hsm.CurrentState.Name == "WaveAttackState")
				{
					return;
				}

				if (GameConfig.GetInstance().TestProbability(GameSettingItem.ShootDizzyProbability) && hsm.CurrentState.Name != "DizzyState")
				{
					ChangeStatusEffect(EnemyStatusEffect.Dizzy);
				}
				else if (args.CheckDamageEffect(DamageEffect.KnockBack) && characterController.isGrounded)
				{
					hsm
						.ChangeState("GroundKnockBackState", false);
				}
				else
				{
					animator.SetTrigger("Hurt");
				}
			}
			else
			{
				if (hsm.CurrentState.Name == "WaveAttackState")
				{
					return;
				}

				if (CurrentStateName != "JumpUpState" && CurrentStateName != "JumpAttackState::JumpAttackUpState")
				{
					animator.SetTrigger("Hurt");
				}

				if (CurrentStateName == "BumpState")
				{
					hsm
						.ChangeState("BackwardState", false);
				}
			}
		}
	}

    /// <summary>
    /// Starts or stops every smoke emitter together; states turn smoke off while airborne or
    /// knocked back and back on when they land.
    /// </summary>
    void PlaySmokeFx(bool enabled)
	{
		if (enabled)
		{
			foreach (GameObject x in smokeFx)
			{
				PlayParticle(x);
			}
		}
		else
		{
			foreach (GameObject x in smokeFx)
			{
				StopParticle(x);
			}
		}
	}

	/// <summary>
	/// Moves the tank by speed plus a player-derived speed, with gravitySpeed as y velocity, all
	/// scaled by Time.deltaTime. While stuck it adds the player's Speed. In crush mode it adds
	/// nothing, except during a charge attack, where it keeps pace once the tank is within
	/// chargeAttackData.distance ahead. Otherwise it adds the boost controller's move speed. With
	/// speed 0, MoveSpeed 8 and a 0.02 s frame, x moves by 0.16.
	/// </summary>
	void Move(float speed)
	{
		float movement = 0f;
		if (CurrentStateName == "StuckState")
		{
			movement = target.Speed;
		}
		else if (target.CrushMode)
		{
			if (hsm.CurrentState.Name == "ChargeAttackState")
			{
				// d < 0 means tank x is below player x + distance; with the player at 40, distance
				// 2 and the tank at 41, d is -1, so the tank follows at the player's Speed floored
				// at 0.
				float d = transform.position.x - chargeAttackData.distance - target.transform.position.x;
				if (d < 0f)
				{
					movement = Mathf.Max(0f, target.Speed);
				}
			}
			else
			{
				movement = 0f;
			}
		}
		else
		{
			movement = target.BoostController.MoveSpeed;
		}

		float totalSpeed = speed + movement;
		Vector3 offset = new Vector3(totalSpeed, gravitySpeed, 0f) * Time.deltaTime;
		characterController.Move(offset);
	}

	void EnableHealthBar(bool flag)
	{
		if (healthBar != null)
		{
			healthBar.gameObject.SetActive(flag);
		}
	}

	/// <summary>
	/// Breaking the charge shield marks the tank Weak, which DizzyState and DizzyHurtState read for
	/// their effects and drops.
	/// </summary>
	void ShieldBroken()
	{
		if (enableDebug)
		{
			GameDebug.Log("Shield broken");
		}
		ChangeStatusEffect(EnemyStatusEffect.Weak);
	}

	/// <summary>
	/// Keeps pace with the player only while the tank is no more than dizzyDistance ahead on x;
	/// further away it only falls, so the player closes the gap. With dizzyDistance 4, a tank 3.5
	/// ahead matches the player's Speed and one 6 ahead stands still.
	/// </summary>
	void MoveInDizzyState()
	{
		float movement = 0f;
		Vector3 dist = transform.position - target.transform.position;
		if (dist.x <= dizzyDistance)
		{
			movement = target.Speed;
		}

		Vector3 offset = new Vector3(movement, gravitySpeed, 0f) * Time.deltaTime;
		characterController.Move(offset);
	}

    /// <summary>
    /// Waits on the ground under gravity alone until StartMove moves it on.
    /// </summary>
    class IdleState : State<Tank>
    {
        public IdleState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void Update()
        {
            Vector3 offset = new Vector3(0f, owner.gravitySpeed, 0f) * Time.deltaTime;
            owner.characterController.Move(offset);
        }

        public override void OnEnter()
        {
            owner.PlaySmokeFx(true);
        }
    }

    /// <summary>
    /// Waits between attacks, keeping pace through Move(0), for a duration drawn on entry, then
    /// calls ChooseNextAttack; a pending quitFlag wins over the timer.
    /// </summary>
    class PrepareState : State<Tank>
    {
        float timer;

        float duration;

        public PrepareState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            timer = 0f;
            // The float overload of Random.Range includes both ends, so prepareTime 2 and
            // prepareRandomTime 1 give anywhere from 1 to 3 seconds.
            duration = owner.prepareTime + UnityEngine.Random.Range(-owner.prepareRandomTime, owner.prepareRandomTime);
        }

        public override void Update()
        {
            if (owner.quitFlag)
            {
                hsm
                    .ChangeState("EndState", true);
                return;
            }

            owner.Move(0f);
            timer += Time.deltaTime;
            if (timer > duration)
            {
                owner.ChooseNextAttack();
            }
        }
    }

    /// <summary>
    /// Slides back after a fatal landing, like BackwardState, until the tank is
    /// deadBackwardDistance ahead of the player, then enters DeadState; the curve is sampled at
    /// timer / 0.3, so it reaches curve time 1 after 0.3 s.
    /// </summary>
    class PreDeadState : State<Tank>
    {
        float timer;
        float moveDuration = 0.3f;

        public PreDeadState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            timer = 0f;
        }

        public override void Update()
        {
            var prepareX = owner.target.transform.position.x + owner.deadBackwardDistance;

            timer += Time.deltaTime;
            var moveT = timer / moveDuration;
            var curveMovement = owner.moveSpeedCurve.Evaluate(moveT);
            var moveSpeed = curveMovement * owner.moveSpeed;

            owner.Move(-moveSpeed);

            if (owner.transform.position.x > prepareX)
            {
                hsm.ChangeState("DeadState");
            }
        }
    }

    /// <summary>
    /// Plays the fury animation and applies the fury status, then picks the next attack once the
    /// animation exits, with the Fury status effect starting on exit; Damage ignores hits
    /// throughout because FuryMode is already set.
    /// </summary>
    class TurnFuryState : State<Tank>
    {
        public TurnFuryState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter() 
        {
            owner.animator.SetTrigger("Fury");
            owner.TurnFuryStatus();
        }

        public override void Update()
        {
            owner.Move(0f);
            if (owner.animatorStateController.CheckAnimatorStateExit(FuryAnimatorState))
            {
                owner.ChooseNextAttack();
            }
        }

        public override void OnExit()
        {
            owner.StatusStart(EnemyStatusEffect.Fury);
        }
    }

    /// <summary>
    /// Plays death effects and records statistics on entry; after deadTime it spawns the explosion
    /// and kills the enemy. Boss deaths also set a hint and play a sound.
    /// </summary>
    class DeadState : State<Tank>
    {
        float timer;
        public DeadState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            timer = 0f;
            owner.animator.SetTrigger("StartPalsy");
            owner.PlayParticle(owner.deadFx);
            owner.PlayParticle(owner.deadSmokeFx);
            if (owner.IsBoss)
            {
                GameData.GetInstance().HintInfor = HintController.HintType.Boss_Dead;
                if (AudioManager.GetInstance())
                {
                    AudioManager.GetInstance().PlayAudio("BossDead");
                }
            }
            owner.UpdateStatistic();
        }

        public override void OnExit()
        {
            owner.StopParticle(owner.deadSmokeFx);
            owner.StopParticle(owner.deadFx);
        }

        public override void Update()
        {
            owner.Move(0f);
            timer += Time.deltaTime;
            if (timer > owner.deadTime)
            {
                if (owner.explosionPrefab)
                {
                    GameObject explosion = Instantiate(owner.explosionPrefab);
                    // The prefab's own position is kept as an offset from the tank, because the
                    // tank's position is added to it.
                    explosion.transform.position += owner.transform.position;
                }

                owner.KillEnemy(false);
            }
        }
    }

    /// <summary>
    /// Fires through the ShootBullet trigger; the bullet itself comes from Shoot while this state
    /// is current, and the state hands over to ChooseMovePattern once the animation exits.
    /// </summary>
    class ShootBulletState : State<Tank>
    {
        public ShootBulletState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            owner.animator.SetTrigger("ShootBullet");
            if (GameData.GetInstance())
            {
                GameData.GetInstance().HintInfor = HintController.HintType.Boss_Attack;
            }
            if (AudioManager.GetInstance())
            {
                AudioManager.GetInstance().PlayAudio("BossFire");
            }
        }

        public override void Update()
        {
            owner.Move(0f);
            if (owner.animatorStateController.CheckAnimatorStateExit(ShootBulletAnimatorState))
            {
                owner.ChooseMovePattern();
            }
        }
    }

    /// <summary>
    /// Fires fireballNumber shots, alternating ShootFireBallState and ShootWaitState, then ends in
    /// BumpState; Move(0) runs here every frame before the sub-state, so the sub-states do not move
    /// the tank themselves.
    /// </summary>
    class FireballAttackState : CompositeState<Tank>
    {
        public FireballAttackState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
            List<IState> sb = new List<IState>();
            sb.Add(new ShootFireBallState(owner, hsm));
            sb.Add(new ShootWaitState(owner, hsm));
            Init(sb, "ShootFireBallState");
        }

        public override void OnEnter()
        {
            base.OnEnter();
            owner.fireballCounter = 0;
            // The count is inclusive: defaults 3 and 5 give 3, 4 or 5 shots.
            owner.fireballNumber = UnityEngine.Random.Range(owner.fireballAttackData.attackNumberMin, owner.fireballAttackData.attackNumberMax + 1);
        }

        public override void Update()
        {
            owner.Move(0f);
            base.Update();
        }
    }

    /// <summary>
    /// Pauses fireballAttackData.cooldown seconds between shots; movement comes from the parent
    /// state.
    /// </summary>
    class ShootWaitState : State<Tank>
    {
        float timer;

        public ShootWaitState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            timer = 0f;
        }

        public override void Update()
        {
            timer += Time.deltaTime;
            if (timer > owner.fireballAttackData.cooldown)
            {
                hsm.ChangeState("FireballAttackState::ShootFireBallState");
            }
        }
    }

    class ShootFireBallState : State<Tank>
    {
        public ShootFireBallState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            owner.animator.SetTrigger("ShootFireBall");
            if (GameData.GetInstance())
            {
                GameData.GetInstance().HintInfor = HintController.HintType.Boss_Attack;
            }
            if (AudioManager.GetInstance())
            {
                AudioManager.GetInstance().PlayAudio("BossFire");
            }
        }

        /// <summary>
        /// The count is compared only after the animation exits, so a shot spawned during it is
        /// already counted; fireballNumber 3 ends after the third animation.
        /// </summary>
        public override void Update()
        {
            if (owner.animatorStateController.CheckAnimatorStateExit(ShootFireBallAnimatorState))
            {
                if (owner.fireballCounter >= owner.fireballNumber)
                {
                    hsm.ChangeState("BumpState");
                }
                else
                {
                    hsm.ChangeState("FireballAttackState::ShootWaitState");
                }
            }
        }
    }

    /// <summary>
    /// Charges with the bump box live, at a speed shaped by moveSpeedCurve over bumpSpeed, until
    /// the tank is maxBumpDistance past the player, then jumps out; hitting the player with the box
    /// sends it to BackwardState instead.
    /// </summary>
    class BumpState : State<Tank>
    {
        float timer;
        float startX;

        public BumpState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            timer = 0f;
            startX = owner.transform.position.x;
            owner.bumpAttackBox.GetComponent<Collider>().enabled = true;
            owner.bumpAttackBox.GetComponent<Rigidbody>().WakeUp();
            if (GameData.GetInstance())
            {
                GameData.GetInstance().HintInfor = HintController.HintType.Boss_Attack;
            }
            owner.PlayParticle(owner.bumpFx);
        }

        /// <summary>
        /// Runs on every exit, including the early retreat, so the box is disarmed whichever way
        /// the bump ends.
        /// </summary>
        public override void OnExit()
        {
            owner.bumpAttackBox.GetComponent<Collider>().enabled = false;
            GameHelper.StopFx(owner.bumpFx);
        }

        public override void Update()
        {
            timer += Time.deltaTime;
            float t = timer / owner.moveSpeedDuration;
            float curve = owner.moveSpeedCurve.Evaluate(t);
            float movement = curve * owner.bumpSpeed;
            owner.Move(movement);

            if (owner.transform.position.x + owner.maxBumpDistance < owner.target.transform.position.x)
            {
                hsm.ChangeState("JumpOutState");
            }
        }
    }

    /// <summary>
    /// Moves at the curve-shaped moveSpeed until tank x drops below player x + prepareDistance,
    /// then enters PrepareState.
    /// </summary>
    class ForwardState : State<Tank>
    {
        float timer;

        public ForwardState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            timer = 0f;
        }

        public override void Update()
        {
            float prepareX = owner.target.transform.position.x + owner.prepareDistance;
            timer += Time.deltaTime;
            float t = timer / owner.moveSpeedDuration;
            float curve = owner.moveSpeedCurve.Evaluate(t);
            float movement = curve * owner.moveSpeed;
            owner.Move(movement);

            if (owner.transform.position.x < prepareX)
            {
                hsm
                    .ChangeState("PrepareState");
            }
        }
    }

    /// <summary>
    /// Moves at the negated curve-shaped moveSpeed until tank x rises above player x +
    /// prepareDistance, then enters PrepareState.
    /// </summary>
    class BackwardState : State<Tank>
    {
        float timer;

        public BackwardState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        { }

        public override void OnEnter()
        {
            timer = 0f;
        }

        public override void Update()
        {
            float prepareX = owner.target.transform.position.x + owner.prepareDistance;
            timer += Time.deltaTime;
            float t = timer / owner.moveSpeedDuration;
            float curve = owner.moveSpeedCurve.Evaluate(t);
            float movement = curve * owner.moveSpeed;
            owner.Move(-movement);

            if (owner.transform.position.x > prepareX)
            {
                hsm
                    .ChangeState("PrepareState");
            }
        }
    }

    /// <summary>
    /// First step of the crush: triggers the jump animation, hides the smoke and health bar, and
    /// follows the player's forward movement for jumpUpTime before AirWaitState; the
    /// CharacterController is disabled on exit and stays off until a down state exits.
    /// </summary>
    class JumpUpState : State<Tank>
    {
        float timer;

        public JumpUpState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            timer = 0f;
            owner.animator.SetTrigger("JumpUp");
            owner.PlaySmokeFx(false);
            owner.EnableHealthBar(false);
        }

        public override void OnExit()
        {
            owner.DisableCollider();
            owner.StopParticle(owner.jumpUpFx);
        }

        public override void Update()
        {
            var movement = new Vector3();
            movement.x += owner.targetMovement;
            owner.transform.position += movement;

            timer += Time.deltaTime;
            if (timer > owner.jumpUpTime)
            {
                hsm
                    .ChangeState("AirWaitState");
            }
        }
    }

    /// <summary>
    /// Landing of the crush: starts the JumpDown animation on layer 1, shows the renderers on the
    /// first update and follows the player. A player hit flagged by OnWeaponAttack ends it in
    /// BackwardState; otherwise it enters PalsyState after jumpDownTime. Exit restores the
    /// collider, smoke and health bar.
    /// </summary>
    class JumpDownState : State<Tank>
    {
        float timer;
        bool firstUpdate;

        public JumpDownState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            timer = 0f;
            firstUpdate = true;
            owner.shockAttackFlag = false;
            // Play starts the animator state directly on layer 1 rather than through a trigger.
            owner.animator.Play("JumpDown", 1);
            if (GameData.GetInstance())
            {
                GameData.GetInstance().HintInfor = HintController.HintType.Boss_Attack;
            }
        }

        public override void OnExit()
        {
            owner.EnableCollider();
            // The jump weapon box is forced off on exit, whatever turned it on.
            owner.DisableWeaponCollider();
            owner.PlaySmokeFx(true);
            owner.EnableHealthBar(true);
            if (AudioManager.GetInstance())
            {
                AudioManager.GetInstance().PlayAudio("BossJumpAttack");
            }
        }

        public override void Update()
        {
            if (firstUpdate)
            {
                firstUpdate = false;
                owner.EnableRenderers(true);
            }

            var movement = new Vector3();
            movement.x += owner.targetMovement;
            owner.transform.position += movement;

            if (owner.shockAttackFlag)
            {
                hsm
                    .ChangeState("BackwardState");
                return;
            }

            timer += Time.deltaTime;
            if (timer > owner.jumpDownTime)
            {
                hsm
                    .ChangeState("PalsyState");
            }
        }
    }

    /// <summary>
    /// Hides the tank just ahead of the player (player x + 0.5) and carries it along with the
    /// player's movement for airWaitTime before the landing.
    /// </summary>
    class AirWaitState : State<Tank>
    {
        float timer;

        public AirWaitState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            timer = 0f;
            var position = owner.transform.position;
            position.x = owner.target.transform.position.x + 0.5f;
            owner.transform.position = position;
            owner.EnableRenderers(false);
        }

        public override void Update()
        {
            timer += Time.deltaTime;

            var movement = new Vector3();
            movement.x += owner.targetMovement;
            owner.transform.position += movement;

            if (timer > owner.airWaitTime)
            {
                hsm
                    .ChangeState("JumpDownState");
            }
        }
    }

    /// <summary>
    /// Sits stunned under gravity alone, with no player-relative motion, so the player pulls ahead.
    /// Once the player is more than palsyDistance ahead it jumps out; with the player at 50, the
    /// tank at 39 and a distance of 10, d is 11.
    /// </summary>
    class PalsyState : State<Tank>
    {
        public PalsyState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }


        public override void OnEnter()
        {
            owner.animator.SetTrigger("StartPalsy");
        }

        public override void OnExit()
        {
            owner.animator.SetTrigger("EndPalsy");
        }

        public override void Update()
        {
            Vector3 offset = new Vector3(0f, owner.gravitySpeed, 0f) * Time.deltaTime;
            owner.characterController.Move(offset);
            float d = owner.target.transform.position.x - owner.transform.position.x;
            if (d > owner.palsyDistance)
            {
                hsm
                    .ChangeState("JumpOutState");
            }
        }
    }

    /// <summary>
    /// Lerps from the entry position to the player's position plus jumpOutOffset over jumpOutTime,
    /// then falls. The end point's x grows by the player's movement each frame so the landing spot
    /// tracks the player, and Vector3.Lerp clamps t, so the last frame lands exactly on the end
    /// point.
    /// </summary>
    class JumpOutState : State<Tank>
    {
        float timer;
        Vector3 startPosition;
        Vector3 endPosition;

        public JumpOutState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            timer = 0f;
            startPosition = owner.transform.position;
            endPosition = owner.target.transform.position;
            endPosition += owner.jumpOutOffset;
            owner.PlaySmokeFx(false);
        }

        public override void Update()
        {
            timer += Time.deltaTime;

            endPosition.x += owner.targetMovement;
            float t = timer / owner.jumpOutTime;
            Vector3 position = Vector3.Lerp(startPosition, endPosition, t);
            owner.transform.position = position;

            if (timer > owner.jumpOutTime)
            {
                hsm
                    .ChangeState("FallingState");
            }
        }
    }

    /// <summary>
    /// Reached from FallingState; drives at moveSpeed until tank x drops below player x +
    /// prepareDistance, then waits in PrepareState.
    /// </summary>
    class InScreenState : State<Tank>
    {
        public InScreenState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void Update()
        {
            float prepareX = owner.target.transform.position.x + owner.prepareDistance;
            owner.Move(owner.moveSpeed);

            if (owner.transform.position.x < prepareX)
            {
                hsm
                    .ChangeState("PrepareState");
            }
        }
    }

    /// <summary>
    /// Falls under Move(0) until grounded, then re-enters the screen; smoke returns on exit.
    /// </summary>
    class FallingState : State<Tank>
    {
        public FallingState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnExit()
        {
            owner.PlaySmokeFx(true);
        }

        public override void Update()
        {
            owner.Move(0f);
            if (owner.characterController.isGrounded)
            {
                hsm
                    .ChangeState("InScreenState");
            }
        }
    }

    /// <summary>
    /// Ballistic knockback: ySpeed starts at currentKnockback.ySpeed and gains gravity each second,
    /// while x uses the constant xSpeed plus the player's movement. It ends when grounded with
    /// ChooseMovePattern; ySpeed 10 with gravity -20 peaks after 0.5 s.
    /// </summary>
    class KnockBackState : State<Tank>
    {
        float ySpeed;

        public KnockBackState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            ySpeed = owner.currentKnockback.ySpeed;
            owner.StopParticle(owner.jumpDownFx);
            owner.PlaySmokeFx(false);
        }

        public override void OnExit()
        {
            owner.PlaySmokeFx(true);
        }

        public override void Update()
        {
            ySpeed += owner.currentKnockback.gravity * Time.deltaTime;

            var offset = new Vector3(owner.currentKnockback.xSpeed, ySpeed, 0f) * Time.deltaTime;
            // targetMovement is added after the deltaTime scaling, so it is applied as a per-frame
            // displacement.
            offset.x += owner.targetMovement;
            owner.characterController.Move(offset);

            // isGrounded is read after this frame's Move, so the first ground contact ends the
            // knockback.
            if (owner.characterController.isGrounded)
            {
                owner.ChooseMovePattern();
            }
        }
    }

    /// <summary>
    /// Leaves the battle after quitFlag by the same path as JumpOutState, but destroys the enemy
    /// when the lerp finishes instead of falling back in.
    /// </summary>
    class EndState : State<Tank>
    {
        float timer;
        Vector3 startPosition;
        Vector3 endPosition;

        public EndState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            timer = 0f;
            startPosition = owner.transform.position;
            endPosition = owner.target.transform.position;
            endPosition += owner.jumpOutOffset;
            owner.PlaySmokeFx(false);
        }

        public override void Update()
        {
            timer += Time.deltaTime;

            endPosition.x += owner.targetMovement;
            float t = timer / owner.jumpOutTime;
            Vector3 position = Vector3.Lerp(startPosition, endPosition, t);
            owner.transform.position = position;

            if (timer > owner.jumpOutTime)
            {
                owner.DestroyEnemy();
            }
        }
    }

    /// <summary>
    /// Pinned by a boost: moves at the player's Speed until stuckTimer passes 0.2 s, with each
    /// further boost hit resetting it in Damage, then knocks back, using the air preset if the
    /// previous state was JumpDownState.
    /// </summary>
    class StuckState : State<Tank>
    {
        public StuckState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        { }

        public override void OnEnter()
        {
            owner.ResetStuckTimer();
            owner.ResetAnimation();
            owner.animator.SetTrigger("StartStuck");
        }

        public override void OnExit()
        {
            owner.animator.SetTrigger("EndStuck");
        }

        public override void Update()
        {
            var boostSpeed = owner.target.Speed;
            var offset = new Vector3(boostSpeed, owner.gravitySpeed, 0f) * Time.deltaTime;
            owner.characterController.Move(offset);

            owner.stuckTimer += Time.deltaTime;

            if (owner.stuckTimer > 0.2f)
            {
                if (hsm.PreviousStateName == "JumpDownState")
                {
                    owner.currentKnockback = owner.airKnockback;
                }
                else
                {
                    owner.currentKnockback = owner.groundKnockback;
                }
                hsm
                    .ChangeState("KnockBackState");
            }
        }
    }

    /// <summary>
    /// Dragged along the ground after a boost or bullet knockback. The x velocity is the player's
    /// Speed captured on entry plus the curve value at normalized time times a scale drawn once per
    /// entry (xScale ± xRandom, so 5 and 1 give 4 to 6). The y velocity is groundKb.gravity, and
    /// once duration elapses ChooseMovePattern runs.
    /// </summary>
    class GroundKnockBackState : State<Tank>
    {
        float timer;
        float initialSpeed;
        float xSpeedScale;

        public GroundKnockBackState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        { }

        public override void OnEnter()
        {
            timer = 0f;
            owner.PlayParticle(owner.boostDragFx);
            owner.ResetAnimation();
            owner.animator
                .SetTrigger("KnockBack");
            initialSpeed = MainCharacter.GetInstance().Speed;
            xSpeedScale = UnityEngine.Random.Range(-owner.groundKb.xRandom, owner.groundKb.xRandom) + owner.groundKb.xScale;
        }

        public override void OnExit()
        {
            owner.StopParticle(owner.boostDragFx);
        }

        public override void Update()
        {
            timer += Time.deltaTime;
            float t = timer / owner.groundKb.duration;
            // Clamped so the curve is never sampled past its end on the last frame, when the timer
            // exceeds duration.
            t = Mathf.Clamp01(t);
            float xOffset = owner.groundKb.xSpeed.Evaluate(t) * xSpeedScale;

            Vector3 offset = new Vector3(xOffset + initialSpeed, owner.groundKb.gravity, 0f);

            Vector3 offset2 = offset * Time.deltaTime;
            owner.characterController.Move(offset2);

            if (timer > owner.groundKb.duration)
            {
                owner.ChooseMovePattern();
            }
        }
    }

    /// <summary>
    /// Jump attack take-off: the same as JumpUpState, but it leads straight to JumpAttackDownState
    /// without the hidden wait.
    /// </summary>
    class JumpAttackUpState : State<Tank>
    {
        float timer;

        public JumpAttackUpState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            timer = 0f;
            owner.animator.SetTrigger("JumpUp");
            owner.PlaySmokeFx(false);
            owner.EnableHealthBar(false);
        }

        public override void OnExit()
        {
            owner.DisableCollider();
            owner.StopParticle(owner.jumpUpFx);
        }

        public override void Update()
        {
            var movement = new Vector3();
            movement.x += owner.targetMovement;
            owner.transform.position += movement;

            timer += Time.deltaTime;
            if (timer > owner.jumpUpTime)
            {
                hsm
                    .ChangeState("JumpAttackState::JumpAttackDownState");
            }
        }
    }

    /// <summary>
    /// One jump attack landing: counts itself, snaps x to player x + 0.5, shows the renderers on
    /// the first update and follows the player. After jumpDownTime it moves into place for another
    /// jump while the count is below jumpAttackNumber, and otherwise ends in PalsyState;
    /// jumpAttackNumber 4 gives four landings.
    /// </summary>
    class JumpAttackDownState : State<Tank>
    {
        float timer;
        bool firstUpdate;

        public JumpAttackDownState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            timer = 0f;
            firstUpdate = true;
            owner.jumpAttackCounter++;
            owner.animator.Play("JumpDown", 1);
            var position = owner.transform.position;
            position.x = owner.target.transform.position.x + 0.5f;
            owner.transform.position = position;
            if (GameData.GetInstance())
            {
                GameData.GetInstance().HintInfor = HintController.HintType.Boss_Attack;
            }
        }

        public override void OnExit()
        {
            owner.EnableCollider();
            owner.jumpAttackBox.GetComponent<Collider>().enabled = false;
            owner.PlaySmokeFx(true);
            owner.EnableHealthBar(true);
            if (AudioManager.GetInstance())
            {
                AudioManager.GetInstance().PlayAudio("BossJumpAttack");
            }
        }

        public override void Update()
        {
            if (firstUpdate)
            {
                firstUpdate = false;
                owner.EnableRenderers(true);
            }

            var movement = new Vector3();
            movement.x += owner.targetMovement;
            owner.transform.position += movement;

            timer += Time.deltaTime;
            if (timer > owner.jumpDownTime)
            {
                if (owner.jumpAttackCounter < owner.jumpAttackNumber)
                {
                    owner.ChooseJumpAttackMovePattern();
                }
                else
                {
                    hsm.ChangeState("PalsyState");
                }
            }
        }
    }

    /// <summary>
    /// Transient: each update picks the approach move, so it leaves on its first update.
    /// </summary>
    class PreJumpAttackState : State<Tank>
    {
        public PreJumpAttackState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void Update()
        {
            owner.Move(0f);
            owner.ChooseJumpAttackMovePattern();
        }
    }

    /// <summary>
    /// Jump attack chain: approach to attackDistance ahead of the player, jump up, land, and repeat
    /// until jumpAttackNumber landings. The counters are reset before base.OnEnter enters the first
    /// sub-state.
    /// </summary>
    class JumpAttackState : CompositeState<Tank>
    {
        public JumpAttackState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
            List<IState> sb = new List<IState>();
            sb.Add(new PreJumpAttackState(owner, hsm));
            sb.Add(new JumpAttackUpState(owner, hsm));
            sb.Add(new JumpAttackDownState(owner, hsm));

            MoveState forward = new MoveState(owner, hsm, "JumpAttackForwardState");
            // attackDistance is copied into these approaches when the state machine is built in
            // OnAwake, so later changes to it do not reach them.
            forward.Init(owner.jumpAttackData.attackDistance, MoveState.Direction.Forward, "JumpAttackState::JumpAttackUpState");
            sb.Add(forward);

            MoveState backward = new MoveState(owner, hsm, "JumpAttackBackwardState");
            backward.Init(owner.jumpAttackData.attackDistance, MoveState.Direction.Backward, "JumpAttackState::JumpAttackUpState");
            sb.Add(backward);

            Init(sb, "PreJumpAttackState");
        }

        public override void OnEnter()
        {
            owner.jumpAttackCounter = 0;
            owner.jumpAttackNumber = UnityEngine.Random.Range(owner.jumpAttackData.attackNumberMin, owner.jumpAttackData.attackNumberMax + 1);
            base.OnEnter();
        }
    }

    /// <summary>
    /// Drives toward the player until tank x is below player x + chargeAttackData.distance, then
    /// starts charging.
    /// </summary>
    class PreChargeState : State<Tank>
    {
        float timer;

        public PreChargeState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            timer = 0f;
        }

        public override void Update()
        {
            float prepareX = owner.target.transform.position.x + owner.chargeAttackData.distance;
            timer += Time.deltaTime;
            float t = timer / owner.moveSpeedDuration;
            float curve = owner.moveSpeedCurve.Evaluate(t);
            float movement = curve * owner.moveSpeed;
            owner.Move(movement);

            if (owner.transform.position.x < prepareX)
            {
                hsm
                    .ChangeState("ChargeAttackState::ChargingState");
            }
        }
    }

    /// <summary>
    /// Charges in place for chargeDuration with the charge effect, raising the shield outside fury
    /// mode (Damage ignores direct hits here) and hiding the health bar; the shield is lowered on
    /// exit whichever way the state ends.
    /// </summary>
    class ChargingState : State<Tank>
    {
        float timer;

        public ChargingState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            timer = 0f;
            owner.animator.SetTrigger("StartCharge");
            owner.PlayParticle(owner.chargeAttackData.chargeFx);
            if (!owner.attackController.FuryMode)
            {
                owner.chargeAttackData.shield.EnableShield(true);
            }
            owner.EnableHealthBar(false);
        }

        public override void OnExit()
        {
            owner.StopParticle(owner.chargeAttackData.chargeFx);
            owner.chargeAttackData.shield.EnableShield(false);

        }

        public override void Update()
        {
            owner.Move(0f);
            timer += Time.deltaTime;
            if (timer > owner.chargeAttackData.chargeDuration)
            {
                hsm
                    .ChangeState("ChargeAttackState::FireState");
            }
        }
    }

    /// <summary>
    /// Fires for fireDuration with the charge box armed, then retreats through BackwardState.
    /// Damage is recomputed on each entry: fury uses the controller's AttackScale, otherwise
    /// chargeAttackData.attackScale, so attack 10 times 2 gives 20.
    /// </summary>
    class FireState : State<Tank>
    {
        float timer;

        public FireState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            timer = 0f;
            owner.animator.SetTrigger("StartFire");
            owner.chargeAttackData.attackBox.GetComponent<Collider>().enabled = true;
            owner.chargeAttackData.attackBox.GetComponent<Rigidbody>().WakeUp();
            owner.PlayParticle(owner.chargeAttackData.attackFx);
            if (AudioManager.GetInstance())
            {
                AudioManager.GetInstance().PlayAudio("BossFire");
            }
            if (owner.attackController.FuryMode)
            {
                owner.chargeAttackData.attackBox.damagePoint = owner.equipment.attack * owner.attackController.AttackScale;
            }
            else
            {
                owner.chargeAttackData.attackBox.damagePoint = owner.equipment.attack * owner.chargeAttackData.attackScale;
            }
        }

        public override void OnExit()
        {
            owner.animator.SetTrigger("EndFire");
            owner.StopParticle(owner.chargeAttackData.attackFx);
            owner.chargeAttackData.attackBox.GetComponent<Collider>().enabled = false;
        }

        public override void Update()
        {
            owner.Move(0f);
            timer += Time.deltaTime;
            if (timer > owner.chargeAttackData.fireDuration)
            {
                hsm
                    .ChangeState("BackwardState");
            }
        }
    }

    /// <summary>
    /// Runs approach, charge and fire in turn. Stale charge triggers are cleared before entering so
    /// the animator starts clean, and the health bar hidden in ChargingState is restored on exit.
    /// </summary>
    class ChargeAttackState : CompositeState<Tank>
    {
        public ChargeAttackState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
            List<IState> sb = new List<IState>();
            sb.Add(new PreChargeState(owner, hsm));
            sb.Add(new ChargingState(owner, hsm));
            sb.Add(new FireState(owner, hsm));

            Init(sb, "PreChargeState");
        }

        public override void OnEnter()
        {
            owner.animator.ResetTrigger("StartCharge");
            owner.animator.ResetTrigger("StartFire");
            owner.animator.ResetTrigger("EndFire");
            base.OnEnter();
        }

        public override void OnExit()
        {
            owner.EnableHealthBar(true);
            base.OnExit();
        }
    }

    /// <summary>
    /// Spawns rocketNumber rockets, one per spawnInterval, then moves to PostRocketAttackState.
    /// Subtracting the interval keeps the remainder: with a 1 s interval and 0.3 s frames, a rocket
    /// spawns at 1.2 s and 0.2 s carries over, so the spacing averages out.
    /// </summary>
    class RocketAttackingState : State<Tank>
    {
        float timer;
        int counter;
        int rocketNumber;
        int lastShootPointIndex;
        int lastRocketIndex;

        public RocketAttackingState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            counter = 0;
            lastShootPointIndex = -1;
            timer = 0f;
            // The count is inclusive: defaults 2 and 5 give 2 to 5 rockets.
            rocketNumber = UnityEngine.Random.Range(owner.rocketAttackData.rocketNumberMin, owner.rocketAttackData.rocketNumberMax + 1);
        }

        public override void Update()
        {
            timer += Time.deltaTime;
            owner.Move(0f);
            if (timer >= owner.rocketAttackData.spawnInterval)
            {
                CreateRocket();
                timer -= owner.rocketAttackData.spawnInterval;
                // Checked right after each spawn, so the last rocket and the switch happen in the
                // same update.
                if (counter >= rocketNumber)
                {
                    hsm.ChangeState("RocketAttackState::PostRocketAttackState");
                }
            }
        }

        /// <summary>
        /// Picks a shoot point and a prefab with GameHelper.GetUniqueRandom, passing the last pick
        /// of each; the shoot point history resets to -1 for each volley, while the prefab history
        /// carries over between volleys.
        /// </summary>
        private void CreateRocket()
        {
            var data = owner.rocketAttackData;
            var sp = GameHelper.GetUniqueRandom(0, data.shootPoints.Length, lastShootPointIndex);
            lastShootPointIndex = sp;
            var rocket = GameHelper.GetUniqueRandom(0, data.rocketPrefabs.Length, lastRocketIndex);
            lastRocketIndex = rocket;
            var prefab = data.rocketPrefabs[rocket];
            Vector3 position = data.shootPoints[sp].position;
            GameObject newBullet = Instantiate(prefab, position, Quaternion.identity) as GameObject;
            Rocket r = newBullet.GetComponent<Rocket>();
            r.damagePoint = owner.equipment.attack;
            ++counter;
        }
    }

    /// <summary>
    /// Starts the rocket animation, clearing any leftover EndRocket trigger, and waits
    /// preAttackDuration.
    /// </summary>
    class PreRocketAttackState : State<Tank>
    {
        float timer;

        public PreRocketAttackState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            timer = 0f;
            owner.animator.SetTrigger("StartRocket");
            owner.animator.ResetTrigger("EndRocket");
        }

        public override void Update()
        {
            timer += Time.deltaTime;
            owner.Move(0f);
            if (timer > owner.rocketAttackData.preAttackDuration)
            {
                hsm.ChangeState("RocketAttackState::RocketAttackingState");
            }
        }
    }

    /// <summary>
    /// Waits postAttackDuration, then ends the rocket attack with a bullet shot; EndRocket is set
    /// on exit.
    /// </summary>
    class PostRocketAttackState : State<Tank>
    {
        float timer;

        public PostRocketAttackState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            timer = 0f;
        }

        public override void OnExit()
        {
            owner.animator.SetTrigger("EndRocket");
        }

        public override void Update()
        {
            timer += Time.deltaTime;
            owner.Move(0f);
            if (timer > owner.rocketAttackData.postAttackDuration)
            {
                hsm.ChangeState("ShootBulletState");
            }
        }
    }

    /// <summary>
    /// Wind-up, volley and wind-down, starting at the wind-up.
    /// </summary>
    class RocketAttackState : CompositeState<Tank>
    {
        public RocketAttackState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
            List<IState> sb = new List<IState>();
            sb.Add(new PreRocketAttackState(owner, hsm));
            sb.Add(new RocketAttackingState(owner, hsm));
            sb.Add(new PostRocketAttackState(owner, hsm));

            Init(sb, "PreRocketAttackState");
        }
    }

    /// <summary>
    /// Transient: picks the approach move on its first update.
    /// </summary>
    class PreWaveAttackState : State<Tank>
    {
        public PreWaveAttackState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void Update()
        {
            owner.Move(0f);
            owner.ChooseWaveAttackMovePattern();
        }
    }


    /// <summary>
    /// One wave: triggers the animation and counts it when the animation exits. The chain ends in
    /// ChooseMovePattern when waveAttackNumber waves are done or a wave hit the player; otherwise
    /// it waits the cooldown and jumps again.
    /// </summary>
    class WaveAttackJumpState : State<Tank>
    {
        public WaveAttackJumpState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        { }

        public override void OnEnter()
        {
            owner.animator.SetTrigger("WaveAttack");
        }

        public override void Update()
        {
            owner.Move(0f);
            if (owner.animatorStateController.CheckAnimatorStateExit(WaveAttackAnimatorState))
            {
                owner.waveAttackCounter++;
                // The count rises before the test, so waveAttackNumber 3 ends after the third
                // wave.
                if (owner.waveAttackFlag || owner.waveAttackCounter >= owner.waveAttackNumber)
                {
                    owner.ChooseMovePattern();
                }
                else
                {
                    hsm.ChangeState("WaveAttackState::WaveAttackWaitState");
                }
            }
        }
    }

    /// <summary>
    /// Keeps pace through Move(0) for waveAttackData.cooldown seconds, then starts the next wave
    /// jump.
    /// </summary>
    class WaveAttackWaitState : State<Tank>
    {
        float timer;
        public WaveAttackWaitState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        { }

        public override void OnEnter()
        {
            timer = 0f;
        }

        public override void Update()
        {
            timer += Time.deltaTime;
            owner.Move(0f);
            if (timer > owner.waveAttackData.cooldown)
            {
                hsm
                    .ChangeState("WaveAttackState::WaveAttackJumpState");
            }
        }
    }

    /// <summary>
    /// Approach to attackDistance, then alternating jump and wait. The counters are reset after
    /// base.OnEnter; the first sub-state only moves, so they are set before any wave is counted.
    /// </summary>
    class WaveAttackState : CompositeState<Tank>
    {
        public WaveAttackState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
            List<IState> sb = new List<IState>();
            sb.Add(new PreWaveAttackState(owner, hsm));
            sb.Add(new WaveAttackJumpState(owner, hsm));
            sb.Add(new WaveAttackWaitState(owner, hsm));

            MoveState forward = new MoveState(owner, hsm, "WaveAttackForwardState");
            forward.Init(owner.waveAttackData.attackDistance, MoveState.Direction.Forward, "WaveAttackState::WaveAttackJumpState");
            sb.Add(forward);

            MoveState backward = new MoveState(owner, hsm, "WaveAttackBackwardState");
            backward.Init(owner.waveAttackData.attackDistance, MoveState.Direction.Backward, "WaveAttackState::WaveAttackJumpState");
            sb.Add(backward);

            Init(sb, "PreWaveAttackState");
        }

        public override void OnEnter()
        {
            base.OnEnter();
            owner.waveAttackCounter = 0;
            owner.waveAttackFlag = false;
            owner.waveAttackNumber = UnityEngine.Random.Range(owner.waveAttackData.attackNumberMin, owner.waveAttackData.attackNumberMax + 1);
        }
    }

    /// <summary>
    /// Dizzy entry arc: dizzyKnockback velocities plus the boost controller's move speed on x until
    /// grounded, then DizzyIdleState.
    /// </summary>
    class DizzyFloatingState : State<Tank>
    {
        float ySpeed;

        public DizzyFloatingState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            owner.PlaySmokeFx(false);
            ySpeed = owner.dizzyData.dizzyKnockback.ySpeed;
        }

        public override void OnExit()
        {
            owner.PlaySmokeFx(true);
        }

        public override void Update()
        {
            ySpeed += owner.dizzyData.dizzyKnockback.gravity * Time.deltaTime;
            var offset = new Vector3(owner.dizzyData.dizzyKnockback.xSpeed, ySpeed, 0f);
            offset.x += owner.target.BoostController.MoveSpeed;
            Vector3 offset2 = offset * Time.deltaTime;
            owner.characterController.Move(offset2);

            if (owner.characterController.isGrounded)
            {
                hsm.ChangeState("DizzyState::DizzyIdleState");
            }
        }
    }

    /// <summary>
    /// Flinch while dizzy: plays Hurt and, while Weak, triggers the weak drop on each hit.
    /// dizzyTimer keeps running, and the state returns to idle once CheckAnimatorStateTime reports
    /// the hurt animation at 0.5.
    /// </summary>
    class DizzyHurtState : State<Tank>
    {
        public DizzyHurtState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            owner.animator.SetTrigger("Hurt");
            if (owner.CheckStatusEffect(EnemyStatusEffect.Weak) && owner.weakData.weakDrop != null)
            {
                owner.weakData.weakDrop.Drop();
            }
        }

        public override void Update()
        {
            owner.MoveInDizzyState();
            owner.dizzyTimer += Time.deltaTime;
            if (owner.animatorStateController.CheckAnimatorStateTime(HurtAnimatorState, 0.5f))
            {
                hsm.ChangeState("DizzyState::DizzyIdleState");
            }
        }
    }

    /// <summary>
    /// Stays dizzy until dizzyTimer passes dizzyData.duration, then calls ChooseMovePattern.
    /// </summary>
    class DizzyIdleState : State<Tank>
    {
        public DizzyIdleState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void Update()
        {
            owner.MoveInDizzyState();
            owner.dizzyTimer += Time.deltaTime;
            // dizzyTimer also grows in DizzyHurtState, so time spent flinching counts toward the
            // duration.
            if (owner.dizzyTimer > owner.dizzyData.duration)
            {
                owner.ChooseMovePattern();
            }
        }
    }

    /// <summary>
    /// On entry it shows the dizzy sprite or the weak effect according to the current status,
    /// starts the Weak status, resets dizzyTimer and draws dizzyDistance from a float range that
    /// includes both ends. On exit it clears the status effect, hides both, ends Weak and sets
    /// EndDizzy.
    /// </summary>
    class DizzyState : CompositeState<Tank>
    {
        public DizzyState(Tank owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
            List<IState> sb = new List<IState>();
            sb.Add(new DizzyFloatingState(owner, hsm));
            sb.Add(new DizzyIdleState(owner, hsm));
            sb.Add(new DizzyHurtState(owner, hsm));

            Init(sb, "DizzyFloatingState");
        }

        public override void OnEnter()
        {
            if (owner.CheckStatusEffect(EnemyStatusEffect.Dizzy))
            {
                owner.dizzyData.dizzySprite.SetActive(true);
            }

            if (owner.CheckStatusEffect(EnemyStatusEffect.Weak))
            {
                owner.PlayParticle(owner.weakData.weakFx);
                owner.StatusStart(EnemyStatusEffect.Weak);
            }

            owner.dizzyTimer = 0f;
            owner.dizzyDistance = UnityEngine.Random.Range(owner.dizzyData.distanceRange.x, owner.dizzyData.distanceRange.y);
            owner.ResetAnimation();
            owner.animator.SetTrigger("StartDizzy");
            base.OnEnter();
        }

        public override void OnExit()
        {
            owner.currentStatusEffect = EnemyStatusEffect.None;
            owner.dizzyData.dizzySprite.SetActive(false);
            owner.StopParticle(owner.weakData.weakFx);
            owner.animator.SetTrigger("EndDizzy");
            owner.StatusEnd(EnemyStatusEffect.Weak);
            base.OnExit();
        }
    }

    /// <summary>
    /// Reusable approach state, registered several times under different names. Each instance is
    /// given a gap ahead of the player, a direction, and the state to enter once the gap is
    /// reached. Forward ends when tank x drops below player x + distance, and Backward when it
    /// rises above it.
    /// </summary>
    class MoveState : State<Tank>
    {
        public enum Direction
        {
            Forward,
            Backward,
        }

        Direction direction;

        float timer;
        float distance;
        string nextState;

        public MoveState(Tank owner, HierarchicalStateMachine hsm, string name) : base(owner, hsm, name) { }

        /// <summary>
        /// Must be called before the state runs; distance is stored as a copy, so it keeps the
        /// value passed at construction.
        /// </summary>
        public void Init(float distance, Direction direction, string nextState)
        {
            this.distance = distance;
            this.direction = direction;
            this.nextState = nextState;
        }

        public override void OnEnter()
        {
            timer = 0f;
        }

        public override void Update()
        {
            timer += Time.deltaTime;
            // Speed ramps along moveSpeedCurve, sampled at elapsed / moveSpeedDuration, and is
            // negated for Backward.
            float t = timer / owner.moveSpeedDuration;
            float curve = owner.moveSpeedCurve.Evaluate(t);
            float movement = curve * owner.moveSpeed;
            if (direction == Direction.Backward)
            {
                movement = -movement;
            }

            owner.Move(movement);

            float prepareX = owner.target.transform.position.x + distance;
            if (direction == Direction.Forward)
            {
                if (owner.transform.position.x < prepareX)
                {
                    hsm.ChangeState(nextState);
                }
            }
            else
            {
                if (owner.transform.position.x > prepareX)
                {
                    hsm.ChangeState(nextState);
                }
            }
        }
    }
}
