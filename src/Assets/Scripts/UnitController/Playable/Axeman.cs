/*
 * Drives one axe-wielding enemy through a hierarchical state machine. OnAwake registers every
 * state, starting in IdleState. OnStart copies equipment values into the weapon boxes and shield.
 * StartMove then picks the entry state, and from there ChooseMoveState and ChooseNextAttack hand
 * control between the movement states and the six attack modes that AttackController selects. Most
 * movement is measured against the MainCharacter target's x position and speed. Damage routes
 * incoming hits by damage type and current state into dizzy, stuck, knock-back or death, with the
 * owner's fields (timers, combo counters, flags) shared by all nested state classes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 斧子兵类敌人
/// 近距离攻击,远距离翻滚攻击
/// </summary>
public class Axeman : BaseEnemy
{
    /// <summary>
    /// 翻滚动作配置
    /// </summary>
    [System.Serializable]
    public class RollingData
    {
        /// <summary>
        /// GetRollingPosition samples this curve at timer / duration and multiplies by xScale,
        /// giving an x offset from the point where the roll started rather than an absolute
        /// position.
        /// </summary>
        public AnimationCurve xPosition;    // 距离函数
        public float xScale;                // 横距离缩放
        /// <summary>
        /// Sampled the same way as xPosition and scaled by yScale, so the roll's height follows
        /// this curve over the normalised time.
        /// </summary>
        public AnimationCurve yPosition;    // 高度函数
        public float yScale;                // 纵距离缩放
        /// <summary>
        /// The seconds one roll lasts; each rolling state leaves once its timer passes this value.
        /// It must be positive, since it is the divisor of the curve ratio.
        /// </summary>
        public float duration;              // 持续时间
    }

    /// <summary>
    /// 击飞数据
    /// </summary>
    [System.Serializable]
    public class KnockBackData
    {
        /// <summary>
        /// Used by KnockBackState and DizzyFloatingState. ySpeed is the launch speed and gravity is
        /// added to it every second. With the defaults, vertical speed is 25 - 65t and reaches zero
        /// at about 0.385 s.
        /// </summary>
        public float xSpeed = 6.0f;
        public float ySpeed = 25.0f;
        public float gravity = -65.0f;        
    }

    /// <summary>
    /// 强力击退数据
    /// </summary>
    [System.Serializable]
    public class GroundKnockBackData
    {
        /// <summary>
        /// Horizontal speed curve for GroundKnockBackState, evaluated on clamped elapsed / duration
        /// and multiplied by xScale plus a random offset within ±xRandom.
        /// </summary>
        public AnimationCurve xSpeed;
        public float xScale;
        public float xRandom;
        /// <summary>
        /// Applied as a constant vertical speed each frame, not accumulated like
        /// KnockBackData.gravity.
        /// </summary>
        public float gravity;
        public float duration;
    }

    /// <summary>
    /// 射击配置
    /// </summary>
    [System.Serializable]
    public class ShootData
    {
        /// <summary>
        /// Each prefab needs an EnemyCurveBullet component. Its name is passed to the indicator
        /// before it is fired. The array needs at least one entry for PrepareNextShoot to pick
        /// from.
        /// </summary>
        public GameObject[] axeBulletPrefabs;
        public Transform shootPoint;
        /// <summary>
        /// ShootingState leaves for PostShootState once this many bullets have been fired.
        /// </summary>
        public int maxshootNumber = 3;
        public float postShootTime = 1.0f;
        public float shootInterval = 1.0f;
        /// <summary>
        /// Seconds after the previous shot (or state entry) at which the next bullet is chosen and
        /// shown. It should stay below shootInterval so the choice precedes the shot.
        /// </summary>
        public float indicateTime = 0.5f;
    }

    /// <summary>
    /// 冲撞配置
    /// </summary>
    [System.Serializable]
    public class ChargeAttackData
    {
        /// <summary>
        /// Enabled only during ChargeAttackState::PostChargeState. Its damagePoint is set in
        /// OnStart and recomputed in PostChargeState.OnEnter.
        /// </summary>
        public EnemyWeapon attackBox;                   // 攻击盒子
        public Shield shield;                           // 盾牌
        public float attackScale = 2.0f;                // 攻击缩放
        /// <summary>
        /// Used twice: PreChargeState stops closing in once x is below target.x + distance, and
        /// Move keeps pace with a crushing target while inside that gap during the charge.
        /// </summary>
        public float distance = 5.0f;                   // 冲撞距离
        /// <summary>
        /// Seconds spent in ChargingState, with shield and charge effects active, before the attack
        /// itself plays.
        /// </summary>
        public float chargeDuration = 10.0f;            // 冲锋时间
        public GameObject chargeObject;                 // 冲锋持续的特效对象
        public GameObject chargeWeaponFx;               // 冲锋武器特效
        public GameObject attackFx;                     // 攻击特效
    }

    /// <summary>
    /// 跳跃攻击数据
    /// </summary>
    [System.Serializable]
    public class JumpAttackData
    {
        /// <summary>
        /// Drives JumpAttackImpactState through GetRollingPosition exactly like a roll.
        /// </summary>
        public RollingData jumpCurve;                   // 跳跃曲线
        public EnemyWeapon impactAttackBox;             // 攻击范围
        public float impactAttackScale = 1.0f;          // 跳击伤害比例
        public GameObject prepareFx;                    // 准备蓄力特效
        public GameObject jumpFxPrefab;                 // 跳跃特效
        public GameObject impactFxPrefab;               // 撞击特效
        /// <summary>
        /// The wait in JumpAttackWaitState is failedWaitTime when the impact box hit nothing, after
        /// which a ground attack follows; successedWaitTime applies after a hit, after which the
        /// enemy returns to movement.
        /// </summary>
        public float failedWaitTime = 0.5f;             // 未命中等待时间
        public float successedWaitTime = 2.0f;          // 命中等待时间
    }

    /// <summary>
    /// The integer values are what AttackController stores and returns, since InitAttack casts each
    /// mode to int and ChooseNextAttack casts the result back.
    /// </summary>
    public enum AttackMode
    {
        /// <summary>
        /// Any value outside CloseCombat..JumpAttack, including this one, falls to the error log in
        /// ChooseNextAttack.
        /// </summary>
        Null = -1,
        CloseCombat = 0,
        RollingAttack = 1,
        ComboAttack = 2,
        ShootAttack = 3,
        ChargeAttack = 4,
        JumpAttack = 5
    }

    /// <summary>
    /// 弱点数据
    /// </summary>
    [System.Serializable]
    public class WeakData
    {
        public GameObject weakFx;
        public DropController weakDrop;
    }

    /// <summary>
    /// 攻击配置
    /// </summary>
    [System.Serializable]
    public class AttackPattern
    {
        /// <summary>
        /// One weighted entry. It is converted to an AttackController.Pattern keeping the mode's
        /// integer value and this probability.
        /// </summary>
        public AttackMode attackMode;
        [Range(0.0f, 1.0f)]
        public float probability = 1.0f;
    }

    /// <summary>
    /// 攻击配置
    /// </summary>
    [System.Serializable]
    public class AttackConfig : AttackController.AttackConfig
    {
        /// <summary>
        /// Extends the base attack configuration with the pattern list and terminal mode that
        /// InitAttack passes to AttackController.
        /// </summary>
        public AttackPattern[] attackPatterns;
        /// <summary>
        /// Passed to AttackController.InitAttack as an int, so the default becomes -1.
        /// </summary>
        public AttackMode terminal = AttackMode.Null;
    }

    /// <summary>
    /// StartMove reads this. Roll plays the StartState entrance roll, while Walk goes straight to
    /// ChooseMoveState.
    /// </summary>
    public enum StartMode
    {
        Walk = 0,
        Roll = 1
    }

    /// <summary>
    /// Read only once, by StartMove, which afterwards sets startFlag so later calls do nothing.
    /// </summary>
    public StartMode startMode;                                     // 出场模式
    public AttackConfig attackConfig;
    /// <summary>
    /// Shared limit. An air combo ends after this many air attacks, and counter hits during a combo
    /// cause dizziness once counterNumber reaches it.
    /// </summary>
    public int maxComboNumber = 3;                                  // 最大连击数
    /// <summary>
    /// Seconds PrepareState waits, timing from its entry, before asking for the next attack.
    /// </summary>
    public float attackCooldown = 3.0f;                             // 攻击后等待时间
    /// <summary>
    /// Pause between air attacks in PostAirAttackState.
    /// </summary>
    public float comboCooldown = 3.0f;                              // 每次连击等待时间
    public KnockBackData strongKb;                                  // 击飞数据
    public GroundKnockBackData groundKb;                            // 强力击退数据
    public RollingData startRoll;                                   // 出场翻滚配置
    public RollingData endRoll;                                     // 撤退翻滚配置
    /// <summary>
    /// RollingAttackState picks one entry uniformly at random on each entry, so the array must not
    /// be empty.
    /// </summary>
    public RollingData[] rollingAttacks;                            // 翻滚攻击配置
    public RollingData backRoll;                                    // 攻击返回翻滚数据
    /// <summary>
    /// Air attacks cycle through this array by comboNumber modulo its length, so it needs at least
    /// one entry.
    /// </summary>
    public RollingData[] comboAttacks;                              // 连击配置
    public RollingData preComboRoll;                                // 连击前置翻滚
    public ShootData shootData;                                     // 射击数据
    public ChargeAttackData chargeAttackData;                       // 冲撞数据
    public JumpAttackData jumpAttackData;                           // 跳跃攻击数据

    /// <summary>
    /// Chance that a counter attack outside a combo makes the enemy dizzy instead of knocked back.
    /// </summary>
    [Range(0.0f, 1.0f)]
    public float dizzyProbability = 0.5f;                           // 眩晕概率值
    public float dizzyDuration = 4.0f;                              // 眩晕持续时间
    /// <summary>
    /// x and y are the min and max for the random dizzyDistance rolled on each DizzyState entry.
    /// </summary>
    public Vector2 dizzyDistanceRange = new Vector2(3, 5);          // 眩晕移动范围
    public WeakData weakData;                                       // 弱点数据

    /// <summary>
    /// Desired x offset ahead of the target. ChooseMoveState and the Forward/Backward states
    /// compare against target.x + prepareDistance.
    /// </summary>
    public float prepareDistance;                       // 逐渐接近距离
    public float closeAttackScale  = 1.0f;              // 近战攻击缩放比例
    public float rollingAttackScale = 1.0f;             // 翻滚攻击缩放比例

    /// <summary>
    /// Shared by AttackState and JumpAttackGroundAttackState. OnStart requires it to carry an
    /// EnemyWeapon, Collider and Rigidbody.
    /// </summary>
    public GameObject closeAttackBox;
    public GameObject closeAttackFx;
    public GameObject rollingAttackBox;
    public GameObject rollingAttackFx;
    public GameObject boostHitFx;
    /// <summary>
    /// Spawned at the enemy's position when it enters DeadState.
    /// </summary>
    public GameObject wreck;                            // 残骸
    public GameObject boostDragFx;                      // 冲刺牵引特效
    public GameObject rollingAttackSfx;                 // 三段翻滚音效
    public GameObject hurtSfx;                          // 受击音效

    /// <summary>
    /// Shown only while DizzyState is active for the Dizzy status effect, and hidden on exit.
    /// </summary>
    public GameObject dizzySprite;                      // 眩晕贴图（临时）
    public DropController hurtDrop;                     // 受击掉落
    public GameObject explosionPrefab;                  // 爆炸

    /// <summary>
    /// Found among the children in OnAwake. It may be absent, which is why EnableHealthBar checks
    /// it.
    /// </summary>
    EnemyHealth healthBar;
    private CharacterController characterController;
    private MainCharacter target;
    private AttackController attackController;
    private Indicator indicator;
    /// <summary>
    /// Set by QuitBattle. It is only acted on by PrepareState, which then rolls the enemy off
    /// screen via EndState.
    /// </summary>
    private bool quitFlag = false;
    /// <summary>
    /// Cleared when JumpAttackState is entered, set by OnWeaponAttack on an impact hit, and read by
    /// JumpAttackWaitState.
    /// </summary>
    private bool jumpAttackSuccess = false;

    /// <summary>
    /// Accumulates in both DizzyIdleState and DizzyHurtState, so being hit while dizzy does not
    /// extend the total dizzy time.
    /// </summary>
    private float dizzyTimer;
    /// <summary>
    /// Gap ahead of the target within which MoveInDizzyState keeps pace with the target.
    /// </summary>
    private float dizzyDistance;
    /// <summary>
    /// Number of air attacks started in the current combo. It also picks the comboAttacks entry.
    /// </summary>
    private int comboNumber = 0;
    /// <summary>
    /// Counter-attack hits taken during the current ComboAttackState, compared with maxComboNumber
    /// in Damage.
    /// </summary>
    private int counterNumber = 0;

    /// <summary>
    /// Hashed animator state names used with animatorStateController to detect when an animation
    /// has finished.
    /// </summary>
    protected static readonly int AttackAnimatorState = Animator.StringToHash("Attack");
    /// <summary>
    /// Hashes the name "Roll", despite the field name.
    /// </summary>
    protected static readonly int ShootAnimatorState = Animator.StringToHash("Roll");
    protected static readonly int ChargeAttackAnimatorState = Animator.StringToHash("ChargeAttack");
    protected static readonly int JumpAttackAnimatorState = Animator.StringToHash("JumpAttack");
    protected static readonly int HowlAnimatorState = Animator.StringToHash("Howl");

    /// <summary>
    /// 是否为反击目标
    /// </summary>
    public override bool IsCounterTarget
    {
        get
        {
            // Only the entrance roll, close attack, rolling attack, an air attack inside a combo,
            // and the jump's ground attack make the enemy a counter target. The comparisons use
            // the "Parent::Child" form for nested states.
            if (CurrentStateName == "StartState" ||
                CurrentStateName == "AttackState" ||
                CurrentStateName == "RollingAttackState" ||
                CurrentStateName == "ComboAttackState::AirAttackState" ||
                CurrentStateName == "JumpAttackState::JumpAttackGroundAttackState")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// 支持连击
    /// </summary>
    public override bool SupportCounterCombo
    {
        get
        {
            // Needs the inherited surpportCounterCombo flag, and is false whenever the top-level
            // state is ComboAttackState.
            if (surpportCounterCombo)
            {
                return hsm.CurrentState.Name != "ComboAttackState";
            }
            else
            {
                return false;
            }
        }
    }

    public override bool IsComboTarget
    {
        get
        {
            // Always true, whatever the state.
            return true;
        }
    }

    /// <summary>
    /// Caches components and builds the full state list. Nested states such as DizzyState's
    /// children are built inside their composite constructors rather than here.
    /// </summary>
    protected override void OnAwake()
    {
        enemyType = EnemyType.Axeman;
        characterController = this.GetComponent<CharacterController>();
        healthBar = this.GetComponentInChildren<EnemyHealth>();
        attackController = GetComponent<AttackController>();
        indicator = GetComponentInChildren<Indicator>();

        // 初始化状态机
        List<IState> states = new List<IState>();
        states.Add(new IdleState(this, hsm));
        states.Add(new StartState(this, hsm));
        states.Add(new EndState(this, hsm));
        states.Add(new PrepareState(this, hsm));
        states.Add(new RollingAttackState(this, hsm));
        states.Add(new RollingBackState(this, hsm));
        states.Add(new ApproachingState(this, hsm));
        states.Add(new ForwardState(this, hsm));
        states.Add(new BackwardState(this, hsm));
        states.Add(new AttackState(this, hsm));
        states.Add(new DeadState(this, hsm));
        states.Add(new KnockBackState(this, hsm));
        states.Add(new StuckState(this, hsm));
        states.Add(new FallingState(this, hsm));
        states.Add(new GroundKnockBackState(this, hsm));
        states.Add(new DizzyState(this, hsm));
        states.Add(new ComboAttackState(this, hsm));
        states.Add(new ShootState(this, hsm));
        states.Add(new ChargeAttackState(this, hsm));
        states.Add(new JumpAttackState(this, hsm));
        states.Add(new TurnFuryState(this, hsm));
        // Starts in IdleState. Nothing moves until StartMove chooses a real state.
        hsm.Init(states, "IdleState");

        // Weapon boxes start off and are only switched on by the enable methods during attacks.
        DisableWeaponCollider();
        DisableRollingAttackWeaponCollider();

        // Runs after the state machine exists so AttackController can be handed this enemy and its
        // patterns.
        InitAttack();
    }

	/// <summary>
	/// Resets per-spawn state. Every weapon's damage is derived from equipment here, so equipment
	/// must already be set when this runs.
	/// </summary>
	protected override void OnStart()
    {
        attackController.ResetAttack();
        quitFlag = false;

        target = MainCharacter.GetInstance();
        // Hurt animations are tracked on animator layer 2 and the attack, charge, jump and howl
        // animations on layer 1, so the exit checks look at the right layer.
        animatorStateController.BindTagLayer(HurtAnimatorState, 2);
        animatorStateController.BindTagLayer(AttackAnimatorState, 1);
        animatorStateController.BindTagLayer(ChargeAttackAnimatorState, 1);
        animatorStateController.BindTagLayer(JumpAttackAnimatorState, 1);
        animatorStateController.BindTagLayer(HowlAnimatorState, 1);

        // The shield takes its HP from equipment.shield and starts disabled. ChargingState turns
        // it on.
        if (chargeAttackData.shield)
        {
            chargeAttackData.shield.maxHP = equipment.shield;
            chargeAttackData.shield.EnableShield(false);
        }

        if (indicator)
        {
            indicator.Init();
        }

        // 初始化武器伤害
        EnemyWeapon weaponScript;
        // Damage is equipment.attack times the per-attack scale. For example, attack 20 with
        // closeAttackScale 1.5 gives 30. The owner is set so hits can be attributed to this enemy.
        weaponScript = closeAttackBox.GetComponent<EnemyWeapon>();
        weaponScript.damagePoint = equipment.attack * closeAttackScale;
        weaponScript.owner = gameObject;
        weaponScript = rollingAttackBox.GetComponent<EnemyWeapon>();
        weaponScript.damagePoint = equipment.attack * rollingAttackScale;
        weaponScript.owner = gameObject;
        if (chargeAttackData.attackBox)
        {
            chargeAttackData.attackBox.damagePoint = equipment.attack * chargeAttackData.attackScale;
            chargeAttackData.attackBox.owner = gameObject;
        }
        if (jumpAttackData.impactAttackBox)
        {
            jumpAttackData.impactAttackBox.damagePoint = equipment.attack * jumpAttackData.impactAttackScale;
            jumpAttackData.impactAttackBox.owner = gameObject;
        }
        
        // Forced rather than a normal change so a reused enemy leaves whatever state it was in.
        hsm.ForceChangeState("IdleState");
    }

    // 初始化攻击
    void InitAttack()
    {
        // Copies each AttackPattern into an AttackController.Pattern, keeping index order. An
        // empty array gives an empty pattern list.
        int patternLength = attackConfig.attackPatterns.Length;
        AttackController.Pattern[] patterns = new AttackController.Pattern[patternLength];
        for (int i = 0; i < patternLength; i++)
        {
            var element = attackConfig.attackPatterns[i];
            patterns[i] = new AttackController.Pattern {
                attackModeIndex = (int)element.attackMode,
                probability = element.probability
            };
        }

        // terminal is passed as its integer value, so Null becomes -1.
        attackController.InitAttack(this, attackConfig, patterns, (int)(attackConfig.terminal));
    }

    // 选择下一段攻击行为
    void ChooseNextAttack()
    {
        // Fury takes priority. When AttackController reports fury entry, fury mode is switched on
        // and the howl state plays before any attack is chosen.
        if (attackController.CheckFuryEnter())
        {
            attackController.SetFuryMode(true);
            hsm.ChangeState("TurnFuryState", false);
            return;
        }

        // The integer from AttackController is cast back to AttackMode and mapped to the state
        // that performs it; CloseCombat starts by approaching.
        AttackMode mode = (AttackMode)(attackController.GetNextAttack());
        switch (mode)
        {
            case AttackMode.CloseCombat:
                hsm.ChangeState("ApproachingState", true);
                break;
            case AttackMode.RollingAttack:
                hsm.ChangeState("RollingAttackState", true);
                break;
            case AttackMode.ComboAttack:
                hsm.ChangeState("ComboAttackState", true);
                break;
            case AttackMode.ShootAttack:
                hsm.ChangeState("ShootState", true);
                break;
            case AttackMode.ChargeAttack:
                hsm.ChangeState("ChargeAttackState", true);
                break;
            case AttackMode.JumpAttack:
                hsm.ChangeState("JumpAttackState", true);
                break;
            default:
                // Reached for Null or any integer not in the enum. No state change happens, so the
                // current state keeps running.
                GameDebug.LogError("Invalid attack mode " + mode, gameObject);
                break;
        }
    }

    // 出场后开始移动
    void StartMove()
    {
        // Runs once per spawn. startFlag blocks repeats, and a dead enemy never starts.
        if (startFlag || deadFlag)
        {
            return;
        }

        // Roll plays the entrance roll, which leads into a rolling attack. Walk places the enemy
        // straight into Forward, Backward or Prepare depending on its x position.
        if (startMode == StartMode.Roll)
        {
            hsm.ChangeState("StartState", true);
        }
        else
        {
            ChooseMoveState();
        }

        startFlag = true;
    }

    /// <summary>
    /// 受到伤害
    /// </summary>
    /// <param name="args">伤害参数</param>
    void Damage(DamageArgs args)
    {
        // The hurt sound plays before any gate below, so even ignored hits make a sound.
        PlayHurtSfx(args, isInvincible);

        // 死亡、撤退状态无敌
        if (CurrentStateName == "DeadState" ||
            CurrentStateName == "EndState" ||
            CurrentStateName == "GroundKnockBackState" ||
            CurrentStateName == "ChargeAttackState::ChargingState" ||
            CurrentStateName == "ChargeAttackState::PostChargeState" ||
            deadFlag ||
            attackController.FuryMode)
        {
            // Hits are ignored while dead or retreating, during ground knock-back, throughout the
            // charge and post-charge, and whenever fury mode is on.
            return;
        }

        // A Boost hit while stuck restarts the stuck timer, so repeated boosts keep the enemy
        // stuck longer before it is knocked back.
        if (args.type == DamageType.Boost)
        {
            if (CurrentStateName == "StuckState")
            {
                ResetStuckTimer();
            }
        }

        if (isInvincible)
        {
            // While invincible, only these hits get through: a Boost hit with the KnockBack
            // effect, a Default hit while dizzy, any hit during ComboAttackState, or a
            // CounterAttack. The grouping makes the last two conditions a single OR.
            if (
                (args.type == DamageType.Boost && args.CheckDamageEffect(DamageEffect.KnockBack)) ||
                (hsm.CurrentState.Name == "DizzyState" && args.type == DamageType.Default) ||
                (hsm.CurrentState.Name == "ComboAttackState" ||
                 args.type == DamageType.CounterAttack)
                )
            {
                //fallthrough
            }
            else
            {
                return;
            }
        }

        // Default hits do nothing during the close or rolling attacks or a combo. Bullet and Boost
        // hits are also ignored during a combo, so in practice a combo is only damaged by counter
        // attacks.
        if (args.type == DamageType.Default)
        {
            if (CurrentStateName == "RollingAttackState" || CurrentStateName == "AttackState" ||
                hsm.CurrentState.Name == "ComboAttackState")
            {
                return;
            }
        }
        else if (args.type == DamageType.Bullet || args.type == DamageType.Boost)
        {
            if (hsm.CurrentState.Name == "ComboAttackState")
            {
                return;
            }
        }

        // CalculateDamage runs before hp is reduced, so args.damage as adjusted there is the
        // amount subtracted.
        CalculateDamage(args);

        hp -= args.damage;
        OnDamage(args);
        if (enableDebug) GameDebug.Log(gameObject.name + " get damage: " + args.damage + ", type = " + args.type);
        // At zero or below, deadFlag is set before the forced DeadState change so StartMove and
        // later Damage calls stop early.
        if (hp <= 0.0f)
        {
            deadFlag = true;
            if (deadDrop)
            {
                deadDrop.Drop();
            }
            hsm.ForceChangeState("DeadState");

            // 通知对话控制器中止对话
            LevelController level = LevelManager.GetInstance().currentLevel;
            // Only in a Boss scene, and only if a "CounterController" object has more than one
            // child: its second child is deactivated.
            if (level != null && level.sceneType == LevelController.SceneType.Boss)
            {
                GameObject desObj = GameObject.Find("CounterController");
                if (desObj != null && desObj.transform.childCount > 1)
                {
                    desObj.transform.GetChild(1).gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if (hurtDrop)
            {
                hurtDrop.Drop();
            }

            // Every surviving hit starts invincibility, which is why the gate above lets only
            // certain hit types through afterwards.
            StartInvincible();

            // A hit in the dizzy idle child switches to the dizzy hurt child whatever the damage
            // type. A Default hit in any other dizzy child does the same.
            if (hsm.CurrentStateName == "DizzyState::DizzyIdleState")
            {
                hsm.ChangeState("DizzyState::DizzyHurtState", false);
            }
            else if (args.type == DamageType.Default)
            {
                if (hsm.CurrentState.Name == "DizzyState")
                {
                    hsm.ChangeState("DizzyState::DizzyHurtState", false);
                }
            }
            else if (args.type == DamageType.Boost)
            {
                // Boost with KnockBack sends the enemy sliding via GroundKnockBackState. Other
                // Boost hits make it stuck unless it already is, and that case only had its timer
                // reset above.
                if (args.CheckDamageEffect(DamageEffect.KnockBack))
                {
                    hsm.ChangeState("GroundKnockBackState", false);
                }
                else if (CurrentStateName != "StuckState")
                {
                    hsm.ChangeState("StuckState", false);
                }
            }
            else if (args.type == DamageType.Bullet && args.actionType != DamageActionType.Pet)
            {
                // Non-pet bullets can cause dizziness using the global ShootDizzyProbability
                // setting, but not while already dizzy. Otherwise only the Hurt trigger plays.
                if (GameConfig.GetInstance().TestProbability(GameSettingItem.ShootDizzyProbability) &&
                    hsm.CurrentState.Name != "DizzyState")
                {
                    ChangeStatusEffect(EnemyStatusEffect.Dizzy);
                }
                else
                {
                    animator.SetTrigger("Hurt");
                }
            }
            else if (args.type == DamageType.CounterAttack)
            {
                // During a combo, each counter hit is counted. For example, with maxComboNumber 3
                // the third counter hit sets Dizzy, while earlier ones only add damage.
                if (hsm.CurrentState.Name == "ComboAttackState")
                {
                    counterNumber++;
                    if (counterNumber >= maxComboNumber)
                    {
                        ChangeStatusEffect(EnemyStatusEffect.Dizzy);
                    }
                }
                else if (hsm.CurrentState.Name != "DizzyState")
                {
                    // Outside combo and dizzy states, a counter hit rolls dizzyProbability: a
                    // success means Dizzy, a failure means KnockBackState.
                    if (GameHelper.TestProbability(dizzyProbability))
                    {
                        ChangeStatusEffect(EnemyStatusEffect.Dizzy);
                    }
                    else
                    {
                        hsm.ChangeState("KnockBackState", false);
                    }
                }
            }
            else
            {
                animator.SetTrigger("Hurt");
            }
        }
    }

    /// <summary>
    /// Returns how far the target moves along x this frame, or zero while it is in CrushMode. The
    /// curve-driven states add it to their start point so their path travels with the target.
    /// </summary>
    Vector3 GetTargetMovement()
    {
        float targetSpeed = 0.0f;
        if (target.CrushMode)
        {
            targetSpeed = 0.0f;
        }
        else
        {
            targetSpeed = target.Speed;
        }
        // For example, target.Speed 8 at deltaTime 0.02 gives an x delta of 0.16.
        Vector3 delta = new Vector3(targetSpeed, 0f, 0f) * Time.deltaTime;

        return delta;
    }

    // 根据速度移动
    CollisionFlags Move(float speed)
    {
        // Moves through the CharacterController with gravity and adds the target's forward speed,
        // clamped to zero or above. In CrushMode that speed is dropped, except during a charge
        // when the enemy is within chargeAttackData.distance.
        float targetSpeed = 0.0f;
        if (target.CrushMode)
        {
            if (hsm.CurrentState.Name == "ChargeAttackState")
            {
                // For example, with the enemy at x 12, the target at 10 and distance 5, the result
                // is 12 - 5 - 10 = -3. That is below zero, so the enemy keeps pace with a crushing
                // target. At x 16 it would be 1, and the target speed stays 0.
                float distance = transform.position.x - chargeAttackData.distance - target.transform.position.x;
                if (distance < 0)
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
            targetSpeed = Mathf.Max(0, target.Speed);
        }
        // For example, BackwardState passes -moveSpeed. With moveSpeed 3 and target.Speed 8,
        // finalSpeed is 5, so the enemy moves 3 units per second slower than the target.
        float finalSpeed = speed + targetSpeed;
        Vector3 delta = new Vector3(finalSpeed, gravitySpeed, 0f) * Time.deltaTime;
        return characterController.Move(delta); ;
    }

    // 眩晕状态中根据速度移动
    void MoveInDizzyState()
    {
        // The enemy keeps pace at the target's speed while x - target.x is at most dizzyDistance;
        // beyond that only gravity applies. A target advancing at Speed therefore closes the gap
        // until it is within dizzyDistance.
        float takenSpeed = 0.0f;
        Vector3 distance = transform.position - target.transform.position;
        if (distance.x <= dizzyDistance)
        {
            takenSpeed = target.Speed;
        }
        Vector3 speed = new Vector3(takenSpeed, gravitySpeed, 0f);
        Vector3 delta = speed * Time.deltaTime;
        characterController.Move(delta); ;
    }

    // 销毁对象
    void Kill()
    {
        DestroyEnemy();
    }

    // 忽略掉摄像机内的小怪
    void QuitBattle()
    {
        // The flag is ignored once dead, and is only acted on later by PrepareState.
        if(CurrentStateName != "DeadState")
        {
            quitFlag = true;
        }
    }

    // 触碰角色，触发攻击
    void OnTriggerEnter(Collider other)
    {
        // Touching the player only matters while approaching, which is how a CloseCombat attack
        // turns into the actual swing.
        if (!other.CompareTag("Player"))
        {
            return;
        }

        if (CurrentStateName == "ApproachingState")
        {
            hsm.ChangeState("AttackState", true);
        }
    }

    // 启用武器Collider
    void EnableWeaponCollider()
    {
        // Picks the weapon box matching the current state and enables it, waking its Rigidbody at
        // the same time. In any other state nothing is enabled.
        if (CurrentStateName == "AttackState" || CurrentStateName == "JumpAttackState::JumpAttackGroundAttackState")
        {
            closeAttackBox.GetComponent<Collider>().enabled = true;
            closeAttackBox.GetComponent<Rigidbody>().WakeUp();
        }
        else if (CurrentStateName == "JumpAttackState::JumpAttackImpactState")
        {
            jumpAttackData.impactAttackBox.GetComponent<Collider>().enabled = true;
            jumpAttackData.impactAttackBox.GetComponent<Rigidbody>().WakeUp();
        }
        else if (CurrentStateName == "ChargeAttackState::PostChargeState")
        {
            chargeAttackData.attackBox.GetComponent<Collider>().enabled = true;
            chargeAttackData.attackBox.GetComponent<Rigidbody>().WakeUp();            
        }
    }

    // 禁用武器Collider
    void DisableWeaponCollider()
    {
        // Turns off the close, charge and jump-impact boxes in one call. The rolling box has its
        // own disable method and is not touched here.
        closeAttackBox.GetComponent<Collider>().enabled = false;
        if (chargeAttackData.attackBox != null)
        {
            chargeAttackData.attackBox.GetComponent<Collider>().enabled = false;
        }
        if (jumpAttackData.impactAttackBox != null)
        {
            jumpAttackData.impactAttackBox.GetComponent<Collider>().enabled = false;
        }
    }

    // 播放特效
    void PlayFx(string name)
    {
        // Selected by effect name. "ChargeAttackFx" is honoured only during the post-charge
        // attack.
        if (name == "AttackFx")
        {
            PlayParticle(closeAttackFx);
        }

        if (name == "ChargeAttackFx" && CurrentStateName == "ChargeAttackState::PostChargeState")
        {
            PlayParticle(chargeAttackData.attackFx);
        }

        if (name == "ImpactFx")
        {
            GameObject obj = CreateParticle(jumpAttackData.impactFxPrefab);
            if (obj != null)
            {
                // The spawned effect's own position is added to the enemy position, so the
                // prefab's position acts as an offset from the enemy.
                obj.transform.position += transform.position;
            }
        }

        if (name == "JumpFx")
        {
            GameObject obj = CreateParticle(jumpAttackData.jumpFxPrefab);
            if (obj != null)
            {
                obj.transform.position += transform.position;
            }
        }
    }

    // 启用翻滚武器Collider
    void EnableRollingAttackWeaponCollider()
    {
        // Used by the rolling attack, combo and shoot states, each of which disables it again in
        // OnExit.
        rollingAttackBox.GetComponent<Collider>().enabled = true;
        rollingAttackBox.GetComponent<Rigidbody>().WakeUp();
    }

    // 禁用翻滚武器Collider
    void DisableRollingAttackWeaponCollider()
    {
        rollingAttackBox.GetComponent<Collider>().enabled = false;
    }

    // 确保没有残留
    void ResetAnimation()
    {
        // Clears every trigger this class sets, so a trigger left over from an interrupted state
        // cannot fire later. Knock-back, stuck and dizzy entries call it before setting their own
        // triggers.
        animator.ResetTrigger("Hurt");
        animator.ResetTrigger("StartRoll");
        animator.ResetTrigger("EndRoll");
        animator.ResetTrigger("Attack");
        animator.ResetTrigger("StartStuck");
        animator.ResetTrigger("EndStuck");
        animator.ResetTrigger("KnockBack");
        animator.ResetTrigger("StartFloat");
        animator.ResetTrigger("EndFloat");
        animator.ResetTrigger("StartDizzy");
        animator.ResetTrigger("EndDizzy");
        animator.ResetTrigger("StartCharge");
        animator.ResetTrigger("EndCharge");
        animator.ResetTrigger("Jump");
        animator.ResetTrigger("JumpAttack");
        animator.ResetTrigger("Howl");
        ResetAnimator();
    }

    // 重置特效
    void ResetFx()
    {
        // 翻滚攻击，关闭特效
        StopParticle(rollingAttackFx);
        // 近战攻击，关闭特效
        StopParticle(closeAttackFx);
        // 击飞，关闭特效
        StopParticle(boostHitFx);
        // 敲击，关闭特效
        StopParticle(boostDragFx);
        // 冲锋，关闭攻击特效
        StopParticle(chargeAttackData.attackFx);
        // 冲锋，关闭武器剑光
        StopParticle(chargeAttackData.chargeWeaponFx);

        StopParticle(weakData.weakFx);

        // The charge object is optional here, unlike in ChargingState, which uses it without a
        // check.
        if (chargeAttackData.chargeObject)
        {
            chargeAttackData.chargeObject.SetActive(false);
        }
    }

    void OnWeaponAttack(GameObject attackTarget)
    {
        // A rolling-attack hit cuts the roll short and starts the return roll. A jump-impact hit
        // only records success for JumpAttackWaitState.
        if (CurrentStateName == "RollingAttackState")
        {
            hsm.ChangeState("RollingBackState", true);
        }
        else if (CurrentStateName == "JumpAttackState::JumpAttackImpactState")
        {
            jumpAttackSuccess = true;
        }
    }

    // 选择移动状态
    void ChooseMoveState()
    {
        // The target line is target.x + prepareDistance. For example, with the target at 10 and
        // prepareDistance 6, the line is 16: at x 14 the enemy enters BackwardState, at 18
        // ForwardState, and only at exactly 16 PrepareState.
        float delta = target.transform.position.x + prepareDistance;
        if (transform.position.x < delta)
        {
            hsm.ChangeState("BackwardState", true);
        }
        else if (transform.position.x > delta)
        {
            hsm.ChangeState("ForwardState", true);
        }
        else
        {
            hsm.ChangeState("PrepareState", true);
        }
    }

    // 启用或隐藏血条
    void EnableHealthBar(bool flag)
    {
        // Hidden when charging begins and shown again when ChargeAttackState exits.
        if (healthBar)
        {
            healthBar.gameObject.SetActive(flag);
        }
    }

    /// <summary>
    /// Returns an offset from the roll's start point, not a position. For example, timer 0.25 with
    /// duration 0.5 gives ratio 0.5; if xPosition evaluates to 1 there and xScale is 4, x is 4.
    /// Callers may pass a timer slightly past duration on the final frame.
    /// </summary>
    Vector3 GetRollingPosition(float timer, RollingData rollingData)
    {
        // 根据曲线计算位置
        float ratio = timer / rollingData.duration;
        float x = rollingData.xPosition.Evaluate(ratio) * rollingData.xScale;
        float y = rollingData.yPosition.Evaluate(ratio) * rollingData.yScale;
        Vector3 delta = new Vector3(x, y, 0f);
        
        return delta;
    }

    /// <summary>
    /// Breaking the shield applies the Weak status effect.
    /// </summary>
    void ShieldBroken()
    {
        if (enableDebug)
        {
            GameDebug.Log("Shield broken");
        }
        ChangeStatusEffect(EnemyStatusEffect.Weak);
    }

    // 闲置状态
    class IdleState : State<Axeman>
    {
        public IdleState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            owner.animator.SetInteger("Speed", 0);
            owner.ResetFx();
        }

        public override void Update()
        {
            // Idle applies only gravity, with no horizontal movement and no transitions of its
            // own.
            Vector3 delta = new Vector3(0f, owner.gravitySpeed, 0f) * Time.deltaTime;
            owner.characterController.Move(delta);
        }
    }

    // 击飞落地状态
    class FallingState : State<Axeman>
    {
        public FallingState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            owner.animator.SetInteger("Speed", 0);
        }

        /// <summary>
        /// Falls with gravity while keeping up with the target, then picks a movement state on
        /// landing.
        /// </summary>
        public override void Update()
        {
            owner.Move(0);
            if (owner.characterController.isGrounded)
            {
                owner.ChooseMoveState();
            }
        }
    }

    // 逐渐靠近角色
    class PrepareState : State<Axeman>
    {
        float timer;

        public PrepareState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            timer = 0;
            owner.animator.SetInteger("Speed", -1);
        }

        public override void Update()
        {
            // A pending quit is checked before the cooldown, so the enemy retreats instead of
            // attacking.
            if (owner.quitFlag)
            {
                hsm.ChangeState("EndState", true);
                return;
            }

            timer += Time.deltaTime;
            // timer is reset on each entry, so every return to PrepareState waits the full
            // attackCooldown.
            if (timer > owner.attackCooldown)
            {
                owner.ChooseNextAttack();
                return;
            }

            CollisionFlags flag = owner.Move(0);
            // A collision reported below during the move starts a rolling attack straight away.
            if ((flag & CollisionFlags.Below) != 0)
            {
                hsm.ChangeState("RollingAttackState", true);
            }
        }
    }

    // 死亡状态
    class DeadState : State<Axeman>
    {
        public DeadState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            // The wreck is always spawned. Boss enemies also set the boss-dead hint, play the
            // "BossDead" audio when an AudioManager exists, and spawn an explosion offset by the
            // enemy position.
            Object.Instantiate(owner.wreck, owner.transform.position, Quaternion.identity);
            if (owner.IsBoss)
            {
                GameData.GetInstance().HintInfor = HintController.HintType.Boss_Dead;
                if (AudioManager.GetInstance())
                {
                    AudioManager.GetInstance().PlayAudio("BossDead", null);
                }
                if (owner.explosionPrefab)
                {
                    GameObject effect = GameObject.Instantiate(owner.explosionPrefab) as GameObject;
                    effect.transform.position += owner.transform.position;
                }
            }
            // KillEnemy(true) runs after the boss extras for every enemy.
            owner.KillEnemy(true);
        }
    }

    // 向角色接近
    class ApproachingState : State<Axeman>
    {
        public ApproachingState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            owner.animator.SetInteger("Speed", 1);
        }

        public override void Update()
        {
            // Moves at moveSpeed plus the target's speed. This state only leaves by touching the
            // player (OnTriggerEnter) or by a collision below, which starts a rolling attack.
            CollisionFlags flag = owner.Move(owner.moveSpeed);
            if((flag & CollisionFlags.Below) != 0)
            {
                hsm.ChangeState("RollingAttackState", true);
            }
        }
    }

    // 向前移动
    class ForwardState : State<Axeman>
    {
        public ForwardState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            owner.animator.SetInteger("Speed", 1);
        }

        public override void Update()
        {
            // Moves at +moveSpeed and switches to PrepareState once x drops below target.x +
            // prepareDistance. A collision below takes priority and starts a rolling attack.
            float forwardDistance = owner.target.transform.position.x + owner.prepareDistance;
            CollisionFlags flag = owner.Move(owner.moveSpeed);
            if ((flag & CollisionFlags.Below) != 0)
            {
                hsm.ChangeState("RollingAttackState", true);
            }
            else if (owner.transform.position.x < forwardDistance)
            {
                hsm.ChangeState("PrepareState", true);
            }
        }
    }

    // 拉开与Player的距离，翻滚攻击
    class BackwardState : State<Axeman>
    {
        public BackwardState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            owner.animator.SetInteger("Speed", -1);
        }

        public override void Update()
        {
            float forwardDistance = owner.target.transform.position.x + owner.prepareDistance;
            // Moves at -moveSpeed plus the target's speed and switches to PrepareState once x
            // passes target.x + prepareDistance. The collision flags are not checked here.
            CollisionFlags flag = owner.Move(-owner.moveSpeed);
            if (owner.transform.position.x > forwardDistance)
            {
                hsm.ChangeState("PrepareState", true);
            }
        }
    }

    // 打击状态
    class AttackState : State<Axeman>
    {
        public AttackState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            // The "AxeAttack" audio is tied to this enemy, so OnExit can stop that same sound.
            owner.animator.SetTrigger("Attack");
            if (AudioManager.GetInstance())
            {
                AudioManager.GetInstance().PlayAudio("AxeAttack", owner);
            }
        }

        /// <summary>
        /// Cleanup runs on every exit, including interruptions, so the close box and effects never
        /// stay active.
        /// </summary>
        public override void OnExit()
        {
            owner.animator.ResetTrigger("Attack");
            owner.StopParticle(owner.closeAttackFx);
            owner.DisableWeaponCollider();
            if (AudioManager.GetInstance())
            {
                AudioManager.GetInstance().StopAudio("AxeAttack", owner);
            }
        }

        public override void Update()
        {
            owner.Move(0.0f);
            // Waits for the Attack animation on layer 1 to finish, then backs off.
            if (owner.animatorStateController.CheckAnimatorStateExit(AttackAnimatorState))
            {
                hsm.ChangeState("BackwardState", true);
            }
        }
    }

    // 击飞状态
    class KnockBackState : State<Axeman>
    {
        /// <summary>
        /// Vertical speed for the launch. It is reset from strongKb.ySpeed on entry and reduced by
        /// gravity each frame.
        /// </summary>
        float ySpeed;

        public KnockBackState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            // Resets animator triggers first, then sets StartFloat and Hurt and starts
            // invincibility, so a launch cannot be interrupted by an immediate follow-up hit.
            owner.ResetAnimation();
            owner.animator.SetInteger("Speed", 0);
            owner.animator.SetTrigger("StartFloat");
            owner.animator.SetTrigger("Hurt");
            owner.StartInvincible();
            ySpeed = owner.strongKb.ySpeed;
            if (owner.hurtSfx)
            {
                Object.Instantiate(owner.hurtSfx);
            }
        }

        public override void OnExit()
        {
            owner.animator.SetTrigger("EndFloat");
        }

        public override void Update()
        {
            // For example, with the defaults after 0.1 s, ySpeed is 25 - 6.5 = 18.5. Horizontal
            // speed is xSpeed 6 plus the target's boost move speed.
            ySpeed += owner.strongKb.gravity * Time.deltaTime;
            Vector3 speed = new Vector3(owner.strongKb.xSpeed, ySpeed, 0f);
            speed.x += owner.target.BoostController.MoveSpeed;
            Vector3 delta = speed * Time.deltaTime;
            owner.characterController.Move(delta);
            // Landing ends the launch, and ChooseMoveState decides where to go based on the
            // current x.
            if (owner.characterController.isGrounded)
            {
                owner.ChooseMoveState();
            }
        }
    }

    // 翻滚攻击状态
    class RollingAttackState : State<Axeman>
    {
        float timer;
        Vector3 srcPosition;
        RollingData currentRolling;

        public RollingAttackState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            timer = 0;
            // The curve offsets are added to this start point, which itself drifts with the target
            // each frame.
            srcPosition = owner.transform.position;
            owner.animator.SetTrigger("StartRoll");
            owner.animator.SetBool("EndRoll", false);
            owner.EnableRollingAttackWeaponCollider();
            owner.PlayParticle(owner.rollingAttackFx);
            if (owner.rollingAttackSfx)
            {
                GameObject rollSound = Object.Instantiate(owner.rollingAttackSfx);
                rollSound.transform.position += owner.transform.position;
            }

            // Random.Range with integers excludes the upper bound, so any index of rollingAttacks
            // can be chosen, but none beyond it.
            int index = Random.Range(0, owner.rollingAttacks.Length);
            currentRolling = owner.rollingAttacks[index];
        }

        public override void OnExit()
        {
            owner.animator.SetTrigger("EndRoll");
            owner.DisableRollingAttackWeaponCollider();
            owner.StopParticle(owner.rollingAttackFx);
        }

        public override void Update()
        {
            timer += Time.deltaTime;

            // 根据曲线计算位置
            Vector3 delta = owner.GetRollingPosition(timer, currentRolling);

            // 根据移动而偏移
            Vector3 distance = owner.GetTargetMovement();
            // Position is set directly, without the CharacterController, as start point plus curve
            // offset. No collisions or gravity apply during the roll.
            srcPosition += distance;

            owner.transform.position = srcPosition + delta;
            // The roll ends when its curve runs out, or early once the enemy has rolled past the
            // target's x; both cases lead to the return roll.
            if (timer > currentRolling.duration)
            {
                hsm.ChangeState("RollingBackState", true);
            }
            else if (owner.transform.position.x < owner.target.transform.position.x)
            {
                hsm.ChangeState("RollingBackState", true);
            }
        }
    }

    // 从翻滚回归
    class RollingBackState : State<Axeman>
    {
        float timer;
        Vector3 srcPosition;

        public RollingBackState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            timer = 0;
            // Plays backRoll from wherever the attack stopped, then hands over to FallingState,
            // which settles the enemy onto the ground.
            srcPosition = owner.transform.position;
            owner.animator.SetTrigger("StartRoll");
            owner.animator.ResetTrigger("EndRoll");
        }

        public override void OnExit()
        {
            owner.animator.SetTrigger("EndRoll");
        }

        public override void Update()
        {
            timer += Time.deltaTime;

            // 根据曲线计算位置
            Vector3 delta = owner.GetRollingPosition(timer, owner.backRoll);

            // 根据移动而偏移
            Vector3 distance = owner.GetTargetMovement();
            srcPosition += distance;

            owner.transform.position = srcPosition + delta;
            // After backRoll.duration the enemy falls until grounded before choosing its next
            // move.
            if (timer > owner.backRoll.duration)
            {
                hsm.ChangeState("FallingState", true);
            }
        }
    }

    // 被强力击退
    class GroundKnockBackState : State<Axeman>
    {
        float timer;
        float initialSpeed;
        float xSpeedScale;

        public GroundKnockBackState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            MainCharacter mainChar = MainCharacter.GetInstance();
            // The target's boost speed is captured once on entry, so the slide keeps that speed
            // even if the boost changes.
            initialSpeed = mainChar.BoostController.MoveSpeed;

            owner.PlayParticle(owner.boostDragFx);

            owner.animator.SetInteger("Speed", 0);
            owner.animator.SetTrigger("KnockBack");

            timer = 0f;
            // For example, with xScale 10 and xRandom 2, the multiplier is between 8 and 12 on
            // each entry.
            xSpeedScale = Random.Range(-owner.groundKb.xRandom, owner.groundKb.xRandom) +
                owner.groundKb.xScale;
        }

        public override void OnExit()
        {
            owner.StopParticle(owner.boostDragFx);
        }

        public override void Update()
        {
            timer += Time.deltaTime;
            float ratio = timer / owner.groundKb.duration;
            // The ratio is clamped so the curve is never sampled past 1, even on the frame after
            // duration.
            ratio = Mathf.Clamp01(ratio);
            float xSpeed = owner.groundKb.xSpeed.Evaluate(ratio) * xSpeedScale;
            // Horizontal speed is the curve value times the random multiplier, plus the captured
            // boost speed. groundKb.gravity is the vertical speed itself.
            Vector3 speed = new Vector3(xSpeed + initialSpeed, owner.groundKb.gravity, 0f);
            Vector3 delta = speed * Time.deltaTime;
            owner.characterController.Move(delta);
            if (timer > owner.groundKb.duration)
            {
                owner.ChooseMoveState();
            }
        }

    }

    // 被陷住状态
    class StuckState : State<Axeman>
    {
        public StuckState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            owner.ResetAnimation();
            // Resets the shared stuck timer on entry. Boost hits in Damage reset it again.
            owner.ResetStuckTimer();
            owner.animator.SetTrigger("StartStuck");
            owner.animator.SetTrigger("StartColor");
            owner.PlayParticle(owner.boostHitFx);
        }

        public override void OnExit()
        {
            owner.animator.SetTrigger("EndStuck");
            owner.animator.SetTrigger("EndColor");
            owner.StopParticle(owner.boostHitFx);
        }

        public override void Update()
        {
            float targetSpeed = owner.target.Speed;
            Vector3 delta = new Vector3(targetSpeed, owner.gravitySpeed, 0f) * Time.deltaTime;
            owner.characterController.Move(delta);

            // After more than 0.2 s without another Boost hit, the stuck enemy is launched into
            // KnockBackState.
            owner.stuckTimer += Time.deltaTime;
            if (owner.stuckTimer > 0.2f)
            {
                owner.strongKb = owner.strongKb;
                hsm.ChangeState("KnockBackState", true);
            }
        }
    }

    // 见面时，翻滚出场
    class StartState : State<Axeman>
    {
        float timer;
        Vector3 srcPosition;

        public StartState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            timer = 0;
            // The entrance roll follows startRoll from the spawn point, drifting with the target.
            srcPosition = owner.transform.position;
            owner.animator.SetTrigger("StartRoll");
        }

        public override void OnExit()
        {
            owner.animator.SetTrigger("EndRoll");
        }

        public override void Update()
        {
            timer += Time.deltaTime;

            // 根据曲线计算位置
            Vector3 delta = owner.GetRollingPosition(timer, owner.startRoll);

            // 根据移动而偏移
            Vector3 distance = owner.GetTargetMovement();
            srcPosition += distance;

            owner.transform.position = srcPosition + delta;

            if (timer > owner.startRoll.duration)
            {
                // The entrance roll leads directly into a rolling attack.
                hsm.ChangeState("RollingAttackState", true);
            }
        }
    }
    
    // 离场状态
    class EndState : State<Axeman>
    {
        float timer;
        Vector3 srcPosition;

        public EndState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            timer = 0;
            // Plays endRoll from the current position and then destroys the enemy, without passing
            // through DeadState or drops.
            srcPosition = owner.transform.position;
            owner.animator.SetTrigger("StartRoll");
            owner.animator.ResetTrigger("EndRoll");
        }

        public override void OnExit()
        {
            owner.animator.SetTrigger("EndRoll");
        }

        public override void Update()
        {
            timer += Time.deltaTime;

            // 根据曲线计算位置
            Vector3 delta = owner.GetRollingPosition(timer, owner.endRoll);

            // 根据移动而偏移
            Vector3 distance = owner.GetTargetMovement();
            srcPosition += distance;

            owner.transform.position = srcPosition + delta;
            if (timer > owner.endRoll.duration)
            {
                // DestroyEnemy is called on the first frame past endRoll.duration.
                owner.DestroyEnemy();
            }
        }
    }

    // 进入狂暴状态
    class TurnFuryState : State<Axeman>
    {
        public TurnFuryState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            owner.animator.SetTrigger("Howl");
            // The howl plays here. ChooseNextAttack has already switched fury mode on before
            // entering this state.
            owner.TurnFuryStatus();
        }

        public override void Update()
        {
            owner.Move(0.0f);
            // When the howl finishes, the next attack is chosen; it calls ChooseNextAttack again.
            if (owner.animatorStateController.CheckAnimatorStateExit(HowlAnimatorState))
            {
                owner.ChooseNextAttack();
            }
        }

        public override void OnExit()
        {
            // The Fury status starts only on leaving the howl.
            owner.StatusStart(EnemyStatusEffect.Fury);
        }
    }

    // 眩晕浮空状态
    class DizzyFloatingState : State<Axeman>
    {
        float ySpeed;

        public DizzyFloatingState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            owner.animator.SetTrigger("StartFloat");
            // First child of DizzyState. It reuses the strongKb launch (same speeds as
            // KnockBackState) but without invincibility or trigger resets.
            ySpeed = owner.strongKb.ySpeed;
        }

        public override void OnExit()
        {
            owner.animator.SetTrigger("EndFloat");
        }

        public override void Update()
        {
            ySpeed += owner.strongKb.gravity * Time.deltaTime;
            Vector3 speed = new Vector3(owner.strongKb.xSpeed, ySpeed, 0f);
            speed.x += owner.target.BoostController.MoveSpeed;
            Vector3 delta = speed * Time.deltaTime;
            owner.characterController.Move(delta);
            if (owner.characterController.isGrounded)
            {
                // Landing moves to the dizzy idle child, where the dizzy duration is timed.
                hsm.ChangeState("DizzyState::DizzyIdleState", true);
            }
        }
    }

    // 眩晕被击中状态
    class DizzyHurtState : State<Axeman>
    {
        public DizzyHurtState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            owner.animator.SetTrigger("Hurt");
            // The weak drop is given on each hit while dizzy and Weak, if one is configured.
            if (owner.CheckStatusEffect(EnemyStatusEffect.Weak) && owner.weakData.weakDrop != null)
            {
                owner.weakData.weakDrop.Drop();
            }
            if (owner.hurtSfx)
            {
                Object.Instantiate(owner.hurtSfx);
            }
        }

        public override void Update()
        {
            owner.MoveInDizzyState();

            // The dizzy timer keeps running during the hurt reaction, so hits do not extend
            // dizziness.
            owner.dizzyTimer += Time.deltaTime;
            // Returns to dizzy idle once CheckAnimatorStateTime reports 0.5 for the Hurt animator
            // state.
            if (owner.animatorStateController.CheckAnimatorStateTime(HurtAnimatorState, 0.5f))
            {
                hsm.ChangeState("DizzyState::DizzyIdleState", true);
            }
        }
    }

    // 眩晕闲置状态
    class DizzyIdleState : State<Axeman>
    {
        public DizzyIdleState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void Update()
        {
            owner.MoveInDizzyState();

            owner.dizzyTimer += Time.deltaTime;
            // Once the total dizzy time passes dizzyDuration, the enemy resumes movement via
            // ChooseMoveState, which also exits DizzyState.
            if (owner.dizzyTimer > owner.dizzyDuration)
            {
                owner.ChooseMoveState();
            }
        }
    }

    // 眩晕状态
    class DizzyState : CompositeState<Axeman>
    {
        public DizzyState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
            List<IState> states = new List<IState>();
            states.Add(new DizzyFloatingState(owner, hsm));
            states.Add(new DizzyIdleState(owner, hsm));
            states.Add(new DizzyHurtState(owner, hsm));

            // Every entry starts with the floating launch.
            Init(states, "DizzyFloatingState");
        }

        public override void OnEnter()
        {
            // The same composite serves both Dizzy and Weak: the sprite shows only for Dizzy, and
            // weak effects and the Weak status start only for Weak.
            if(owner.CheckStatusEffect(EnemyStatusEffect.Dizzy))
            {
                owner.dizzySprite.SetActive(true);
            }

            if (owner.CheckStatusEffect(EnemyStatusEffect.Weak))
            {
                owner.PlayParticle(owner.weakData.weakFx);

                // 虚弱状态，增大伤害
                owner.StatusStart(EnemyStatusEffect.Weak);
            }

            // For example, with range (3, 5) the keep-pace gap may be 4.2 on this entry.
            owner.dizzyTimer = 0.0f;
            owner.dizzyDistance = Random.Range(owner.dizzyDistanceRange.x, owner.dizzyDistanceRange.y);
            owner.ResetAnimation();
            owner.animator.SetTrigger("StartDizzy");
            // The children are entered last, after timers, triggers and the animator reset are
            // prepared.
            base.OnEnter();
        }

        public override void OnExit()
        {
            // Leaving clears the current status effect to None and ends Weak, whichever effect
            // started the dizziness.
            owner.currentStatusEffect = EnemyStatusEffect.None;
            owner.dizzySprite.SetActive(false);
            owner.StopParticle(owner.weakData.weakFx);
            owner.animator.SetTrigger("EndDizzy");
            owner.StatusEnd(EnemyStatusEffect.Weak);
            base.OnExit();
        }
    }

    // 连击技能
    class ComboAttackState : CompositeState<Axeman>
    {
        public ComboAttackState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
            List<IState> states = new List<IState>();
            states.Add(new PreAirAttackState(owner, hsm));
            states.Add(new AirAttackState(owner, hsm));
            states.Add(new PostAirAttackState(owner, hsm));
            // Combo flow: one lead-in roll, then air attacks alternating with pauses until
            // maxComboNumber is reached.
            Init(states, "PreAirAttackState");
        }

        public override void OnEnter()
        {
            // Both counters restart per combo, so counter hits from an earlier combo do not carry
            // over.
            owner.comboNumber = 0;
            owner.counterNumber = 0;
            owner.animator.SetTrigger("StartRoll");
            owner.animator.SetBool("EndRoll", false);
            owner.EnableRollingAttackWeaponCollider();
            owner.PlayParticle(owner.rollingAttackFx);
            if(owner.rollingAttackSfx)
            {
                GameObject rollSound = Object.Instantiate(owner.rollingAttackSfx);
                rollSound.transform.position += owner.transform.position;
            }

            base.OnEnter();
        }

        public override void OnExit()
        {
            owner.animator.SetTrigger("EndRoll");
            owner.DisableRollingAttackWeaponCollider();
            owner.StopParticle(owner.rollingAttackFx);
            base.OnExit();
        }
    }

    // 连击中的空中状态
    class AirAttackState : State<Axeman>
    {
        float timer;
        Vector3 srcPosition;
        RollingData currentRolling;

        public AirAttackState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            timer = 0;
            srcPosition = owner.transform.position;
            // The entry is chosen before comboNumber is incremented. For example, with 2 entries
            // and maxComboNumber 3, entries 0, 1, 0 are used, and after the third attack
            // comboNumber is 3.
            int index = owner.comboNumber % owner.comboAttacks.Length;
            currentRolling = owner.comboAttacks[index];

            owner.comboNumber++;
        }

        public override void Update()
        {
            timer += Time.deltaTime;

            // 根据曲线计算位置
            Vector3 delta = owner.GetRollingPosition(timer, currentRolling);

            // 根据移动而偏移
            Vector3 distance = owner.GetTargetMovement();
            srcPosition += distance;

            owner.transform.position = srcPosition + delta;
            if (timer > currentRolling.duration)
            {
                // After the last air attack the enemy is launched via KnockBackState instead of
                // pausing, which also leaves ComboAttackState.
                if (owner.comboNumber >= owner.maxComboNumber)
                {
                    hsm.ChangeState("KnockBackState", true);
                }
                else
                {
                    hsm.ChangeState("ComboAttackState::PostAirAttackState", true);
                }
            }
        }
    }

    // 预连击状态
    class PreAirAttackState : State<Axeman>
    {
        float timer;
        Vector3 srcPosition;

        public PreAirAttackState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            timer = 0f;
            srcPosition = owner.transform.position;
        }

        public override void Update()
        {
            timer += Time.deltaTime;

            // 根据曲线计算位置
            Vector3 delta = owner.GetRollingPosition(timer, owner.preComboRoll);

            // 根据移动而偏移
            Vector3 distance = owner.GetTargetMovement();
            srcPosition += distance;

            owner.transform.position = srcPosition + delta;

            if (timer > owner.preComboRoll.duration)
            {
                // The lead-in roll hands over to the first air attack.
                hsm.ChangeState("ComboAttackState::AirAttackState", true);
            }
        }
    }

    // 连击间隔状态
    class PostAirAttackState : State<Axeman>
    {
        float timer;

        public PostAirAttackState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            timer = 0f;
        }

        public override void Update()
        {
            // During the pause the enemy only drifts with the target, moved directly rather than
            // through the CharacterController.
            Vector3 distance = owner.GetTargetMovement();
            owner.transform.position += distance;
            timer += Time.deltaTime;

            if (timer > owner.comboCooldown)
            {
                hsm.ChangeState("ComboAttackState::AirAttackState", true);
            }
        }
    }

    // 射击技能
    class ShootState : CompositeState<Axeman>
    {
        public ShootState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
            List<IState> states = new List<IState>();
            states.Add(new ShootingState(owner, hsm));
            states.Add(new PostShootState(owner, hsm));

            // Shooting always starts with firing, then moves to the post-shoot wait.
            Init(states, "ShootingState");
        }

        public override void OnEnter()
        {
            owner.animator.SetTrigger("StartRoll");
            owner.animator.ResetTrigger("EndRoll");
            owner.PlayParticle(owner.rollingAttackFx);
            owner.EnableRollingAttackWeaponCollider();
            if (owner.rollingAttackSfx)
            {
                GameObject rollSound = Object.Instantiate(owner.rollingAttackSfx);
                rollSound.transform.position += owner.transform.position;
            }

            // The indicator is reset on entry and on exit, so a half-shown indicator does not
            // persist.
            if (owner.indicator)
            {
                owner.indicator.Init();
            }

            base.OnEnter();
        }

        public override void OnExit()
        {
            owner.animator.SetTrigger("EndRoll");
            owner.animator.ResetTrigger("StartRoll");
            owner.DisableRollingAttackWeaponCollider();
            owner.StopParticle(owner.rollingAttackFx);
            if (owner.indicator)
            {
                owner.indicator.Init();
            }
            base.OnExit();
        }
    }

    // 射击中状态
    class ShootingState : State<Axeman>
    {
        float timer;
        int counter;
        bool prepared;
        int bulletIndex;
        int lastBulletIndex;

        public ShootingState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            timer = 0f;
            counter = 0;
            lastBulletIndex = -1;
            prepared = false;
        }

        public override void OnExit()
        {
        }

        public override void Update()
        {
            owner.Move(0.0f);
            timer += Time.deltaTime;
            // With the defaults (indicate 0.5, interval 1.0, max 3), a bullet is chosen at 0.5 s
            // and fired at 1.0 s, and this repeats until the third shot at 3.0 s switches to
            // PostShootState.
            if (timer >= owner.shootData.shootInterval)
            {
                ShootBullet();
                timer = 0.0f;
            }

            // prepared ensures only one choice per interval. ShootBullet clears it and resets the
            // timer, so the next choice waits another indicateTime.
            if(timer >= owner.shootData.indicateTime && !prepared)
            {
                PrepareNextShoot();
            }

            // The count check follows the shot in the same frame, so the switch happens
            // immediately after the last bullet.
            if (counter >= owner.shootData.maxshootNumber)
            {
                hsm.ChangeState("ShootState::PostShootState", true);
            }
        }

        void ShootBullet()
        {
            Vector3 translation = Vector3.left;
            Quaternion rotation = Quaternion.identity;
            ShootData data = owner.shootData;
            // Fires the prefab chosen by PrepareNextShoot at the shoot point, and records it as
            // last so the next choice can use it.
            GameObject obj = Object.Instantiate(data.axeBulletPrefabs[bulletIndex], data.shootPoint.transform.position,
                rotation) as GameObject;
            lastBulletIndex = bulletIndex;

            EnemyCurveBullet bulletScript;
            bulletScript = obj.GetComponent<EnemyCurveBullet>();
            bulletScript.damagePoint = owner.equipment.attack;
            bulletScript.owner = owner;
            // The "AxeFly" sound is played only for the BossAxeman and AxeMan IDs.
            if (owner.enemyID == EnemyID.BossAxeman || owner.enemyID == EnemyID.AxeMan)
            {
                if (AudioManager.GetInstance())
                {
                    AudioManager.GetInstance().PlayAudio("AxeFly", bulletScript);
                }
            }

            prepared = false;
            counter++;
        }

        void PrepareNextShoot()
        {
            prepared = true;
            // GameHelper.GetUniqueRandom picks from the prefab range and is passed
            // lastBulletIndex. The chosen prefab's name is then shown on the indicator.
            bulletIndex = GameHelper.GetUniqueRandom(0, owner.shootData.axeBulletPrefabs.Length, lastBulletIndex);
            GameObject bulletPrefab = owner.shootData.axeBulletPrefabs[bulletIndex];
            if (owner.indicator != null)
            {
                owner.indicator.EnableIndicator(bulletPrefab.name);
            }
        }
    }

    // 射击后状态
    class PostShootState : State<Axeman>
    {
        float timer;

        public PostShootState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            timer = 0f;
        }

        public override void Update()
        {
            owner.Move(0.0f);
            timer += Time.deltaTime;
            // After postShootTime the enemy returns to movement.
            if (timer > owner.shootData.postShootTime)
            {
                owner.ChooseMoveState();
            }
        }
    }

    // 冲撞技能
    class PreChargeState : State<Axeman>
    {
        public PreChargeState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            owner.animator.SetInteger("Speed", 1);
        }

        public override void Update()
        {
            // Closes in at moveSpeed until x drops below target.x + distance, or until a collision
            // below, and then starts charging.
            float forwardDistance = owner.target.transform.position.x + owner.chargeAttackData.distance;
            CollisionFlags flag = owner.Move(owner.moveSpeed);
            if ((flag & CollisionFlags.Below) != 0)
            {
                hsm.ChangeState("ChargeAttackState::ChargingState", true);
            }
            if (owner.transform.position.x < forwardDistance)
            {
                hsm.ChangeState("ChargeAttackState::ChargingState", true);
            }
        }
    }

    // 蓄力冲锋状态
    class ChargingState : State<Axeman>
    {
        float timer;

        public ChargingState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {            
        }

        public override void OnEnter()
        {
            timer = 0.0f;
            owner.animator.SetTrigger("StartCharge");
            owner.PlayParticle(owner.chargeAttackData.chargeWeaponFx);
            owner.chargeAttackData.chargeObject.SetActive(true);
            // The shield only appears outside fury mode. OnExit disables it either way.
            if (!owner.attackController.FuryMode)
            {
                owner.chargeAttackData.shield.EnableShield(true);
            }
            // The health bar stays hidden until ChargeAttackState exits, including through the
            // post-charge attack.
            owner.EnableHealthBar(false);
        }

        public override void OnExit()
        {
            owner.animator.SetTrigger("EndCharge");
            owner.StopParticle(owner.chargeAttackData.chargeWeaponFx);
            owner.chargeAttackData.chargeObject.SetActive(false);
            // Every exit disables the shield, so a charge interrupted by any state change does not
            // leave the shield up.
            owner.chargeAttackData.shield.EnableShield(false);
        }

        public override void Update()
        {
            owner.Move(0.0f);
            timer += Time.deltaTime;
            if (timer > owner.chargeAttackData.chargeDuration)
            {
                hsm.ChangeState("ChargeAttackState::PostChargeState", true);
            }
        }
    }

    // 冲刺后状态
    class PostChargeState : State<Axeman>
    {
        public PostChargeState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            if (AudioManager.GetInstance())
            {
                AudioManager.GetInstance().PlayAudio("AxeAttack", owner);
            }

            // In fury mode the strike uses AttackController's AttackScale instead of
            // chargeAttackData.attackScale. For example, attack 20 with scale 2 gives 40.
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
            owner.DisableWeaponCollider();
            if (AudioManager.GetInstance())
            {
                AudioManager.GetInstance().StopAudio("AxeAttack", owner);
            }
        }

        public override void Update()
        {
            owner.Move(0.0f);
            // When the ChargeAttack animation finishes, the enemy backs off.
            if (owner.animatorStateController.CheckAnimatorStateExit(ChargeAttackAnimatorState))
            {
                hsm.ChangeState("BackwardState", true);
            }
        }
    }

    // 冲刺攻击
    class ChargeAttackState : CompositeState<Axeman>
    {
        public ChargeAttackState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
            List<IState> states = new List<IState>();
            states.Add(new PreChargeState(owner, hsm));
            states.Add(new ChargingState(owner, hsm));
            states.Add(new PostChargeState(owner, hsm));

            // Every charge starts by closing in.
            Init(states, "PreChargeState");
        }

        public override void OnEnter()
        {
            // Clears leftover charge triggers before the children run.
            owner.animator.ResetTrigger("StartCharge");
            owner.animator.ResetTrigger("EndCharge");            
            base.OnEnter();
        }

        public override void OnExit()
        {
            // The health bar is restored however the charge ends.
            owner.EnableHealthBar(true);
            base.OnExit();
        }
    }

    // 跳跃攻击状态
    class PreJumpAttackState : State<Axeman>
    {
        public PreJumpAttackState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            // The jump is preceded by a howl with the prepare effect, and waits for
            // HowlAnimatorState to finish.
            owner.animator.SetTrigger("Howl");
            owner.PlayParticle(owner.jumpAttackData.prepareFx);
        }

        public override void OnExit()
        {
            owner.StopParticle(owner.jumpAttackData.prepareFx);
        }

        public override void Update()
        {
            owner.Move(0.0f);
            if (owner.animatorStateController.CheckAnimatorStateExit(HowlAnimatorState))
            {
                // After the howl, the jump along jumpCurve begins.
                hsm.ChangeState("JumpAttackState::JumpAttackImpactState", true);
            }
        }
    }

    class JumpAttackImpactState : State<Axeman>
    {
        float timer;
        Vector3 srcPosition;

        public JumpAttackImpactState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            timer = 0;
            // The jump follows jumpCurve from this start point, drifting with the target, like the
            // roll states.
            srcPosition = owner.transform.position;
            owner.animator.SetTrigger("Jump");
        }

        public override void OnExit()
        {
            owner.DisableWeaponCollider();
        }

        public override void Update()
        {
            timer += Time.deltaTime;

            // 根据曲线计算位置
            Vector3 delta = owner.GetRollingPosition(timer, owner.jumpAttackData.jumpCurve);

            // 根据移动而偏移
            Vector3 distance = owner.GetTargetMovement();
            srcPosition += distance;

            owner.transform.position = srcPosition + delta;
            // Once the curve runs out, the wait begins. Success must be recorded by then, since
            // the wait reads it on entry.
            if (timer > owner.jumpAttackData.jumpCurve.duration)
            {
                hsm.ChangeState("JumpAttackState::JumpAttackWaitState", true);
            }
        }
    }

    class JumpAttackWaitState : State<Axeman>
    {
        float timer;
        float duration;

        public JumpAttackWaitState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            timer = 0.0f;

            // The wait length is chosen once on entry, from jumpAttackSuccess.
            if(owner.jumpAttackSuccess)
            {
                duration = owner.jumpAttackData.successedWaitTime;
            }
            else
            {
                duration = owner.jumpAttackData.failedWaitTime;
            }
        }

        public override void Update()
        {
            owner.Move(0.0f);

            timer += Time.deltaTime;
            if (timer > duration)
            {
                // After a hit the enemy returns to movement. After a miss it follows up with a
                // ground attack.
                if(owner.jumpAttackSuccess)
                {
                    owner.ChooseMoveState();
                }
                else
                {
                    hsm.ChangeState("JumpAttackState::JumpAttackGroundAttackState", true);
                }
            }
        }
    }

    class JumpAttackGroundAttackState : State<Axeman>
    {
        public JumpAttackGroundAttackState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            // The JumpAttack trigger plays the ground attack. The close attack box is enabled for
            // this state by EnableWeaponCollider.
            owner.animator.SetTrigger("JumpAttack");
        }

        public override void OnExit()
        {
            owner.DisableWeaponCollider();
        }

        public override void Update()
        {
            owner.Move(0.0f);

            // When the JumpAttack animation finishes, the enemy returns to movement.
            if (owner.animatorStateController.CheckAnimatorStateExit(JumpAttackAnimatorState))
            {
                owner.ChooseMoveState();
            }
        }
    }

    class JumpAttackState : CompositeState<Axeman>
    {
        public JumpAttackState(Axeman owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
            List<IState> states = new List<IState>();
            states.Add(new PreJumpAttackState(owner, hsm));
            states.Add(new JumpAttackImpactState(owner, hsm));
            states.Add(new JumpAttackWaitState(owner, hsm));
            states.Add(new JumpAttackGroundAttackState(owner, hsm));

            // Every jump attack runs howl, jump, wait, then possibly ground attack.
            Init(states, "PreJumpAttackState");
        }

        public override void OnEnter()
        {
            base.OnEnter();
            // The flag is cleared after the children enter. No child reads it before the jump's
            // impact phase, so each jump starts counted as a miss.
            owner.jumpAttackSuccess = false;
        }
    }
}
