/*
 * A train car enemy is run by a hierarchical state machine that starts in Idle, where only gravity
 * moves it. ActiveCar switches it between Prepare, where the car chases a point ahead of the
 * player and fires an attack every attackCooldown seconds, and Slave, where its controller is off
 * and its hp is reset. Damage sends it to Hurt, or to Dead once hp reaches zero, and either way it
 * later returns to Prepare or is recycled. Move is shared by Prepare, Attack and Hurt, so the car
 * keeps pace with the player while animating. The trainController field must be set before Dead
 * runs, since Dead hands the car back through it.
 */
using Gif2Textures;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class FreightCar : BaseEnemy {

    /// <summary>
    /// The hash is computed once and compared in AttackState against the animator's current state.
    /// </summary>
    protected static readonly int AttackAnimatorState = Animator.StringToHash("Attack");

    public float attackCooldown;
    public float nearPointDistance;
    public float farPointDistance;
    public DropController dropControllerA;
    public DropController dropControllerB;
    public DropController hurtDrop;
    public GameObject deadFx;
    public GameObject[] enemies;

    public float speedSpringiness = 1f;
    public float distanceTolerance = .5f;

    [HideInInspector]
    internal TrainController trainController;

    private float targetMovement;
    private MainCharacter target;
    private CharacterController characterController;
    private float currentSpeed;

    protected override void OnAwake() {
        List<IState> states = new List<IState> {
            new IdleState(this, hsm),
            new HurtState(this, hsm),
            new DeadState(this, hsm),
            new AttackState(this, hsm),
            new PrepareState(this, hsm),
            new SlaveState(this, hsm),
        };
        hsm.Init(states, nameof(IdleState));

        characterController = GetComponent<CharacterController>();
        target = MainCharacter.GetInstance();
    }

    protected override void OnUpdate() {
        // Negative player movement is clamped to zero.
        targetMovement = Mathf.Max(0, target.MovementX);
    }

    /// <summary>
    /// The target speed is the player's speed, plus or minus moveSpeed outside a dead band of
    /// ±distanceTolerance. For example, with the player at x=10 and farPointDistance=5, targetX is
    /// 15. A car at 12 is behind 12.5, so it aims for player speed plus moveSpeed. Lerp then closes
    /// speedSpringiness·deltaTime of the gap each frame, which is about 2% at 1 and 0.02s.
    /// </summary>
    private void Move() {
        float distance = 0;
        if (target.CrushMode)
            distance = nearPointDistance;
        else
            distance = farPointDistance;

        float targetX = target.transform.position.x + distance;

        float targetSpeed = target.BoostController.MoveSpeed;
        float currentTargetSpeed = targetSpeed;
        if (targetX > transform.position.x + distanceTolerance) {
            currentTargetSpeed = targetSpeed + moveSpeed;
        } else if (targetX < transform.position.x - distanceTolerance) {
            currentTargetSpeed = targetSpeed - moveSpeed;
        }
        currentSpeed = Mathf.Lerp(currentSpeed, currentTargetSpeed, speedSpringiness * Time.deltaTime);

        // gravitySpeed serves as the vertical velocity and is scaled by deltaTime together with
        // the horizontal speed.
        var moveDelta = new Vector3(currentSpeed, gravitySpeed, 0) * Time.deltaTime;
        characterController.Move(moveDelta);
    }

    /// <summary>
    /// This local name parameter hides the component's name. "Front" drops from A, "Rear" from B,
    /// and any other value does nothing.
    /// </summary>
    private void Throw(string name) {
        if (name == "Front") {
            dropControllerA.Drop();
        } else  if (name == "Rear") {
            dropControllerB.Drop();
        }
    }

    public void ActiveCar(bool enabled) {
        foreach (GameObject itemGO in enemies) {
            itemGO.SetActive(enabled);
        }
        // Both changes pass true, the same flag the states use for their own transitions, while
        // Damage passes false.
        if (enabled) {
            hsm.ChangeState(nameof(PrepareState), true);
        } else {
            hsm.ChangeState(nameof(SlaveState), true);
        }
    }

    private void Damage(DamageArgs args) {
        // Hits are ignored while dead, hurting, slaved or invincible, so one hit can't restart
        // Hurt or Dead.
        if (CurrentStateName == nameof(DeadState) || CurrentStateName == nameof(HurtState) || CurrentStateName == nameof(SlaveState) || isInvincible) {
            return;
        }

        if (args.type == DamageType.Bullet && args.sender)
            Destroy(args.sender);

        if (enableDebug)
            GameDebug.Log(name + " get damage: " + args.damage + ", type = " + args.type);
        hp -= args.damage;

        if (hp <= 0) {
            hsm.ChangeState(nameof(DeadState), false);
        } else {
            hsm.ChangeState(nameof(HurtState), false);
        }
        OnDamage(args);
        PlayHurtSfx(args, false);
    }

    private void Kill() {
        if (enableDebug)
            GameDebug.Log("Kill " + name, gameObject);

        var fx = Instantiate(deadFx);
        // Adding rather than assigning keeps the prefab's own position as an offset from the car.
        fx.transform.position += transform.position;

        // Drop
        if (deadDrop) {
            deadDrop.Drop();
        }

        DestroyEnemy();
    }

    class IdleState : State<FreightCar> {
        public IdleState(FreightCar owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void Update() {
            var moveDelta = new Vector3(0, owner.gravitySpeed, 0) * Time.deltaTime;
            owner.characterController.Move(moveDelta);
        }
    }

    class PrepareState : State<FreightCar> {
        private float timer;

        public PrepareState(FreightCar owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter() {
            timer = 0;
        }

        public override void Update() {
            timer += Time.deltaTime;
            // The timer is reset in OnEnter, so each return from Attack or Hurt waits a full
            // cooldown again.
            if (timer > owner.attackCooldown) {
                hsm.ChangeState(nameof(AttackState), true);
            }
            owner.Move();
        }
    }

    class AttackState : State<FreightCar> {
        public AttackState(FreightCar owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter() {
            owner.animator.SetTrigger("Attack");
        }

        public override void Update() {
            if (owner.animatorStateController.CheckAnimatorStateExit(AttackAnimatorState)) {
                hsm.ChangeState(nameof(PrepareState), true);
            }
            owner.Move();
        }
    }

    class HurtState : State<FreightCar> {
        public HurtState(FreightCar owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter() {
            owner.animator.SetTrigger("Hurt");
            // Invincibility starts on entry and, together with the state check in Damage, blocks
            // further hits during the hurt animation.
            owner.StartInvincible();

            if (owner.hurtDrop) {
                owner.hurtDrop.Drop();
            }
        }

        public override void Update() {
            // Hurt returns to Prepare, not Idle, so a hit car resumes chasing and restarts its
            // attack cooldown.
            if (owner.animatorStateController.CheckAnimatorStateExit(HurtAnimatorState)) {
                hsm.ChangeState(nameof(PrepareState), true);
            }
            owner.Move();
        }
    }

    class DeadState : State<FreightCar> {
        bool firstUpdate;

        public DeadState(FreightCar owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter() {
            owner.animator.SetTrigger("Hurt");

            var fx = Instantiate(owner.deadFx);
            fx.transform.position += owner.transform.position;

            // Drop
            if (owner.deadDrop) {
                owner.deadDrop.Drop();
            }

            firstUpdate = true;
        }

        public override void Update() {
            // The flag makes Recycle run only once, on the first Update after entering rather than
            // inside OnEnter.
            if (firstUpdate) {
                firstUpdate = false;
                owner.trainController.Recycle(owner);
            }
        }
    }

    class SlaveState : State<FreightCar> {
        public SlaveState(FreightCar owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter() {
            // Restores full hp from equipment, so a car that is later reactivated starts
            // undamaged.
            owner.hp = owner.equipment.hp;

            // With the controller off, Move isn't called and the car no longer moves itself.
            // OnExit turns it back on and wakes the Rigidbody.
            owner.characterController.enabled = false;
        }

        public override void OnExit() {
            owner.characterController.enabled = true;
            owner.GetComponent<Rigidbody>().WakeUp();
        }
    }

}
