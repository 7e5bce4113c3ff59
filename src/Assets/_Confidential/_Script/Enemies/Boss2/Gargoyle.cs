/*
 * A boss enemy that travels alongside the player and runs a hierarchical state machine of attacks.
 * PrepareState waits out a cooldown, ChooseNextAttack asks the AttackController for a mode, and
 * MoveState glides to a spot set relative to the player's x and the ground height. It then hands
 * off to a composite attack state, which returns through MoveState to referencePosition and
 * PrepareState. OnUpdate shifts the boss by the player's speed each frame, and the lerping states
 * shift their own endpoints by the same amount. Damage routes hits into Stuck, KnockBack, Dizzy or
 * a plain hurt trigger, and the states share owner fields such as dizzyTimer, shootCounter and
 * optionList.
 */
using System.Collections.Generic;
using UnityEngine;

public class Gargoyle : BaseEnemy
{
    /// <summary>
    /// Values are cast to int as AttackController attack indices and cast back in ChooseNextAttack,
    /// so their order is Boost 0, Summon 1, Shoot 2, ChargeAttack 3; Null (-1) is the "no terminal
    /// attack" value.
    /// </summary>
    public enum AttackMode
    {
        Null = -1,
        Boost,
        Summon,
        Shoot,
        ChargeAttack,
    }

    [System.Serializable]
    public class AttackPattern
    {
        public AttackMode attackMode;
        /// <summary>
        /// Passed as-is into AttackController.Pattern.probability by InitAttack.
        /// </summary>
        [Range(0.0f, 1.0f)]
        public float probability = 1.0f;
    }

    [System.Serializable]
    public class AttackConfig : AttackController.AttackConfig
    {
        public AttackPattern[] attackPatterns;
        /// <summary>
        /// Sent to AttackController.InitAttack as an int; the default Null passes -1.
        /// </summary>
        public AttackMode terminal = AttackMode.Null;
    }

    [System.Serializable]
    public class BoostData
    {
        public float boostingTime;
        public float postBoostTime;
        public float boostDistance;
        public Vector2 positionOffset;
        public GameObject boostFx;
        public GameObject postFx;
        public EnemyWeapon attackBox;
    }

    [System.Serializable]
    public class SummonData
    {
        public Vector2 positionOffset;
        public Transform spawnPoint;
        public GameObject prepareFx;
        public GameObject spawnFxPrefab;
        public GameObject enemyPrefab;
        /// <summary>
        /// Both summon phases scale with this count: SpawnOptionState lasts summonTime *
        /// optionNumber and PostSummonState lasts boostTime * optionNumber, so 3 options at 2 s
        /// each give 6 s per phase.
        /// </summary>
        public int optionNumber = 3;
        public float summonTime = 2.0f;
        public float boostTime = 2.0f;
        public float moveToDuration = 2.0f;
        /// <summary>
        /// Horizontal gap between consecutive options: with 4.0 the options sit at +0, +4 and +8
        /// from spawnPoint.
        /// </summary>
        public float spawnSpacing = 4.0f;
        public float spawnRandomY = 1.0f;
    }

    [System.Serializable]
    public class ChargeAttackData
    {
        public EnemyWeapon attackBox;
        public Shield shield;
        public Transform spearShootPoint;
        public Vector2 positionOffset;
        public Vector3 aimOffset;
        public GameObject spearPrefab;
        public GameObject chargeFx;
        public float preChargeTime = 2.0f;
        public float chargeDuration = 10.0f;
        public float attackScale = 2.0f;
    }

    [System.Serializable]
    public class ShootData
    {
        public Vector2 positionOffset;
        public Transform[] shootPoints;
        public GameObject prepareFx;
        public GameObject shootFx;
        public GameObject bulletPrefab;
        public GameObject finalBulletPrefab;
        /// <summary>
        /// Shots per volley; the last one uses finalBulletPrefab from the middle shoot point, and
        /// ShootingState ends the volley once shootCounter reaches this value.
        /// </summary>
        public int shootNumber = 10;
    }

    [System.Serializable]
    public class KnockBackData
    {
        public float xSpeed;
        public float ySpeed;
        public float gravity;
        public float duration;
        public float groundDetectionTime;
    }

    [System.Serializable]
    public class DizzyData
    {
        public LayerMask groundLayerMask;
        public GameObject dizzyFx;
        /// <summary>
        /// Launch arc for DizzyFloatingState, read the same way KnockBackState reads the knockback
        /// field.
        /// </summary>
        public KnockBackData dizzyKnockback;
        public float duration = 4.0f;
        /// <summary>
        /// dizzyDistance is drawn from [x, y] each time DizzyState is entered; GetTargetMovement
        /// uses it as the gap the boss keeps from the player while dizzy.
        /// </summary>
        public Vector2 distanceRange = new Vector2(3, 5);
        [Range(0.0f, 1.0f)]
        public float probability = 0.5f;
        /// <summary>
        /// Length of the downward ray DizzyFloatingState uses to decide it has landed.
        /// </summary>
        public float detectionDepth = 2.0f;
    }

    [System.Serializable]
    public class WeakData
    {
        public GameObject weakFx;
        public DropController weakDrop;
    }

    public AttackConfig attackConfig;
    public BoostData boostData;
    public SummonData summonData;
    public ChargeAttackData chargeAttackData;
    public ShootData shootData;
    public KnockBackData knockback;
    public DizzyData dizzyData;
    public WeakData weakData;
    /// <summary>
    /// Home spot: added to the player's x and to groundHeight to form referencePosition every
    /// frame.
    /// </summary>
    public Vector2 referenceOffset;
    public GameObject weaponModel;
    public DropController hurtDrop;
    public GameObject deathFx;
    public Transform explosionPoint;
    public GameObject explosionPrefab;
    /// <summary>
    /// Seconds PrepareState waits before choosing an attack.
    /// </summary>
    public float attackCooldown = 4.0f;

    Renderer[] modelRenderers;
    MainCharacter target;
    EnemyHealth healthBar;
    AttackController attackController;
    /// <summary>
    /// Rebuilt every frame by UpdateReferencePoint; PrepareState snaps here, and the post-attack
    /// MoveState and PostBoostState head here.
    /// </summary>
    Vector3 referencePosition;
    /// <summary>
    /// Shared by DizzyHurtState and DizzyIdleState and reset only in DizzyState.OnEnter, so time
    /// spent in the hurt reaction counts toward dizzyData.duration.
    /// </summary>
    float dizzyTimer;
    float dizzyDistance;
    /// <summary>
    /// Filled in spawn order by SpawnOptionState and drained from the front by PostSummonState,
    /// which releases options first-spawned-first.
    /// </summary>
    List<GargoyleOption> optionList;
    int shootCounter;
    /// <summary>
    /// Keeps the shoot point from repeating between consecutive non-final shots; -1 at volley start
    /// means no point is excluded.
    /// </summary>
    int previousShootPointIndex;
    /// <summary>
    /// Captured once in OnStart, so every height the boss uses stays tied to the ground under its
    /// starting position.
    /// </summary>
    float groundHeight;
    /// <summary>
    /// Kept as a typed reference so ChangeToMoveState can call SetTarget before the state machine
    /// enters it.
    /// </summary>
    MoveState moveState;

    /// <summary>
    /// Hashes for animator states; OnStart binds them to layers so CheckAnimatorStateExit and
    /// CheckAnimatorStateTime can query them.
    /// </summary>
    protected static readonly int PreBoostAnimatorState = Animator.StringToHash("PreBoost");
    protected static readonly int PreSummonAnimatorState = Animator.StringToHash("PreSummon");
    protected static readonly int PreShootAnimatorState = Animator.StringToHash("PreShoot");
    protected static readonly int PostShootAnimatorState = Animator.StringToHash("PostShoot");
    protected static readonly int AttackAnimatorState = Animator.StringToHash("Attack");
    protected static readonly int FuryAnimatorState = Animator.StringToHash("Fury");

    public override bool IsCounterTarget
    {
        // The player can counter the boss only during the dash itself, not during its wind-up or
        // return.
        get
        {
            return CurrentStateName == "BoostState::BoostingState";
        }
    }

    /// <summary>
    /// Registers every top-level state by its name string; substates are reached as
    /// "Composite::Sub", e.g. "BoostState::BoostingState".
    /// </summary>
    protected override void OnAwake()
    {
        healthBar = GetComponentInChildren<EnemyHealth>();
        modelRenderers = GetComponentsInChildren<Renderer>();
        attackController = GetComponent<AttackController>();

        List<IState> states = new List<IState>();
        states.Add(new IdleState(this, hsm));
        states.Add(new BoostState(this, hsm));
        states.Add(new DizzyState(this, hsm));
        states.Add(new StuckState(this, hsm));
        states.Add(new DeadState(this, hsm));
        states.Add(new PrepareState(this, hsm));
        states.Add(new KnockBackState(this, hsm));
        states.Add(new SummonState(this, hsm));
        states.Add(new ChargeAttackState(this, hsm));
        states.Add(new ShootState(this, hsm));
        states.Add(new TurnFuryState(this, hsm));
        // Registered like the others, but kept in a field so its target can be set before each
        // move.
        moveState = new MoveState(this, hsm);
        states.Add(moveState);
        hsm.Init(states, "IdleState");

        optionList = new List<GargoyleOption>();
        // Must run after attackController is fetched above, because InitAttack hands the converted
        // patterns to it.
        InitAttack();
    }

    protected override void OnStart()
    {
        attackController.ResetAttack();

        // Attack and wind-up states are bound to layer 1 and hurt/dead to layer 2, so the state
        // checks query the layer each clip plays on.
        animatorStateController.BindTagLayer(AttackAnimatorState, 1);
        animatorStateController.BindTagLayer(PreBoostAnimatorState, 1);
        animatorStateController.BindTagLayer(PreSummonAnimatorState, 1);
        animatorStateController.BindTagLayer(PreShootAnimatorState, 1);
        animatorStateController.BindTagLayer(PostShootAnimatorState, 1);
        animatorStateController.BindTagLayer(FuryAnimatorState, 1);
        animatorStateController.BindTagLayer(BaseEnemy.HurtAnimatorState, 2);
        animatorStateController.BindTagLayer(BaseEnemy.DeadAnimatorState, 2);

        // target must be set before the first OnUpdate, because UpdateReferencePoint and
        // GetTargetMovement read it every frame.
        target = MainCharacter.GetInstance();

        EnableBoostAttackBox(false);
        DisableWeaponCollider();
        chargeAttackData.shield.EnableShield(false);
        // The dash hitbox damage is taken from equipment.attack once here; the charge hitbox is
        // set per attack in AttackState instead.
        boostData.attackBox.damagePoint = equipment.attack;

        // Casts down to the ground layer; if nothing is hit the boss's own y becomes groundHeight.
        Vector3 projectedPosition = GetProjectedPosition();
        groundHeight = projectedPosition.y;

        hsm.ForceChangeState("IdleState");

        if (hurtDrop)
        {
            hurtDrop.RefreshData(true);
        }
    }

    /// <summary>
    /// Every state except Idle, Dead and the summon MoveToState drifts by GetTargetMovement each
    /// frame. States that set transform.position from a lerp shift their own endpoints by the same
    /// step, so the whole path moves with the player.
    /// </summary>
    protected override void OnUpdate()
    {
        if (CurrentStateName != "IdleState" && CurrentStateName != "DeadState" && CurrentStateName != "SummonState::MoveToState")
        {
            Vector3 movement = GetTargetMovement();
            transform.position += movement;
        }
        // Runs in every state, including Idle and Dead, so referencePosition always follows the
        // player.
        UpdateReferencePoint();
    }

    /// <summary>
    /// Converts the serialized patterns into AttackController.Pattern entries one for one, keeping
    /// array order; an empty array yields an empty pattern list.
    /// </summary>
    void InitAttack()
    {
        int count = attackConfig.attackPatterns.Length;
        AttackController.Pattern[] patterns = new AttackController.Pattern[count];
        for (int i = 0; i < count; i++)
        {
            AttackPattern pattern = attackConfig.attackPatterns[i];
            patterns[i] = new AttackController.Pattern() { attackModeIndex = (int)pattern.attackMode, probability = pattern.probability };
        }
        attackController.InitAttack(this, attackConfig, patterns, (int)attackConfig.terminal);
    }

    /// <summary>
    /// Fury takes priority over any normal attack: when the controller reports fury entry, the boss
    /// plays the fury transition and TurnFuryState picks the attack afterwards.
    /// </summary>
    void ChooseNextAttack()
    {
        if (attackController.CheckFuryEnter())
        {
            attackController.SetFuryMode(true);
            hsm.ChangeState("TurnFuryState", false);
            return;
        }

        AttackMode mode = (AttackMode)attackController.GetNextAttack();
        switch (mode)
        {
            case AttackMode.Boost:
                // Each attack first glides to its own offset from the player. For offset (5, 2)
                // with the player at x 10 and groundHeight 0, MoveState targets (15, 2, 0) and
                // then enters the attack state.
                ChangeToMoveState(CalculatePosition(boostData.positionOffset), "BoostState");
                break;
            case AttackMode.Summon:
                ChangeToMoveState(CalculatePosition(summonData.positionOffset), "SummonState");
                break;
            case AttackMode.Shoot:
                ChangeToMoveState(CalculatePosition(shootData.positionOffset), "ShootState");
                break;
            case AttackMode.ChargeAttack:
                ChangeToMoveState(CalculatePosition(chargeAttackData.positionOffset), "ChargeAttackState");
                break;
            default:
                // The state is left unchanged, so a caller in PrepareState calls this again on the
                // next frame, since its timer is still over the cooldown.
                GameDebug.LogWarning("Invalid attack mode " + mode, gameObject);
                break;
        }
    }

    /// <summary>
    /// One-shot start from Idle; the startFlag and deadFlag guard makes repeat calls or calls after
    /// death do nothing.
    /// </summary>
    void StartMove()
    {
        if (startFlag || deadFlag)
        {
            return;
        }
        hsm.ChangeState("PrepareState", true);
        startFlag = true;
    }

    void Damage(DamageArgs args)
    {
        // CurrentStateName is compared against full "Composite::Sub" paths, while
        // hsm.CurrentState.Name is compared against top-level names and so matches any substate.
        // Hits are dropped while dead, knocked back, anywhere in a summon or charge attack, or in
        // fury mode.
        if (CurrentStateName == "DeadState" || CurrentStateName == "KnockBackState" || hsm.CurrentState.Name == "SummonState" ||
            hsm.CurrentState.Name == "ChargeAttackState" || deadFlag || attackController.FuryMode)
        {
            return;
        }

        // A repeated boost hit while stuck restarts the 0.2 s stuck window before any
        // invincibility check, so chained boosts keep the boss stuck.
        if (args.type == DamageType.Boost && CurrentStateName == "StuckState")
        {
            ResetStuckTimer();
        }

        // Bullets have no effect during any boost substate, including the wind-up.
        if (args.type == DamageType.Bullet && hsm.CurrentState.Name == "BoostState")
        {
            return;
        }

        // The hurt sound plays even when invincibility will cancel the hit below.
        PlayHurtSfx(args, isInvincible);

        // While invincible, only hits carrying the KnockBack effect go on to deal damage.
        if (isInvincible && !args.CheckDamageEffect(DamageEffect.KnockBack))
        {
            return;
        }

        // Untyped (default) damage does nothing during the dash and its return.
        if (args.type == default(DamageType))
        {
            if (CurrentStateName == "BoostState::BoostingState" || CurrentStateName == "BoostState::PostBoostState")
            {
                return;
            }
        }

        CalculateDamage(args);
        hp -= args.damage;

        if (enableDebug)
        {
            GameDebug.Log(gameObject.name + " get damage: " + args.damage + ", type = " + args.type);
        }

        OnDamage(args);

        // At zero or below, deadFlag blocks further Damage and StartMove calls, and
        // ForceChangeState goes to DeadState from anywhere.
        if (hp <= 0.0f)
        {
            deadFlag = true;
            if (deadDrop)
            {
                deadDrop.Drop();
            }
            hsm.ForceChangeState("DeadState");
        }
        else
        {
            if (hurtDrop)
            {
                hurtDrop.Drop();
            }

            // Invincibility starts before the reaction is chosen, so follow-up hits without
            // KnockBack are ignored until it ends.
            StartInvincible();

            // A hit during dizzy idle only plays the dizzy hurt reaction; dizziness is not
            // restarted and dizzyTimer keeps running.
            if (hsm.CurrentStateName == "DizzyState::DizzyIdleState")
            {
                hsm.ChangeState("DizzyState::DizzyHurtState", false);
            }
            else if (args.type == DamageType.Boost)
            {
                // A boost hit with KnockBack launches the boss at once; without it the boss enters
                // StuckState, which turns into a knockback after 0.2 s unless more boost hits
                // reset the timer.
                if (args.CheckDamageEffect(DamageEffect.KnockBack))
                {
                    hsm.ChangeState("KnockBackState", false);
                }
                else if (CurrentStateName != "StuckState")
                {
                    hsm.ChangeState("StuckState", false);
                }
            }
            else if (args.type == DamageType.CounterAttack)
            {
                // Counter hits inside any dizzy substate cause no state change; otherwise
                // dizzyData.probability decides between dizzy and knockback.
                if (hsm.CurrentState.Name != "DizzyState")
                {
                    if (GameHelper.TestProbability(dizzyData.probability))
                    {
                        ChangeStatusEffect(EnemyStatusEffect.Dizzy);
                    }
                    else
                    {
                        hsm.ChangeState("KnockBackState", false);
                    }
                }
            }
            else if (args.type == DamageType.Bullet && args.actionType == DamageActionType.Shoot)
            {
                if (hsm.CurrentState.Name != "DizzyState")
                {
                    // Player shots roll against a game-wide setting instead of
                    // dizzyData.probability; a failed roll only plays the hurt animation.
                    if (GameConfig.GetInstance().TestProbability(GameSettingItem.ShootDizzyProbability))
                    {
                        ChangeStatusEffect(EnemyStatusEffect.Dizzy);
                    }
                    else
                    {
                        animator.SetTrigger("Hurt");
                    }
                }
            }
            else if (args.type == DamageType.Bullet && args.CheckDamageEffect(DamageEffect.Dizzy))
            {
                if (hsm.CurrentState.Name != "DizzyState")
                {
                    ChangeStatusEffect(EnemyStatusEffect.Dizzy);
                }
            }
            else
            {
                animator.SetTrigger("Hurt");
            }
        }
    }

    /// <summary>
    /// Clears every trigger this boss uses so a queued trigger from an interrupted state cannot
    /// fire after Stuck, KnockBack or Dizzy takes over.
    /// </summary>
    void ResetAnimation()
    {
        animator.ResetTrigger("Hurt");
        animator.ResetTrigger("Dead");
        animator.ResetTrigger("StartBoost");
        animator.ResetTrigger("EndBoost");
        animator.ResetTrigger("StartDizzy");
        animator.ResetTrigger("EndDizzy");
        animator.ResetTrigger("StartStuck");
        animator.ResetTrigger("EndStuck");
        animator.ResetTrigger("KnockBack");
        animator.ResetTrigger("StartSummon");
        animator.ResetTrigger("EndSummon");
        animator.ResetTrigger("StartCharge");
        animator.ResetTrigger("EndCharge");
        animator.ResetTrigger("StartShoot");
        animator.ResetTrigger("EndShoot");
        animator.ResetTrigger("Fury");
        ResetAnimator();
    }

    /// <summary>
    /// Acts on all child renderers collected in OnAwake.
    /// </summary>
    void EnableRenderers(bool enabled)
    {
        foreach (Renderer modelRenderer in modelRenderers)
        {
            modelRenderer.enabled = enabled;
        }
    }

    /// <summary>
    /// Does nothing when no EnemyHealth child was found.
    /// </summary>
    void EnableHealthBar(bool flag)
    {
        if (healthBar)
        {
            healthBar.gameObject.SetActive(flag);
        }
    }

    /// <summary>
    /// Matches on a name string; the shoot effect is started only if it is not already active, so
    /// repeat calls do not restart it, and ShootState.OnExit stops it.
    /// </summary>
    void PlayFx(string name)
    {
        if (name == "Summon")
        {
            PlayParticle(summonData.prepareFx);
        }
        else if (name == "Shoot" && !shootData.shootFx.activeSelf)
        {
            PlayParticle(shootData.shootFx);
        }
    }

    /// <summary>
    /// The held weapon model is hidden while the spear flies and shown again in AttackState.OnExit.
    /// </summary>
    void Throw(string name)
    {
        if (name == "Spear")
        {
            EnableWeaponModel(false);

            Vector3 shootPosition = chargeAttackData.spearShootPoint.position + chargeAttackData.aimOffset;
            Vector3 direction = (target.transform.position - shootPosition).normalized;
            // Turns the prefab's left-pointing axis toward the target; the same normalized
            // direction scaled by bullet.speed becomes its velocity.
            Quaternion rotation = Quaternion.FromToRotation(Vector3.left, direction);

            GameObject go = Instantiate(chargeAttackData.spearPrefab, shootPosition, rotation) as GameObject;
            EnemyBullet bullet = go.GetComponent<EnemyBullet>();
            bullet.damagePoint = equipment.attack;
            bullet.velocity = direction * bullet.speed;
        }
    }

    /// <summary>
    /// Called once per bullet; the call with shootCounter == shootNumber - 1 is the final shot,
    /// e.g. the 10th of 10 (counter 9).
    /// </summary>
    void Shoot()
    {
        bool isFinal = shootCounter == shootData.shootNumber - 1;
        Vector3 shootPosition;
        if (isFinal)
        {
            // The final shot uses the middle point: 5 points gives index 2, and 4 points also
            // gives index 2.
            int middleIndex = shootData.shootPoints.Length / 2;
            shootPosition = shootData.shootPoints[middleIndex].position;
        }
        else
        {
            int index = Random.Range(0, shootData.shootPoints.Length);
            // A roll equal to the last point steps to the next one with wraparound: with 3 points
            // and previous index 2, a roll of 2 becomes 0. With a single point the repeat cannot
            // be avoided.
            if (index == previousShootPointIndex)
            {
                index = (index + 1) % shootData.shootPoints.Length;
            }
            previousShootPointIndex = index;
            shootPosition = shootData.shootPoints[index].position;
        }

        GameObject prefab = isFinal ? shootData.finalBulletPrefab : shootData.bulletPrefab;
        GameObject go = Instantiate(prefab, shootPosition, Quaternion.identity) as GameObject;

        if (isFinal)
        {
            // The final bullet records the boss as shooter and carries equipment.attack as both
            // its normal and reverted damage.
            CounterableBullet counterableBullet = go.GetComponent<CounterableBullet>();
            counterableBullet.shooter = gameObject;
            counterableBullet.normalDamagePoint = equipment.attack;
            counterableBullet.revertDamagePoint = equipment.attack;
        }
        else
        {
            EnemyBullet bullet = go.GetComponent<EnemyBullet>();
            bullet.damagePoint = equipment.attack;
        }

        if (AudioManager.GetInstance())
        {
            AudioManager.GetInstance().PlayAudio("GargoyleShoot");
        }

        // ShootingState watches this count to end the volley once it reaches shootNumber.
        shootCounter++;
    }

    /// <summary>
    /// With the player at x 20, referenceOffset (8, 3) and groundHeight 1, the home spot is (28, 4,
    /// 0).
    /// </summary>
    void UpdateReferencePoint()
    {
        referencePosition.x = target.transform.position.x + referenceOffset.x;
        referencePosition.y = groundHeight + referenceOffset.y;
        referencePosition.z = 0.0f;
    }

    /// <summary>
    /// Returns a horizontal-only step of speed * deltaTime; the state decides whether the boss
    /// matches the player's speed, stays put or uses its own moveSpeed.
    /// </summary>
    Vector3 GetTargetMovement()
    {
        float speed = 0.0f;
        if (hsm.CurrentState.Name == "DizzyState")
        {
            if (hsm.CurrentStateName == "DizzyState::DizzyFloatingState")
            {
                speed = target.Speed;
            }
            else
            {
                // Outside the floating phase, the boss stops while it is more than dizzyDistance
                // ahead and matches the player once within it. With dizzyDistance 4 and the boss 6
                // ahead, it waits until the gap is 4.
                Vector3 offset = transform.position - target.transform.position;
                if (offset.x <= dizzyDistance)
                {
                    speed = target.Speed;
                }
            }
        }
        else if (CurrentStateName == "StuckState")
        {
            speed = target.Speed;
        }
        else if (CurrentStateName == "ChargeAttackState::AttackState")
        {
            // During the charge strike the boss never follows the player backwards.
            speed = Mathf.Max(target.Speed, 0.0f);
        }
        else if (target.CrushMode)
        {
            if (CurrentStateName == "BoostState::PreBoostState" || CurrentStateName == "MoveState" ||
                hsm.CurrentState.Name == "SummonState" || CurrentStateName == "ChargeAttackState::ChargingState")
            {
                speed = target.Speed;
            }
            else
            {
                speed = moveSpeed;
            }
        }
        else
        {
            speed = target.Speed;
        }

        Vector3 movement = new Vector3(speed, 0.0f, 0.0f) * Time.deltaTime;
        return movement;
    }

    /// <summary>
    /// Enabling also wakes the Rigidbody so physics evaluates the re-enabled collider right away;
    /// disabling only turns the collider off.
    /// </summary>
    void EnableBoostAttackBox(bool enabled)
    {
        if (enabled)
        {
            boostData.attackBox.GetComponent<Collider>().enabled = true;
            boostData.attackBox.GetComponent<Rigidbody>().WakeUp();
        }
        else
        {
            boostData.attackBox.GetComponent<Collider>().enabled = false;
        }
    }

    /// <summary>
    /// Same wake-up on enable as the boost hitbox; AttackState disables the collider on entry and
    /// exit.
    /// </summary>
    void EnableWeaponCollider()
    {
        chargeAttackData.attackBox.GetComponent<Collider>().enabled = true;
        chargeAttackData.attackBox.GetComponent<Rigidbody>().WakeUp();
    }

    void DisableWeaponCollider()
    {
        chargeAttackData.attackBox.GetComponent<Collider>().enabled = false;
    }

    void EnableWeaponModel(bool enable)
    {
        weaponModel.SetActive(enable);
    }

    /// <summary>
    /// Only marks the Weak status effect; DizzyState reads that mark on entry to start the weak
    /// effects.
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
    /// Unlimited-length ray down against dizzyData.groundLayerMask, falling back to the current
    /// position when no ground is hit.
    /// </summary>
    Vector3 GetProjectedPosition()
    {
        RaycastHit hitInfo;
        bool hit = Physics.Raycast(transform.position, Vector3.down, out hitInfo, float.PositiveInfinity, dizzyData.groundLayerMask);
        if (hit)
        {
            return hitInfo.point;
        }
        return transform.position;
    }

    /// <summary>
    /// z stays 0, matching referencePosition.
    /// </summary>
    Vector3 CalculatePosition(Vector2 offset)
    {
        Vector3 position = Vector3.zero;
        position.x = target.transform.position.x + offset.x;
        position.y = groundHeight + offset.y;
        return position;
    }

    /// <summary>
    /// The target must be set before the state change, because MoveState.OnEnter computes its
    /// duration from destPosition.
    /// </summary>
    void ChangeToMoveState(Vector3 targetPosition, string nextState)
    {
        moveState.SetTarget(targetPosition, nextState);
        hsm.ChangeState("MoveState", true);
    }

    // ============================== Attack Modes ==============================
    // Idle
    private class IdleState : State<Gargoyle>
    {
        public IdleState(Gargoyle owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }
    }

    private class PrepareState : State<Gargoyle>
    {
        float timer;

        public PrepareState(Gargoyle owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            timer = 0.0f;

            // Snaps to the home spot on entry, so any leftover offset from the previous attack is
            // discarded.
            owner.transform.position = owner.referencePosition;
        }

        public override void Update()
        {
            timer += Time.deltaTime;
            // Once past the cooldown, ChooseNextAttack runs every frame until one of its branches
            // changes state.
            if (timer > owner.attackCooldown)
            {
                owner.ChooseNextAttack();
            }
        }
    }

    // Dead
    private class DeadState : State<Gargoyle>
    {
        public DeadState(Gargoyle owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            owner.animator.SetTrigger("Dead");
            owner.PlayParticle(owner.deathFx);
        }

        public override void OnExit()
        {
            owner.StopParticle(owner.deathFx);
        }

        public override void Update()
        {
            // At 90% of the death animation the optional explosion is spawned at explosionPoint
            // and the enemy is removed.
            if (owner.animatorStateController.CheckAnimatorStateTime(BaseEnemy.DeadAnimatorState, 0.9f))
            {
                if (owner.explosionPrefab)
                {
                    GameObject go = GameObject.Instantiate(owner.explosionPrefab);
                    go.transform.position = owner.explosionPoint.position;
                }
                owner.KillEnemy(true);
            }
        }
    }

    // Stuck
    private class StuckState : State<Gargoyle>
    {
        public StuckState(Gargoyle owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            // stuckTimer lives on the owner so Damage can reset it from outside this state.
            owner.ResetStuckTimer();

            owner.ResetAnimation();
            owner.animator.SetTrigger("StartStuck");
            owner.animator.SetTrigger("StartColor");
        }

        public override void OnExit()
        {
            owner.animator.SetTrigger("EndStuck");
            owner.animator.SetTrigger("EndColor");
        }

        public override void Update()
        {
            owner.stuckTimer += Time.deltaTime;
            // Leaves for knockback after 0.2 s without a fresh boost hit; a hit every 0.1 s keeps
            // the boss here.
            if (owner.stuckTimer > 0.2f)
            {
                hsm.ChangeState("KnockBackState", true);
            }
        }
    }

    private class KnockBackState : State<Gargoyle>
    {
        float ySpeed;
        float timer;

        public KnockBackState(Gargoyle owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        /// <summary>
        /// Starts the arc from knockback.ySpeed and turns on invincibility; the dash effect is
        /// stopped in case the boost was interrupted.
        /// </summary>
        public override void OnEnter()
        {
            timer = 0.0f;
            ySpeed = owner.knockback.ySpeed;

            owner.ResetAnimation();
            owner.animator.SetTrigger("KnockBack");

            owner.StartInvincible();
            owner.StopParticle(owner.boostData.boostFx);
        }

        public override void Update()
        {
            // Integrates a simple arc: gravity is added to the vertical speed each frame while
            // xSpeed stays fixed. With ySpeed 10 and gravity -20, the rise stops after 0.5 s.
            ySpeed += owner.knockback.gravity * Time.deltaTime;
            Vector3 deltaPosition = new Vector3(owner.knockback.xSpeed, ySpeed, 0.0f) * Time.deltaTime;
            owner.transform.position += deltaPosition;

            timer += Time.deltaTime;
            if (timer > owner.knockback.duration)
            {
                // After knockback.duration the boss glides back to the current home spot and then
                // waits in PrepareState.
                owner.ChangeToMoveState(owner.referencePosition, "PrepareState");
            }
        }
    }

    // TurnFury
    private class TurnFuryState : State<Gargoyle>
    {
        public TurnFuryState(Gargoyle owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            owner.animator.SetTrigger("Fury");
            owner.TurnFuryStatus();
        }

        public override void Update()
        {
            // Waits for the fury clip to finish before choosing an attack.
            if (owner.animatorStateController.CheckAnimatorStateExit(FuryAnimatorState))
            {
                owner.ChooseNextAttack();
            }
        }

        public override void OnExit()
        {
            // The fury status starts when the transition ends, not when it begins.
            owner.StatusStart(EnemyStatusEffect.Fury);
        }
    }

    // Dizzy
    private class DizzyFloatingState : State<Gargoyle>
    {
        float ySpeed;
        float timer;

        public DizzyFloatingState(Gargoyle owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            timer = 0.0f;
            ySpeed = owner.dizzyData.dizzyKnockback.ySpeed;

            // Mirrors KnockBackState's entry but uses dizzyData.dizzyKnockback for the arc.
            owner.StartInvincible();
            owner.StopParticle(owner.boostData.boostFx);
        }

        public override void Update()
        {
            ySpeed += owner.dizzyData.dizzyKnockback.gravity * Time.deltaTime;
            Vector3 deltaPosition = new Vector3(owner.dizzyData.dizzyKnockback.xSpeed, ySpeed, 0.0f) * Time.deltaTime;
            owner.transform.position += deltaPosition;

            timer += Time.deltaTime;
            bool touchGround = false;
            // Ground is checked only after groundDetectionTime so the launch does not count as a
            // landing. Floating ends on ground within detectionDepth or when duration runs out,
            // whichever comes first.
            if (timer > owner.dizzyData.dizzyKnockback.groundDetectionTime)
            {
                RaycastHit hitInfo;
                Vector3 origin = owner.transform.position;
                touchGround = Physics.Raycast(origin, Vector3.down, out hitInfo,
                    owner.dizzyData.detectionDepth, owner.dizzyData.groundLayerMask);
            }

            if (timer > owner.dizzyData.dizzyKnockback.duration || touchGround)
            {
                hsm.ChangeState("DizzyState::DizzyIdleState", true);
            }
        }
    }

    private class DizzyHurtState : State<Gargoyle>
    {
        public DizzyHurtState(Gargoyle owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            owner.animator.SetTrigger("Hurt");
            // Each hurt while weak triggers the weak drop.
            if (owner.CheckStatusEffect(EnemyStatusEffect.Weak) && owner.weakData.weakDrop != null)
            {
                owner.weakData.weakDrop.Drop();
            }
        }

        public override void Update()
        {
            // Keeps the shared dizziness clock running, so hits do not extend the dizzy period.
            owner.dizzyTimer += Time.deltaTime;

            if (owner.animatorStateController.CheckAnimatorStateExit(BaseEnemy.HurtAnimatorState))
            {
                hsm.ChangeState("DizzyState::DizzyIdleState", true);
            }
        }
    }

    private class DizzyIdleState : State<Gargoyle>
    {

        public DizzyIdleState(Gargoyle owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void Update()
        {
            owner.dizzyTimer += Time.deltaTime;

            // Once the shared timer passes dizzyData.duration, the boss glides home and returns to
            // PrepareState.
            if (owner.dizzyTimer > owner.dizzyData.duration)
            {
                owner.ChangeToMoveState(owner.referencePosition, "PrepareState");
            }
        }
    }

    private class DizzyState : CompositeState<Gargoyle>
    {
        public DizzyState(Gargoyle owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
            List<IState> subStates = new List<IState>();
            subStates.Add(new DizzyFloatingState(owner, hsm));
            subStates.Add(new DizzyIdleState(owner, hsm));
            subStates.Add(new DizzyHurtState(owner, hsm));

            Init(subStates, "DizzyFloatingState");
        }

        /// <summary>
        /// Status effects were set before entry, so the matching effects start here. Timer and
        /// distance are reset before base.OnEnter enters DizzyFloatingState.
        /// </summary>
        public override void OnEnter()
        {
            if (owner.CheckStatusEffect(EnemyStatusEffect.Dizzy))
            {
                owner.PlayParticle(owner.dizzyData.dizzyFx);
            }

            if (owner.CheckStatusEffect(EnemyStatusEffect.Weak))
            {
                owner.PlayParticle(owner.weakData.weakFx);
                owner.StatusStart(EnemyStatusEffect.Weak);
            }

            owner.dizzyTimer = 0.0f;
            owner.dizzyDistance = Random.Range(owner.dizzyData.distanceRange.x, owner.dizzyData.distanceRange.y);

            owner.ResetAnimation();
            owner.animator.SetTrigger("StartDizzy");

            base.OnEnter();
        }

        public override void OnExit()
        {
            // Exit clears every status effect and stops both effects, whether dizzy, weak or both
            // were active.
            owner.currentStatusEffect = EnemyStatusEffect.None;
            owner.StopParticle(owner.dizzyData.dizzyFx);
            owner.StopParticle(owner.weakData.weakFx);

            owner.animator.SetTrigger("EndDizzy");
            owner.StatusEnd(EnemyStatusEffect.Weak);
            base.OnExit();
        }
    }

    // Boost
    private class PreBoostState : State<Gargoyle>
    {
        public PreBoostState(Gargoyle owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            owner.animator.SetTrigger("StartBoost");
        }

        public override void Update()
        {
            // The dash begins only after the wind-up clip has finished.
            if (owner.animatorStateController.CheckAnimatorStateExit(PreBoostAnimatorState))
            {
                hsm.ChangeState("BoostState::BoostingState", true);
            }
        }
    }

    private class BoostingState : State<Gargoyle> 
    {
        float timer;
        Vector3 srcPosition;
        Vector3 destPosition;

        public BoostingState(Gargoyle owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }    

        /// <summary>
        /// The dash aims boostDistance toward negative x from where it starts; the hitbox and
        /// effect are on only during this substate.
        /// </summary>
        public override void OnEnter()
        {
            timer = 0.0f;
            srcPosition = owner.transform.position;
            destPosition = srcPosition;
            destPosition.x -= owner.boostData.boostDistance;
            owner.EnableBoostAttackBox(true);

            owner.PlayParticle(owner.boostData.boostFx);

            if (AudioManager.GetInstance())
            {
                AudioManager.GetInstance().PlayAudio("GargoyleBoost");
            }
        }

        public override void OnExit()
        {
            owner.EnableBoostAttackBox(false);
            owner.StopParticle(owner.boostData.boostFx);
        }

        public override void Update() 
        {
            timer += Time.deltaTime;

            // Compensate boss movement when dash
            Vector3 bossMovement = owner.GetTargetMovement();
            srcPosition += bossMovement;
            destPosition += bossMovement;

            // Unity's Vector3.Lerp clamps v to [0, 1], so the final frame with timer past
            // boostingTime lands exactly on destPosition.
            float v = timer / owner.boostData.boostingTime;
            Vector3 position = Vector3.Lerp(srcPosition, destPosition, v);
            owner.transform.position = position;

            if (timer > owner.boostData.boostingTime)
            {
                hsm.ChangeState("BoostState::PostBoostState", true);
            }
        }
    }

    private class PostBoostState : State<Gargoyle>
    {
        float timer;
        Vector3 srcPosition;
        Vector3 destPosition;

        public PostBoostState(Gargoyle owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            timer = 0.0f;
            srcPosition = owner.transform.position;
            // Heads back to the home spot as it was on entry; after that the target moves only by
            // the player-follow step.
            destPosition = owner.referencePosition;

            owner.animator.SetTrigger("EndBoost");
        }

        public override void Update()
        {
            timer += Time.deltaTime;

            // Compensate boss movement when dash
            Vector3 bossMovement = owner.GetTargetMovement();
            srcPosition += bossMovement;
            destPosition += bossMovement;

            float v = timer / owner.boostData.postBoostTime;
            Vector3 position = Vector3.Lerp(srcPosition, destPosition, v);
            owner.transform.position = position;

            if (timer > owner.boostData.postBoostTime)
            {
                // Ends the boost in PrepareState, which snaps to the current referencePosition.
                hsm.ChangeState("PrepareState", true);
            }
        }
    }

    private class BoostState : CompositeState<Gargoyle> 
    {
        public BoostState(Gargoyle owner, HierarchicalStateMachine hsm) : base(owner, hsm) 
        {
            List<IState> subStates = new List<IState>();
            subStates.Add(new PreBoostState(owner, hsm));
            subStates.Add(new PostBoostState(owner, hsm));
            subStates.Add(new BoostingState(owner, hsm));

            Init(subStates, "PreBoostState");
        }

        public override void OnEnter()
        {
            // Hint is shown only when a GameData instance exists.
            if (GameData.GetInstance())
            {
                GameData.GetInstance().HintInfor = HintController.HintType.Boss_Attack;
            }
            base.OnEnter();
        }

        public override void OnExit()
        {
            base.OnExit();
        }
    }

    // Summon
    private class PreSummonState : State<Gargoyle> 
    {
        public PreSummonState(Gargoyle owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            owner.animator.SetTrigger("StartSummon");
        }

        public override void OnExit() 
        {
            // The prepare effect starts as the wind-up ends and stays on through spawning until
            // PostSummonState stops it.
            owner.PlayParticle(owner.summonData.prepareFx);
        }

        public override void Update() 
        {
            if (owner.animatorStateController.CheckAnimatorStateExit(PreSummonAnimatorState))
            {
                hsm.ChangeState("SummonState::SpawnOptionState", true);
            }
        }
    }

    private class SpawnOptionState : State<Gargoyle> 
    {
        float timer;
        float spawnTimer;
        float duration;
        int counter;

        public SpawnOptionState(Gargoyle owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            timer = 0.0f;
            spawnTimer = 0.0f;
            counter = 0;
            owner.optionList.Clear();
            // The spawn phase lasts one summonTime per option.
            duration = owner.summonData.summonTime * owner.summonData.optionNumber;

            if (GameData.GetInstance())
            {
                GameData.GetInstance().HintInfor = HintController.HintType.Boss_Attack;
            }
        }

        public override void Update()
        {
            timer += Time.deltaTime;
            spawnTimer += Time.deltaTime;

            // One option per summonTime, up to optionNumber. The modulo keeps the overshoot so
            // spawns do not drift, and since this check runs before the exit check, the last spawn
            // can happen on the same frame the phase ends.
            if (counter < owner.summonData.optionNumber && spawnTimer > owner.summonData.summonTime)
            {
                spawnTimer = spawnTimer % owner.summonData.summonTime;
                SpawnEnemy();
            }

            if (timer > duration)
            {
                hsm.ChangeState("SummonState::PostSummonState", true);
            }
        }

        void SpawnEnemy()
        {
            Vector3 spawnPosition = owner.summonData.spawnPoint.position;
            // Offset grows by spawnSpacing per option already spawned, plus a random vertical
            // jitter within ±spawnRandomY.
            spawnPosition += counter * owner.summonData.spawnSpacing * Vector3.right;
            spawnPosition.y += Random.Range(-owner.summonData.spawnRandomY, owner.summonData.spawnRandomY);

            GameObject go = GameObject.Instantiate(owner.summonData.spawnFxPrefab);
            // Position is added to the prefab's own position, so any position stored in the prefab
            // acts as an extra offset.
            go.transform.position += spawnPosition;

            go = GameObject.Instantiate(owner.summonData.enemyPrefab);
            go.transform.position += spawnPosition;

            GargoyleOption option = go.GetComponent<GargoyleOption>();
            option.damagePoint = owner.equipment.attack;

            // Parented to spawnPoint so the waiting options move with the boss until they are
            // released.
            go.transform.parent = owner.summonData.spawnPoint;
            owner.optionList.Add(option);
            counter++;
        }
    }

    private class PostSummonState : State<Gargoyle>
    {
        float timer;
        float boostTimer;
        float duration;

        public PostSummonState(Gargoyle owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            timer = 0.0f;
            boostTimer = 0.0f;

            // End prepre fx
            owner.StopParticle(owner.summonData.prepareFx);
            // Trigger end summon
            owner.animator.SetTrigger("EndSummon");

            // Boosting
            duration = owner.summonData.boostTime * owner.summonData.optionNumber;
        }

        public override void OnExit()
        {
            // Leaves an empty list for the next summon whether or not every option was released.
            owner.optionList.Clear();
        }

        public override void Update()
        {
            timer += Time.deltaTime;
            boostTimer += Time.deltaTime;

            // Every boostTime the oldest waiting option is released; over boostTime * optionNumber
            // seconds this releases about one per spawned option.
            if (boostTimer > owner.summonData.boostTime)
            {
                boostTimer = boostTimer % owner.summonData.boostTime;
                NotifyBoost();
            }

            if (timer > duration)
            {
                hsm.ChangeState("SummonState::MoveToState", true);
            }
        }

        void NotifyBoost()
        {
            GargoyleOption option = owner.optionList[0];
            // Unparenting lets the option move on its own instead of following spawnPoint.
            option.transform.parent = null;
            option.StartBoost();

            owner.optionList.Remove(option);
        }
    }

    private class MoveToState : State<Gargoyle>
    {
        float timer;
        Vector3 srcPosition;
        Vector3 destPosition;

        public MoveToState(Gargoyle owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            timer = 0.0f;
            srcPosition = owner.transform.position;
            // OnUpdate skips this substate, so the follow step added here is the only drift
            // applied while the boss glides to spawnPoint.
            destPosition = owner.summonData.spawnPoint.position;
        }

        public override void Update()
        {
            timer += Time.deltaTime;

            // Compensate boss movement when dash
            Vector3 bossMovement = owner.GetTargetMovement();
            srcPosition += bossMovement;
            destPosition += bossMovement;

            float v = timer / owner.summonData.moveToDuration;
            Vector3 position = Vector3.Lerp(srcPosition, destPosition, v);
            owner.transform.position = position;

            if (timer > owner.summonData.moveToDuration)
            {
                // A summon always ends by chaining straight into the boost attack.
                hsm.ChangeState("BoostState", true);
            }
        }
    }

    private class SummonState : CompositeState<Gargoyle> 
    {
        public SummonState(Gargoyle owner, HierarchicalStateMachine hsm) : base(owner, hsm) 
        {
            List<IState> subStates = new List<IState>();
            subStates.Add(new PreSummonState(owner, hsm));
            subStates.Add(new SpawnOptionState(owner, hsm));
            subStates.Add(new PostSummonState(owner, hsm));
            subStates.Add(new MoveToState(owner, hsm));

            Init(subStates, "PreSummonState");
        }

        public override void OnEnter()
        {
            base.OnEnter();
        }

        public override void OnExit()
        {
            // Stops the prepare effect even if the summon is interrupted before PostSummonState.
            owner.StopParticle(owner.summonData.prepareFx);
            base.OnExit();
        }
    }

    // Charge Attack
    private class ChargingState : State<Gargoyle>
    {
        float timer;

        public ChargingState(Gargoyle owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }
        public override void OnEnter()
        {
            timer = 0.0f;

            owner.animator.SetTrigger("StartCharge");
            owner.PlayParticle(owner.chargeAttackData.chargeFx);
            // The breakable shield is raised only outside fury mode, so ShieldBroken cannot
            // trigger during fury charges.
            if (!owner.attackController.FuryMode)
            {
                owner.chargeAttackData.shield.EnableShield(true);
            }

            if (AudioManager.GetInstance())
            {
                AudioManager.GetInstance().PlayAudio("ChargeAttack_Charge", owner);
            }
        }

        public override void OnExit()
        {
            owner.animator.SetTrigger("EndCharge");
            owner.StopParticle(owner.chargeAttackData.chargeFx);
            // Shield, effect and charge sound end on any exit, including an interrupted charge.
            owner.chargeAttackData.shield.EnableShield(false);

            if (AudioManager.GetInstance())
            {
                AudioManager.GetInstance().StopAudio("ChargeAttack_Charge", owner);
            }
        }

        public override void Update()
        {
            timer += Time.deltaTime;
            if (timer > owner.chargeAttackData.chargeDuration)
            {
                hsm.ChangeState("ChargeAttackState::AttackState", true);
            }
        }
    }

    private class AttackState : State<Gargoyle>
    {
        public AttackState(Gargoyle owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            owner.DisableWeaponCollider();

            if (owner.attackController.FuryMode)
            {
                // Strike damage is attack times a scale: attack 10 with attackScale 2 gives 20; in
                // fury mode the controller's AttackScale is used instead.
                owner.chargeAttackData.attackBox.damagePoint = owner.equipment.attack * owner.attackController.AttackScale;
            }
            else
            {
                owner.chargeAttackData.attackBox.damagePoint = owner.equipment.attack * owner.chargeAttackData.attackScale;
            }

            if (AudioManager.GetInstance())
            {
                AudioManager.GetInstance().PlayAudio("ChargeAttack_Attack");
            }
        }

        public override void OnExit()
        {
            owner.DisableWeaponCollider();
            // Restores the weapon model hidden by Throw, even if the strike was interrupted.
            owner.EnableWeaponModel(true);
        }

        public override void Update()
        {
            // When the strike clip ends, the boss glides home and then waits in PrepareState.
            if (owner.animatorStateController.CheckAnimatorStateExit(AttackAnimatorState))
            {
                owner.ChangeToMoveState(owner.referencePosition, "PrepareState");
            }
        }
    }

    private class ChargeAttackState : CompositeState<Gargoyle>
    {
        public ChargeAttackState(Gargoyle owner, HierarchicalStateMachine hsm) : base(owner, hsm) 
        {
            List<IState> subStates = new List<IState>();
            subStates.Add(new ChargingState(owner, hsm));
            subStates.Add(new AttackState(owner, hsm));

            Init(subStates, "ChargingState");
        }

        public override void OnEnter()
        {
            base.OnEnter();
        }

        public override void OnExit()
        {
            base.OnExit();
        }
    }

    // Shoot Bullet
    private class PreShootState : State<Gargoyle> 
    {
        public PreShootState(Gargoyle owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            owner.animator.SetTrigger("StartShoot");
            if (owner.shootData.prepareFx != null)
            {
                owner.PlayParticle(owner.shootData.prepareFx);
            }

            if (AudioManager.GetInstance())
            {
                AudioManager.GetInstance().PlayAudio("GargoyleCharge");
            }
        }

        public override void Update()
        {
            // Shooting starts at 80% of the wind-up clip, not at its end.
            if (owner.animatorStateController.CheckAnimatorStateTime(PreShootAnimatorState, 0.8f))
            {
                hsm.ChangeState("ShootState::ShootingState", true);
            }
        }
    }

    private class ShootingState : State<Gargoyle>
    {
        bool endFlag;

        public ShootingState(Gargoyle owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            endFlag = false;
            // Resets the volley so Shoot counts from zero and no shoot point is excluded on the
            // first shot.
            owner.shootCounter = 0;
            owner.previousShootPointIndex = -1;
        }

        public override void Update() 
        {
            // The end trigger is sent only once, after the last bullet; the state then waits for
            // the PostShoot clip to finish.
            if (!endFlag && owner.shootCounter >= owner.shootData.shootNumber)
            {
                endFlag = true;
                owner.animator.SetTrigger("EndShoot");
            }

            if (owner.animatorStateController.CheckAnimatorStateExit(PostShootAnimatorState))
            {
                owner.ChangeToMoveState(owner.referencePosition, "PrepareState");
            }
        }
    }

    private class ShootState : CompositeState<Gargoyle> 
    {
        public ShootState(Gargoyle owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
            List<IState> subStates = new List<IState>();
            subStates.Add(new PreShootState(owner, hsm));
            subStates.Add(new ShootingState(owner, hsm));
            Init(subStates, "PreShootState");
        }

        public override void OnEnter()
        {
            base.OnEnter();
        }

        public override void OnExit()
        {
            // Stops the shoot effect started by PlayFx, including when the volley is interrupted.
            owner.StopParticle(owner.shootData.shootFx);
            base.OnExit();
        }
    }

    // Move
    private class MoveState : State<Gargoyle>
    {
        float timer;
        float duration;
        Vector3 srcPosition;
        Vector3 destPosition;
        string nextState;

        public MoveState(Gargoyle owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        /// <summary>
        /// Must be called before entering; the entry then measures the distance from the current
        /// position.
        /// </summary>
        public void SetTarget(Vector3 destPosition, string nextState)
        {
            this.destPosition = destPosition;
            this.nextState = nextState;
        }

        public override void OnEnter()
        {
            timer = 0.0f;
            srcPosition = owner.transform.position;

            float dist = Vector3.Magnitude(srcPosition - destPosition);
            // Travel takes distance / moveSpeed seconds: 10 units at moveSpeed 5 takes 2 s. A zero
            // distance lands at once because Lerp clamps, and the state exits on the next update.
            duration = dist / owner.moveSpeed;
        }

        public override void Update()
        {
            timer += Time.deltaTime;

            // Compensate boss movement when dash
            Vector3 bossMovement = owner.GetTargetMovement();
            srcPosition += bossMovement;
            destPosition += bossMovement;

            float v = timer / duration;
            Vector3 position = Vector3.Lerp(srcPosition, destPosition, v);
            owner.transform.position = position;

            if (timer > duration)
            {
                // Enters whichever state the caller named, e.g. an attack state or PrepareState.
                hsm.ChangeState(nextState, true);
            }
        }
    }
}
