/*
 * A Unity enemy that drives its behaviour through a hierarchical state machine of eleven states
 * and reacts to the player by contact, sensor and damage. Touching a player who is dashing, in a
 * skill, boosting or airborne knocks it back. Touching a player otherwise attaches it to a block
 * node taken from the player's block node controller, where it rides along, adds load to the
 * player's boost and may attack. DisableBlock undoes that attachment, and KnockBackState and
 * DeadState both call it. Shared fields such as blockNode, hurtAnimation and stuckTimer carry
 * information from the damage and trigger handlers into the states.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Defender : BaseEnemy {
	/// <summary>
	/// When true, OnStart parks the enemy in WaitState and StartMove sends it through JumpState
	/// instead of straight to Idle or Move.
	/// </summary>
	public bool jumpIn = false;
	public JumpData jumpData;

	/// <summary>
	/// CloseCombat makes DefenseState switch to AttackState after the cooldown and lets unbreakable
	/// close combat ignore normal hits. JumpAttack is the only mode in which EnableJumpAttackSensor
	/// toggles the sensor.
	/// </summary>
	public enum AttackMode {
		None,
		CloseCombat,
		JumpAttack,
	};
	public AttackMode attackMode = AttackMode.None;
	public GameObject attackBox;

	/// <summary>
	/// Read by ChooseNormalState, which picks IdleState when this is set and MoveState otherwise.
	/// </summary>
	public bool keepIdle = false;
	public CloseCombatData closeCombatData;

	/// <summary>
	/// These hashes are bound to animator layer 1 in OnStart so CheckAnimatorStateExit can report
	/// when each clip ends.
	/// </summary>
	protected static readonly int AttackAnimatorState = Animator.StringToHash("Attack");
	public JumpAttackData jumpAttackData;
	protected static readonly int JumpAttackAnimatorState = Animator.StringToHash("JumpAttack");

	public KnockBackData knockBack;
	protected static readonly int HurtLeftAnimatorState = Animator.StringToHash("HurtLeft");
	protected static readonly int HurtRightAnimatorState = Animator.StringToHash("HurtRight");

	/// <summary>
	/// Swapped with the main collider: enabled while attached to a block node, disabled otherwise.
	/// </summary>
	public Collider dummyCollider;
	public GameObject sensor;

	// wreck
	public GameObject deadWreck;
	// fx
	public GameObject firstHurtFx;
	public GameObject boostHitFx;
	public GameObject boostDragFx;
	public GameObject defenseSfx;
	// drop
	public DropController hurtDrop;
	
	/// <summary>
	/// Movement in most states goes through this controller. Idle, Move, Hurt, JumpAttack and Stuck
	/// only move while it is enabled; KnockBack moves it without that check.
	/// </summary>
	private CharacterController characterController;
	// block
	private NodeController blockNodeController;
	private Transform blockNode;
	/// <summary>
	/// The same value goes to AddLoad in EnableBlock and to RemoveLoad in DisableBlock, so each
	/// attach is undone by exactly one release.
	/// </summary>
	public float blockSpeed = -0.2f;

	public float attackDropScale = 2.0f;

	/// <summary>
	/// Written by Damage from args.stringValue and read in HurtState.OnEnter. Null plays "Hurt",
	/// "Left" and "Right" play the side variants, and any other string sets no hurt trigger.
	/// </summary>
	private string hurtAnimation;

	private Color srcColor;
	/// <summary>
	/// Used as the Lerp fraction per second. With 1 at 60 fps, each frame closes about 1/60 of the
	/// remaining gap to the block node.
	/// </summary>
	public float smoothFactor = 1f;

	/// <summary>
	/// Seconds into KnockBackState after which the sensor is switched back on.
	/// </summary>
	public float sensorDelayTime = 0.5f;

	/// <summary>
	/// Cleared on the first HurtState entry, so firstHurtFx plays only once.
	/// </summary>
	private bool firstHurt = true;
	
	public override bool IsComboTarget {
		get { return true; }
	}

	/// <summary>
	/// Registers every state before Init selects IdleState; each state keeps a reference to this
	/// enemy and the shared machine.
	/// </summary>
	protected override void OnAwake() {
		enemyType = EnemyType.Defender;
		List<IState> states = new List<IState> ();
		states.Add (new IdleState(this, hsm));
		states.Add (new MoveState(this, hsm));
		states.Add (new DefenseState(this, hsm));
		states.Add (new AttackState(this, hsm));
		states.Add (new HurtState(this, hsm));
		states.Add (new DeadState(this, hsm));
		states.Add (new KnockBackState(this, hsm));
		states.Add (new StuckState(this, hsm));
		states.Add (new JumpAttackState(this, hsm));
		states.Add (new JumpState(this, hsm));
		states.Add (new WaitState(this, hsm));
		hsm.Init (states, "IdleState");
		characterController = GetComponent<CharacterController>();
	}
	
	/// <summary>
	/// Brings animator, colliders, sensor and effects to a known starting point before forcing the
	/// initial state, so the chosen state starts from that reset setup.
	/// </summary>
	protected override void OnStart() {
		// bind animation state
		animatorStateController.BindTagLayer(HurtAnimatorState, 1);
		animatorStateController.BindTagLayer(HurtLeftAnimatorState, 1);
		animatorStateController.BindTagLayer(HurtRightAnimatorState, 1);
		animatorStateController.BindTagLayer(AttackAnimatorState, 1);
		animatorStateController.BindTagLayer(JumpAttackAnimatorState, 1);
		// weapon
		DisableWeaponCollider ();
		// jump
		animator.ResetTrigger ("StartJump");
		animator.ResetTrigger ("EndJump");
		// reset animation
		animator.Play ("New State", 1);
		// collider
		GetComponent<Collider>().enabled = true;
		GetComponent<Rigidbody>().WakeUp();
		dummyCollider.enabled = false;
		// sensor
		EnableJumpAttackSensor(true);
		sensor.SetActive(true);
		// fx
		ResetFx ();
		// attack box
		if(attackBox){
			EnemyWeapon weapon = attackBox.GetComponent<EnemyWeapon>();
			weapon.damagePoint = equipment.attack;
			weapon.owner = gameObject;
		}
		// start state
		if(jumpIn){
			hsm.ForceChangeState("WaitState");
		} else{
			hsm.ForceChangeState("IdleState");
		}

		if(hurtDrop){
			hurtDrop.RefreshData(true);
		}
	}
	
	/// <summary>
	/// Ignores non-players, any contact during jump or jump attack, and a player in stealth. A
	/// moving player (dash, skill, boost or air) causes knockback; otherwise the enemy attaches
	/// unless it is already defending.
	/// </summary>
	private void OnTriggerEnter(Collider other) {
		if (!other.CompareTag ("Player")){
			return;
		}
		if(enableDebug){
			GameDebug.Log(name + " collides with " + other.name);
		}

		if(CurrentStateName == "JumpAttackState" || CurrentStateName == "JumpState"){
			return;
		}

		MainCharacter mc = other.GetComponent<MainCharacter>();
		if(mc.InStealthStatus()){
			return;
		}
		if(mc.IsDashing || mc.IsInSkill || mc.BoostController.IsBoosting || mc.IsInAir){
			hsm.ChangeState("KnockBackState", true);
		} else{
			if(CurrentStateName != "DefenseState"){
				EnableBlock(mc);
			}
		}
	}
	
	/// <summary>
	/// Only the boost effects are stopped here; block attachment is not released on exit.
	/// </summary>
	private void OnTriggerExit(Collider other) {
		if (!other.CompareTag ("Player")){
			return;
		}
		if(enableDebug){
			GameDebug.Log(name + " away from " + other.name);
		}

		// stop boosting fx
		StopParticle(boostHitFx);
		StopParticle(boostDragFx);
	}

	private void ResetAnimation(){
		animator.ResetTrigger("Hurt");
		animator.ResetTrigger("Attack");
		animator.ResetTrigger("StartStuck");
		animator.ResetTrigger("EndStuck");
		animator.ResetTrigger("KnockBack");

		animator.ResetTrigger("HurtLeft");
		animator.ResetTrigger("HurtRight");

		animator.ResetTrigger("JumpAttack");
		animator.ResetTrigger("StartJump");
		animator.ResetTrigger("EndJump");
		
		ResetAnimator();
	}

	/// <summary>
	/// Starts a jump attack only from IdleState or MoveState, so a sensor hit while hurt, stuck or
	/// blocking is ignored.
	/// </summary>
	private void EnterSensor(Collider other){
		if(!other.CompareTag("Player")){
			return;
		}
		if(enableDebug){
			GameDebug.Log(other.name + " enter sensor", gameObject);
		}
	
		if(CurrentStateName == "IdleState" || CurrentStateName == "MoveState"){
			hsm.ChangeState("JumpAttackState", true);
		}
	}

	/// <summary>
	/// Filters the hit, applies it to hp and then picks a reaction state. Dead or knocked-back
	/// enemies ignore all damage, and normal hits during a jump attack are ignored. The hurt sound
	/// plays before the invincibility check, so blocked hits still sound.
	/// </summary>
	private void Damage(DamageArgs args) {
		if(CurrentStateName == "DeadState" || CurrentStateName == "KnockBackState" || deadFlag){
			return;
		}
		if(CurrentStateName == "JumpAttackState" && args.type == DamageType.Normal){
			// defender cannot break the attack
			return;
		}
		// reset stuckTimer
		if(args.type == DamageType.Boost && CurrentStateName == "StuckState"){
			ResetStuckTimer();
		}

		// play hurt sfx
		PlayHurtSfx(args, isInvincible);

		// The empty branch lets a boost hit that carries the KnockBack effect through
		// invincibility; every other hit stops here.
		if(isInvincible){
			if(args.type == DamageType.Boost && args.CheckDamageEffect(DamageEffect.KnockBack)){
			} else{
				return;
			}
		}
		
		// debug
		if(enableDebug){
			GameDebug.Log(gameObject.name + " get damage: " + args.damage + ", type = " + args.type);
		}
		
		// damage calculation
		CalculateDamage(args);
		hp -= args.damage;
		// boosting animation
		if(args.type == DamageType.Boost){
			PlayParticle(boostDragFx);
		}
		
		// callback
		OnDamage(args);

		// hp
		if (hp <= 0) {
			deadFlag = true;
			if(deadDrop){
				deadDrop.Drop();
			}
			hsm.ForceChangeState("DeadState");
			return;
		} else {
			// drop defender
			if(hurtDrop){
				hurtDrop.Drop();
			}
		}
		
		// hurt
		hurtAnimation = args.stringValue;
		if(args.CheckDamageEffect(DamageEffect.KnockBack)){
			hsm.ChangeState("KnockBackState", false);
		} else if(args.type == DamageType.Boost){
			StartInvincible();
			// stuck
			if(CurrentStateName != "StuckState"){
				hsm.ChangeState("StuckState", false);
			}
		} else if(args.type == DamageType.Normal){
			if(attackMode == AttackMode.CloseCombat && !closeCombatData.breakable){

			} else{
				hsm.ChangeState("HurtState", false);
			}
		} else {
			hsm.ChangeState("HurtState", false);
		}
	}
	
	private void Kill() {
		DestroyEnemy();
	}

	/// <summary>
	/// Releases any attachment and resumes normal walking or idling.
	/// </summary>
	private void PlayerJump(MainCharacter mc){
		DisableBlock(mc);
		ChooseNormalState();
	}
	
	/// <summary>
	/// Runs once, guarded by startFlag, and does nothing after death.
	/// </summary>
	private void StartMove(){
		if(startFlag || deadFlag){
			return;
		}
		if(jumpIn){
			hsm.ChangeState("JumpState", true);
		} else{
			ChooseNormalState();
		}
		startFlag = true;
	}

	/// <summary>
	/// Swaps to the dummy collider and takes a node from the player's pool. With no free node it
	/// destroys itself before any load is added, so no RemoveLoad is owed. Parenting to the node
	/// makes it follow the player.
	/// </summary>
	private void EnableBlock(MainCharacter mc){
		sensor.SetActive(false);
		GetComponent<Collider>().enabled = false;
		dummyCollider.enabled = true;
		GetComponent<Rigidbody>().WakeUp();

		// block node
		blockNodeController = mc.blockNodeController;
		blockNode = blockNodeController.GetNode();
		if(blockNode == null){
			Kill();
			return;
		}
		
		mc.BoostController.AddLoad(blockSpeed);
		
		transform.parent = blockNode;
		hsm.ChangeState("DefenseState", true);
	}
	
	/// <summary>
	/// Returns early when not attached, which lets KnockBackState and DeadState call it whether or
	/// not the enemy is blocking. The node goes back to the pool via SetNode, and the load is
	/// removed.
	/// </summary>
	private void DisableBlock(MainCharacter mc){
		if(!blockNodeController){
			return;
		}
		// block node
		GetComponent<Collider>().enabled = true;
		GetComponent<Rigidbody>().WakeUp();
		dummyCollider.enabled = false;
		if(blockNode){
			blockNodeController.SetNode(blockNode);
			blockNode = null;
		}
		blockNodeController = null;
		mc.BoostController.RemoveLoad(blockSpeed);
		
		// restore parent
		LevelManager lm = LevelManager.GetInstance();
		// Reparents under the current level's dynamic group when one exists, else to the scene
		// root.
		if(lm != null && lm.currentLevel != null){
			Transform parent = lm.currentLevel.dynamicGroup;
			transform.parent = parent;
		} else {
			transform.parent = null;
		}

		// stop boosting fx
		StopParticle(boostHitFx);
		StopParticle(boostDragFx);
	}

	/// <summary>
	/// Stands still and only applies gravity while the controller is enabled.
	/// </summary>
	private class IdleState : State<Defender>{
		public IdleState(Defender owner, HierarchicalStateMachine hsm):base(owner, hsm){}
		public override void OnEnter () {
			owner.ResetFx();
			owner.animator.SetInteger("Speed", 0);
		}
		public override void Update () {
			if(owner.characterController.enabled){
				Vector3 speed = new Vector3(0f, owner.gravitySpeed, 0f) * Time.deltaTime;
				owner.characterController.Move(speed);
			}
		}
	}

	/// <summary>
	/// Walks along x at moveSpeed while falling by gravitySpeed, both scaled per frame.
	/// </summary>
	private class MoveState : State<Defender>{
		public MoveState(Defender owner, HierarchicalStateMachine hsm):base(owner, hsm){}
		public override void OnEnter () {
			owner.animator.SetInteger("Speed", 1);
		}
		public override void Update () {
			if(owner.characterController.enabled){
				Vector3 speed = new Vector3(owner.moveSpeed, owner.gravitySpeed, 0f) * Time.deltaTime;
				owner.characterController.Move(speed);
			}
		}
	}

	/// <summary>
	/// While attached, eases toward the block node each frame. In close combat it attacks once more
	/// than cooldown seconds have passed; with cooldown 4 that is just after 4 s. The timer
	/// restarts on each entry, so every return from AttackState waits again.
	/// </summary>
	private class DefenseState : State<Defender>{
		private float timer;
		public DefenseState(Defender owner, HierarchicalStateMachine hsm):base(owner, hsm){}

		public override void OnEnter() {
			timer = 0f;
			owner.animator.SetInteger("Speed", 1);
			owner.PlayParticle(owner.boostDragFx);
		}
		public override void OnExit () {
			owner.StopParticle(owner.boostDragFx);
		}
		public override void Update () {
			// close combat
			if(owner.attackMode == AttackMode.CloseCombat){
				timer += Time.deltaTime;
				if(timer > owner.closeCombatData.cooldown){
					hsm.ChangeState("AttackState", true);
				}
			}
			
			if(owner.blockNode){
				Vector3 position = Vector3.Lerp(
						owner.transform.position, owner.blockNode.position, owner.smoothFactor * Time.deltaTime);
				owner.transform.position = position;
			}

			// motion defense
			MainCharacter mc = MainCharacter.GetInstance();
			if(mc.IsInAir || mc.IsDashing){
				hsm.ChangeState("KnockBackState", true);
				return;
			}
		}
	}

	/// <summary>
	/// Records the player's boost speed on entry so the enemy is carried along at that speed plus a
	/// curve-driven push.
	/// </summary>
	private class KnockBackState : State<Defender>{
		private float timer;
		private float initialSpeed;
		private float xSpeedScale;
		public KnockBackState(Defender owner, HierarchicalStateMachine hsm):base(owner, hsm){}
		public override void OnEnter() {
			MainCharacter mc = MainCharacter.GetInstance();
			initialSpeed = mc.BoostController.MoveSpeed;

			owner.DisableBlock(mc);

			// sfx
			if(owner.defenseSfx){
				owner.defenseSfx.GetComponent<AudioSource>().Play();
			}
			// boosting animation
			owner.PlayParticle(owner.boostDragFx);

			owner.animator.SetInteger("Speed", 0);
			owner.animator.SetTrigger("KnockBack");

			timer = 0f;
			// With xScale 2 and xRandom 0.5, the push scale is picked from 1.5 to 2.5 on each
			// knockback.
			xSpeedScale = UnityEngine.Random.Range(-owner.knockBack.xRandom, owner.knockBack.xRandom) + owner.knockBack.xScale;
			owner.EnableJumpAttackSensor(false);
		}
		public override void OnExit () {
			owner.sensor.SetActive(true);
			// stop boosting fx
			owner.StopParticle(owner.boostDragFx);
			// sfx
			if(owner.defenseSfx){
				owner.defenseSfx.GetComponent<AudioSource>().Stop();
			}
			owner.EnableJumpAttackSensor(true);
		}
		public override void Update() {
			timer += Time.deltaTime;
			
			// Clamping holds the curve at its end value once timer passes duration. With duration
			// 0.5 and timer 0.25, the curve is read at 0.5.
			float normalizedTime = timer / owner.knockBack.duration;
			normalizedTime = Mathf.Clamp01(normalizedTime);
			
			float xSpeed = owner.knockBack.xSpeed.Evaluate(normalizedTime) * xSpeedScale;
			Vector3 speed = new Vector3(xSpeed + initialSpeed, owner.knockBack.gravity, 0f);
			
			Vector3 distance = speed * Time.deltaTime;
			owner.characterController.Move(distance);

			// EnableBlock switches the sensor off; it comes back here after sensorDelayTime, or in
			// OnExit if the state ends sooner.
			if(timer > owner.sensorDelayTime && !owner.sensor.activeSelf){
				owner.sensor.SetActive(true);
			}

			if(timer > owner.knockBack.duration){
				owner.ChooseNormalState();
			}
		}
	}

	/// <summary>
	/// Plays the attack clip while still following the block node, then returns to defense if it is
	/// still attached.
	/// </summary>
	private class AttackState : State<Defender>{
		public AttackState(Defender owner, HierarchicalStateMachine hsm):base(owner, hsm){}
		public override void OnEnter() {
			owner.animator.SetTrigger("Attack");
		}
		/// <summary>
		/// The weapon collider is switched off on every exit, including one forced by another state
		/// change.
		/// </summary>
		public override void OnExit(){
			owner.DisableWeaponCollider();
		}
		public override void Update () {
			if(owner.blockNode){
				Vector3 position = Vector3.Lerp(
						owner.transform.position, owner.blockNode.position, owner.smoothFactor * Time.deltaTime);
				owner.transform.position = position;
			}

			if(owner.animatorStateController.CheckAnimatorStateExit(AttackAnimatorState)){
				if(owner.blockNode != null){
					hsm.ChangeState("DefenseState", true);
				} else{
					owner.ChooseNormalState();
				}
			}
		}
	}

	/// <summary>
	/// Picks the hurt clip from hurtAnimation, grants invincibility and suspends the jump attack
	/// sensor until exit.
	/// </summary>
	private class HurtState : State<Defender>{
		public HurtState(Defender owner, HierarchicalStateMachine hsm):base(owner, hsm){}
		public override void OnEnter() {
			if(owner.hurtAnimation == null){
				owner.animator.SetTrigger("Hurt");
			} else if(owner.hurtAnimation == "Left"){
				owner.animator.SetTrigger("HurtLeft");
			} else if(owner.hurtAnimation == "Right"){
				owner.animator.SetTrigger("HurtRight");
			}
			
			owner.StartInvincible();

			// animaton
			if(owner.firstHurt){
				owner.PlayParticle(owner.firstHurtFx);
				owner.firstHurt = false;
			}

			owner.EnableJumpAttackSensor(false);
		}
		public override void OnExit () {
			owner.EnableJumpAttackSensor(true);
		}
		public override void Update () {
			// Any of the three hurt clips finishing ends the state, whichever trigger was set.
			if(owner.animatorStateController.CheckAnimatorStateExit(HurtAnimatorState) ||
			   owner.animatorStateController.CheckAnimatorStateExit(HurtLeftAnimatorState) ||
			   owner.animatorStateController.CheckAnimatorStateExit(HurtRightAnimatorState)){
				if(owner.blockNode != null){
					hsm.ChangeState("DefenseState", true);
				} else{
					owner.ChooseNormalState();
				}
			}

			if(owner.characterController.enabled){
				Vector3 speed = new Vector3(0f, owner.gravitySpeed, 0f) * Time.deltaTime;
				owner.characterController.Move(speed);
			}
		}
	}

	/// <summary>
	/// Releases the block node before the wreck is spawned and the enemy is killed.
	/// </summary>
	private class DeadState : State<Defender>{
		public DeadState(Defender owner, HierarchicalStateMachine hsm):base(owner, hsm){}
		public override void OnEnter () {
			owner.DisableBlock(MainCharacter.GetInstance());

			// wreck
			GameHelper.CreateWreck(owner.deadWreck, owner.transform.position);

			owner.KillEnemy(true);
		}
	}

	/// <summary>
	/// Plays the jump attack clip and sound, falling under gravity until the clip exits.
	/// </summary>
	private class JumpAttackState : State<Defender>{
		public JumpAttackState(Defender owner, HierarchicalStateMachine hsm):base(owner, hsm){}

		public override void OnEnter() {
			owner.animator.SetTrigger("JumpAttack");

			if(AudioManager.GetInstance()){
				AudioManager.GetInstance().PlayAudio("DefenderJumpAttack", null);
			}
		}

		public override void OnExit() {
			owner.DisableWeaponCollider();
		}

		public override void Update () {
			if(owner.animatorStateController.CheckAnimatorStateExit(JumpAttackAnimatorState)){
				owner.ChooseNormalState();
				return;
			}

			if(owner.characterController.enabled){
				Vector3 speed = new Vector3(0f, owner.gravitySpeed, 0f) * Time.deltaTime;
				owner.characterController.Move(speed);
			}
		}
	}

	/// <summary>
	/// Moves at the player's Speed so it is pushed along with the boost.
	/// </summary>
	private class StuckState : State<Defender>{
		public StuckState(Defender owner, HierarchicalStateMachine hsm):base(owner, hsm){}
		public override void OnEnter() {
			owner.ResetStuckTimer();
			owner.animator.SetTrigger("StartStuck");
			owner.animator.SetBool("EndStuck", false);

			owner.PlayParticle(owner.boostHitFx);
			owner.EnableJumpAttackSensor(false);
		}
		public override void OnExit () {
			owner.animator.SetTrigger("EndStuck");

			owner.StopParticle(owner.boostHitFx);
			owner.EnableJumpAttackSensor(true);
		}
		public override void Update () {
			MainCharacter mc = MainCharacter.GetInstance();
			if(owner.characterController.enabled){
				float xSpeed = mc.Speed;
				Vector3 speed = new Vector3(xSpeed, owner.gravitySpeed, 0f) * Time.deltaTime;
				owner.characterController.Move(speed);
			}

			owner.stuckTimer += Time.deltaTime;
			// Boost hits reset stuckTimer in Damage, so hits arriving every 0.1 s keep it stuck;
			// it leaves after 0.2 s without one.
			if(owner.stuckTimer > 0.2f){
				// restart move
				if(owner.blockNode != null){
					hsm.ChangeState("DefenseState", true);
				} else{
					owner.ChooseNormalState();
				}
			}
		}
	}

	/// <summary>
	/// Holds still with no update until StartMove sends it to JumpState.
	/// </summary>
	private class WaitState : State<Defender>{
		public WaitState(Defender owner, HierarchicalStateMachine hsm):base(owner, hsm){}

		public override void OnEnter() {
			owner.animator.SetInteger("Speed", 0);
		}
	}

	/// <summary>
	/// Moves along curves as offsets from the start position and scales uniformly, restoring the
	/// original scale on exit.
	/// </summary>
	private class JumpState : State<Defender>{
		private float timer;
		private Vector3 startPosition;
		private Vector3 startScale;

		public JumpState(Defender owner, HierarchicalStateMachine hsm):base(owner, hsm){}

		public override void OnEnter() {
			timer = 0f;
			startPosition = owner.transform.position;
			startScale = owner.transform.localScale;

			owner.animator.SetTrigger("StartJump");
			owner.animator.ResetTrigger("EndJump");

			owner.EnableJumpAttackSensor(false);
		}

		public override void OnExit () {
			owner.transform.localScale = startScale;

			owner.animator.SetTrigger("EndJump");

			owner.EnableJumpAttackSensor(true);
		}

		public override void Update () {
			timer += Time.deltaTime;
			
			if(timer > owner.jumpData.duration){
				owner.ChooseNormalState();
				return;
			}
			
			// Always between 0 and 1 because of the duration check above. With duration 1.2 and
			// timer 0.6, the curves are read at 0.5.
			float normalizedTime = timer / owner.jumpData.duration;

			float xPosition = owner.jumpData.positionX.Evaluate(normalizedTime) * owner.jumpData.xScale;
			float yPosition = owner.jumpData.positionY.Evaluate(normalizedTime) * owner.jumpData.yScale;
			float zPosition = owner.jumpData.positionZ.Evaluate(normalizedTime) * owner.jumpData.zScale;
			float scale = owner.jumpData.size.Evaluate(normalizedTime) * owner.jumpData.sizeScale;

			owner.transform.localScale = Vector3.one * scale;
			Vector3 position = new Vector3(xPosition, yPosition, zPosition) + startPosition;
			owner.transform.position = position;
		}
	}

	/// <summary>
	/// xSpeed is sampled over normalized time and multiplied by xScale plus or minus xRandom.
	/// gravity is a constant vertical speed, and duration is in seconds.
	/// </summary>
	[Serializable]
	public class KnockBackData{
		public AnimationCurve xSpeed;
		public float xScale;
		public float xRandom;
		public float gravity;
		public float duration;
	}

	/// <summary>
	/// Each axis curve is multiplied by its scale and added to the jump start position. size times
	/// sizeScale sets the uniform local scale.
	/// </summary>
	[Serializable]
	public class JumpData{
		public AnimationCurve positionX;
		public float xScale;
		public AnimationCurve positionY;
		public float yScale;
		public AnimationCurve positionZ;
		public float zScale;
		public AnimationCurve size;
		public float sizeScale;
		public float duration;
	}

	/// <summary>
	/// cooldown is the number of seconds spent in DefenseState between attacks. breakable lets
	/// normal hits interrupt close combat.
	/// </summary>
	[Serializable]
	public class CloseCombatData{
		public GameObject fx;
		public bool breakable;
		public float cooldown = 4f;
	}

	/// <summary>
	/// sensor is toggled by EnableJumpAttackSensor; fxPrefab is spawned by PlayFx at the enemy's
	/// position.
	/// </summary>
	[Serializable]
	public class JumpAttackData{
		public GameObject sensor;
		public GameObject fxPrefab;
	}

	/// <summary>
	/// Only "AttackFx" and "JumpAttack" do anything; any other name is ignored.
	/// </summary>
	private void PlayFx(string name){
		if(name == "AttackFx"){
			PlayParticle(closeCombatData.fx);
		} else if(name == "JumpAttack"){
			Instantiate(jumpAttackData.fxPrefab, transform.position, jumpAttackData.fxPrefab.transform.rotation);
		}
	}

	/// <summary>
	/// Enabling also wakes the rigidbody; disabling only turns the collider off.
	/// </summary>
	private void EnableWeaponCollider(){
		if(attackBox){
			attackBox.GetComponent<Collider>().enabled = true;
			attackBox.GetComponent<Rigidbody>().WakeUp();
		}
	}
	
	private void DisableWeaponCollider(){
		if(attackBox){
			attackBox.GetComponent<Collider>().enabled = false;
		}
	}

	/// <summary>
	/// Does nothing unless attackMode is JumpAttack. States that disable the sensor on entry enable
	/// it again on exit.
	/// </summary>
	private void EnableJumpAttackSensor(bool enabled){
		if(attackMode != AttackMode.JumpAttack){
			return;
		}
		if(enabled){
			jumpAttackData.sensor.GetComponent<Collider>().enabled = true;
			jumpAttackData.sensor.GetComponent<Rigidbody>().WakeUp();
		} else{
			jumpAttackData.sensor.GetComponent<Collider>().enabled = false;
		}
	}

	private void ChooseNormalState(){
		if(keepIdle){
			hsm.ChangeState("IdleState", true);
		} else{
			hsm.ChangeState("MoveState", true);
		}
	}

	/// <summary>
	/// Stops all four effect slots, as done on start and on entering IdleState.
	/// </summary>
	private void ResetFx(){
		StopParticle(closeCombatData.fx);
		StopParticle(firstHurtFx);
		StopParticle(boostHitFx);
		StopParticle(boostDragFx);
	}
}
