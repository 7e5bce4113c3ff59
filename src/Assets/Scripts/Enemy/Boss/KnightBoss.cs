/*
 * Drives a mounted knight boss that keeps a set x distance from the running player and cycles
 * through shield throws, lance charges and a jumping super charge. Every behaviour is a state of
 * the HierarchicalStateMachine hsm, built in OnAwake. PrepareState hands control to
 * ChooseNextAttack, which either switches to fury or asks AttackController for the next
 * AttackMode. Damage filters each hit by current state and damage type, lowers hp, and sends the
 * machine into stun, knockback, dizzy, struggle or death states. Three animators (root, horse and
 * knight body) share parameters through the AnimatorSet helpers, and the nested state classes use
 * the boss's private fields and helpers directly through owner.
 */
using UnityEngine;
using System.Collections.Generic;

// 骑士枪骑boss.
public class KnightBoss : BaseEnemy 
{
    // 攻击动作列表.
    public enum AttackMode
    {
        /// <summary>
        /// InitAttack passes each mode to AttackController as its int value, and ChooseNextAttack
        /// casts the returned int back, so these numbers are the contract between the two. Null
        /// (-1) is the default for AttackConfig.terminal.
        /// </summary>
        Null = -1,              // 无效
        ShieldAttack = 0,       // 盾牌攻击
        Boost = 1,              // 冲锋突刺
        SuperBoost = 2,         // 大冲锋突刺
    }

    [System.Serializable]
    public class KnockBackData
    {
        /// <summary>
        /// Launch arc shared by KnockBackState, PreDeadState and PreSmashState. ySpeed is the
        /// starting upward speed and gravity is added to it every second. xSpeed is added to the
        /// player's boost move speed. With the defaults the boss rises for 25 / 65 ≈ 0.38 s before
        /// it starts to fall.
        /// </summary>
        public float xSpeed = 6.0f;
        public float ySpeed = 25.0f;
        public float gravity = -65.0f;
    }

    [System.Serializable]
    public class GroundKnockBackData
    {
        /// <summary>
        /// Used only by SmashKnockBackState. The xSpeed curve is sampled at timer / duration and
        /// multiplied by a per-hit scale of xScale plus or minus up to xRandom. gravity is applied
        /// as a constant vertical speed and is not accumulated.
        /// </summary>
        public AnimationCurve xSpeed;
        public float xScale;
        public float xRandom;
        public float gravity;
        public float duration;
    }

    [System.Serializable]
    public class DizzyData
    {
        /// <summary>
        /// dizzySprite is shown only when DizzyState is entered with the Dizzy status effect.
        /// distanceRange bounds the random x gap that MoveInDizzyState keeps from the player.
        /// duration is the limit DizzyIdleState compares dizzyTimer against.
        /// </summary>
        public GameObject dizzySprite;
        public KnockBackData dizzyKnockback;
        public float duration = 4.0f;
        public Vector2 distanceRange = new Vector2(3.0f, 5.0f);
    }

    [System.Serializable]
    public class ShieldAttackData
    {
        /// <summary>
        /// shields holds the prefabs picked at random for each throw, so it needs at least one
        /// entry. distance is how far ahead of the player's x the boss stops before charging, and
        /// attackNumber is how many throws one ShieldAttack makes.
        /// </summary>
        public GameObject shieldModel;
        public GameObject[] shields;
        public Transform shieldShootPoint;
        public GameObject chargeFx;
        public GameObject releaseFx;
        public int attackNumber = 3;
        public float distance = 12.0f;
        public float chargeTime = 2.0f;
        public float coolDown = 1.0f;
        public float attackScale = 2.0f;        // 伤害倍率.
    }

    [System.Serializable]
    public class BoostAttackData
    {
        /// <summary>
        /// OnStart sets the attackBox damage to equipment.attack × attackScale, e.g. 100 × 2 = 200.
        /// The charge ends once the boss's x drops below the player's x plus endOffset. The boss is
        /// then placed at the player's x plus postOffset.
        /// </summary>
        public EnemyWeapon attackBox;           // 攻击盒.
        public GameObject boostFx;              // 冲刺特效
        public GameObject weaponFx;             // 武器特效
        public GameObject chargeFx;             // 蓄力特效
        public int attackNumber = 3;            // 攻击次数.
        public float chargeTime = 2.0f;         // 蓄力时间.
        public float endOffset = -20.0f;        // 结束偏移标记.
        public float postOffset = 20.0f;        // 硬直偏移.
        public float speed = 10;                // 冲刺速度.
        public float attackScale = 2.0f;        // 伤害倍率.
    }

    [System.Serializable]
    public class SuperBoostData
    {
        /// <summary>
        /// preJumpTime is a pause before the jump motion starts. startOffset places the boss
        /// relative to the player's x when charging begins. attackBox damage is recomputed on each
        /// SuperBoostingState entry, using AttackController.AttackScale instead of attackScale
        /// while in fury.
        /// </summary>
        public float preJumpTime;
        public JumpData jumpData;               // 跳跃.
        public EnemyWeapon attackBox;           // 攻击盒.
        public GameObject boostFx;              // 冲刺特效
        public GameObject weaponFx;             // 武器特效
        public GameObject chargeFx;             // 蓄力特效
        public KnightBossCameraModifier cameraModifier;
        public float chargeTime = 2.0f;         // 蓄力时间.
        public float startOffset = -100.0f;     // 开始偏移.
        public float endOffset = -20.0f;        // 结束偏移标记.
        public float postOffset = 20.0f;        // 硬直偏移.
        public float speed = 10;                // 冲刺速度.
        public float attackScale = 2.0f;        // 伤害倍率.
    }

    [System.Serializable]
    public class JumpData
    {
        /// <summary>
        /// The curves are evaluated as position offsets from the jump's start position, not as
        /// speeds, at normalized time timer / duration, then scaled by ScaleY and ScaleX.
        /// jumpdownTime is the elapsed second at which the JumpDown triggers fire.
        /// </summary>
        public AnimationCurve positionY;        // 跳跃.
        public AnimationCurve positionX;
        public float ScaleY = 1.0f;
        public float ScaleX = 1.0f;
        public float jumpdownTime = 1.9f;
        public float duration = 2.0f;
    }
  
    [System.Serializable]
    public class SmashData
    {
        /// <summary>
        /// Every frame of SmashingState, hitFx is moved to the midpoint between player and boss
        /// plus hitFxOffset. inputFrequency is how fast the boss's share of the struggle grows per
        /// second. distance is the smallest x gap the boss keeps ahead of the player while
        /// struggling.
        /// </summary>
        public Vector3 hitFxOffset;             // hit特效偏移.
        public GameObject hitFx;                // 击打点特效.
        public GameObject startFx;              // 抓人特效.
        public GameObject attackFx;             // 攻击特效.
        public GameObject boostDragFx;          // 助推拖尾的特效.
        public GameObject smashSuccessFx;       // 击打成功特效.
        public GroundKnockBackData knockback;   // 击打成功的击退轨迹.
        public float duration = 10;             // 挣扎抓人持续时间.
        public float distance = 5;              // 挣扎抓人距离.
        public float inputFrequency = 3;        // 按键频率.
        public float damageScale = 2.0f;        // 挣扎扣血倍率.
    }
    
    [System.Serializable]
    public class WeakData
    {
        /// <summary>
        /// weakFx plays for the whole DizzyState when that state is entered with the Weak status.
        /// weakDrop fires on each hurt taken in that state while Weak.
        /// </summary>
        public GameObject weakFx;               // 虚弱状态时的特效.
        public DropController weakDrop;         // 虚弱状态下被打的掉落.
    }

    // 骑士BOSS的攻击配置和概率.
    [System.Serializable]
    public class AttackPattern
    {
        /// <summary>
        /// InitAttack copies attackMode and probability unchanged into an AttackController.Pattern;
        /// how probability is applied is up to AttackController.
        /// </summary>
        public AttackMode attackMode;           // 攻击模式.
        [Range(0.0f, 1.0f)]
        public float probability = 1.0f;        // 概率.
    }


    // 攻击配置.
    [System.Serializable]
    public class AttackConfig : AttackController.AttackConfig
    {
        /// <summary>
        /// terminal is passed to AttackController as an int, so the default Null arrives as -1.
        /// furyInputScale multiplies smashData.inputFrequency while the controller is in fury mode.
        /// </summary>
        public AttackPattern[] attackPatterns;        // 攻击模式和概率.
        public AttackMode terminal = AttackMode.Null; // 终结动作.
        public float furyInputScale = 20.0f;          // 按键灵敏度缩放.
    }

    /// <summary>
    /// attackPatterns must be assigned before OnAwake, because InitAttack reads its Length there.
    /// </summary>
    public AttackConfig attackConfig;                 // 攻击配置.
    public float backwardSpeed = 8.0f;                // 后退速度.
    /// <summary>
    /// Rest point for the movement states: ChooseMoveState, ForwardState and BackwardState all
    /// compare the boss's x with the player's x plus this value.
    /// </summary>
    public float prepareDistance = 15.0f;             // 准备距离.
    /// <summary>
    /// Seconds PrepareState waits before it starts calling ChooseNextAttack.
    /// </summary>
    public float attackCooldown = 3.0f;               // 每次攻击冷却时间.
    /// <summary>
    /// Passed with the Dead animator state to animatorStateController.CheckAnimatorStateTime in
    /// DeadState before the explosion is spawned and the enemy is killed.
    /// </summary>
    public float deadTime = 2.0f;                     // 死亡时间.
    /// <summary>
    /// rootAnimator, horseAnimator and the inherited animator for the knight body all receive the
    /// same Speed and triggers through AnimatorSetMoveSpeed, AnimatorSetTrigger and
    /// AnimatorResetTrigger.
    /// </summary>
    public Animator rootAnimator;                     // bossroot动画机.
    public Animator horseAnimator;                    // 战马的动画机.
    public KnockBackData knockback;                   // 空中击退信息.
    public DizzyData dizzyData;                       // 晕眩、击退.
    public KnightBoss.ShieldAttackData shieldAttackData;
    public KnightBoss.BoostAttackData boostAttackData;
    public KnightBoss.SuperBoostData superBoostData;
    public KnightBoss.SmashData smashData;
    public KnightBoss.WeakData weakData;
    public DropController hurtDrop;                           // 受击掉落.
    public GameObject boostHitFx;                             // 冲刺状态下受击的特效.
    public GameObject deathFx;                                // 死亡特效.
    public Transform explosionPoint;                          // 爆炸特效点.
    public GameObject explosionPrefab;                        // 爆炸.

    /// <summary>
    /// Stopped on entry to the airborne, dizzy and jump states and started again when those states
    /// exit.
    /// </summary>
    public GameObject runSmokeFx;                             // 奔跑灰尘.

    private EnemyHealth healthBar;
    private CharacterController characterController;
    private MainCharacter target;
    private AttackController attackController;                      // 攻击控制器.
    private Indicator indicator;                                    // 指示器.

    /// <summary>
    /// Number of countered charges within one Boost attack. ChooseNextAttack resets it to 0 and
    /// SmashKnockBackState increments it. PreBoostState skips its charge-up whenever it is not 0.
    /// </summary>
    private int boostAttackCounter = 0;
    /// <summary>
    /// Throws done in the current ShieldAttack. ShieldAttackState.OnEnter resets it and
    /// PostShieldAttackState increments it.
    /// </summary>
    private int shieldAttackCounter = 0;
    /// <summary>
    /// ShieldChargingState sets it and Shoot reads it, so the indicator and the thrown shield use
    /// the same prefab.
    /// </summary>
    private int shieldIndex = 0;                                    // 盾牌选中的index.
    /// <summary>
    /// Player presses during a struggle. IncreaseSmashCounter adds one per press, SmashingState
    /// zeroes it on entry, and its share of the total decides the outcome.
    /// </summary>
    private int targetInputCounter = 0;                             // 玩家输入次数.
    /// <summary>
    /// Accumulates in both DizzyIdleState and DizzyHurtState, so being hit while dazed does not
    /// lengthen the stun. DizzyState resets it on entry.
    /// </summary>
    private float dizzyTimer = 0.0f;
    private float dizzyDistance = 0.0f;                             // 晕眩飞行距离.

    /// <summary>
    /// Hashes of names handed to animatorStateController.BindTagLayer in OnStart (these four on
    /// layer 1). States poll them with CheckAnimatorStateExit to know when an animation is over.
    /// </summary>
    protected static readonly int ChargeAttackAnimatorState = Animator.StringToHash("ChargeAttack");
    protected static readonly int PostSmashAnimatorState = Animator.StringToHash("PostSmash");
    protected static readonly int PrepareSmashAnimatorState = Animator.StringToHash("PrepareSmash");
    protected static readonly int FuryAnimatorState = Animator.StringToHash("Fury");

    /// <summary>
    /// Matches the full state path, so it is true only inside BoostAttackState::BoostingState and
    /// SuperBoostState::SuperBoostingState. These are the only substates that enable a charge
    /// attack box.
    /// </summary>
    public override bool IsCounterTarget 
    { 
        get
        {
            return CurrentStateName == "BoostAttackState::BoostingState" 
                || CurrentStateName == "SuperBoostState::SuperBoostingState";
        }
    }

    /// <summary>
    /// Components are fetched first, then every top-level state is registered with hsm and the
    /// machine starts in IdleState. The composite states build their own substates in their
    /// constructors. InitAttack runs last because it needs attackController.
    /// </summary>
    protected override void OnAwake()
    {
        this.enemyType = EnemyType.KnightBoss;
        this.characterController = GetComponent<CharacterController>();
        this.healthBar = GetComponentInChildren<EnemyHealth>();
        this.attackController = GetComponent<AttackController>();
        indicator = GetComponentInChildren<Indicator>();

        List<IState> states = new List<IState>();
        states.Add(new IdleState(this, hsm));
        states.Add(new ForwardState(this, hsm));
        states.Add(new BackwardState(this, hsm));
        states.Add(new PrepareState(this, hsm));
        states.Add(new KnockBackState(this, hsm));
        states.Add(new SmashKnockBackState(this, hsm));
        states.Add(new DizzyState(this, hsm));
        states.Add(new StuckState(this, hsm));
        states.Add(new DeadState(this, hsm));
        states.Add(new PreDeadState(this, hsm));
        states.Add(new SmashState(this, hsm));
        states.Add(new ShieldAttackState(this, hsm));
        states.Add(new BoostAttackState(this, hsm));
        states.Add(new SuperBoostState(this, hsm));
        states.Add(new TurnFuryState(this, hsm));
        hsm.Init(states, "IdleState");

        InitAttack();
    }

    /// <summary>
    /// Both charge attack boxes are turned off so they cannot hit before a charge. Their damage is
    /// preset from equipment.attack, e.g. 100 × 2 = 200. target is looked up here, so states that
    /// read it depend on OnStart having run.
    /// </summary>
    protected override void OnStart()
    {
        attackController.ResetAttack();
        indicator.Init();
        target = MainCharacter.GetInstance();
        animatorStateController.BindTagLayer(ChargeAttackAnimatorState, 1);
        animatorStateController.BindTagLayer(PrepareSmashAnimatorState, 1);
        animatorStateController.BindTagLayer(PostSmashAnimatorState, 1);
        animatorStateController.BindTagLayer(FuryAnimatorState, 1);
        animatorStateController.BindTagLayer(HurtAnimatorState, 2);
        animatorStateController.BindTagLayer(DeadAnimatorState, 2);
        this.EnableBoostAttackBox(false);
        this.EnableSuperBoostAttackBox(false);
        boostAttackData.attackBox.damagePoint = this.equipment.attack * boostAttackData.attackScale;
        superBoostData.attackBox.damagePoint = this.equipment.attack * superBoostData.attackScale;
        if(hurtDrop)
        {
            hurtDrop.RefreshData(force:true);
        }
    }
    
    // 创建攻击序列.
    private void InitAttack()
    {
        // Builds one AttackController.Pattern per configured pattern, in the same order, storing
        // each AttackMode as its int. An empty attackPatterns array gives an empty pattern array.
        int length = attackConfig.attackPatterns.Length;
        AttackController.Pattern[] patterns = new AttackController.Pattern[length];
        for(int i = 0; i < length; i++)
        {
            KnightBoss.AttackPattern srcPattern = attackConfig.attackPatterns[i];
            patterns[i] = new AttackController.Pattern
            {
                attackModeIndex = (int)srcPattern.attackMode,
                probability = srcPattern.probability,
            };
        }
        attackController.InitAttack(this, attackConfig, patterns, (int)attackConfig.terminal);
    }
    
    // 选择下一次攻击动作.
    private void ChooseNextAttack()
    {
        // Fury comes first: when CheckFuryEnter reports true, the boss switches to TurnFuryState
        // instead of attacking. TurnFuryState calls back here once its animation ends. Otherwise
        // the int from GetNextAttack is cast back to AttackMode.
        if(attackController.CheckFuryEnter())
        {
            attackController.SetFuryMode(true);
            hsm.ChangeState("TurnFuryState", false);
            return;
        }

        KnightBoss.AttackMode attackMode = (KnightBoss.AttackMode)attackController.GetNextAttack();
        switch(attackMode)
        {
            case AttackMode.ShieldAttack:
                hsm.ChangeState("ShieldAttackState", true);
                break;
            case AttackMode.Boost:
                // Starts a fresh combo count. SmashKnockBackState re-enters BoostAttackState
                // without passing through here, so the count resets only when Boost is newly
                // chosen.
                boostAttackCounter = 0;
                hsm.ChangeState("BoostAttackState", true);
                break;
            case AttackMode.SuperBoost:
                hsm.ChangeState("SuperBoostState", true);
                break;
            default:
                // No state change happens on this path, so a caller such as PrepareState, whose
                // timer is already past the cooldown, calls again on the next frame.
                GameDebug.LogWarning("Invalid attack mode " + attackMode, gameObject);
                break;
        }
    }

    protected override void StartInvincible()
    {
        // The horse gets its own StartColor trigger on top of the base invincibility;
        // EndInvincible sends the matching EndColor.
        base.StartInvincible();
        horseAnimator.SetTrigger("StartColor");
    }

    protected override void EndInvincible()
    {
        base.EndInvincible();
        horseAnimator.SetTrigger("EndColor");
    }

    // 打开/关闭冲刺盒.
    private void EnableBoostAttackBox(bool enabled)
    {
        // Turning the box on also wakes its Rigidbody so the body is not left asleep when the
        // collider returns. Turning it off only disables the collider.
        if(enabled)
        {
            boostAttackData.attackBox.GetComponent<Collider>().enabled = true;
            boostAttackData.attackBox.GetComponent<Rigidbody>().WakeUp();
        }
        else
        {
            boostAttackData.attackBox.GetComponent<Collider>().enabled = false;
        }
    }

    // 打开/关闭超级冲刺盒.
    private void EnableSuperBoostAttackBox(bool enabled)
    {
        // Same pattern as EnableBoostAttackBox, applied to the super charge box.
        if(enabled)
        {
            superBoostData.attackBox.GetComponent<Collider>().enabled = true;
            superBoostData.attackBox.GetComponent<Rigidbody>().WakeUp();
        }
        else
        {
            superBoostData.attackBox.GetComponent<Collider>().enabled = false;
        }
    }

    // 开始移动状态.
    private void StartMove()
    {
        // Runs at most once, because startFlag is set after the first call. A boss already flagged
        // dead never starts moving.
        if(startFlag == true || deadFlag == true)
        {
            return;
        }

        hsm.ChangeState("PrepareState", true);
        startFlag = true;
    }

    // 根据距离决定前后移动状态.
    private void ChooseMoveState()
    {
        // Picks the move toward the rest point. Example: player at x 0, prepareDistance 15: a boss
        // at 10 goes to BackwardState, one at 20 to ForwardState, and one at exactly 15 to
        // PrepareState. Attack, knockback and dizzy states use this to return to movement.
        float targetPositionX = target.transform.position.x + prepareDistance;
        if(transform.position.x < targetPositionX)
        {
            hsm.ChangeState("BackwardState", true);
        }
        else if(transform.position.x > targetPositionX)
        {
            hsm.ChangeState("ForwardState", true);
        }
        else
        {
            hsm.ChangeState("PrepareState", true);
        }
    }
    
    // 移动处理.
    private CollisionFlags Move(float speed)
    { 
        // Speed is relative to the player: the player's speed, clamped to zero or more, is added
        // to the requested speed. With target.Speed 8, Move(0) keeps pace and Move(-4) moves at 4
        // in world x, closing the gap by 4 per second. Vertical motion is always gravitySpeed.
        float targetSpeed = 0.0f;
        // In crush mode the player's speed is added only in a state named "ChargeAttackState", and
        // only while the boss is less than shieldAttackData.distance ahead of the player. In every
        // other state the requested speed is used alone.
        if(target.CrushMode)
        {
            if(hsm.CurrentState.Name == "ChargeAttackState")
            {
                float distance = transform.position.x - shieldAttackData.distance - target.transform.position.x;
                if(distance < 0.0f)
                {
                    targetSpeed = Mathf.Max(0.0f, target.Speed);
                }
            }
            else
            {
                targetSpeed = 0.0f;
            }
        }
        else
        {
            targetSpeed = Mathf.Max(0.0f, target.Speed);
        }
        float moveSpeed = speed + targetSpeed;
        Vector3 velocity = new Vector3(moveSpeed, gravitySpeed, 0.0f) * Time.deltaTime;
        return characterController.Move(velocity);
    }

    // 重置动画.
    private void ResetAnimation()
    {
        // Clears every trigger the boss uses on all three animators so none fires late, then
        // restarts layers 1 and up of each animator in "New State". Layer 0 and its movement loop
        // are left running. Interrupting states call this before they start their own animation.
        AnimatorResetTrigger("StartCharge");
        AnimatorResetTrigger("EndCharge");
        AnimatorResetTrigger("StartDizzy");
        AnimatorResetTrigger("EndDizzy");
        AnimatorResetTrigger("Hurt");
        AnimatorResetTrigger("Dead");
        AnimatorResetTrigger("StartStuck");
        AnimatorResetTrigger("EndStuck");
        AnimatorResetTrigger("KnockBack");
        AnimatorResetTrigger("BoostCharge");
        AnimatorResetTrigger("StartBoost");
        AnimatorResetTrigger("EndBoost");
        AnimatorResetTrigger("Taunt");
        AnimatorResetTrigger("SmashKnockBack");
        AnimatorResetTrigger("Fury");

        rootAnimator.ResetTrigger("JumpUp");
        rootAnimator.ResetTrigger("JumpDown");

        horseAnimator.ResetTrigger("StartColor");
        horseAnimator.ResetTrigger("EndColor");
        horseAnimator.ResetTrigger("JumpUp");
        horseAnimator.ResetTrigger("JumpDown");

        this.animator.ResetTrigger("StartColor");
        this.animator.ResetTrigger("EndColor");
        this.animator.ResetTrigger("StartSmash");
        this.animator.ResetTrigger("EndSmash");
        this.animator.ResetTrigger("Catch");

        int layerCount = this.animator.layerCount;
        for(int index = 1; index < layerCount; index++)
        {
            this.animator.Play("New State", index);
        }

        layerCount = this.horseAnimator.layerCount;
        for(int index = 1; index < layerCount; index++)
        {
            this.horseAnimator.Play("New State", index);
        }

        layerCount = this.rootAnimator.layerCount;
        for(int index = 1; index < layerCount; index++)
        {
            this.rootAnimator.Play("New State", index);
        }
    }

    // 受击处理.
    private void Damage(DamageArgs args)
    {
        // The hurt sound plays for every hit, including those the checks below ignore.
        PlayHurtSfx(args, isInvincible);

        // CurrentStateName holds the full "Composite::Sub" path, while hsm.CurrentState.Name is
        // only the top-level name. Hits are dropped when dead, during KnockBackState, or after the
        // boss has won a struggle. During either charge attack only CounterAttack and Boost damage
        // get past this point.
        if(CurrentStateName == "DeadState" 
            || CurrentStateName == "KnockBackState" 
            || CurrentStateName == "SmashState::BossSmashSuccessState"
            || deadFlag == true)
        {
            return;
        }
        else if(hsm.CurrentState.Name == "SuperBoostState" || hsm.CurrentState.Name == "BoostAttackState")
        {
            if(args.type != DamageType.CounterAttack && args.type != DamageType.Boost)
            {
                return;
            }
        }
        
        // Another Boost hit while stuck restarts the 0.2 s stuck countdown, so chained boosts keep
        // the boss pinned.
        if(args.type == DamageType.Boost && CurrentStateName == "StuckState")
        {
            ResetStuckTimer();
        }

        // A counter during the super charge deals no damage; it starts the struggle instead.
        if(args.type == DamageType.CounterAttack)
        {
            if(hsm.CurrentState.Name == "SuperBoostState")
            {
                hsm.ChangeState("SmashState", false);
                return;
            }
        }

        // In fury mode nothing below runs, so hp cannot drop.
        if(attackController.FuryMode == true)
        {
            return;
        }

        // While invincible, a hit still lands only if it is a Boost with the KnockBack effect, a
        // Normal hit during DizzyState, or a CounterAttack.
        if(isInvincible)
        {
            if((args.type != DamageType.Boost || args.CheckDamageEffect(DamageEffect.KnockBack) == false)
                && (hsm.CurrentState.Name != "DizzyState" || args.type != DamageType.Normal)
                && args.type != DamageType.CounterAttack)
            {
                return;
            }
        }

        // args.damage is read after CalculateDamage has run on args, and OnDamage receives the
        // same args.
        CalculateDamage(args);
        hp -= args.damage;
        OnDamage(args);

        if(enableDebug)
        {
            GameDebug.Log(gameObject.name + " get damage: "  + args.damage + ", type = " + args.type);
        }

        // A boss killed mid super charge or during the struggle goes to PreDeadState so it flies
        // and lands first. A boss killed in any other state goes straight to DeadState. Both paths
        // use ForceChangeState.
        if(hp <= 0)
        {
            deadFlag = true;
            if(deadDrop != null)
            {
                deadDrop.Drop();
            }
            if(IsBoss)
            {
                GameData.GetInstance().HintInfor = HintController.HintType.Boss_Dead;
                if(AudioManager.GetInstance())
                {
                    AudioManager.GetInstance().PlayAudio("BossDead");
                }
            }

            if(CurrentStateName == "SuperBoostState::SuperBoostingState"
                || hsm.CurrentState.Name == "SmashState")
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
            // A surviving hit triggers a hurt drop, then invincibility, then a reaction chosen by
            // state and damage type. A Boost with KnockBack launches the boss, but in SmashState
            // it makes the boss Weak instead. A Boost without KnockBack pins it in StuckState. A
            // non-pet Bullet may daze it with a configured probability.
            if(hurtDrop)
            {
                hurtDrop.Drop();
            }
            StartInvincible();
            // This check comes first, so a hit of any type that lands while the boss is idle and
            // dazed plays the dizzy hurt reaction.
            if(CurrentStateName == "DizzyState::DizzyIdleState")
            {
                hsm.ChangeState("DizzyState::DizzyHurtState", false);
            }
            else if(args.type == DamageType.Normal)
            {
                if(hsm.CurrentState.Name == "DizzyState")
                {
                    hsm.ChangeState("DizzyState::DizzyHurtState", false);
                }
            }
            else if(args.type == DamageType.Boost)
            {
                if(args.CheckDamageEffect(DamageEffect.KnockBack))
                {
                    if(hsm.CurrentState.Name == "SmashState")
                    {
                        ChangeStatusEffect(EnemyStatusEffect.Weak);
                    }
                    else
                    {
                        hsm.ChangeState("KnockBackState", false);
                    }
                }
                else
                {
                    if(CurrentStateName != "StuckState")
                    {
                        hsm.ChangeState("StuckState", false);
                    }
                }
            }
            else if(args.type == DamageType.Bullet && args.actionType != DamageActionType.Pet)
            {
                if(GameConfig.GetInstance().TestProbability(GameSettingItem.ShootDizzyProbability)
                    && hsm.CurrentState.Name != "DizzyState")
                {
                    ChangeStatusEffect(EnemyStatusEffect.Dizzy);
                }
                else if(args.CheckDamageEffect(DamageEffect.KnockBack))
                {
                    if(CurrentStateName != "KnockBackState")
                    {
                        hsm.ChangeState("KnockBackState", false);
                    }
                }
            }
            else if(args.type == DamageType.CounterAttack && hsm.CurrentState.Name == "BoostAttackState")
            {
                hsm.ChangeState("SmashKnockBackState", false);
            }
            else
            {
                AnimatorSetTrigger("Hurt");
            }
        }
    }

    private void ResetFx()
    {

    }

    private void PlayFx(string name)
    {
        // Only the names "Attack" and "Success" play anything; any other name does nothing.
        if(name == "Attack")
        {
            PlayParticle(smashData.attackFx);
        }
        if(name == "Success")
        {
            PlayParticle(smashData.smashSuccessFx);
        }
    }

    public void IncreaseSmashCounter()
    {
        // Each call counts one player press toward the struggle ratio in SmashingState.
        targetInputCounter++;
    }

    // 显示/隐藏盾牌.
    private void EnableShieldModel(bool enable)
    {
        shieldAttackData.shieldModel.SetActive(enable);
    }

    // 击碎盾牌.
    public void DestroyShield()
    {
        // Ends the throw early only while the shield is being thrown or is in flight. In any other
        // state the call does nothing. PostShieldAttackState then counts the throw.
        if(hsm.CurrentStateName == "ShieldAttackState::WaitShieldState" || hsm.CurrentStateName == "ShieldAttackState::ThrowState")
        {
            hsm.ChangeState("ShieldAttackState::PostShieldAttackState", true);
        }
    }

    // 接住盾牌.
    public void CatchShield()
    {
        // Catch is set only on the knight body animator, and only while waiting for the shield.
        // ShieldAttackState clears it on entry so an old Catch cannot fire.
        if(hsm.CurrentStateName == "ShieldAttackState::WaitShieldState")
        {
            animator.SetTrigger("Catch");
        }
    }
    // 投掷.
    private void Shoot()
    {
        if(enableDebug)
        {
            GameDebug.Log("Boss throw shield");
        }
        // Uses the shieldIndex picked in ShieldChargingState, so it must come after that state.
        // The spawned shield gets the boss as owner, equipment.attack as damage and the shoot
        // point as reference. The held model stays hidden until WaitShieldState or
        // ShieldAttackState exits.
        GameObject shieldPrefab = shieldAttackData.shields[this.shieldIndex];
        GameObject shield = Instantiate(shieldPrefab, shieldAttackData.shieldShootPoint.position, Quaternion.identity) as GameObject;
        KnightShieldEx shieldEx = shield.GetComponent<KnightShieldEx>();
        shieldEx.owner = this;
        shieldEx.damagePoint = this.equipment.attack;
        shieldEx.referencePoint = shieldAttackData.shieldShootPoint;
        EnableShieldModel(false);
        if(AudioManager.GetInstance())
        {
            AudioManager.GetInstance().PlayAudio("KnightBossThrowShield");
        }
    }

    private void SmashSuccess()
    {
        // The player's damage is equipment.attack × damageScale, or × AttackController.AttackScale
        // in fury; e.g. 50 × 2 = 100. It is sent through SendMessage("Damage") as a Boost hit with
        // KnockBack.
        float damagePoint = this.equipment.attack * smashData.damageScale;
        if(attackController.FuryMode)
        {
            damagePoint = this.equipment.attack * attackController.AttackScale;
        }

        DamageArgs damage = new DamageArgs(DamageType.Boost, damagePoint, DamageEffect.KnockBack);
        target.SendMessage("Damage", damage);
    }

    // 挣扎失败.
    public void BossSmashFailed()
    {
        // Damages the boss itself by damageScale × GameConfig's WeaponAttack. As a Boost with
        // KnockBack it passes the invincibility check in Damage. Inside SmashState it makes the
        // boss Weak instead of knocking it back.
        float baseDamageRatio = smashData.damageScale;
        float damagePoint = baseDamageRatio * GameConfig.GetInstance().WeaponAttack;
        DamageArgs damage = new DamageArgs(DamageType.Boost, damagePoint, DamageEffect.KnockBack);
        Damage(damage);
    }

    // 开关奔跑灰尘.
    public void EnableSmoke(bool enable)
    {
        // Starting goes through PlayParticle; stopping needs a ParticleSystem on runSmokeFx
        // itself.
        if(enable)
        {
            PlayParticle(runSmokeFx);
        }
        else
        {
            runSmokeFx.GetComponent<ParticleSystem>().Stop();
        }
    }

    // 晕眩状态下的移动.
    private void MoveInDizzyState()
    {
        // Keeps the dazed boss at a random gap ahead of the player. While within dizzyDistance in
        // x it moves at the player's speed; otherwise its x speed is 0 and the gap shrinks.
        // Example: dizzyDistance 4 and the boss 6 ahead gives x speed 0 until the gap is 4. Unlike
        // Move, the player's speed is not clamped here.
        float targetSpeed = 0.0f;
        Vector3 distance = transform.position - target.transform.position;
        if(distance.x <= dizzyDistance)
        {
            targetSpeed = target.Speed;
        }
        Vector3 velocity = new Vector3(targetSpeed, gravitySpeed, 0) * Time.deltaTime;
        characterController.Move(velocity);
    }

    // 同步动画播放进度.避免不同动画之间切换时出现帧不一致的问题.
    private void SyncMoveAnimation()
    {
        // 根结点.
        AnimatorStateInfo rootStateInfo = rootAnimator.GetCurrentAnimatorStateInfo(0);
        // Only the fractional part of the root's progress is kept, e.g. 2.3 becomes 0.3. All three
        // animators then restart their current layer 0 state at that point, so body, horse and
        // root stay in step.
        float normalizedTime = rootStateInfo.normalizedTime % 1.0f;
        
        // 战马.
        AnimatorStateInfo horseStateInfo = horseAnimator.GetCurrentAnimatorStateInfo(0);

        // 骑士.
        AnimatorStateInfo bodyStateInfo = this.animator.GetCurrentAnimatorStateInfo(0);

        rootAnimator.Play(rootStateInfo.nameHash, 0, normalizedTime);
        this.animator.Play(bodyStateInfo.nameHash, 0, normalizedTime);
        horseAnimator.Play(horseStateInfo.nameHash, 0, normalizedTime);
    }

    // Speed:-1:后退，0:站立，1:前进.
    private void AnimatorSetMoveSpeed(int value)
    {
        // The same Speed value goes to all three animators, so body, horse and root pick matching
        // move clips.
        rootAnimator.SetInteger("Speed", value);
        this.animator.SetInteger("Speed", value);
        horseAnimator.SetInteger("Speed", value);
    }

    // 统一设置参数.
    private void AnimatorSetTrigger(string name)
    {
        // Triggers meant for only the body or the horse are set directly on that animator
        // elsewhere, not through this helper.
        rootAnimator.SetTrigger(name);
        this.animator.SetTrigger(name);
        horseAnimator.SetTrigger(name);
    }

    // 重置参数.
    private void AnimatorResetTrigger(string name)
    {
        rootAnimator.ResetTrigger(name);
        this.animator.ResetTrigger(name);
        horseAnimator.ResetTrigger(name);
    }

    //////////////////////////////////////////////////////////////////////
    // 基础状态.
    private class IdleState : State<KnightBoss>
    {
        public IdleState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm){}
        /// <summary>
        /// Speed 0 stops the run cycle, and the sync realigns the three animators after the change.
        /// </summary>
        public override void OnEnter()
        {
            owner.AnimatorSetMoveSpeed(0);
            owner.SyncMoveAnimation();
        }

        public override void OnExit()
        {
            owner.EnableSmoke(true);
        }

        /// <summary>
        /// Only gravity moves the boss here; the player's speed is not added, so its x does not
        /// follow the player.
        /// </summary>
        public override void Update()
        {
            Vector3 velocity = new Vector3(0, owner.gravitySpeed, 0) * Time.deltaTime;
            owner.characterController.Move(velocity);
        }
    }

    /// <summary>
    /// Timed wait for subclasses, which set duration and nextState. OnEnter zeroes the timer, and
    /// Update keeps pace with the player through Move(0) until the timer exceeds duration, then
    /// changes to nextState. With duration 0 it leaves on the first frame with a positive
    /// deltaTime.
    /// </summary>
    private abstract class BaseWaitState : State<KnightBoss>
    {
        private float timer = 0.0f;
        protected float duration = 0.0f;
        protected string nextState = null;

        public BaseWaitState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm){}
        public override void OnEnter()
        {
            timer = 0.0f;
        }

        public override void Update()
        {
            timer +=Time.deltaTime;
            owner.Move(0.0f);
            if(timer > duration)
            {
                hsm.ChangeState(nextState, true);
            }
        }
    }

    // 前进.
    private class ForwardState : State<KnightBoss>
    {
        public ForwardState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm){}
        public override void OnEnter()
        {
            owner.AnimatorSetMoveSpeed(1);
        }

        public override void Update()
        {
            // Closes on the player by moveSpeed per second, relative to the player, until the boss
            // is less than prepareDistance ahead; then it waits in PrepareState.
            owner.Move(- owner.moveSpeed);
            float targetPositionX = owner.target.transform.position.x + owner.prepareDistance;
            if(owner.transform.position.x < targetPositionX)
            {
                hsm.ChangeState("PrepareState", true);
            }
        }
    }

    // 后退.
    private class BackwardState : State<KnightBoss>
    {
        public BackwardState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm){}
        public override void OnEnter()
        {
            owner.AnimatorSetMoveSpeed(-1);
        }

        public override void Update()
        {
            // Backs off at backwardSpeed plus the player's speed until the boss passes the rest
            // point.
            owner.Move(owner.backwardSpeed);
            float targetPositionX = owner.target.transform.position.x + owner.prepareDistance;
            if(owner.transform.position.x > targetPositionX)
            {
                hsm.ChangeState("PrepareState", true);
            }
        }
    }

    // 准备阶段.
    private class PrepareState : State<KnightBoss>
    {
        private float timer = 0.0f;
        public PrepareState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm){}
        public override void OnEnter()
        {
            timer = 0.0f;
            // Speed 1 keeps the run animation while Move(0) holds the gap.
            owner.AnimatorSetMoveSpeed(1);
        }

        public override void Update()
        {
            owner.Move(0.0f);
            timer += Time.deltaTime;
            // After attackCooldown seconds, e.g. 3, ChooseNextAttack is called every frame until
            // it changes state.
            if(timer > owner.attackCooldown)
            {
                owner.ChooseNextAttack();
            }
        }
    }

    //////////////////////////////////////////////////////////////////////
    // 通用受击状态.
    private class StuckState : State<KnightBoss>
    {
        public StuckState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm){}
        public override void OnEnter()
        {
            // ResetAnimation runs first so the stuck animation cannot be overridden by a pending
            // trigger. The countdown is also zeroed here, because Damage resets it only for later
            // Boost hits.
            owner.ResetAnimation();
            owner.ResetStuckTimer();
            owner.AnimatorSetTrigger("StartStuck"); 
            owner.animator.SetTrigger("StartColor");
            owner.horseAnimator.SetTrigger("StartColor");
            owner.PlayParticle(owner.boostHitFx);
        }

        public override void OnExit()
        {
            // Undoes the color flash and hit effect on any exit, including the usual one into
            // KnockBackState.
            owner.AnimatorSetTrigger("EndStuck");
            owner.animator.SetTrigger("EndColor");
            owner.horseAnimator.SetTrigger("EndColor");
            owner.StopParticle(owner.boostHitFx);
        }

        public override void Update()
        {
            // The player's exact, unclamped speed keeps the boss pinned in place relative to the
            // player.
            float targetSpeed = owner.target.Speed;
            Vector3 velocity = new Vector3(targetSpeed, owner.gravitySpeed, 0) * Time.deltaTime;
            owner.characterController.Move(velocity);

            owner.stuckTimer += Time.deltaTime;
            // After 0.2 s with no new Boost hit the boss is knocked back.
            if(owner.stuckTimer > 0.2f)
            {
                hsm.ChangeState("KnockBackState", true);
            }
        }
    }
    //////////////////////////////////////////////////////////////////////
    private class PreDeadState : State<KnightBoss>
    {
        private float ySpeed = 0.0f;
        public PreDeadState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm){}
        /// <summary>
        /// Same launch as KnockBackState, but landing leads to DeadState instead of
        /// ChooseMoveState.
        /// </summary>
        public override void OnEnter()
        {
            owner.EnableSmoke(false);
            owner.ResetAnimation();
            owner.ResetFx();
            owner.AnimatorSetMoveSpeed(0);
            owner.AnimatorSetTrigger("KnockBack");
            owner.AnimatorSetTrigger("Hurt");
            owner.StartInvincible();
            ySpeed = owner.knockback.ySpeed;
        }

        public override void OnExit()
        {
            owner.EnableSmoke(true);
        }

        public override void Update()
        {
            // Gravity builds up each frame, so with the defaults the vertical speed falls from 25
            // by 65 per second. x adds the player's boost move speed so the arc is seen relative
            // to the player.
            ySpeed += owner.knockback.gravity * Time.deltaTime;
            Vector3 velocity = new Vector3(owner.knockback.xSpeed, ySpeed, 0.0f);
            velocity.x += owner.target.BoostController.MoveSpeed;
            Vector3 delta = velocity * Time.deltaTime;
            owner.characterController.Move(delta);
            if(owner.characterController.isGrounded)
            {
                hsm.ChangeState("DeadState", true);
            }
        }
    }
    
    // Dead.
    private class DeadState : State<KnightBoss>
    {
        public DeadState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm){}
        public override void OnEnter()
        {
            // Statistics are recorded once, on entry.
            owner.AnimatorSetTrigger("Dead");
            owner.PlayParticle(owner.deathFx);
            owner.UpdateStatistic();
        }
        
        public override void OnExit()
        {
            owner.StopParticle(owner.deathFx);
        }

        public override void Update()
        {
            // Keeps pace with the player during the death animation.
            float targetSpeed = owner.target.Speed;
            Vector3 velocity = new Vector3(targetSpeed, owner.gravitySpeed, 0) * Time.deltaTime;
            owner.characterController.Move(velocity);

            // Once the check passes, the explosion is spawned only if a prefab is set, and
            // explosionPoint is then needed. KillEnemy(true) runs either way.
            if(owner.animatorStateController.CheckAnimatorStateTime(DeadAnimatorState, owner.deadTime))
            {
                if(owner.explosionPrefab)
                {
                    GameObject explosion = GameObject.Instantiate(owner.explosionPrefab);
                    explosion.transform.position = owner.explosionPoint.position;
                }
                owner.KillEnemy(true);
            }
        }
    }

    //////////////////////////////////////////////////////////////////////
    private class TurnFuryState : State<KnightBoss>
    {
        public TurnFuryState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm){}
        public override void OnEnter()
        {
            // TurnFuryStatus runs on entry, but the Fury status effect starts only on exit, after
            // the fury animation has been left.
            owner.AnimatorSetTrigger("Fury");
            owner.TurnFuryStatus();
        }
        
        public override void Update()
        {
            owner.Move(0.0f);
            // ChooseNextAttack checks CheckFuryEnter again before it picks an attack.
            if(owner.animatorStateController.CheckAnimatorStateExit(KnightBoss.FuryAnimatorState))
            {
                owner.ChooseNextAttack();
            }
        }

        public override void OnExit()
        {
            owner.StatusStart(EnemyStatusEffect.Fury);
        }
    }

    //////////////////////////////////////////////////////////////////////
    private class KnockBackState : State<KnightBoss>
    {
        private float ySpeed = 0.0f;
        public KnockBackState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm){}
        public override void OnEnter()
        {
            owner.EnableSmoke(false);
            owner.ResetAnimation();
            owner.ResetFx();
            owner.AnimatorSetMoveSpeed(0);
            owner.AnimatorSetTrigger("KnockBack");
            owner.AnimatorSetTrigger("Hurt");
            owner.StartInvincible();
            ySpeed = owner.knockback.ySpeed;
        }

        public override void OnExit()
        {
            owner.EnableSmoke(true);
        }

        public override void Update()
        {
            ySpeed += owner.knockback.gravity * Time.deltaTime;
            Vector3 velocity = new Vector3(owner.knockback.xSpeed, ySpeed, 0.0f);
            velocity.x += owner.target.BoostController.MoveSpeed;
            Vector3 delta = velocity * Time.deltaTime;
            owner.characterController.Move(delta);
            // Landing returns the boss to movement through ChooseMoveState.
            if(owner.characterController.isGrounded)
            {
                owner.ChooseMoveState();
            }
        }
    }

    //////////////////////////////////////////////////////////////////////
    private class SmashKnockBackState : State<KnightBoss>
    {
        private float timer = 0.0f;
        private float initialSpeed;
        private float xSpeedScale = 0.0f;
        public SmashKnockBackState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm){}
        public override void OnEnter()
        {
            // The player's speed is read once on entry, so later changes in that speed do not bend
            // the arc. xSpeedScale is drawn between xScale − xRandom and xScale + xRandom, e.g. 8
            // to 12 for xScale 10 and xRandom 2.
            owner.EnableSmoke(false);
            MainCharacter target = MainCharacter.GetInstance();
            initialSpeed = target.Speed;
            owner.PlayParticle(owner.smashData.boostDragFx);
            owner.AnimatorSetMoveSpeed(0);
            owner.AnimatorSetTrigger("SmashKnockBack");
            timer = 0.0f;
            xSpeedScale = UnityEngine.Random.Range(-owner.smashData.knockback.xRandom, owner.smashData.knockback.xRandom) + owner.smashData.knockback.xScale;
        }
        
        public override void OnExit()
        {
            owner.EnableSmoke(true);
            owner.StopParticle(owner.smashData.boostDragFx);
        }

        public override void Update()
        {
            timer += Time.deltaTime;
            // t is clamped to 0..1, so the last curve value is used when the final frame runs past
            // duration.
            float t = timer / owner.smashData.knockback.duration;
            t = Mathf.Clamp01(t);
            float speedT = owner.smashData.knockback.xSpeed.Evaluate(t);
            float xSpeed = speedT * xSpeedScale;
            Vector3 velocity = new Vector3(xSpeed + initialSpeed, owner.smashData.knockback.gravity, 0.0f);
            Vector3 delta = velocity * Time.deltaTime;
            owner.characterController.Move(delta);

            // With attackNumber 3 the combo ends after the third countered charge, because
            // ChooseNextAttack started the count at 0. An uncountered charge ends in
            // PostBoostState and also leaves the combo.
            if(timer > owner.smashData.knockback.duration)
            {
                owner.boostAttackCounter++;
                if(owner.boostAttackCounter >= owner.boostAttackData.attackNumber)
                {
                    owner.ChooseMoveState();
                }
                else
                {
                    // The boss is made a counter target again on the player's counterController
                    // before the next charge, then BoostAttackState restarts with its charge-up
                    // skipped.
                    MainCharacter.GetInstance().knight.counterController.EnableTarget(owner.gameObject);
                    hsm.ChangeState("BoostAttackState", true);
                }
            }
        }
    }

    //////////////////////////////////////////////////////////////////////
    // 击飞.
    private class DizzyFloatingState : State<KnightBoss>
    {
        /// <summary>
        /// First substate of DizzyState: the dazed boss is launched with dizzyKnockback and lands
        /// in DizzyIdleState.
        /// </summary>
        private float ySpeed = 0.0f;
        public DizzyFloatingState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm) {}
        public override void OnEnter()
        {
            ySpeed = owner.dizzyData.dizzyKnockback.ySpeed;
        }

        public override void OnExit() { }

        public override void Update()
        {
            ySpeed += owner.dizzyData.dizzyKnockback.gravity * Time.deltaTime;
            Vector3 velocity = new Vector3(owner.dizzyData.dizzyKnockback.xSpeed, ySpeed, 0.0f);
            velocity.x += owner.target.BoostController.MoveSpeed;
            Vector3 delta = velocity * Time.deltaTime;
            owner.characterController.Move(delta);
            if(owner.characterController.isGrounded)
            {
                hsm.ChangeState("DizzyState::DizzyIdleState", true);
            }
        }
    }

    // 眩晕受击状态.
    private class DizzyHurtState : State<KnightBoss>
    {
        public DizzyHurtState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm) {}
        /// <summary>
        /// Each hurt taken while Weak fires weakDrop again.
        /// </summary>
        public override void OnEnter()
        {
            owner.AnimatorSetTrigger("Hurt");
            if(owner.CheckStatusEffect(EnemyStatusEffect.Weak))
            {
                if(owner.weakData.weakDrop != null)
                {
                    owner.weakData.weakDrop.Drop();
                }
            }
        }
        public override void Update()
        {
            owner.MoveInDizzyState();
            owner.dizzyTimer += Time.deltaTime;
            // Returns to idle once CheckAnimatorStateTime reports 0.5 for the hurt state.
            // dizzyTimer keeps running meanwhile.
            if(owner.animatorStateController.CheckAnimatorStateTime(HurtAnimatorState, 0.5f))
            {
                hsm.ChangeState("DizzyState::DizzyIdleState", true);
            }
        }
    }

    // 眩晕状态.
    private class DizzyIdleState : State<KnightBoss>
    {
        public DizzyIdleState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm) {}
        /// <summary>
        /// The stun ends after dizzyData.duration seconds in total, e.g. 4, counted across idle and
        /// hurt time.
        /// </summary>
        public override void Update()
        {
            owner.MoveInDizzyState();
            owner.dizzyTimer += Time.deltaTime;
            if(owner.dizzyTimer > owner.dizzyData.duration)
            {
                owner.ChooseMoveState();
            }
        }
    }

    // Dizzy复合状态.
    private class DizzyState : CompositeState<KnightBoss>
    {
        public DizzyState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
            List<IState> states = new List<IState>();
            states.Add(new DizzyFloatingState(owner, hsm));
            states.Add(new DizzyIdleState(owner, hsm));
            states.Add(new DizzyHurtState(owner, hsm));
            Init(states, "DizzyFloatingState");
        }
        /// <summary>
        /// Setup runs before base.OnEnter. dizzyTimer is zeroed and a fresh dizzyDistance is drawn
        /// from distanceRange, e.g. 3 to 5.
        /// </summary>
        public override void OnEnter()
        {
            if(owner.CheckStatusEffect(EnemyStatusEffect.Dizzy))
            {
                owner.dizzyData.dizzySprite.SetActive(true);
            }
            if(owner.CheckStatusEffect(EnemyStatusEffect.Weak))
            {
                owner.PlayParticle(owner.weakData.weakFx);
                owner.StatusStart(EnemyStatusEffect.Weak);
            }
            owner.dizzyTimer = 0.0f;
            owner.dizzyDistance = UnityEngine.Random.Range(owner.dizzyData.distanceRange.x, owner.dizzyData.distanceRange.y);
            owner.ResetAnimation();
            owner.AnimatorSetTrigger("StartDizzy");
            owner.EnableSmoke(false);
            base.OnEnter();
        }
        public override void OnExit()
        {
            // currentStatusEffect is cleared to None on exit whatever it was. The sprite, weak
            // effect and Weak status end together.
            owner.currentStatusEffect = EnemyStatusEffect.None;
            owner.dizzyData.dizzySprite.SetActive(false);
            owner.StopParticle(owner.weakData.weakFx);
            owner.AnimatorSetTrigger("EndDizzy");
            owner.EnableSmoke(true);
            owner.StatusEnd(EnemyStatusEffect.Weak);
            base.OnExit();
        }
    }

    //////////////////////////////////////////////////////////////////////
    // 盾牌攻击复合状态.
    private class ShieldAttackState : CompositeState<KnightBoss>
    {
        public ShieldAttackState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
            List<IState> states = new List<IState>();
            states.Add(new PreShieldAttackState(owner, hsm));
            states.Add(new ShieldChargingState(owner, hsm));
            states.Add(new ThrowState(owner, hsm));
            states.Add(new WaitShieldState(owner, hsm));
            states.Add(new PostShieldAttackState(owner, hsm));
            Init(states, "PreShieldAttackState");
        }
        /// <summary>
        /// The throw counter is zeroed and the indicator reset each time a new ShieldAttack starts.
        /// </summary>
        public override void OnEnter()
        {
            base.OnEnter();
            owner.animator.ResetTrigger("Catch");
            owner.shieldAttackCounter = 0;
            owner.indicator.Init();
        }
        /// <summary>
        /// Shows the shield model again even if the attack was interrupted after the throw hid it.
        /// </summary>
        public override void OnExit()
        {
            owner.EnableShieldModel(true);
            owner.indicator.Init();
            base.OnExit();
        }
    }

    // 朝目标点前进.
    private class PreShieldAttackState : State<KnightBoss>
    {
        public PreShieldAttackState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm) {}
        public override void OnEnter()
        {
            owner.AnimatorSetMoveSpeed(1);
            owner.SyncMoveAnimation();
        }
        
        public override void Update()
        {
            // Approaches until the boss is less than shieldAttackData.distance ahead. Example:
            // player at x 0 and distance 12 means charging starts once the boss is below x 12.
            owner.Move(- owner.moveSpeed);
            float targetPositionX = owner.target.transform.position.x + owner.shieldAttackData.distance;
            if(owner.transform.position.x < targetPositionX)
            {
                hsm.ChangeState("ShieldAttackState::ShieldChargingState", true);
            }
        }
    }

    // 盾牌蓄力.
    private class ShieldChargingState : State<KnightBoss>
    {
        private float timer = 0.0f;
        public ShieldChargingState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm){}
        public override void OnEnter()
        {
            owner.ResetAnimation();
            // The int overload excludes the maximum, so the index is any slot from 0 to Length −
            // 1.
            owner.shieldIndex = UnityEngine.Random.Range(0, owner.shieldAttackData.shields.Length);
            GameObject shieldPrefab = owner.shieldAttackData.shields[owner.shieldIndex];
            owner.indicator.EnableIndicator(shieldPrefab.name);
            timer = 0.0f;
            owner.PlayParticle(owner.shieldAttackData.chargeFx);
            owner.AnimatorSetTrigger("StartCharge");
            if(AudioManager.GetInstance())
            {
                AudioManager.GetInstance().PlayAudio("KnightBossPreShieldAttack", owner);
            }
        }
        
        public override void OnExit()
        {
            // chargeFx is stopped through its ParticleSystem directly.
            owner.shieldAttackData.chargeFx.GetComponent<ParticleSystem>().Stop();
            owner.AnimatorSetTrigger("EndCharge");
            if(AudioManager.GetInstance())
            {
                AudioManager.GetInstance().StopAudio("KnightBossPreShieldAttack", owner);
            }
        }

        public override void Update()
        {
            owner.Move(0.0f);
            timer += Time.deltaTime;
            if(timer > owner.shieldAttackData.chargeTime)
            {
                hsm.ChangeState("ShieldAttackState::ThrowState", true);
            }
        }
    }

    // 盾牌投掷.
    private class ThrowState : State<KnightBoss>
    {
        public ThrowState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm) {}
        public override void OnEnter()
        {
            // Boss_Attack hint is set only when GameData exists.
            if(GameData.GetInstance())
            {
                GameData.GetInstance().HintInfor = HintController.HintType.Boss_Attack;
            }
        }
        
        public override void OnExit()
        {
            owner.SyncMoveAnimation();
        }

        public override void Update()
        {
            owner.Move(0.0f);
            // Moves on once the ChargeAttack animation on layer 1 has been left.
            if(owner.animatorStateController.CheckAnimatorStateExit(ChargeAttackAnimatorState))
            {
                hsm.ChangeState("ShieldAttackState::WaitShieldState", true);
            }
        }
    }

    // 等待盾牌返回.
    private class WaitShieldState : State<KnightBoss>
    {
        public WaitShieldState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm){}
        /// <summary>
        /// Has no timer. Within this class only DestroyShield moves it on, to
        /// PostShieldAttackState; CatchShield only plays the catch animation.
        /// </summary>
        public override void OnEnter()
        {
            if(AudioManager.GetInstance())
            {
                AudioManager.GetInstance().PlayAudio("KnightBossShieldFly", owner);
            }
        }
        public override void OnExit()
        {
            owner.EnableShieldModel(true);
            if(AudioManager.GetInstance())
            {
                AudioManager.GetInstance().StopAudio("KnightBossShieldFly", owner);
            }
        }

        public override void Update()
        {
            owner.Move(0.0f);
        }
    }

    // 盾牌攻击后的冷却时间.
    private class PostShieldAttackState : State<KnightBoss>
    {
        private float timer = 0.0f;
        public PostShieldAttackState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm) {}
        public override void OnEnter()
        {
            timer = 0.0f;
            // The count goes up on entry, so with attackNumber 3 the third entry ends the attack
            // after coolDown, while earlier entries loop back to PreShieldAttackState.
            owner.shieldAttackCounter++;
        }
        
        public override void Update()
        {
            timer += Time.deltaTime;
            owner.Move(0.0f);
            if(timer > owner.shieldAttackData.coolDown)
            {
                if(owner.shieldAttackCounter >= owner.shieldAttackData.attackNumber)
                {
                    owner.ChooseMoveState();
                }
                else
                {
                    hsm.ChangeState("ShieldAttackState::PreShieldAttackState", true);
                }
            }
        }
    }

    //////////////////////////////////////////////////////////////////////
    // 冲刺蓄力.
    private class PreBoostState : State<KnightBoss>
    {
        private float timer = 0.0f;
        public PreBoostState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm) {}
        public override void OnEnter()
        {
            timer = 0.0f;
            owner.AnimatorSetTrigger("BoostCharge");
            // StartBoost is cleared so a leftover trigger cannot skip the charge animation.
            owner.AnimatorResetTrigger("StartBoost");
            owner.PlayParticle(owner.boostAttackData.chargeFx);
            owner.PlayParticle(owner.boostAttackData.weaponFx);

            if(AudioManager.GetInstance())
            {
                AudioManager.GetInstance().PlayAudio("KnightBossPreBoost", owner);
            }
        }

        public override void OnExit()
        {
            owner.StopParticle(owner.boostAttackData.chargeFx);
            if(AudioManager.GetInstance())
            {
                AudioManager.GetInstance().StopAudio("KnightBossPreBoost", owner);
            }
        }
        
        public override void Update()
        {
            owner.Move(0.0f);
            timer += Time.deltaTime;
            // A countered charge re-enters with boostAttackCounter above 0, so the charge-up is
            // skipped on the first Update.
            if(timer > owner.boostAttackData.chargeTime 
                || owner.boostAttackCounter != 0)
            {
                hsm.ChangeState("BoostAttackState::BoostingState", true);
            }
        }
    }
    
    private class BoostingState : State<KnightBoss>
    {
        public BoostingState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm){}
        public override void OnEnter()
        {
            owner.AnimatorSetMoveSpeed(1);
            owner.AnimatorSetTrigger("StartBoost");
            owner.AnimatorResetTrigger("EndBoost");
            owner.PlayParticle(owner.boostAttackData.boostFx);
            // The attack box is live only in this substate, matching IsCounterTarget.
            owner.EnableBoostAttackBox(true);
            if(AudioManager.GetInstance())
            {
                AudioManager.GetInstance().PlayAudio("KnightBossBoosting", owner);
            }
        }
        
        public override void OnExit()
        {
            owner.AnimatorSetTrigger("EndBoost");
            owner.StopParticle(owner.boostAttackData.boostFx);
            owner.StopParticle(owner.boostAttackData.weaponFx);
            owner.EnableBoostAttackBox(false);
            if(AudioManager.GetInstance())
            {
                AudioManager.GetInstance().StopAudio("KnightBossBoosting", owner);
            }
        }

        public override void Update()
        {
            owner.Move(- owner.boostAttackData.speed);
            // Example: speed 10, start 15 ahead, endOffset -20: the gap shrinks by 10 per second
            // relative to the player, so the charge lasts (15 + 20) / 10 = 3.5 s.
            float targetPositionX = owner.target.transform.position.x + owner.boostAttackData.endOffset;
            if(owner.transform.position.x < targetPositionX)
            {
                hsm.ChangeState("BoostAttackState::PostBoostState", true);
            }
        }
    }

    private class PostBoostState : State<KnightBoss>
    {
        public PostBoostState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm) {}
        public override void OnEnter()
        {
            // The boss is snapped to the player's x plus postOffset. On the next Update
            // ChooseMoveState picks the move back to the rest point, e.g. ForwardState when
            // postOffset 20 exceeds prepareDistance 15.
            Vector3 position = owner.transform.position;
            float targetPositionX = owner.target.transform.position.x + owner.boostAttackData.postOffset;
            position.x = targetPositionX;
            owner.transform.position = position;
        }
        public override void Update()
        {
            owner.ChooseMoveState();
        }
    }

    // 冲刺攻击复合状态.
    private class BoostAttackState : CompositeState<KnightBoss>
    {
        public BoostAttackState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
            List<IState> states = new List<IState>();
            states.Add(new PreBoostState(owner, hsm));
            states.Add(new BoostingState(owner, hsm));
            states.Add(new PostBoostState(owner, hsm));
            Init(states, "PreBoostState");
        }

        public override void OnEnter()
        {
            base.OnEnter();
        }

        // 冲刺攻击状态结束后，停止武器特效.
        public override void OnExit()
        {
            // weaponFx starts in PreBoostState, whose exit stops only chargeFx, so this covers
            // leaving before BoostingState.
            owner.StopParticle(owner.boostAttackData.weaponFx);
            base.OnExit();
        }
    }

    //////////////////////////////////////////////////////////////////////
    // 大冲刺前的跳跃.
    private class PreSuperBoostState : State<KnightBoss>
    {
        private float timer = 0.0f;
        private bool jumpDown = false;
        private bool jumpUp = false;
        private Vector3 startPosition;

        public PreSuperBoostState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm) {}
        public override void OnEnter()
        {
            owner.EnableSmoke(false);
            timer = 0.0f;
            jumpDown = false;
            jumpUp = false;
            // The start position is fixed in world space, so the jump does not follow the player.
            // JumpUp goes only to root and horse.
            startPosition = owner.transform.position;
            // 播放跳跃动作.
            owner.rootAnimator.SetTrigger("JumpUp");
            owner.horseAnimator.SetTrigger("JumpUp");
            owner.rootAnimator.ResetTrigger("JumpDown");
            owner.horseAnimator.ResetTrigger("JumpDown");
        }

        public override void OnExit()
        {
            owner.EnableSmoke(true);
        }

        public override void Update()
        {
            timer += Time.deltaTime;
            // The jump waits preJumpTime; the timer is then zeroed so the curves start at t = 0.
            if(jumpUp == false)
            {
                if(timer >= owner.superBoostData.preJumpTime)
                {
                    timer = 0.0f;
                    jumpUp = true;
                }
                else
                {
                    return;
                }
            }

            KnightBoss.JumpData jumpData = owner.superBoostData.jumpData;
            float t = timer / jumpData.duration;
            float xSpeed = jumpData.positionX.Evaluate(t) * jumpData.ScaleX;
            float ySpeed = jumpData.positionY.Evaluate(t) * jumpData.ScaleY;
            
            // 跳跃的下落过程.
            if(timer > jumpData.jumpdownTime && jumpDown == false)
            {
                jumpDown = true;
                owner.rootAnimator.SetTrigger("JumpDown");
                owner.horseAnimator.SetTrigger("JumpDown");
            }

            Vector3 offset = new Vector3(xSpeed, ySpeed, 0);
            // The transform is set directly, bypassing the CharacterController and its collisions.
            owner.transform.position = offset + startPosition;

            // t may pass 1 on the last frame, and the curve's wrap mode decides that value.
            if(timer >= owner.superBoostData.jumpData.duration)
            {
                hsm.ChangeState("SuperBoostState::SuperBoostChargeState", true);
            }

        }
    }

    private class SuperBoostChargeState : State<KnightBoss>
    {
        private float timer = 0.0f;
        public SuperBoostChargeState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm){}
        public override void OnEnter()
        {
            timer = 0.0f;
            Vector3 position = owner.transform.position;
            // x is snapped to the player's x plus startOffset before the charge-up. The camera
            // modifier is used only if one is assigned.
            position.x = owner.target.transform.position.x + owner.superBoostData.startOffset;
            owner.transform.position = position;
            owner.AnimatorSetTrigger("BoostCharge");
            owner.AnimatorResetTrigger("StartBoost");
            // 镜头拉远.
            if(owner.superBoostData.cameraModifier)
            {
                owner.superBoostData.cameraModifier.EnterTrigger();
            }

            owner.PlayParticle(owner.superBoostData.chargeFx);
            owner.PlayParticle(owner.superBoostData.weaponFx);
            if(AudioManager.GetInstance())
            {
                AudioManager.GetInstance().PlayAudio("KnightBossPreSuperBoost", owner);
            }
        }
        
        public override void OnExit()
        {
            owner.StopParticle(owner.superBoostData.chargeFx);
            if(AudioManager.GetInstance())
            {
                AudioManager.GetInstance().StopAudio("KnightBossPreSuperBoost", owner);
            }
        }
        
        public override void Update()
        {
            owner.Move(0.0f);
            timer += Time.deltaTime;
            if(timer > owner.superBoostData.chargeTime)
            {
                hsm.ChangeState("SuperBoostState::SuperBoostingState", true);
            }
        }
    }
    private class SuperBoostingState : State<KnightBoss>
    {
        public SuperBoostingState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm){}
        public override void OnEnter()
        {
            owner.AnimatorSetMoveSpeed(1);
            owner.AnimatorSetTrigger("StartBoost");
            owner.AnimatorResetTrigger("EndBoost");
            owner.PlayParticle(owner.superBoostData.boostFx);
            owner.EnableSuperBoostAttackBox(true);
            // Damage is recomputed on every entry, so entering fury between super charges changes
            // the next hit.
            if(owner.attackController.FuryMode == true)
            {
                owner.superBoostData.attackBox.damagePoint = owner.equipment.attack * owner.attackController.AttackScale;
            }
            else
            {
                owner.superBoostData.attackBox.damagePoint = owner.equipment.attack * owner.superBoostData.attackScale;
            }
            if(AudioManager.GetInstance())
            {
                AudioManager.GetInstance().PlayAudio("KnightBossSuperBoosting", owner);
            }
        }

        public override void OnExit()
        {
            owner.AnimatorSetTrigger("EndBoost");
            owner.StopParticle(owner.superBoostData.boostFx);
            owner.StopParticle(owner.superBoostData.weaponFx);
            owner.EnableSuperBoostAttackBox(false);
            if(AudioManager.GetInstance())
            {
                AudioManager.GetInstance().StopAudio("KnightBossSuperBoosting", owner);
            }
        }

        public override void Update()
        {
            // Ends once the boss's x falls below the player's x plus endOffset.
            owner.Move(- owner.superBoostData.speed);
            float targetPositionX = owner.target.transform.position.x + owner.superBoostData.endOffset;
            if(owner.transform.position.x < targetPositionX)
            {
                hsm.ChangeState("SuperBoostState::PostSuperBoostState", true);
            }
        }
    }

    private class PostSuperBoostState : State<KnightBoss>
    {
        public PostSuperBoostState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm) {}
        public override void OnEnter()
        {
            // Snaps to the player's x plus postOffset; the next Update returns to movement.
            Vector3 position = owner.transform.position;
            float targetPositionX = owner.target.transform.position.x + owner.superBoostData.postOffset;
            position.x = targetPositionX;
            owner.transform.position = position;
        }
        public override void Update()
        {
            owner.ChooseMoveState();
        }
    }

    // 大冲刺攻击复合状态.
    private class SuperBoostState : CompositeState<KnightBoss>
    {
        public SuperBoostState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
            List<IState> states = new List<IState>();
            states.Add(new PreSuperBoostState(owner, hsm));
            states.Add(new SuperBoostChargeState(owner, hsm));
            states.Add(new SuperBoostingState(owner, hsm));
            states.Add(new PostSuperBoostState(owner, hsm));
            Init(states, "PreSuperBoostState");
        }

        public override void OnEnter()
        {
            base.OnEnter();
        }

        // 冲刺攻击状态结束后，停止武器特效.
        public override void OnExit()
        {
            // weaponFx starts in SuperBoostChargeState, so this stops it if the attack is left
            // before or during SuperBoostingState.
            owner.StopParticle(owner.superBoostData.weaponFx);
            base.OnExit();
        }
    }

    //////////////////////////////////////////////////////////////////////
    // 挣扎状态.
    private class SmashState : CompositeState<KnightBoss>
    {
        public SmashState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
            List<IState> states = new List<IState>();
            states.Add(new PreSmashState(owner, hsm));
            states.Add(new SmashingState(owner, hsm));
            states.Add(new BossSmashSuccessState(owner, hsm));
            states.Add(new BossSmashFailedState(owner, hsm));
            base.Init(states, "PreSmashState");
        }

        public override void OnEnter()
        {
            // The health bar is hidden during the struggle and shown again on any exit.
            owner.healthBar.gameObject.SetActive(false);
            base.OnEnter();
        }

        public override void OnExit()
        {
            owner.healthBar.gameObject.SetActive(true);
            base.OnExit();
        }
    }

    // Boss击飞.
    private class PreSmashState : State<KnightBoss>
    {
        private float ySpeed = 0.0f;
        public PreSmashState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm){}
        public override void OnEnter()
        {
            // The player's knight is told about the struggle with this boss before the launch. The
            // arc matches KnockBackState, and landing starts SmashingState.
            owner.target.knight.EnableSmash(true, owner.gameObject);
            owner.EnableSmoke(false);
            owner.ResetAnimation();
            owner.ResetFx();
            owner.AnimatorSetMoveSpeed(0);
            owner.AnimatorSetTrigger("PrepareSmash");
            owner.AnimatorSetTrigger("Hurt");
            owner.StartInvincible();
            ySpeed = owner.knockback.ySpeed;
        }

        public override void OnExit()
        {
            owner.EnableSmoke(true);
        }

        public override void Update()
        {
            ySpeed += owner.knockback.gravity * Time.deltaTime;
            Vector3 velocity = new Vector3(owner.knockback.xSpeed, ySpeed, 0.0f);
            velocity.x += owner.target.BoostController.MoveSpeed;
            Vector3 delta = velocity * Time.deltaTime;
            owner.characterController.Move(delta);

            if(owner.characterController.isGrounded)
            {
                hsm.ChangeState("SmashState::SmashingState", true);
            }
        }
    }

    // 挣扎.
    private class SmashingState : State<KnightBoss>
    {
        private float timer = 0.0f;
        private float inputCounter = 0.0f;
        public SmashingState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm){}
        public override void OnEnter()
        {
            timer = 0.0f;
            // inputCounter starts at 1 so the ratio's denominator is never zero.
            inputCounter = 1;
            owner.targetInputCounter = 0;
            owner.AnimatorSetMoveSpeed(1);
            owner.animator.SetTrigger("StartSmash");
            owner.animator.ResetTrigger("EndSmash");
            owner.PlayParticle(owner.smashData.startFx);
            owner.PlayParticle(owner.smashData.hitFx);

            SmashBarControl.GetInstance().EnableSmashBar(true);
            if(AudioManager.GetInstance())
            {
                AudioManager.GetInstance().PlayAudio("KnightBossSmash", owner);
            }
        }

        public override void OnExit()
        {
            owner.animator.SetTrigger("EndSmash");
            owner.StopParticle(owner.smashData.hitFx);
            SmashBarControl.GetInstance().EnableSmashBar(false);
        }

        public override void Update()
        {
            float distanceX = owner.target.transform.position.x + owner.smashData.distance;
            // If the boss is less than smashData.distance ahead, it backs off at backwardSpeed;
            // otherwise Move(0) holds the gap.
            if(owner.transform.position.x < distanceX)
            {
                owner.Move(owner.backwardSpeed);
            }
            else
            {
                owner.Move(0.0f);
            }

            float time = owner.smashData.duration - timer;
            // Remaining time has two decimals and is padded to five characters with '0', e.g. 9.5
            // gives "09.50".
            string timeString = string.Format("{0:F2}", time).PadLeft(5, '0');
            SmashBarControl.GetInstance().SetTime(timeString);

            float inputFrequency = owner.smashData.inputFrequency;
            // Fury multiplies the boss's rate, e.g. 3 × 20 = 60 per second, making the struggle
            // far harder to win.
            if(owner.attackController.FuryMode == true)
            {
                inputFrequency *= owner.attackConfig.furyInputScale;
            }
            inputCounter += inputFrequency * Time.deltaTime;
            // ratio is the player's share of presses against the boss's growing counter. Example:
            // after 10 s at rate 3, inputCounter is 31; with 10 presses the ratio is 10 / 41 ≈
            // 0.24.
            float ratio = (owner.targetInputCounter) / (inputCounter + owner.targetInputCounter);
            SmashBarControl.GetInstance().SetRatio(ratio);

            // 更新挣扎特效.
            Vector3 hitPosition = Vector3.Lerp(owner.target.transform.position, owner.transform.position, 0.5f);
            owner.smashData.hitFx.transform.position = hitPosition + owner.smashData.hitFxOffset;

            timer += Time.deltaTime;
            if(timer > owner.smashData.duration)
            {
                // A player share of 0.5 or more means the boss failed. Below that, the boss won
                // and the player's smash mode is switched off here.
                if(ratio >= 0.5f)
                {
                    hsm.ChangeState("SmashState::BossSmashFailedState", true);
                }
                else
                {
                    hsm.ChangeState("SmashState::BossSmashSuccessState", true);
                    owner.target.knight.EnableSmash(false);
                }
                if(AudioManager.GetInstance())
                {
                    AudioManager.GetInstance().StopAudio("KnightBossSmash", owner);
                    AudioManager.GetInstance().PlayAudio("KnightBossSmashOver");
                }
            }
        }
    }

    // Boss 在 smashState中的挣扎失败状态.
    private class BossSmashFailedState : State<KnightBoss>
    {
        public BossSmashFailedState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm) {}
        public override void OnEnter()
        {
            // The player's knight is sent into its success state; the boss only holds pace
            // afterwards.
            owner.target.knight.EnterSmashSuccessState();
        }
        public override void Update()
        {

            owner.Move(0.0f);
        }
    }

    // Boss 在 smashState中的挣扎成功状态.
    private class BossSmashSuccessState : State<KnightBoss>
    {
        public BossSmashSuccessState(KnightBoss owner, HierarchicalStateMachine hsm) : base(owner, hsm) {}
        public override void OnEnter()
        {
            // Damage ignores hits in this substate. The boss returns to movement once the
            // PostSmash animation has been left.
            owner.AnimatorSetTrigger("PostSmash");
        }
        public override void Update()
        {
            owner.Move(0.0f);
            if(owner.animatorStateController.CheckAnimatorStateExit(KnightBoss.PostSmashAnimatorState))
            {
                owner.ChooseMoveState();
            }
        }
    }
}
