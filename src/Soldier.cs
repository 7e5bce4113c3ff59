/*
 * Drives one soldier enemy through a hierarchical state machine built in OnAwake. The soldier
 * waits or jumps in, then idles, walks, or runs up to throw spears, and a Flee-mode soldier flees
 * when the player touches it. Damage ends it once, either at once with wreck prefabs or through
 * DieFlyState and DeadState, which move the CharacterController along DeadAnimData curves. The
 * states read and write owner fields directly, such as throwCount, dieFlyAnimationData,
 * isShootDead and isLineDead, so Damage sets the death data before it changes state.
 */
using System;
using UnityEngine;
using System.Collections.Generic;




public class Soldier : BaseEnemy
{
    #region INNER TYPES

    /// <summary>
    /// StartMove and JumpState route Idle to IdleState, Throw to PrepareState, and both Walk and
    /// Flee to MoveState; Flee also lets OnTriggerEnter switch to FleeState.
    /// </summary>
    public enum SoldierMode
    {
        Idle,
        Walk,
        Flee,
        Throw
    }


    /// <summary>
    /// Random picks stand01 or stand02 with equal odds each time ChooseIdleAnimation runs.
    /// </summary>
    public enum IdleAnimationType
    {
        Idle1,
        Idle2,
        Random
    }
    /// <summary>
    /// Random picks move01 or move02 with equal odds on each MoveState entry.
    /// </summary>
    public enum MoveAnimationType
    {
        Move1,
        Move2,
        Random
    }

    /// <summary>
    /// The fly types are applied in DieFlyState; the two line types are applied in Damage.
    /// </summary>
    public enum TestSoldierDeadAnimation
    {
        AnimNormalLine,
        AnimShootLine,
        AnimBigFly01,
        AnimBigFly02,
        AnimSmallFly01,
        AnimSmallFly02,
    }

    /// <summary>
    /// Each curve is sampled at normalized jump time 0..1 and multiplied by its scale; positions
    /// are offsets from where the jump started, and size sets a uniform localScale.
    /// </summary>
    [Serializable]
    public class JumpData
    {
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
    /// Each value with a Random partner varies uniformly by plus or minus that amount;
    /// prepareDistance is how far past the main character on x the soldier runs before throwing.
    /// </summary>
    [Serializable]
    public class AttackData
    {
        public GameObject weaponModel;
        public GameObject spearModel;
        public Transform throwPoint;
        public GameObject spearPrefab;
        public int maxThrowCount;
        public int spearCount;
        public float prepareDistance;
        public float prepareDistanceRandom;
        public float runSpeed;
        public float runSpeedRandom;
        public float aimOffset;
        public float aimOffsetRandom;
        public float gravity;
        public float gravityRandom;
        public float throwAngle;
        public float throwAngleRandom;
    }

    /// <summary>
    /// xSpeed and ySpeed are sampled at normalized time and used as per-second velocities; once the
    /// timer passes duration they are sampled beyond time 1.
    /// </summary>
    [Serializable]
    public class DeadAnimData
    {

        /// <summary>
        /// Random.Range(0, 100) gives 0..99 and the test is &lt;=, so the default 15 succeeds on 16
        /// of 100 outcomes.
        /// </summary>
        public int lineDeadAnimationRate = 15;

        public AnimationCurve xSpeed;
        public float xScale;
        public float xScaleRange;

        public AnimationCurve ySpeed;
        public float yScale;
        public float yScaleRange;

        public float duration;
    }
    #endregion


    /// <summary>
    /// Half-width of the spread added to moveSpeed on each MoveState entry: moveSpeed 3 with 0.5
    /// gives 2.5 to 3.5.
    /// </summary>
    public float moveSpeedRandom;

    /// <summary>
    /// When set, the soldier starts in WaitState and StartMove sends it to JumpState before its
    /// mode's state.
    /// </summary>
    public bool jumpIn;
    public JumpData jumpData;

    public SoldierMode soldierMode;
    public AttackData attackData;

    /// <summary>
    /// Cinematic actors keep their current idle animation; ChooseIdleAnimation returns early for
    /// them.
    /// </summary>
    public bool isCinematicActor;

    /// <summary>
    /// Without it, non-boost damage kills at once with a normal wreck; with it, Damage picks a fly
    /// or line death.
    /// </summary>
    public bool needDieAnimation;

    //Enable Test Dead Animation Type, only validate when the needDieAnimation is true
    public bool enableTestDeadAnim = false;

    public TestSoldierDeadAnimation testDeadAnimType = TestSoldierDeadAnimation.AnimNormalLine;


    // Enemy Die FLY ANIMATION
    public DeadAnimData deadSmallFlyAnimDatas;

    public DeadAnimData deadNormalLineAnimDatas;

    public DeadAnimData deadBigFlyDatas;

    public DeadAnimData deadShootLineAnimDatas;

    /// <summary>
    /// Base and spread for the speed RunningState rolls on each entry.
    /// </summary>
    public float fleeSpeed;
    public float fleeSpeedRandom;

    public MoveAnimationType moveAnimationType = MoveAnimationType.Move1;
    public IdleAnimationType idleAnimationType = IdleAnimationType.Idle1;

    /// <summary>
    /// Seconds an idle clip plays before re-rolling, x minimum and y maximum, both inclusive for
    /// float Random.Range.
    /// </summary>
    public Vector2 idleDurationRange = new Vector2(2, 4);

    /// <summary>
    /// CreateWreck picks a random element, so an array it is given must not be empty.
    /// </summary>
    public GameObject[] normalWrecks;
    public GameObject[] counterWrecks;
    public GameObject[] boostWrecks;

    public GameObject hitFxPrefab;

    /// <summary>
    /// Melee weapon; OnStart assigns its owner and damage, and EnableWeapon toggles its collider.
    /// </summary>
    public EnemyWeapon weapon;

    /// <summary>
    /// Hashes bound to animator layer 1 in OnStart so the states can poll when these clips end.
    /// </summary>
    protected static readonly int ScaredAnimatorState = Animator.StringToHash("Scared");
    protected static readonly int ThrowAnimatorState = Animator.StringToHash("Throw");
    protected static readonly int DieFlyAnimatorState = Animator.StringToHash("DieFly");

    private CharacterController characterController;
    private MainCharacter target;

    /// <summary>
    /// Throws made since OnStart, compared with maxThrowCount after each throw animation.
    /// </summary>
    private int throwCount;

    DamageType damageType;
    private DamageActionType damageActionType;

    /// <summary>
    /// Curves chosen in Damage, or overridden in DieFlyState test mode, and read by both death
    /// states.
    /// </summary>
    private DeadAnimData dieFlyAnimationData;

    /// <summary>
    /// Set in Damage: isLineDead selects the Die04 line death, isShootDead selects fly trigger 3.
    /// </summary>
    private bool isLineDead = false;
    private bool isShootDead = false;


    string deadAnimTriggerName;

    /// <summary>
    /// Registers every reachable state with the shared hsm; the initial state matches the one
    /// OnStart forces again.
    /// </summary>
    protected override void OnAwake()
    {
        enemyType = EnemyType.Soldier;

        var states = new List<IState>();
        states.Add(new IdleState(this, hsm));
        states.Add(new MoveState(this, hsm));
        states.Add(new JumpState(this, hsm));
        states.Add(new WaitState(this, hsm));
        states.Add(new FleeState(this, hsm));
        states.Add(new PrepareState(this, hsm));
        states.Add(new ThrowState(this, hsm));
        states.Add(new DieFlyState(this, hsm));
        states.Add(new DeadState(this, hsm));


        if (jumpIn)
            hsm.Init(states, "WaitState");
        else
            hsm.Init(states, "IdleState");

        // Cached once; Move, CreateSpear and PrepareState read the main character.
        target = MainCharacter.GetInstance();
        characterController = GetComponent<CharacterController>();
    }

    protected override void OnStart()
    {

        // Damage sets the tag to Untagged; OnStart restores Enemy.
        tag = "Enemy";

        // These layer 1 bindings let CheckAnimatorStateExit and CheckAnimatorStateTime watch the
        // Scared, Throw, dead and fly states.
        animatorStateController.BindTagLayer(ScaredAnimatorState, 1);
        animatorStateController.BindTagLayer(ThrowAnimatorState, 1);
        animatorStateController.BindTagLayer(BaseEnemy.DeadAnimatorState, 1);
        animatorStateController.BindTagLayer(DieFlyAnimatorState, 1);

        weapon.owner = gameObject;
        // The melee weapon deals the equipment's attack value and is credited to this soldier.
        weapon.damagePoint = equipment.attack;

        throwCount = 0;

        EnableWeapon(true);

        // Clears triggers left from earlier play and returns layer 1 to its empty state, so no
        // stale jump, scare or attack clip fires on start.
        animator.ResetTrigger("StartJump");
        animator.ResetTrigger("EndJump");
        animator.ResetTrigger("Scare");
        animator.ResetTrigger("AttackA");
        animator.ResetTrigger("AttackB");

        animator.Play("New State", 1);

        if (jumpIn)
            hsm.ForceChangeState("WaitState");
        else
            hsm.ForceChangeState("IdleState");

    }

    /// <summary>
    /// Runs once per life, since deadFlag makes later hits return. Boost and Skill actions or Boost
    /// damage shatter the soldier into boostWrecks at once; other hits take an animated death when
    /// needDieAnimation is set, or an immediate normal wreck otherwise.
    /// </summary>
    void Damage(DamageArgs args)
    {
        if (deadFlag)
            return;

        deadFlag = true;
        tag = "Untagged"; // so wall will not detect it as an enemy

        if (enableDebug) GameDebug.Log(gameObject.name + " get damage: " + args.damage + ", type = " + args.type);

        // The drop happens before any death branch, so every path drops exactly once.
        if (deadDrop)
            deadDrop.Drop();

        OnDamage(args);

        PlayHurtSfx(args, false);

        if (args.actionType == DamageActionType.Boost ||
            args.actionType == DamageActionType.Skill ||
            args.type == DamageType.Boost)
        {
            CreateWreck(boostWrecks);

            // The effect's position is offset by the collider's world bounds center, added to
            // whatever position CreateParticle gave it.
            var fxGo = CreateParticle(hitFxPrefab);
            if (fxGo != null)
                fxGo.transform.position += GetComponent<Collider>().bounds.center;

            KillEnemy();
        }
        else
        {
            if (needDieAnimation)
            {
                // Only the animated path updates statistics here; damageType is kept for
                // CreateDieAnimation.
                UpdateStatistic();
                damageType = args.type;

                // Shot-like hits: Random.Range(0, 2) is 0 or 1, so half use the shoot-line curves
                // with fly trigger 3 and half use the big-fly curves.
                if (args.actionType == DamageActionType.ComboC || args.actionType == DamageActionType.Shoot || args.type == DamageType.Bullet)
                {
                    isShootDead = UnityEngine.Random.Range(0, 2) == 1;

                    if (enableTestDeadAnim && testDeadAnimType == TestSoldierDeadAnimation.AnimShootLine)
                    {
                        isShootDead = true;
                    }

                    if (isShootDead)
                    {
                        dieFlyAnimationData = deadShootLineAnimDatas;
                    }
                    else
                    {
                        dieFlyAnimationData = deadBigFlyDatas;
                    }

                    hsm.ChangeState("DieFlyState");

                }
                else
                {


                    // Other hits: a line death with the normal-line curves goes straight to
                    // DeadState; otherwise small-fly curves play in DieFlyState.
                    isLineDead = UnityEngine.Random.Range(0, 100) <= deadNormalLineAnimDatas.lineDeadAnimationRate;
                    if (enableTestDeadAnim && testDeadAnimType == TestSoldierDeadAnimation.AnimNormalLine)
                    {

                        isLineDead = true;

                    }
                    if (isLineDead)
                    {

                        dieFlyAnimationData = deadNormalLineAnimDatas;
                        deadAnimTriggerName = "Die04";
                        hsm.ChangeState("DeadState");
                    }
                    else
                    {


                        dieFlyAnimationData = deadSmallFlyAnimDatas;
                        hsm.ChangeState("DieFlyState");
                    }
                }
                // Animated deaths leave KillEnemy to DeadState.
                return;
            }
            else
            {
                CreateWreck(normalWrecks);
                KillEnemy();
            }
        }
    }

    void Kill()
    {
        DestroyEnemy();
    }

    /// <summary>
    /// Reacts only in Flee mode, only to the Player tag, and only from IdleState or MoveState, so a
    /// soldier already fleeing, throwing or dying ignores further contacts.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (soldierMode != SoldierMode.Flee)
            return;

        if (!other.CompareTag("Player"))
            return;

        if (enableDebug) GameDebug.Log(name + " collides with " + other.name);

        if (CurrentStateName == "IdleState" || CurrentStateName == "MoveState")
        {
            hsm.ChangeState("FleeState");
        }

    }

    /// <summary>
    /// Integer Random.Range excludes its max, so every element can be picked; an empty array throws
    /// IndexOutOfRangeException.
    /// </summary>
    void CreateWreck(GameObject[] prefabs)
    {
        var count = UnityEngine.Random.Range(0, prefabs.Length);
        var wreckPrefab = prefabs[count];
        GameHelper.CreateWreck(wreckPrefab, transform.position);
    }

    /// <summary>
    /// Spawns a random prefab and kills the enemy. For Bullet damage with more than four prefabs,
    /// the pick is limited to index 4 and up, so six prefabs give index 4 or 5.
    /// </summary>
    void CreateDieAnimation(GameObject[] prefabs)
    {
        var rd = UnityEngine.Random.Range(0, prefabs.Length);

        // IceBall
        if (damageType == DamageType.Bullet && prefabs.Length > 4)
        {
            // for SimpleEnemy.prefab
            rd = UnityEngine.Random.Range(4, prefabs.Length);
        }

        var prefab = prefabs[rd];

        var go = (GameObject)GameObject.Instantiate(prefab);

        // Adds rather than sets, so the prefab's own position acts as an offset from the soldier.
        go.transform.position += transform.position;

        KillEnemy();
    }

    /// <summary>
    /// Cross-fades over 0.5 seconds to the clip picked by idleAnimationType; called on IdleState
    /// entry and each time its idle timer runs out.
    /// </summary>
    private void ChooseIdleAnimation()
    {
        if (isCinematicActor)
            return;

        string animationName = null;

        if (idleAnimationType == IdleAnimationType.Idle1)
            animationName = "stand01";
        else if (idleAnimationType == IdleAnimationType.Idle2)
            animationName = "stand02";
        else if (idleAnimationType == IdleAnimationType.Random)
        {
            int idx = UnityEngine.Random.Range(0, 2);
            if (idx == 0)
            {
                animationName = "stand01";
            }
            else
            {
                animationName = "stand02";
            }
        }
        else
            GameDebug.LogError("Invalid idle animation type: " + idleAnimationType, gameObject);

        animator.CrossFade(animationName, 0.5f);
    }

    /// <summary>
    /// Enabling also wakes the weapon's Rigidbody; disabling only turns off the collider. Both
    /// death states disable it on entry.
    /// </summary>
    private void EnableWeapon(bool enabled)
    {
        if (enabled)
        {
            weapon.GetComponent<Collider>().enabled = true;
            weapon.GetComponent<Rigidbody>().WakeUp();
        }
        else
            weapon.GetComponent<Collider>().enabled = false;
    }

    /// <summary>
    /// Reparents the object and zeroes its local pose so it sits exactly at the parent's origin.
    /// </summary>
    private void AttachWeapon(GameObject weapon, Transform parent)
    {
        var weaponTrans = weapon.transform;
        weaponTrans.parent = parent;
        weaponTrans.localPosition = Vector3.zero;
        weaponTrans.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Adds the main character's boost move speed to the given speed, or zero while CrushMode is
    /// on, so speed 2 with boost speed 6 moves 8 units per second on x, plus gravitySpeed on y.
    /// Only PrepareState uses it; the other states move at their own speed alone.
    /// </summary>
    private CollisionFlags Move(float speed)
    {
        float targetSpeed;

        if (target.CrushMode)
            targetSpeed = 0;
        else
            targetSpeed = target.BoostController.MoveSpeed;

        float moveSpeed = speed + targetSpeed;

        Vector3 movement = new Vector3(moveSpeed, gravitySpeed, 0) * Time.deltaTime;

        return characterController.Move(movement);
    }

    /// <summary>
    /// Picks AttackA or AttackB with equal odds.
    /// </summary>
    void OnWeaponAttack(GameObject target)
    {
        int rd = UnityEngine.Random.Range(0, 2);

        if (rd == 0)
        {
            animator.SetTrigger("AttackA");
        }
        else
        {
            animator.SetTrigger("AttackB");
        }
    }


    /// <summary>
    /// Hides the held spear and spawns spearCount projectiles, each with its own random spread.
    /// </summary>
    void Throw()
    {
        attackData.spearModel.SetActive(false);

        for (int i = 0; i < attackData.spearCount; i++)
        {

            CreateSpear();
        }
    }

    /// <summary>
    /// Each spear varies gravity, throw angle and aim offset independently, then aims at the main
    /// character's position shifted on x by the offset. The local target hides the field, hence
    /// this.target.
    /// </summary>
    private void CreateSpear()
    {
        var spearGo = Instantiate(attackData.spearPrefab, attackData.throwPoint.position, attackData.throwPoint.rotation) as GameObject;

        var ballisticProjectile = spearGo.GetComponent<BallisticProjectile>();

        ballisticProjectile.damagePoint = equipment.attack;

        float gravity = attackData.gravity + UnityEngine.Random.Range(-attackData.gravityRandom, attackData.gravityRandom);
        float throwAngle = attackData.throwAngle + UnityEngine.Random.Range(-attackData.throwAngleRandom, attackData.throwAngleRandom);
        float aimOffset = attackData.aimOffset + UnityEngine.Random.Range(-attackData.aimOffsetRandom, attackData.aimOffsetRandom);

        Vector3 target = this.target.transform.position + new Vector3(aimOffset, 0, 0);

        ballisticProjectile.Init(attackData.throwPoint.position, target, gravity, throwAngle);
    }

    /// <summary>
    /// Guarded by startFlag so it acts once. With jumpIn it goes to JumpState, which later routes
    /// by soldierMode just like the non-jump branch here.
    /// </summary>
    void StartMove()
    {
        if (!startFlag)
        {
            if (jumpIn)
                hsm.ChangeState("JumpState");
            else
            {
                if (soldierMode == SoldierMode.Idle)
                    hsm.ChangeState("IdleState");
                else if (soldierMode == SoldierMode.Throw)
                    hsm.ChangeState("PrepareState");
                else
                    hsm.ChangeState("MoveState");
            }

            startFlag = true;
        }
    }

    /// <summary>
    /// Applies only gravity and swaps idle clips each time a random duration within
    /// idleDurationRange passes.
    /// </summary>
    private class IdleState : State<Soldier>
    {
        float timer;
        float idleDuration;

        public IdleState(Soldier owner, HierarchicalStateMachine hsm)
            : base(owner, hsm)
        {

        }

        public override void OnEnter()
        {
            timer = 0;
            idleDuration = UnityEngine.Random.Range(owner.idleDurationRange.x, owner.idleDurationRange.y);
            owner.ChooseIdleAnimation();
        }

        public override void Update()
        {
            Vector3 movement = new Vector3(0, owner.gravitySpeed, 0) * Time.deltaTime;
            owner.characterController.Move(movement);

            timer += Time.deltaTime;

            // Both timer and duration are re-rolled, so consecutive idles differ in length.
            if (timer > idleDuration)
            {
                timer = 0;
                idleDuration = UnityEngine.Random.Range(owner.idleDurationRange.x, owner.idleDurationRange.y);
                owner.ChooseIdleAnimation();
            }
        }
    }

    /// <summary>
    /// Walks on x at a speed rolled once per entry, without the main character's boost speed that
    /// PrepareState adds.
    /// </summary>
    private class MoveState : State<Soldier>
    {
        float speed;

        public MoveState(Soldier owner, HierarchicalStateMachine hsm)
            : base(owner, hsm)
        {

        }

        public override void OnEnter()
        {
            speed = owner.moveSpeed + UnityEngine.Random.Range(-owner.moveSpeedRandom, owner.moveSpeedRandom);

            string animationName = null;

            if (owner.moveAnimationType == MoveAnimationType.Move1)
                animationName = "move01";
            else if (owner.moveAnimationType == MoveAnimationType.Move2)
                animationName = "move02";
            else if (owner.moveAnimationType == MoveAnimationType.Random)
            {
                int idx = UnityEngine.Random.Range(0, 2);
                if (idx == 0)
                {
                    animationName = "move01";
                }
                else
                {
                    animationName = "move02";
                }
            }
            else
                GameDebug.LogError("Invalid move animation type: " + owner.moveAnimationType, owner.gameObject);

            owner.animator.CrossFade(animationName, 0.2f);
        }

        public override void Update()
        {
            // A disabled CharacterController skips movement entirely, gravity included.
            if (!owner.characterController.enabled)
                return;

            Vector3 movement = new Vector3(speed, owner.gravitySpeed, 0) * Time.deltaTime;

            if (owner.characterController.enabled)
                owner.characterController.Move(movement);

        }
    }

    /// <summary>
    /// Only sets the Wait trigger; the soldier stays here until StartMove sends it to JumpState.
    /// </summary>
    private class WaitState : State<Soldier>
    {
        public WaitState(Soldier owner, HierarchicalStateMachine hsm)
            : base(owner, hsm)
        {

        }

        public override void OnEnter()
        {
            owner.animator.SetTrigger("Wait");
        }
    }

    /// <summary>
    /// Runs toward a point a re-rolled distance past the main character on x, with the spear shown
    /// in place of the melee weapon; once the soldier's x exceeds that point, ThrowState starts.
    /// </summary>
    private class PrepareState : State<Soldier>
    {
        float distance;
        float speed;

        public PrepareState(Soldier owner, HierarchicalStateMachine hsm)
            : base(owner, hsm)
        {

        }

        public override void OnEnter()
        {
            owner.animator.CrossFade("run", 0.5f, 0);
            distance = owner.attackData.prepareDistance + UnityEngine.Random.Range(-owner.attackData.prepareDistanceRandom, owner.attackData.prepareDistanceRandom);

            speed = owner.attackData.runSpeed + UnityEngine.Random.Range(-owner.attackData.runSpeedRandom, owner.attackData.runSpeedRandom);

            owner.attackData.spearModel.SetActive(true);
            owner.attackData.weaponModel.SetActive(false);
        }

        public override void OnExit()
        {
            owner.attackData.spearModel.SetActive(false);
            owner.attackData.weaponModel.SetActive(true);
        }

        public override void Update()
        {
            // The goal follows the main character every frame: character at x 10 and distance 4
            // means the throw starts once the soldier passes x 14.
            float targetX = owner.target.transform.position.x + distance;

            owner.Move(speed);

            if (owner.transform.position.x > targetX)
                hsm.ChangeState("ThrowState");
        }
    }

    /// <summary>
    /// Counts a throw on entry and waits for the Throw animator state to end, then prepares again
    /// or walks on. With maxThrowCount 2 the order is Prepare, Throw (1), Prepare, Throw (2), Move.
    /// </summary>
    private class ThrowState : State<Soldier>
    {
        public ThrowState(Soldier owner, HierarchicalStateMachine hsm)
            : base(owner, hsm)
        {

        }

        public override void OnEnter()
        {
            owner.throwCount++;
            owner.animator.SetTrigger("Throw");
            owner.attackData.spearModel.SetActive(true);
            owner.attackData.weaponModel.SetActive(false);
        }

        public override void OnExit()
        {
            owner.attackData.spearModel.SetActive(false);
            owner.attackData.weaponModel.SetActive(true);
        }

        public override void Update()
        {
            if (owner.animatorStateController.CheckAnimatorStateExit(ThrowAnimatorState))
            {
                if (owner.throwCount >= owner.attackData.maxThrowCount)
                    hsm.ChangeState("MoveState");
                else
                    hsm.ChangeState("PrepareState");
            }
            else
            {
                // Only gravity applies while the throw plays, so the soldier holds its x position.
                Vector3 movement = new Vector3(0, owner.gravitySpeed, 0) * Time.deltaTime;
                owner.characterController.Move(movement);
            }
        }
    }

    /// <summary>
    /// Places the soldier directly through its transform, not the CharacterController, along
    /// JumpData curves relative to the start position; OnExit restores the original scale and ends
    /// the jump animation.
    /// </summary>
    private class JumpState : State<Soldier>
    {
        float timer;

        Vector3 startPosition;

        Vector3 startScale;

        public JumpState(Soldier owner, HierarchicalStateMachine hsm)
            : base(owner, hsm)
        {

        }

        public override void OnEnter()
        {
            timer = 0;

            startPosition = owner.transform.position;

            startScale = owner.transform.localScale;

            owner.animator.SetTrigger("StartJump");
        }

        public override void OnExit()
        {
            owner.transform.localScale = startScale;
            owner.animator.SetTrigger("EndJump");
        }

        public override void Update()
        {
            timer += Time.deltaTime;

            // After the jump duration, the soldier is routed by soldierMode the same way StartMove
            // routes it.
            if (timer > owner.jumpData.duration)
            {
                if (owner.soldierMode == SoldierMode.Idle)
                    hsm.ChangeState("IdleState");
                else if (owner.soldierMode == SoldierMode.Throw)
                    hsm.ChangeState("PrepareState");
                else
                    hsm.ChangeState("MoveState");
            }
            else
            {
                // Normalized time: duration 0.8 and timer 0.4 give 0.5 on every curve.
                var time = timer / owner.jumpData.duration;

                var x = owner.jumpData.positionX.Evaluate(time) * owner.jumpData.xScale;
                var y = owner.jumpData.positionY.Evaluate(time) * owner.jumpData.yScale;
                var z = owner.jumpData.positionZ.Evaluate(time) * owner.jumpData.zScale;

                var scale = owner.jumpData.size.Evaluate(time) * owner.jumpData.sizeScale;

                owner.transform.localScale = Vector3.one * scale;

                var position = new Vector3(x, y, z) + startPosition;

                owner.transform.position = position;
            }
        }
    }

    /// <summary>
    /// First child of FleeState; plays the scare and, once the Scared state on layer 1 ends,
    /// switches to RunningState by its composite path.
    /// </summary>
    private class ScaredState : State<Soldier>
    {
        public ScaredState(Soldier owner, HierarchicalStateMachine hsm)
            : base(owner, hsm)
        {

        }

        public override void OnEnter()
        {
            owner.animator.SetTrigger("Scare");
        }

        public override void Update()
        {
            if (owner.animatorStateController.CheckAnimatorStateExit(ScaredAnimatorState))
            {
                hsm.ChangeState("FleeState::RunningState");
            }
        }
    }

    /// <summary>
    /// Runs at a flee speed rolled once per entry, without boost speed; this state itself never
    /// changes to another.
    /// </summary>
    private class RunningState : State<Soldier>
    {
        float speed;

        public RunningState(Soldier owner, HierarchicalStateMachine hsm)
            : base(owner, hsm)
        {

        }

        public override void OnEnter()
        {
            owner.animator.CrossFade("runaway_run", 0.5f);

            speed = owner.fleeSpeed + UnityEngine.Random.Range(-owner.fleeSpeedRandom, owner.fleeSpeedRandom);
        }

        public override void Update()
        {
            Vector3 movement = new Vector3(speed, owner.gravitySpeed, 0) * Time.deltaTime;
            owner.characterController.Move(movement);
        }
    }

    /// <summary>
    /// Composite state entered from OnTriggerEnter; its children start with ScaredState.
    /// </summary>
    private class FleeState : CompositeState<Soldier>
    {
        public FleeState(Soldier owner, HierarchicalStateMachine hsm)
            : base(owner, hsm)
        {
            var states = new List<IState>();
            states.Add(new ScaredState(owner, hsm));
            states.Add(new RunningState(owner, hsm));

            Init(states, "ScaredState");
        }
    }

    /// <summary>
    /// Moves the dying soldier along the chosen DeadAnimData velocity curves for their duration,
    /// then keeps it drifting on x under gravity until grounded, and then hands over to DeadState.
    /// </summary>
    private class DieFlyState : State<Soldier>
    {
        float timer;

        Vector3 srcPosition;

        float xRange;
        float yRange;

        public DieFlyState(Soldier owner, HierarchicalStateMachine hsm)
            : base(owner, hsm)
        {

        }

        public override void OnEnter()
        {
            timer = 0;
            var rd = 1;

            owner.EnableWeapon(false);

            // Integer range 1..2 selects StartFly01 or StartFly02; shoot deaths use StartFly03.
            rd = UnityEngine.Random.Range(1, 3);

            if (owner.isShootDead)
            {
                rd = 3;
            }

            // Test mode overrides both the trigger number and the curve set for the four fly
            // types.
            if (owner.enableTestDeadAnim)
            {
                if (owner.testDeadAnimType == TestSoldierDeadAnimation.AnimSmallFly01)
                {
                    rd = 1;
                    owner.dieFlyAnimationData = owner.deadSmallFlyAnimDatas;

                }
                else if (owner.testDeadAnimType == TestSoldierDeadAnimation.AnimSmallFly02)
                {
                    rd = 2;
                    owner.dieFlyAnimationData = owner.deadSmallFlyAnimDatas;

                }
                else if (owner.testDeadAnimType == TestSoldierDeadAnimation.AnimBigFly01)
                {
                    rd = 1;
                    owner.dieFlyAnimationData = owner.deadBigFlyDatas;

                }
                else if (owner.testDeadAnimType == TestSoldierDeadAnimation.AnimBigFly02)
                {
                    rd = 2;
                    owner.dieFlyAnimationData = owner.deadBigFlyDatas;

                }
            }

            xRange = UnityEngine.Random.Range(1.0f, owner.dieFlyAnimationData.xScaleRange);
            yRange = UnityEngine.Random.Range(1.0f, owner.dieFlyAnimationData.yScaleRange);




            var fName = "StartFly0" + rd;

            srcPosition = owner.transform.position;

            owner.animator.SetTrigger(fName);

            // control animation speed
            if (owner.dieFlyAnimationData.duration > 0)
            {
                // Scales playback so the layer-0 clip length spans the duration: a 1.5 second clip
                // with duration 3 plays at speed 0.5.
                owner.animator.speed = (1f / (owner.dieFlyAnimationData.duration / owner.animator.GetCurrentAnimatorStateInfo(0).length));
            }
        }

        public override void Update()
        {
            timer += Time.deltaTime;
            if (timer >= owner.dieFlyAnimationData.duration)
            {

                // Grounded after the flight time means the soldier has landed, so DeadState takes
                // over.
                if (owner.characterController.isGrounded)
                {
                    hsm.ChangeState("DeadState");

                }
                else
                {
                    var posOffset = Vector3.zero;

                    //计算出相对主角的偏移量
                    posOffset = GeDyingingPosition(timer, owner.dieFlyAnimationData);

                    var movement = posOffset * Time.deltaTime;

                    // Past the duration, y is replaced by gravitySpeed so the soldier falls while
                    // x keeps following the curve sampled beyond time 1.
                    posOffset = new Vector3(posOffset.x, owner.gravitySpeed, 0);

                    movement = posOffset * Time.deltaTime;

                    owner.characterController.Move(movement);
                }
            }
            else
            {
                var posOffset = Vector3.zero;

                //计算出相对主角的偏移量
                posOffset = GeDyingingPosition(timer, owner.dieFlyAnimationData);
                // Curve values are velocities, so each frame moves by value times deltaTime.
                var movement = posOffset * Time.deltaTime;

                owner.characterController.Move(movement);
            }
        }

        /// <summary>
        /// Gets the dyingingposition.
        /// </summary>
        /// <returns>The dyingingposition.</returns>
        /// <param name="timer">Timer.</param>
        /// <param name="dyingData">Dying data.</param>
        private Vector3 GeDyingingPosition(float timer, DeadAnimData dyingData)
        {
            // A zero or negative duration gives no motion and keeps the division below from using
            // zero.
            if (dyingData.duration <= 0)
            {
                return Vector3.zero;
            }

            // The value passes 1 once the timer exceeds the duration; AnimationCurve.Evaluate then
            // follows the curve's post-wrap mode.
            var time = timer / dyingData.duration;

            var y = dyingData.ySpeed.Evaluate(time) * dyingData.yScale;
            var x = dyingData.xSpeed.Evaluate(time) * dyingData.xScale;

            var position = new Vector3(x, y, 0);

            return position;
        }
    }

    /// <summary>
    /// Final death state, entered from Damage for line deaths or from DieFlyState after landing.
    /// Line deaths play Die04 with timed speed and slide along the curve; otherwise the animator
    /// speed returns to 1 and the soldier only falls while airborne.
    /// </summary>
    private class DeadState : State<Soldier>
    {
        float timer;

        Vector3 srcPosition;

        float xRange;
        float yRange;
        Soldier.DeadAnimData deadAnimationdata;


        public DeadState(Soldier owner, HierarchicalStateMachine hsm)
            : base(owner, hsm)
        {

        }

        public override void OnEnter()
        {
            timer = 0;
            var rd = 1;
            deadAnimationdata = owner.dieFlyAnimationData;
            owner.EnableWeapon(false);


            if (owner.isLineDead)
            {
                // Random multipliers from 1 up to the configured ranges, applied to this soldier's
                // x velocity and fall speed.
                xRange = UnityEngine.Random.Range(1f, owner.dieFlyAnimationData.xScaleRange);
                yRange = UnityEngine.Random.Range(1f, owner.dieFlyAnimationData.yScaleRange);


                var fName = "Die04";

                srcPosition = owner.transform.position;

                owner.animator.SetTrigger(fName);

                // control animation speed
                if (owner.dieFlyAnimationData.duration > 0)
                {
                    owner.animator.speed = (1f / (owner.dieFlyAnimationData.duration / owner.animator.GetCurrentAnimatorStateInfo(0).length));

                }
            }
            else
            {
                // Undoes any speed scaling left by DieFlyState.
                owner.animator.speed = 1;
            }

        }

        public override void Update()
        {
            // Line deaths always move; a fly death that arrived grounded skips movement.
            if (owner.isLineDead || !owner.characterController.isGrounded)
            {
                timer += Time.deltaTime;

                var posOffset = Vector3.zero;

                //计算出相对主角的偏移量
                posOffset = GeDyingingPosition(timer, owner.dieFlyAnimationData);

                // Once the line time is over and the soldier is airborne, y falls at the raw
                // gravitySpeed without yRange.
                if (timer >= owner.dieFlyAnimationData.duration && !owner.characterController.isGrounded)
                {
                    posOffset = new Vector3(posOffset.x, owner.gravitySpeed, 0);
                }

                var movement = posOffset * Time.deltaTime;


                owner.characterController.Move(movement);
            }

            {

                // Removes the enemy only when the dead state on layer 1 reaches 99% of its
                // normalized time while the soldier is grounded; both must hold in the same frame.
                if (owner.animatorStateController.CheckAnimatorStateTime(BaseEnemy.DeadAnimatorState, 0.99f) && owner.characterController.isGrounded)
                {
                    owner.KillEnemy(false);
                }
            }

        }

        /// <summary>
        /// Gets the dyingingposition.
        /// </summary>
        /// <returns>The dyingingposition.</returns>
        /// <param name="timer">Timer.</param>
        /// <param name="dyingData">Dying data.</param>
        private Vector3 GeDyingingPosition(float timer, DeadAnimData dyingData)
        {
            if (dyingData.duration <= 0)
            {
                return Vector3.zero;
            }

            var time = timer / dyingData.duration;

            // apply random scale for more enermies
            var x = dyingData.xSpeed.Evaluate(time) * dyingData.xScale;

            // Here y is the current fall speed rather than a curve, scaled by yRange; x is the
            // curve value times xRange, so curve 2, xScale 1.5 and xRange 1.2 give 3.6 per second.
            var y = owner.gravitySpeed;

            x *= xRange;
            y *= yRange;

            var position = new Vector3(x, y, 0);

            return position;
        }
    }
}
