/*
 * Runs a flying boss enemy as a hierarchical state machine that keeps pace with the main
 * character, picks its next attack through an AttackController, and plays each attack as a chain
 * of timed or animation-gated states. OnAwake builds and registers every state, and OnStart resets
 * colliders, damage values and ground height before forcing IdleState. Each frame OnUpdate moves
 * the transform sideways and rebuilds referencePosition, which most states snap or lerp toward.
 * Shoot dispatches on the current state name, so one callback spawns fireballs, black holes or
 * obstacles. Damage sends surviving hits into KnockBack, Stuck, Dizzy or a plain hurt trigger, and
 * the attack chains return through PrepareState, InScreenState or ChooseNextAttack to start again.
 */
using UnityEngine;

public class Wizard : BaseEnemy {

	/// <summary>
	/// The integer values travel through AttackController as attackModeIndex and as the terminal
	/// index, and ChooseNextAttack casts the returned index back. The numbers must stay aligned
	/// with configured patterns, and an index with no case here only logs a warning.
	/// </summary>
	public enum AttackMode {
		Null = -1,
		Shoot = 0,
		Boost = 1,
		BoostWithThrow = 2,
		Release = 3,
		Summon = 4,
		ChargeAttack = 5
	}

	[System.Serializable]
	public class AttackPattern {
		public AttackMode attackMode;
		[Range(0, 1)]
		public float probability = 1;
	}

	[System.Serializable]
	public class AttackConfig: AttackController.AttackConfig {
		public AttackPattern[] attackPatterns;
		public AttackMode terminal = AttackMode.Null;
	}
	public AttackConfig attackConfig;

	[System.Serializable]
	public class ShootData {
		public Transform shootPoint;
		public int shootNumberMin = 0;
		public int shootNumberMax = 0;
		public float shootAngleRandom = 0;
		public float cooldown = 0;
		public float preShootTime = 0;
		public float postShootTime = 0;
		public Vector2 aimOffset;
		public GameObject shootFx;
		public GameObject prepareFx;
		public GameObject[] fireballPrefabs;
		/// <summary>
		/// Unity does not serialize internal fields, so this never comes from the inspector.
		/// PreShootState rolls it each round as Random.Range(min, max + 1), so min 2 and max 4 give
		/// 2, 3 or 4 shots.
		/// </summary>
		internal int shootNumber = 0;
	}
	public ShootData shootData;

	[System.Serializable]
	public class BoostData {
		public EnemyWeapon attackBox;
		public float attackScale = 2f;
		public float boostingTime = 0;
		public float postBoostTime = 0;
		public float postBoostDistance = 0;
		public float boostDistance = 40f;
		public Vector2 positionOffset = new Vector2(15, 1);
		public GameObject boostFx;
	}
	public BoostData boostData;

	[System.Serializable]
	public class BoostThrowData {
		public int releaseNumberMin = 2;
		public int releaseNumberMax = 4;
		public int numberInGroup = 2;
		public float stabSpacing = 2f;
		public Vector2 startDistanceRange;
		public Vector2 groupSpacingRange;
		public GameObject releaseFxPrefab;
		public GameObject[] stabPrefabs;
	}
	public BoostThrowData boostThrowData;

	[System.Serializable]
	public class DizzyData {
		public float duration = 4;
		public Vector2 distanceRange = new Vector2(3,5);
		public LayerMask groundLayerMask;
		public GameObject dizzySprite;
		public KnockBackData dizzyKnockback;
		[Range(0, 1)]
		public float probability = 0.5f;
		public float detectionDepth = 2;
	}
	public DizzyData dizzyData;

	[System.Serializable]
	public class ReleaseData {
		public int releaseNumber = 3;
		public int numberInGroup = 2;
		public float spacingRandom = 0;
		public float preReleaseTime = 1;
		public float coolDown = 3;
		public float postReleaseTime = 1;
		public float distance = 10;
		public float spacing = 5f;
		public GameObject shootFx;
		public GameObject prepareFx;
		public GameObject releaseFxPrefab;
		public GameObject[] stabPrefabs;
	}
	public ReleaseData releaseData;

	[System.Serializable]
	public class SummonData {
		public Transform blackHolePoint;
		public GameObject blackHolePrefab;
		public GameObject prepareFx;
		public GameObject wizardShieldFx;
		public GameObject destroyShieldFx;
		public float duration = 30;
		public float prepareTime = 2;
		public float spawnPeroid = 3;
		public float minDistance = 2;
	}
	public SummonData summonData;

	[System.Serializable]
	public class ChargeAttackData {
		public EnemyWeapon attackBox;
		public Shield shield; 
		public Vector2 positionOffset;
		public GameObject chargeFx;
		public GameObject attackFx;
		public float chargeDuration = 10;
		public float attackScale = 2;
	}
	public ChargeAttackData chargeAttackData;

	[System.Serializable]
	public class KnockBackData {
		public float xSpeed = 0;
		public float ySpeed = 0;
		public float gravity = 0;
		public float duration = 1;
		public float groundDetectionTime = 0;
	}
	public KnockBackData knockback;

	[System.Serializable]
	public class WeakData {
		public GameObject weakFx;
		public DropController weakDrop;
	}
	public WeakData weakData;

	// refernce point distance to character
	public float referenceDistance = 0;
	/// <summary>
	/// Copied once into inScreenOffset in OnAwake. InScreenState starts this far to the right of
	/// the reference point and slides in over inScreenTime seconds.
	/// </summary>
	public float inScreenDistance = 0;

	/// <summary>
	/// attackCooldown is how long PrepareState waits before choosing an attack. inScreenTime is the
	/// length of the slide-in lerp.
	/// </summary>
	public float attackCooldown = 4;
	public float inScreenTime = 1;

	/// <summary>
	/// ChangeHeight adds a random value from this range to startHeight. With startHeight 5 and (-1,
	/// 1), dynamicHeight lands anywhere in 4..6.
	/// </summary>
	public Vector2 heightRange = new Vector2(-1, 1);

	public GameObject deathFx;
	
	public Transform explosionPoint;
	public GameObject explosionPrefab;

	public DropController hurtDrop;

	/// <summary>
	/// Fetched in OnStart. Every position, speed and spawn point below is measured from this
	/// character.
	/// </summary>
	private MainCharacter target;
	/// <summary>
	/// Captured from the current y each time IdleState is entered, and used as the base for
	/// ChangeHeight.
	/// </summary>
	private float startHeight;
	private float dynamicHeight;
	private bool hurtFlag = false;

	/// <summary>
	/// Set by QuitBattle but read only by PrepareState, so a quit takes effect at the next
	/// PrepareState rather than mid-attack.
	/// </summary>
	private bool quitFlag = false;
	/// <summary>
	/// Chosen in ChooseNextAttack and read by BoostingState.OnEnter to decide whether stabs are
	/// thrown during the dash.
	/// </summary>
	private bool boostThrow;

	private Renderer[] modelRenderers;
	private EnemyHealth healthBar;
	private AttackController attackController;
	/// <summary>
	/// Count finished shoot and release animations within the current round. PreShootState and
	/// PreReleaseState reset them.
	/// </summary>
	private int shootCounter = 0;
	private int releaseCounter = 0;

	/// <summary>
	/// Rebuilt in every OnUpdate as (character x + referenceDistance, dynamicHeight, 0), so it
	/// travels with the character and reflects ChangeHeight only from the next frame.
	/// </summary>
	private Vector3 referencePosition;
	private Vector3 inScreenOffset;
	private Vector3 postBoostOffset;

	/// <summary>
	/// Shared by DizzyIdleState and DizzyHurtState, so time spent in the hurt animation counts
	/// toward dizzyData.duration. DizzyState.OnEnter resets it.
	/// </summary>
	private float dizzyTimer = 0;
	/// <summary>
	/// Rolled once per DizzyState entry from dizzyData.distanceRange. GetTargetMovement uses it as
	/// the gap the dazed wizard keeps ahead of the character.
	/// </summary>
	private float dizzyDistance = 0;

	private float groundHeight = 0;	// projected height

	/// <summary>
	/// Kept so ChangeToMoveState can set its destination before entering it.
	/// </summary>
	private MoveState moveState;

	/// <summary>
	/// The previous fireball prefab index, passed to GetUniqueRandom. PreShootState resets it to -1
	/// at the start of every round.
	/// </summary>
	private int lastFireballIndex = -1;

	/// <summary>
	/// Hashes of animator states, bound to layers in OnStart and polled by the states through
	/// animatorStateController.
	/// </summary>
	protected static readonly int OutScreenAnimatorState = Animator.StringToHash("OutScreen");
	protected static readonly int ShootAnimatorState = Animator.StringToHash("Shoot");
	protected static readonly int SummonAnimatorState = Animator.StringToHash("Summon");
	protected static readonly int ThrowPrepareAnimatorState = Animator.StringToHash("ThrowPrepare");
	protected static readonly int PreBoostAnimatorState = Animator.StringToHash("PreBoost");
	protected static readonly int ChargeAttackAnimatorState = Animator.StringToHash("ChargeAttack");
	protected static readonly int FuryAnimatorState = Animator.StringToHash("Fury");

	/// <summary>
	/// True only during the charging sub-state of the charge attack.
	/// </summary>
	public override bool IsComboTarget{
		get{
			return CurrentStateName == "ChargeAttackState::ChargingState";
		}
	}

	/// <summary>
	/// True only while the dash itself runs, not during its wind-up or return.
	/// </summary>
	public override bool IsCounterTarget{
		get{
			return CurrentStateName == "BoostState::BoostingState";
		}
	}

	/// <summary>
	/// Registers only the top-level states. The Boost, Dizzy and ChargeAttack sub-states are
	/// created inside their composite constructors.
	/// </summary>
	protected override void OnAwake () {
		enemyType = EnemyType.Wizard;

		modelRenderers = GetComponentsInChildren<Renderer>();
		healthBar = GetComponentInChildren<EnemyHealth>();
		attackController = GetComponent<AttackController>();
		var stateList = new System.Collections.Generic.List<IState>(); 
		stateList.Add(new IdleState(this, hsm));
		stateList.Add(new OutScreenState(this, hsm));
		stateList.Add(new InScreenState(this, hsm));
		stateList.Add(new PrepareState(this, hsm));
		stateList.Add(new DeadState(this, hsm));
		stateList.Add(new PreShootState(this, hsm));
		stateList.Add(new ShootState(this, hsm));
		stateList.Add(new ShootWaitState(this, hsm));
		stateList.Add(new PostShootState(this, hsm));
		stateList.Add(new BoostState(this, hsm));
		stateList.Add(new KnockBackState(this, hsm));
		stateList.Add(new EndState(this, hsm));
		stateList.Add(new StuckState(this, hsm));
		stateList.Add(new DizzyState(this, hsm));
		stateList.Add(new PreReleaseState(this, hsm));
		stateList.Add(new ReleaseState(this, hsm));
		stateList.Add(new ReleaseWaitState(this, hsm));
		stateList.Add(new PostReleaseState(this, hsm));
		stateList.Add(new PreSummonState(this, hsm));
		stateList.Add(new SummonState(this, hsm));
		stateList.Add(new ChargeAttackState(this, hsm));
		stateList.Add(new TurnFuryState(this, hsm));
		stateList.Add(new PreBoostThrowState(this, hsm));
		moveState = new MoveState(this, hsm);
		stateList.Add(moveState);
		hsm.Init(stateList, "IdleState");

		// Computed once from the inspector values, so changing inScreenDistance later has no
		// effect on the slide-in.
		inScreenOffset = new Vector3(inScreenDistance, 0, 0);
		postBoostOffset = new Vector3(boostData.postBoostDistance, 0, 0);

		// Runs after the state list is built, so the controller is ready before OnStart calls
		// attackController.ResetAttack.
		InitAttack();
	}

	protected override void OnStart () {
		// start manually
		quitFlag = false;
		attackController.ResetAttack();

		// Layer 2 is bound to hurt and dead, and layer 1 to the attack and screen-transition
		// states. OutScreenState.OnExit resets layer 1 accordingly.
		animatorStateController.BindTagLayer(ChargeAttackAnimatorState, 1);
		animatorStateController.BindTagLayer(HurtAnimatorState, 2);
		animatorStateController.BindTagLayer(DeadAnimatorState, 2);
		animatorStateController.BindTagLayer(OutScreenAnimatorState, 1);
		animatorStateController.BindTagLayer(ShootAnimatorState, 1);
		animatorStateController.BindTagLayer(SummonAnimatorState, 1);
		animatorStateController.BindTagLayer(ThrowPrepareAnimatorState, 1);
		animatorStateController.BindTagLayer(PreBoostAnimatorState, 1);
		animatorStateController.BindTagLayer(FuryAnimatorState, 1);

		target = MainCharacter.GetInstance();
		EnableRenderers(true);
		EnableBoostAttackBox(false);
		DisableWeaponCollider();

		// The shield's HP comes from equipment.shield, and it starts disabled until ChargingState
		// turns it on.
		if (chargeAttackData.shield) {
			chargeAttackData.shield.maxHP = equipment.shield;
			chargeAttackData.shield.EnableShield(false);
		}

		// Boost hit damage is attack times attackScale. For example, attack 10 with scale 2 gives
		// 20.
		boostData.attackBox.damagePoint = equipment.attack * boostData.attackScale;
		boostData.attackBox.owner = this.gameObject;

		if (chargeAttackData.attackBox) {
			chargeAttackData.attackBox.damagePoint = equipment.attack * chargeAttackData.attackScale;
			chargeAttackData.attackBox.owner = this.gameObject;
		}

		// find ground
		Vector3 p = GetProjectedPosition();
		// If the downward raycast misses, GetProjectedPosition returns the wizard's own position,
		// so groundHeight becomes its current y.
		groundHeight = p.y;

		// make sure that all reset is performed before state machine start
		hsm.ForceChangeState("IdleState");

		// Refreshes the drop data passed to this controller on every start, so hurt drops begin
		// from a fresh state.
		if (hurtDrop) {
			hurtDrop.RefreshData(true);
		}
	}

	protected override void OnUpdate () {
		// Summon states use their own pacing. In crush mode the wizard keeps up only while the
		// black-hole point is at most minDistance ahead of the character; otherwise it stands
		// still and the character closes in. Outside crush mode it runs moveSpeed faster than the
		// character while less than referenceDistance ahead, and matches its speed otherwise.
		if (CurrentStateName == "SummonState" || CurrentStateName == "PreSummonState") {
			float targetSpeed = 0;
			if (target.CrushMode) {
				Vector3 dist = (summonData.blackHolePoint.position - target.transform.position);
				if (dist.x <= summonData.minDistance) {
					targetSpeed = target.Speed;
				}
			} else{
				Vector3 dist = this.transform.position - target.transform.position;
				if (dist.x < referenceDistance) {
					targetSpeed = target.Speed + moveSpeed;
				} else {
					targetSpeed = target.Speed;
				}
			}
			Vector3 targetMovement = new Vector3(targetSpeed, 0, 0) * Time.deltaTime;
			this.transform.position += targetMovement;
		}
		else if (CurrentStateName != "IdleState") {
			Vector3 targetMovement = GetTargetMovement();
			this.transform.position += targetMovement;
		}

		// Runs after this frame's movement, so states read a reference point based on the
		// character's current x.
		UpdateReferencePoint();
	}

	private void InitAttack() {
		// Converts each inspector entry into a controller pattern by index. An empty array hands
		// the controller zero patterns.
		int count = attackConfig.attackPatterns.Length;
		AttackController.Pattern[] patterns = new AttackController.Pattern[count];
		for (int i = 0; i < count; i++) {
			AttackPattern pattern = attackConfig.attackPatterns[i];
			patterns[i] = new AttackController.Pattern(){
				attackModeIndex = (int)pattern.attackMode,
				probability = pattern.probability
			};
		}
		attackController.InitAttack(this, attackConfig, patterns, (int)attackConfig.terminal);
	}

	private void ChooseNextAttack() {
		// Fury entry takes priority over any attack. TurnFuryState calls this method again once
		// the Fury animation ends.
		if (attackController.CheckFuryEnter()) {
			attackController.SetFuryMode(true);
			hsm.ChangeState("TurnFuryState", false);
		}
		else {
			AttackMode mode = (AttackMode)attackController.GetNextAttack();
			switch (mode) {
			case AttackMode.Shoot:
				hsm.ChangeState("PreShootState", true);
				break;
			// Both boost variants first fly through MoveState to positionOffset from the
			// character. Only the next state differs: straight into BoostState, or through the
			// throw wind-up.
			case AttackMode.Boost:
				boostThrow = false;
				ChangeToMoveState(CalculatePosition(boostData.positionOffset), "BoostState");
				break;
			case AttackMode.BoostWithThrow:
				boostThrow = true;
				ChangeToMoveState(CalculatePosition(boostData.positionOffset), "PreBoostThrowState");
				break;
			case AttackMode.Release:
				hsm.ChangeState("PreReleaseState", true);
				break;
			case AttackMode.Summon:
				hsm.ChangeState("PreSummonState", true);
				break;
			case AttackMode.ChargeAttack:
				ChangeToMoveState(CalculatePosition(chargeAttackData.positionOffset), "ChargeAttackState");
				break;
			// An unknown mode only logs a warning and leaves the current state unchanged.
			default:
				GameDebug.LogWarning("Invalid attack mode " + mode, this.gameObject);
				break;
			}
		}
	}

	// ++++++++++++++++++++++++++++++ position helper methods ++++++++++++++++++++++++++++

	private Vector3 GetProjectedPosition() {
		// Casts straight down without a length limit against the ground mask. On a miss it returns
		// the wizard's own position.
		RaycastHit hit;
		bool found = Physics.Raycast(transform.position, Vector3.down, out hit, Mathf.Infinity, dizzyData.groundLayerMask);
		if (found) {
			return hit.point;
		} else {
			return transform.position;
		}
	}

	/// <summary>
	/// x follows the character and y follows groundHeight, with z fixed at 0. Character x 100,
	/// offset (15, 1) and groundHeight 0 give (115, 1, 0).
	/// </summary>
	private Vector3 CalculatePosition(Vector2 offset) {		// offset is related to character
		Vector3 position = Vector3.zero;
		position.x = target.transform.position.x + offset.x;
		position.y = groundHeight + offset.y;
		return position;
	}

	/// <summary>
	/// SetTarget must run before the state change, because MoveState.OnEnter computes its duration
	/// from the destination stored here.
	/// </summary>
	private void ChangeToMoveState(Vector3 targetPosition, string nextState) {
		moveState.SetTarget(targetPosition, nextState);
		hsm.ChangeState("MoveState", true);
	}

	// ++++++++++++++++++++++++++++++ general methods ++++++++++++++++++++++++++++++

	private void StartMove() {
		// Returns early once started or dead, so PrepareState is entered at most once through this
		// path.
		if (startFlag || deadFlag) {
			return;
		}
		
		hsm.ChangeState("PrepareState", true);

		startFlag = true;
	}

	// ++++++++++++++++++++++++++++++ animation event methods ++++++++++++++++++++++++++++++

	private void EnableRenderers(bool enabled) {
		foreach (Renderer renderer in modelRenderers) {
			renderer.enabled = enabled;
		}
	}

	/// <summary>
	/// The same callback serves three states. It spawns a fireball, a black hole or obstacles
	/// depending on the current state name, and does nothing in any other state.
	/// </summary>
	private void Shoot() {
		if (CurrentStateName == "ShootState") {
			ShootFireball();
		}
		else if (CurrentStateName == "SummonState") {
			CreateBlackHole();
		}
		else if (CurrentStateName == "ReleaseState") {
			ReleaseObstacle();
		}
	}

	/// <summary>
	/// Only the name "ChargeAttackFx" has an effect. Any other name is ignored.
	/// </summary>
	private void PlayFx(string name) {
		if (name == "ChargeAttackFx") {
			PlayParticle(chargeAttackData.attackFx);
		}
	}

	private void ShootFireball() {
		if (enableDebug) {
			GameDebug.Log("Shoot bullet", this.gameObject);
		}
		PlayParticle(shootData.shootFx);
		 
		// Aims from the shoot point at the character plus aimOffset. Then it turns the direction
		// about z by a random angle within ±shootAngleRandom degrees; a roll of 10 turns it 10
		// degrees counterclockwise.
		Vector3 fireballDirection = (target.transform.position + (Vector3)shootData.aimOffset - shootData.shootPoint.transform.position).normalized;
		// make direction random
		float shootAngle = Random.Range(-shootData.shootAngleRandom, shootData.shootAngleRandom);
		Quaternion shootQuaternion = Quaternion.Euler(0, 0, shootAngle);
		fireballDirection = shootQuaternion * fireballDirection;
		
		// Rotates Vector3.left onto the flight direction, so fireball prefabs are expected to face
		// left at rest.
		Quaternion direction = Quaternion.FromToRotation(Vector3.left, fireballDirection);
		if (enableDebug) {
			Debug.DrawRay(shootData.shootPoint.transform.position, fireballDirection * 20, Color.red, 1f, false);
		}
		
		var bulletIndex = GameHelper.GetUniqueRandom(0, shootData.fireballPrefabs.Length, lastFireballIndex);
		GameObject bulletObject = Instantiate(shootData.fireballPrefabs[bulletIndex], shootData.shootPoint.transform.position, direction) as GameObject;
		lastFireballIndex = bulletIndex;
		EnemyBullet bullet = bulletObject.GetComponent<EnemyBullet>();
		bullet.damagePoint = equipment.attack;
		
		// Speed comes from the prefab's EnemyBullet, and only the direction is set here.
		bullet.velocity = fireballDirection * bullet.speed;
	}

	private void CreateBlackHole() {
		if (enableDebug) {
			GameDebug.Log("Call Black Hole", this.gameObject);
		}

		// Parented to blackHolePoint so the hole follows that transform. Its lifetime, spawn
		// period and HP are copied from summonData and equipment.shield.
		GameObject blackHoleObject = Instantiate(summonData.blackHolePrefab, summonData.blackHolePoint.transform.position, Quaternion.identity) as GameObject;
		blackHoleObject.transform.parent = summonData.blackHolePoint;

		BlackHole blackHole = blackHoleObject.GetComponent<BlackHole>();
		blackHole.duration = summonData.duration;
		blackHole.spawnPeroid = summonData.spawnPeroid;
		blackHole.owner = transform.gameObject;
		blackHole.hp = equipment.shield;
	}

	private void ReleaseObstacle() {
		if (enableDebug) {
			GameDebug.Log("Release Obstacle", this.gameObject);
		}

		// Obstacle i goes at character x + distance + i × spacing + jitter. With character x 50,
		// distance 10, spacing 5 and no jitter, two obstacles land at 60 and 65, starting from the
		// wizard's height.
		for (int i = 0; i < releaseData.numberInGroup; i++) {
			float randomSpacing = i * releaseData.spacing + Random.Range(-releaseData.spacingRandom, releaseData.spacingRandom);
			float distance = target.transform.position.x + releaseData.distance + randomSpacing;
			Vector3 startPosition = new Vector3(distance, transform.position.y, 0);

			CreateObstacle(startPosition, releaseData.stabPrefabs, releaseData.releaseFxPrefab);
		}
	}

	/// <summary>
	/// Drops a ray from startPosition to find the ground. If nothing is hit, no obstacle or effect
	/// is spawned for that slot.
	/// </summary>
	private void CreateObstacle(Vector3 startPosition, GameObject[] prefabs, GameObject fxPrefab) {
		RaycastHit hit;
		bool found = Physics.Raycast(startPosition, Vector3.down, out hit, Mathf.Infinity, dizzyData.groundLayerMask);
		if (found) {
			Vector3 position = hit.point;
			int index = Random.Range(0, prefabs.Length);
			GameObject prefab = prefabs[index];
			GameObject stabObject = Instantiate(prefab, position, Quaternion.identity) as GameObject;
			
			// set damage, should be done by animator parameter
			WizardObstacle wo = stabObject.GetComponent<WizardObstacle>();
			wo.damagePoint = equipment.attack;

			if (fxPrefab) {
				// The effect keeps its prefab offset, because the hit point is added to its
				// spawned position instead of replacing it.
				GameObject fx = GameObject.Instantiate(fxPrefab) as GameObject;
				fx.transform.position += position;
			}
		}
	}

	/// <summary>
	/// Switching to DizzyState leaves SummonState, in which Damage otherwise ignores every hit.
	/// </summary>
	private void DestroyBlackHole() {
		PlayParticle(summonData.destroyShieldFx);
		hsm.ChangeState("DizzyState", true);
	}

	/// <summary>
	/// Clears every pending trigger so one queued before an interruption cannot fire after the new
	/// state's trigger. It then defers to the base ResetAnimator.
	/// </summary>
	private void ResetAnimation() {
		animator.ResetTrigger("Shoot");
		animator.ResetTrigger("Hurt");
		animator.ResetTrigger("Dead");
		animator.ResetTrigger("Summon");
		animator.ResetTrigger("OutScreen");
		animator.ResetTrigger("StartBoost");
		animator.ResetTrigger("EndBoost");
		animator.ResetTrigger("StartStuck");
		animator.ResetTrigger("EndStuck");
		animator.ResetTrigger("KnockBack");
		animator.ResetTrigger("Prepare");
		animator.ResetTrigger("StartDizzy");
		animator.ResetTrigger("EndDizzy");
		animator.ResetTrigger("Summon");
		animator.ResetTrigger("StartCharge");
		animator.ResetTrigger("EndCharge");
		animator.ResetTrigger("Fury");
		animator.ResetTrigger("Throw");
		ResetAnimator();
	}

	private void EnableHealthBar(bool flag) {
		if (healthBar) {
			healthBar.gameObject.SetActive(flag);
		}
	}

	private void QuitBattle() {
		// Has no effect once dead. Otherwise it only raises the flag that PrepareState checks.
		if (CurrentStateName == "DeadState") {
			return;
		}

		quitFlag = true;
	}

	private void Damage(DamageArgs args) {	// lose flow motion when attack box also has RigidBody, fixed when removed

		// killed or end sequence, ignore attack
		bool fsmIsDead = CurrentStateName == "DeadState" || CurrentStateName == "EndState" || CurrentStateName == "OutScreenState";
		
		// Hits are dropped entirely, without sound, during summon, anywhere inside the
		// charge-attack composite, and while in fury mode.
		if (fsmIsDead || deadFlag || CurrentStateName == "SummonState" || hsm.CurrentState.Name == "ChargeAttackState" || attackController.FuryMode) {
			return;
		}

		// A boost hit on a stuck wizard restarts the stuck timer even when the later checks
		// discard its damage.
		if (args.type == DamageType.Boost && CurrentStateName == "StuckState") {
			ResetStuckTimer();
		}

		// The hurt sound plays before the bullet, invincibility and boost filters, so it can sound
		// for hits that deal no damage.
		PlayHurtSfx(args, isInvincible);

		if (args.type == DamageType.Bullet && hsm.CurrentState.Name == "BoostState") {
			return;
		}

		// While invincible, only hits that carry the KnockBack effect get through.
		if (isInvincible && !args.CheckDamageEffect(DamageEffect.KnockBack)) {
			return;
		}

		// Hits of the default damage type do nothing during the dash or its return.
		if (args.type == default(DamageType)) {
			if (hsm.CurrentStateName == "BoostState::BoostingState" || hsm.CurrentStateName == "BoostState::PostBoostState") {
				return;
			}
		}

		CalculateDamage(args);
		hp -= args.damage;

		if (enableDebug) {
			GameDebug.Log(this.gameObject.name + " get damage: " + args.damage + ", type = " + args.type);
		}

		OnDamage(args);

		// Death bypasses transition rules with ForceChangeState, and deadFlag stops any later hit
		// at the first check.
		if (hp <= 0) {
			deadFlag = true;
			
			if (deadDrop) {
				deadDrop.Drop();
			}

			hsm.ForceChangeState("DeadState");
		} else {

			if (hurtDrop) {
				hurtDrop.Drop();
			}

			StartInvincible();

			// dizzy state will produce a sudden hurt before this, discard, wait for end of dizzy state
			if (hsm.CurrentStateName == "DizzyState::DizzyIdleState") {
				hsm.ChangeState("DizzyState::DizzyHurtState");
			}
			else if (args.type == DamageType.Boost) {
				if (args.CheckDamageEffect(DamageEffect.KnockBack)) {
					hsm.ChangeState("KnockBackState");
				} else {
					if (CurrentStateName != "StuckState") {
						hsm.ChangeState("StuckState");
					}
				}
			}
			else if (args.type == DamageType.CounterAttack) {
				if (hsm.CurrentState.Name != "DizzyState") {
					if (GameHelper.TestProbability(dizzyData.probability)) {
						ChangeStatusEffect(EnemyStatusEffect.Dizzy);
					} else {
						hsm.ChangeState("KnockBackState");
					}
				}
			}
			else if (args.type == DamageType.Bullet && args.actionType == DamageActionType.Shoot) {
				if (hsm.CurrentState.Name != "DizzyState") {
					if (GameConfig.GetInstance().TestProbability(GameSettingItem.ShootDizzyProbability)) {
						ChangeStatusEffect(EnemyStatusEffect.Dizzy);
					} else {
						animator.SetTrigger("Hurt");	// only hurt animation
					}
				}
			}
			else {
				animator.SetTrigger("Hurt");
			}
		}
	}

	// ++++++++++++++++++++++++++++++ move helper methods ++++++++++++++++++++++++++++++

	private void UpdateReferencePoint() {
		// x follows the character, y follows the height chosen by ChangeHeight, and z is held at
		// 0.
		referencePosition.x = target.transform.position.x + referenceDistance;
		referencePosition.y = dynamicHeight;
		referencePosition.z = 0;
	}

	/// <summary>
	/// Returns only an x displacement for this frame. At speed 8 with a 0.02 s frame, that is 0.16
	/// units.
	/// </summary>
	private Vector3 GetTargetMovement() {
		float targetSpeed = 0;
		if (hsm.CurrentState.Name == "DizzyState") {
			// After landing, the dazed wizard waits until it is within dizzyDistance ahead of the
			// character and then keeps pace, holding about that gap.
			if (hsm.CurrentStateName == "DizzyState::DizzyFloatingState") {
				targetSpeed = target.Speed;
			} else {
				Vector3 dist = this.transform.position - target.transform.position;
				if (dist.x <= dizzyDistance) {
					targetSpeed = target.Speed;
				}
			}
		}
		else if (CurrentStateName == "StuckState") {
			targetSpeed = target.Speed;
		}
		else if (target.CrushMode) {
			if (CurrentStateName == "BoostState::PreBoostState" || hsm.CurrentState.Name == "ChargeAttackState") {
				targetSpeed = target.Speed;
			} else {
				targetSpeed = moveSpeed;
			}
		} else {
			// Outside crush mode it follows the character's boost controller speed.
			targetSpeed = target.BoostController.MoveSpeed;
		}
		Vector3 targetMovement = new Vector3(targetSpeed, 0, 0) * Time.deltaTime;
		return targetMovement;
	}

	private void ChangeHeight() {
		dynamicHeight = startHeight + Random.Range(heightRange.x, heightRange.y);
		if (enableDebug) {
			GameDebug.Log("Changed height to " + dynamicHeight, this.gameObject);
		}
	}

	private void EnableBoostAttackBox(bool enabled) {
		if (enabled) {
			boostData.attackBox.GetComponent<Collider>().enabled = true;
			// Woken after enabling so a resting body picks up contacts on the newly enabled
			// collider.
			boostData.attackBox.GetComponent<Rigidbody>().WakeUp();	// wake up collider
		} else {
			boostData.attackBox.GetComponent<Collider>().enabled = false;
		}
	}

	/// <summary>
	/// Both weapon helpers do nothing when the charge attack box is unassigned.
	/// </summary>
	private void EnableWeaponCollider() {
		if (chargeAttackData.attackBox) {
			chargeAttackData.attackBox.GetComponent<Collider>().enabled = true;
			chargeAttackData.attackBox.GetComponent<Rigidbody>().WakeUp();	// wake up collider
		}
	}

	private void DisableWeaponCollider() {
		if (chargeAttackData.attackBox) {
			chargeAttackData.attackBox.GetComponent<Collider>().enabled = false;
		}
	}

	void ShieldBroken() {
		if (enableDebug) {
			GameDebug.Log("Shield broken");
		}
		// Marks the Weak effect. DizzyState and DizzyHurtState check it to play the weak effect
		// and trigger the weak drop.
		ChangeStatusEffect(EnemyStatusEffect.Weak);
	}

	// ++++++++++++++++++++++++++++++ state ++++++++++++++++++++++++++++++

	class IdleState: State<Wizard> {
		public IdleState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{}
		
		public override void OnEnter() {
			owner.startHeight = owner.transform.position.y;
			owner.dynamicHeight = owner.startHeight;
		}
	}

	/// <summary>
	/// Plays the exit animation with the collider off, then destroys the enemy once that animation
	/// reaches 90%.
	/// </summary>
	class EndState: State<Wizard> {
		public EndState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{}
		
		public override void OnEnter() {
			owner.animator.SetTrigger("OutScreen");
			
			// disable collider
			owner.GetComponent<Collider>().enabled = false;
		}
		
		public override void Update() {
			if (owner.animatorStateController.CheckAnimatorStateTime(OutScreenAnimatorState, 0.9f)) {
				owner.DestroyEnemy();
			}
		}
	}

	/// <summary>
	/// Hides the health bar and disables the collider while the exit animation runs. It moves on to
	/// InScreenState at 90% of that animation.
	/// </summary>
	class OutScreenState: State<Wizard> {
		public OutScreenState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{}
		
		public override void OnEnter() {
			owner.animator.SetTrigger("OutScreen");
			
			// disable collider
			owner.GetComponent<Collider>().enabled = false;

			owner.EnableHealthBar(false);
		}

		/// <summary>
		/// Snaps layer 1 back to its empty state and hides the model, so InScreenState can place
		/// the wizard off to the side before showing it.
		/// </summary>
		public override void OnExit() {
			// sudden enable to reduce time
			owner.animator.Play("New State", 1);
			owner.EnableRenderers(false);
			owner.GetComponent<Collider>().enabled = true;

			owner.EnableHealthBar(true);
		}
		
		public override void Update() {
 			if (owner.animatorStateController.CheckAnimatorStateTime(OutScreenAnimatorState, 0.9f)) {
				hsm.ChangeState("InScreenState", true);
			}
		}
	}
	
	/// <summary>
	/// Slides from the reference point plus inScreenOffset to the reference point over
	/// inScreenTime. Both ends move with the character, and Vector3.Lerp clamps factor at 1. With
	/// an offset of 10 and a time of 1, the wizard is 5 units right of the reference at 0.5 s.
	/// </summary>
	class InScreenState: State<Wizard>	{
		public InScreenState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{}
		
		private float timer;

		private bool firstUpdate;
		
		public override void OnEnter() {
			owner.ChangeHeight();
			timer = 0;
			firstUpdate = true;

			owner.transform.position = owner.referencePosition + owner.inScreenOffset;
		}

		public override void Update() {
			timer += Time.deltaTime;
			float factor = timer / owner.inScreenTime;
			Vector3 a = owner.referencePosition + owner.inScreenOffset;
			Vector3 b = owner.referencePosition;
			Vector3 p = Vector3.Lerp(a, b, factor);
			owner.transform.position = p;

			// Renderers come back only after the first lerp step, so the jump to the start
			// position is never seen.
			if (firstUpdate) {
				owner.EnableRenderers(true);
				firstUpdate = false;
			}

			if (timer > owner.inScreenTime) {
				owner.ChooseNextAttack();
			}
		}
	}

	// --------------------------------------------------

	class ShootState: State<Wizard>	{
		public ShootState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{}

		public override void OnEnter() {
			owner.animator.SetTrigger("Shoot");

			if (GameData.GetInstance()) {
				GameData.GetInstance().HintInfor = HintController.HintType.Boss_Attack;
			}
		}

		public override void OnExit() {
			if (AudioManager.GetInstance()) {
				AudioManager.GetInstance().PlayAudio("WizardFireRelease");
			}
		}

		public override void Update() {
			if (owner.animatorStateController.CheckAnimatorStateExit(ShootAnimatorState)) {
				owner.shootCounter++;
				// At least one shot always happens: with shootNumber 0 or 1 the counter reaches 1
				// and moves straight on. With 3, the sequence is shoot, wait, shoot, wait, shoot,
				// then PostShootState.
				if (owner.shootCounter >= owner.shootData.shootNumber) {
					hsm.ChangeState("PostShootState", true);
				} else {
					hsm.ChangeState("ShootWaitState", true);
				}
			}
		}
	}
	
	class ShootWaitState: State<Wizard>	{
		public ShootWaitState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{}

		private float timer = 0;
		
		public override void OnEnter() {
			timer = 0;
		}
		
		public override void Update() {
			timer += Time.deltaTime;
			if (timer > owner.shootData.cooldown) {
				hsm.ChangeState("ShootState", true);
			}
		}
	}
	
	/// <summary>
	/// Snaps to the reference point, resets per-round counters, and rolls this round's shot count
	/// before the windup.
	/// </summary>
	class PreShootState: State<Wizard>	{
		public PreShootState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{}
		
		private float timer;
		
		public override void OnEnter() {
			timer = 0;
			owner.animator.SetTrigger("Prepare");
			owner.PlayParticle(owner.shootData.prepareFx);
			owner.transform.position = owner.referencePosition;
			owner.shootCounter = 0;

			owner.lastFireballIndex = -1;
			owner.shootData.shootNumber = Random.Range(owner.shootData.shootNumberMin, owner.shootData.shootNumberMax + 1);
			
			if (AudioManager.GetInstance()) {
				AudioManager.GetInstance().PlayAudio("WizardFireHold", owner);
			}
		}
		
		public override void OnExit() {
			owner.StopParticle(owner.shootData.prepareFx);
			
			if (AudioManager.GetInstance()) {
				AudioManager.GetInstance().StopAudio("WizardFireHold", owner);
			}
		}

		public override void Update() {
			timer += Time.deltaTime;
			if (timer > owner.shootData.preShootTime) {
				hsm.ChangeState("ShootState", true);
			}
		}
	}
	
	/// <summary>
	/// Lerps from where the last shot ended to the moving reference point over postShootTime, then
	/// picks the next attack. A new height is rolled on entry.
	/// </summary>
	class PostShootState: State<Wizard>	{
		public PostShootState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{}
		
		private float timer;
		private Vector3 srcPosition;

		public override void OnEnter() {
			timer = 0;
			srcPosition = owner.transform.position;
			owner.ChangeHeight();

			if (AudioManager.GetInstance()) {
				AudioManager.GetInstance().PlayAudio("WizardFireRelease");
			}
		}

		public override void Update() {
			// reference point, fixed speed
			timer += Time.deltaTime;
			float factor = timer / owner.shootData.postShootTime;
			Vector3 a = owner.referencePosition;	// before update
			Vector3 p = Vector3.Lerp(srcPosition, a, factor);
			owner.transform.position = p;
			
			// move phase time
			if (timer > owner.shootData.postShootTime) {
				owner.ChooseNextAttack();
			}
		}
	}
	
	// --------------------------------------------------
	
	class PreBoostState: State<Wizard>	{
		public PreBoostState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{}
		
		public override void OnEnter() {
			owner.animator.SetTrigger("StartBoost");
		}
		
		public override void Update() {
			if (owner.animatorStateController.CheckAnimatorStateExit(PreBoostAnimatorState)) {
				hsm.ChangeState("BoostState::BoostingState", true);
			}
		}
	}

	/// <summary>
	/// The dash target is boostDistance left of the start. Both ends shift by GetTargetMovement
	/// each frame, so the dash is measured against the moving scene. Distance 40 over 0.5 s moves
	/// about 80 units per second relative to it.
	/// </summary>
	class BoostingState: State<Wizard> {
		public BoostingState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{}

		private float timer = 0;
		private Vector3 srcPosition;
		private Vector3 destPosition;

		public override void OnEnter() {
			timer = 0;
			srcPosition = owner.transform.position;
			destPosition = srcPosition;
			destPosition.x -= owner.boostData.boostDistance;

			owner.EnableBoostAttackBox(true);
			owner.PlayParticle(owner.boostData.boostFx);

			if (owner.boostThrow) {
				if (owner.enableDebug) {
					GameDebug.Log("Throw obstacles");
				}

				// if boost mode, ignore release data
				Wizard.BoostThrowData btd = owner.boostThrowData;
				int result = Random.Range(btd.releaseNumberMin, btd.releaseNumberMax + 1);
				float distance = Random.Range(btd.startDistanceRange.x, btd.startDistanceRange.y);
				distance = Mathf.Round(distance);	// make sure to be an integer (different from release data, x.x is OK)
				float position = owner.target.transform.position.x + distance;
				for (int i = 0; i < result; i++) {
					for (int j = 0; j < btd.numberInGroup; j++) {
						float deltaPosition = position + j * btd.stabSpacing;
						Vector3 startPosition = new Vector3(deltaPosition, owner.transform.position.y, 0);						
						owner.CreateObstacle(startPosition, btd.stabPrefabs, btd.releaseFxPrefab);
					}

					// next position
					float spacing = Random.Range(btd.groupSpacingRange.x, btd.groupSpacingRange.y);
					spacing = Mathf.Round(spacing);
					position += spacing;
				}
			}
		}

		public override void OnExit() {
			owner.EnableBoostAttackBox(false);
			owner.StopParticle(owner.boostData.boostFx);
		}

		public override void Update() {  // in crush mode, wizard will not stop
			timer += Time.deltaTime;

			Vector3 movement = owner.GetTargetMovement();
			srcPosition += movement;
			destPosition += movement;

			// boost weapon
			float factor = timer / owner.boostData.boostingTime;
			Vector3 newPosition = Vector3.Lerp(srcPosition, destPosition, factor);
			owner.transform.position = newPosition;

			// end boosting
			if (timer > owner.boostData.boostingTime) {
				hsm.ChangeState("BoostState::PostBoostState", true);
			}
		}
	}

	/// <summary>
	/// Glides back to the reference point over postBoostTime, then enters PrepareState, so
	/// attackCooldown passes before the next attack.
	/// </summary>
	class PostBoostState: State<Wizard> {
		public PostBoostState(Wizard owner, HierarchicalStateMachine hsm): base (owner, hsm)
		{}

		private float timer = 0;
		private Vector3 srcPosition;
		private Vector3 destPosition;

		public override void OnEnter() {
			timer = 0;
			srcPosition = owner.transform.position;
			destPosition = owner.referencePosition;

			owner.animator.SetTrigger("EndBoost");
		}

		public override void Update() {
			timer += Time.deltaTime;

			Vector3 movement = owner.GetTargetMovement();
			srcPosition += movement;
			destPosition += movement;

			// reference point, fixed speed
			float factor = timer / owner.boostData.postBoostTime;
			Vector3 newPosition = Vector3.Lerp(srcPosition, destPosition, factor);
			owner.transform.position = newPosition;

			// move phase time
			if (timer > owner.boostData.postBoostTime) {
				hsm.ChangeState("PrepareState", true);
			}
		}
	}
	
	/// <summary>
	/// Entered from MoveState or from PreBoostThrowState, and always starts in PreBoostState. The
	/// boost sound spans all three sub-states.
	/// </summary>
	class BoostState: CompositeState<Wizard>	{
		public BoostState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{ 
			var stateList = new System.Collections.Generic.List<IState>(); 
			stateList.Add(new PreBoostState(owner, hsm));
			stateList.Add(new PostBoostState(owner, hsm));
			stateList.Add(new BoostingState(owner, hsm));
			Init(stateList, "PreBoostState");
		}
		
		public override void OnEnter() {
			
			if (GameData.GetInstance()) {
				GameData.GetInstance().HintInfor = HintController.HintType.Boss_Attack;
			}
			
			if (AudioManager.GetInstance()) {
				AudioManager.GetInstance().PlayAudio("WizardBoost", owner);
			}
			
			base.OnEnter();
		}
		
		public override void OnExit() {
			if (AudioManager.GetInstance()) {
				AudioManager.GetInstance().StopAudio("WizardBoost", owner);
			}
			
			base.OnExit();
		}
	}

	// --------------------------------------------------

	class KnockBackState: State<Wizard>	{
		public KnockBackState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{}

		private float ySpeed = 0;
		private float timer = 0;

		public override void OnEnter() {
			timer = 0;

			ySpeed = owner.knockback.ySpeed;

			owner.ResetAnimation();
			owner.animator.SetTrigger("KnockBack");

			owner.StartInvincible();

			owner.StopParticle(owner.boostData.boostFx);
		}

		public override void Update() {

			ySpeed += owner.knockback.gravity * Time.deltaTime;
			Vector3 knockbackMovement = new Vector3(owner.knockback.xSpeed, ySpeed, 0) * Time.deltaTime;

			owner.transform.position += knockbackMovement;

			timer += Time.deltaTime;
			if (timer > owner.knockback.duration) {
				hsm.ChangeState("OutScreenState", true);
			}
		}
	}

	/// <summary>
	/// Snaps to the reference point and checks quitFlag on every frame before the cooldown, so a
	/// quit request beats the next attack.
	/// </summary>
	class PrepareState: State<Wizard> {
		public PrepareState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{}
		
		private float timer = 0;
		
		public override void OnEnter() {
			timer = 0;
			owner.transform.position = owner.referencePosition;
		}
		
		public override void Update() {
			if (owner.quitFlag) {
				hsm.ChangeState("EndState", true);
				return;
			}

			timer += Time.deltaTime;
			if (timer > owner.attackCooldown) {
				owner.ChooseNextAttack();
			}
		}
	}

	/// <summary>
	/// At 90% of the death animation it spawns the optional explosion at explosionPoint and calls
	/// KillEnemy(false). explosionPoint must be set whenever explosionPrefab is.
	/// </summary>
	class DeadState: State<Wizard> {
		public DeadState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{}

		public override void OnEnter() {
			owner.animator.SetTrigger("Dead");
			owner.PlayParticle(owner.deathFx);

			if (owner.IsBoss) {
				GameData.GetInstance().HintInfor = HintController.HintType.Boss_Dead;
				
				if (AudioManager.GetInstance()) {
					AudioManager.GetInstance().PlayAudio("BossDead");
				}
			}

			owner.UpdateStatistic();
		}

		public override void OnExit() {
			owner.StopParticle(owner.deathFx);
		}
		
		public override void Update() {
 			if (owner.animatorStateController.CheckAnimatorStateTime(DeadAnimatorState, 0.9f)) {
				if (owner.explosionPrefab) {		// explosionFx can be null
					GameObject explosionObject = GameObject.Instantiate(owner.explosionPrefab);
					explosionObject.transform.position = owner.explosionPoint.position;
				}
				owner.KillEnemy(false);		// don't need to destroy itself
				// skip remove in the list
			}
		}
	}

	/// <summary>
	/// stuckTimer is also reset by boost hits in Damage, so repeated boosting keeps the wizard
	/// stuck longer. Once StuckDuration passes, it is knocked back.
	/// </summary>
	class StuckState: State<Wizard> {
		public StuckState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{}
		
		public override void OnEnter() {
			owner.ResetAnimation();

			owner.ResetStuckTimer();
			owner.animator.SetTrigger("StartStuck");
			owner.animator.SetTrigger("StartColor");
		}
		
		public override void OnExit() {
			owner.animator.SetTrigger("EndStuck");
			owner.animator.SetTrigger("EndColor");
		}
		
		public override void Update() {
			owner.stuckTimer += Time.deltaTime;
			if (owner.stuckTimer > StuckDuration) {
				hsm.ChangeState("KnockBackState", true);
			}
		}
	}

	/// <summary>
	/// Starts the fury animation and status. When that animation exits, the next attack is chosen,
	/// and the fury status effect starts on leaving.
	/// </summary>
	class TurnFuryState: State<Wizard> {
		public TurnFuryState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{}

		public override void OnEnter() {
			owner.animator.SetTrigger("Fury");
			owner.TurnFuryStatus();
		}

		public override void Update() {
			if (owner.animatorStateController.CheckAnimatorStateExit(FuryAnimatorState)) {
				owner.ChooseNextAttack();
			}
		}

		public override void OnExit() {
			owner.StatusStart(EnemyStatusEffect.Fury);
		}
	}

	/// <summary>
	/// Plays the throw wind-up, then enters BoostState. boostThrow is already true, so
	/// BoostingState spawns the stabs.
	/// </summary>
	class PreBoostThrowState: State<Wizard> {
		public PreBoostThrowState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{}

		public override void OnEnter() {
			owner.animator.SetTrigger("Throw");
		}

		public override void Update() {
			if (owner.animatorStateController.CheckAnimatorStateExit(ThrowPrepareAnimatorState)) {
				hsm.ChangeState("BoostState", true);
			}
		}
	}

	/// <summary>
	/// Follows the same ballistic arc as KnockBackState using dizzyKnockback. The ground probe
	/// starts only after groundDetectionTime and reaches detectionDepth down; landing or the
	/// duration ends the fall.
	/// </summary>
	class DizzyFloatingState: State<Wizard> {
		public DizzyFloatingState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{}

		private float ySpeed = 0;
		private float timer = 0;
		
		public override void OnEnter() {
			timer = 0;
			
			ySpeed = owner.dizzyData.dizzyKnockback.ySpeed;
			owner.StartInvincible();
			owner.StopParticle(owner.boostData.boostFx);
		}
		
		public override void Update() {			
			ySpeed += owner.dizzyData.dizzyKnockback.gravity * Time.deltaTime;
			Vector3 knockbackMovement = new Vector3(owner.dizzyData.dizzyKnockback.xSpeed, ySpeed, 0) * Time.deltaTime;
			
			owner.transform.position += knockbackMovement;

			// detect end on ground
			timer += Time.deltaTime;
			bool find = false;
			if (timer > owner.dizzyData.dizzyKnockback.groundDetectionTime) {
				RaycastHit hit;
				Vector3 startPoint = owner.transform.position;
				find = Physics.Raycast(startPoint, Vector3.down, out hit,  owner.dizzyData.detectionDepth, owner.dizzyData.groundLayerMask);
			}
			
			if (timer > owner.dizzyData.dizzyKnockback.duration || find) {
				hsm.ChangeState("DizzyState::DizzyIdleState", true);
			}
		}
	}

	class DizzyHurtState: State<Wizard> {
		public DizzyHurtState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{}

		/// <summary>
		/// In the Weak state, each hurt while dizzy triggers the weak drop, if one is set.
		/// </summary>
		public override void OnEnter() {

			if (owner.CheckStatusEffect(EnemyStatusEffect.Weak) && owner.weakData.weakDrop != null) {
				owner.weakData.weakDrop.Drop();
			}

			owner.animator.SetTrigger("Hurt");
		}
		
		public override void Update() {

			owner.dizzyTimer += Time.deltaTime;
			if (owner.animatorStateController.CheckAnimatorStateExit(HurtAnimatorState)) {
				hsm.ChangeState("DizzyState::DizzyIdleState", true);
			}
		}
	}

	/// <summary>
	/// Time spent falling in DizzyFloatingState is not counted, so the full dizzyData.duration runs
	/// after landing. It is shared with DizzyHurtState.
	/// </summary>
	class DizzyIdleState: State<Wizard> {
		public DizzyIdleState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{}

		public override void Update() {
			owner.dizzyTimer += Time.deltaTime;
			if (owner.dizzyTimer > owner.dizzyData.duration) {
				hsm.ChangeState("OutScreenState", false);		// should be on the sametime with energy
			}
		}
	}

	// composite state for dizzy floating & dizzy
	class DizzyState: CompositeState<Wizard> {
		public DizzyState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{
			var stateList = new System.Collections.Generic.List<IState>(); 
			stateList.Add(new DizzyFloatingState(owner, hsm));
			stateList.Add(new DizzyIdleState(owner, hsm));
			stateList.Add(new DizzyHurtState(owner, hsm));
			Init(stateList, "DizzyFloatingState");
		}

		public override void OnEnter() {
			if (owner.CheckStatusEffect(EnemyStatusEffect.Dizzy)) {
				owner.dizzyData.dizzySprite.SetActive(true);
			}

			if (owner.CheckStatusEffect(EnemyStatusEffect.Weak)) {
				owner.PlayParticle(owner.weakData.weakFx);
				owner.StatusStart(EnemyStatusEffect.Weak);
			}
			
			owner.dizzyTimer = 0;

			owner.dizzyDistance = Random.Range(owner.dizzyData.distanceRange.x, owner.dizzyData.distanceRange.y);
			owner.ResetAnimation();
			owner.animator.SetTrigger("StartDizzy");
			base.OnEnter();	
		}
		
		public override void OnExit() {
			owner.currentStatusEffect = EnemyStatusEffect.None;
			owner.dizzyData.dizzySprite.SetActive(false);
			owner.StopParticle(owner.weakData.weakFx);
			owner.animator.SetTrigger("EndDizzy");
			owner.StatusEnd(EnemyStatusEffect.Weak);
			base.OnExit();
		}
	}

	// -------------------------------------

	class PreReleaseState: State<Wizard> {
		public PreReleaseState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{}

		private float timer = 0;

		public override void OnEnter() {
			timer = 0;

			owner.releaseCounter = 0;

			owner.animator.SetTrigger("Prepare");
			owner.PlayParticle(owner.releaseData.prepareFx);

			if (AudioManager.GetInstance()) {
				AudioManager.GetInstance().PlayAudio("WizardFireHold", owner);
			}
		}
		
		public override void OnExit() {
			owner.StopParticle(owner.releaseData.prepareFx);
			
			if (AudioManager.GetInstance()) {
				AudioManager.GetInstance().StopAudio("WizardFireHold", owner);
			}
		}

		public override void Update() {
			timer += Time.deltaTime;
			if (timer > owner.releaseData.preReleaseTime) {
				hsm.ChangeState("ReleaseState", true);
			}
		}
	}

	/// <summary>
	/// Uses the Summon animation. Obstacles come from the Shoot callback, and each exit of that
	/// animation counts one release until releaseNumber is reached.
	/// </summary>
	class ReleaseState: State<Wizard> {
		public ReleaseState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{}
		
		public override void OnEnter() {
			owner.animator.SetTrigger("Summon");
			owner.PlayParticle(owner.releaseData.shootFx);
			
			if (GameData.GetInstance()) {
				GameData.GetInstance().HintInfor = HintController.HintType.Boss_Attack;
			}
		}
		
		public override void OnExit() {
			if (AudioManager.GetInstance()) {
				AudioManager.GetInstance().PlayAudio("WizardFireRelease");
			}
			
			owner.StopParticle(owner.releaseData.shootFx);
			// no wizard fx this time
		}
		
		public override void Update() {

			if (owner.animatorStateController.CheckAnimatorStateExit(SummonAnimatorState)) {
				owner.releaseCounter++;
				if (owner.releaseCounter >= owner.releaseData.releaseNumber) {
					hsm.ChangeState("PostReleaseState", true);
				} else {
					hsm.ChangeState("ReleaseWaitState", true);
				}
			}
		}
	}

	/// <summary>
	/// Pauses coolDown seconds between releases.
	/// </summary>
	class ReleaseWaitState: State<Wizard>	{
		public ReleaseWaitState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{}

		private float timer = 0;
		
		public override void OnEnter() {
			timer = 0;
		}
		
		public override void Update() {
			timer += Time.deltaTime;
			if (timer > owner.releaseData.coolDown) {
				hsm.ChangeState("ReleaseState", true);
			}
		}
	}

	/// <summary>
	/// Holds for postReleaseTime, then picks the next attack directly, with no PrepareState
	/// cooldown.
	/// </summary>
	class PostReleaseState: State<Wizard>	{
		public PostReleaseState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{}

		private float timer;

		public override void OnEnter() {
			timer = 0;
		}

		public override void Update() {
			timer += Time.deltaTime;
			if (timer > owner.releaseData.postReleaseTime) {
				owner.ChooseNextAttack();
			}
		}
	}

	/// <summary>
	/// Charges for prepareTime with its effect before SummonState.
	/// </summary>
	class PreSummonState: State<Wizard> {
		public PreSummonState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{}

		private float timer = 0;

		public override void OnEnter() {
			timer = 0;

			owner.animator.SetTrigger("Prepare");
			owner.PlayParticle(owner.summonData.prepareFx);

			if (AudioManager.GetInstance()) {
				AudioManager.GetInstance().PlayAudio("WizardSummonHold");
			}
		}
		
		public override void OnExit() {
			if (owner.summonData.prepareFx != null) {
				owner.StopParticle(owner.summonData.prepareFx);
			}
		}

		public override void Update() {
			timer += Time.deltaTime;
			if (timer > owner.summonData.prepareTime) {
				hsm.ChangeState("SummonState", true);
			}
		}
	}

	/// <summary>
	/// Holds the shield effect while the black hole exists. If DestroyBlackHole does not end the
	/// state first, it leaves through OutScreenState after summonData.duration, the same lifetime
	/// given to the hole.
	/// </summary>
	class SummonState: State<Wizard> {
		public SummonState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{}
		
		private float timer = 0;

		private Vector3 srcPosition;

		public override void OnEnter() {
			timer = 0;
			srcPosition = owner.transform.position;

			owner.animator.SetTrigger("Summon");
			owner.PlayParticle(owner.summonData.wizardShieldFx);

			if (GameData.GetInstance()) {
				GameData.GetInstance().HintInfor = HintController.HintType.Boss_Attack;
			}
		}

		public override void OnExit() {
			owner.StopParticle(owner.summonData.wizardShieldFx);
		}

		public override void Update() {
			timer += Time.deltaTime;
			if (timer > owner.summonData.duration) {
				hsm.ChangeState("OutScreenState", true);
			}
		}
	}

	// -------------------------------------
	// substate
	class ChargingState: State<Wizard> {
		public ChargingState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{}

		private float timer = 0;

		public override void OnEnter() {
			timer = 0;
			owner.ResetAnimation();
			owner.animator.SetTrigger("StartCharge");
			owner.PlayParticle(owner.chargeAttackData.chargeFx);
			if (!owner.attackController.FuryMode) {
				owner.chargeAttackData.shield.EnableShield(true);
			}
		}

		public override void OnExit() {
			owner.animator.SetTrigger("EndCharge");
			owner.StopParticle(owner.chargeAttackData.chargeFx);
			owner.chargeAttackData.shield.EnableShield(false);
		}

		public override void Update() {
			timer += Time.deltaTime;
			if (timer > owner.chargeAttackData.chargeDuration) {
				hsm.ChangeState("ChargeAttackState::AttackState", true);
			}
		}
	}

	/// <summary>
	/// Damage is recomputed on every entry, so a fury change between charges takes effect. The
	/// weapon collider is switched off on exit, and the wizard leaves once the attack animation
	/// ends.
	/// </summary>
	class AttackState: State<Wizard> {
		public AttackState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{}

		public override void OnEnter() {
			if (owner.attackController.FuryMode) {
				owner.chargeAttackData.attackBox.damagePoint = owner.equipment.attack * owner.attackController.AttackScale;
			}
			else {
				owner.chargeAttackData.attackBox.damagePoint = owner.equipment.attack * owner.chargeAttackData.attackScale;
			}
		}

		public override void OnExit() {
			owner.DisableWeaponCollider();
		}

		public override void Update() {
			if (owner.animatorStateController.CheckAnimatorStateExit(ChargeAttackAnimatorState)) {
				hsm.ChangeState("OutScreenState", true);
			}
		}
	}

	/// <summary>
	/// Hides the health bar for the whole charge and attack, and Damage ignores hits throughout.
	/// </summary>
	class ChargeAttackState: CompositeState<Wizard> {
		public ChargeAttackState (Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm) {
			var stateList = new System.Collections.Generic.List<IState>(); 
			stateList.Add(new ChargingState(owner, hsm));
			stateList.Add(new AttackState(owner, hsm));
			Init(stateList, "ChargingState");
		}

		public override void OnEnter() {
			owner.EnableHealthBar(false);
			base.OnEnter();
		}
		
		public override void OnExit() {
			owner.EnableHealthBar(true);
			base.OnExit();
		}
	}

	/// <summary>
	/// Travels to a point set by SetTarget, then enters the stored next state.
	/// </summary>
	class MoveState: State<Wizard>	{
		public MoveState(Wizard owner, HierarchicalStateMachine hsm): base(owner, hsm)
		{}

		private float timer;
		private float duration;
		private Vector3 srcPosition;
		private Vector3 destPosition;
		private string nextState;

		public void SetTarget(Vector3 destPosition, string nextState) {
			this.destPosition = destPosition;
			this.nextState = nextState;
		}

		public override void OnEnter() {
			timer = 0;
			srcPosition = owner.transform.position;
			// The duration is fixed at entry as distance over moveSpeed: 20 units at speed 10 take
			// 2 s. Both endpoints then drift with GetTargetMovement, so the path is relative to
			// the scene's motion.
			float d = Vector3.Magnitude(srcPosition - destPosition);
			duration = d / owner.moveSpeed;
		}
		
		public override void Update() {
			timer += Time.deltaTime;

			Vector3 movement = owner.GetTargetMovement();
			srcPosition += movement;
			destPosition += movement;

			float factor = timer / duration;
			Vector3 newPosition = Vector3.Lerp(srcPosition, destPosition, factor);
			owner.transform.position = newPosition;
			
			// move phase time
			if (timer > duration) {
				hsm.ChangeState(nextState, true);
			}
		}
	}
}
