/*
 * Base for enemies. Awake builds the hierarchical state machine, finds the equipment and the
 * status effect controller, then calls the subclass's OnAwake to register states. Start resets
 * flags and the animator, loads HP from equipment, raises the boss HP event, registers with the
 * hurt-font manager, refreshes drops and picks a particle profile, then calls OnStart. ResetEnemy
 * runs all of this again. Update ticks the state machine, counts down invincibility, then calls
 * OnUpdate. Subclasses handle hits with OnDamage, PlayHurtSfx and CalculateDamage, and finish with
 * KillEnemy, which records score and kills and returns the object to EnemyObjectPool.
 */
using System;
using UnityEngine;

public abstract class BaseEnemy : MonoBehaviour, ICounterTarget
{
    public enum EnemyGrade
    {
        Normal,
        Elite,
        Boss,
    }

    /// <summary>
    /// Bit flags. CheckStatusEffect tests them with a bitwise AND, so a combined value such as
    /// Dizzy|Weak matches either bit, and None never matches.
    /// </summary>
    [Flags]
    public enum EnemyStatusEffect
    {
        None = 0,
        Dizzy = 1 << 0,
        Weak = 1 << 1,
        Fury = 1 << 2,
    }

    /// <summary>
    /// Values are explicit and not consecutive. UpdateStatistic casts a boss's ID to int as its
    /// record ID, so existing numbers must not change.
    /// </summary>
    public enum EnemyID
    {
        None = 0,
        Soldier = 1,
        FlyingSoldier = 2,

        BombSoldier = 4,
        Defender = 5,

        AxeMan = 8,
        Wizard = 9,

        Tank = 12,

        Dragon = 19,

        BossAxeman = 13,
        BossWizard = 14,
        BossTank = 15,
        BossKnight = 16,
        BossGargoyle = 17,

        SuperDefender = 18,
    }

    /// <summary>
    /// Values are implicit and count up from 0. UpdateStatistic casts the type to int for non-boss
    /// records, and the type is also passed to UpdateMainLineKilledEnemy. Inserting a member
    /// therefore renumbers every member after it.
    /// </summary>
    public enum EnemyType
    {
        None = 0,
        Soldier, // 近战士兵
        Defender, // 盾兵
        AngryBird, // 飞鹰怪
        Axeman, // 斧头怪
        Wizard, // 巫师怪
        Tank, // 坦克怪
        KnightBoss, // BOSS
        EliteDefender, // 精英盾兵、
    }

    public EnemyGrade enemyGrade;
    public EnemyID enemyID;
    public float moveSpeed;
    /// <summary>
    /// Vertical speed per second. It is negative, so subclasses that pass it to Move pull the body
    /// down.
    /// </summary>
    public float gravitySpeed = -10f;

    /// <summary>
    /// Seconds that StartInvincible sets on the countdown that Update runs.
    /// </summary>
    public float invincibleTime = 1f;

    public bool surpportCounterCombo = true;

    protected const float StuckDuration = 0.2f;

    protected static readonly int HurtAnimatorState = Animator.StringToHash("Hurt");
    protected static readonly int DeadAnimatorState = Animator.StringToHash("Dead");

    public Animator animator;

    // 暂时只有龙这个新编写的敌人是使用动画状态机
    public AnimatorStateController animatorStateController;

    public DropController deadDrop;

    protected EnemyType enemyType;

    protected bool startFlag;

    protected bool isInvincible;
    protected float invincibleTimer;

    protected float stuckTimer;  // 卡住计时器, 有些敌人需要根据这个值判断是否死亡(比如断崖边缘)

    protected bool deadFlag;

    public bool enableDebug;

    public float HP
    {
        get
        {
            return hp;
        }
    }

    public float MaxHP
    {
        // Returns the equipment's value. Start copies it into hp only after equipment.Init has
        // run.
        get
        {
            return equipment.hp;
        }
    }

    public int Level { get { return equipment.level; } }

    public EnemyEquipment Equipment { get { return equipment; } }

    public bool IsBoss { get { return enemyGrade == EnemyGrade.Boss; } }
    public virtual bool IsDead { get { return deadFlag; } }

    /// <summary>
    /// Only AngryBird and Wizard count as flying. enemyType stays None unless OnAwake sets it, so
    /// such enemies count as ground enemies in CalculateDamage.
    /// </summary>
    public bool IsFlyingEnemy
    {
        get
        {
            return enemyType == EnemyType.AngryBird || enemyType == EnemyType.Wizard;
        }
    }

    public bool IsGroundEnemy
    {
        get
        {
            return !IsFlyingEnemy;
        }
    }

    public string CurrentStateName { get { return hsm.CurrentStateName; } }

    public virtual bool IsComboTarget { get { return false; } }

    public virtual bool IsCounterTarget { get { return false; } }

    public virtual bool ShowCounterHint { get { return true; } }

    public virtual bool SupportCounterCombo { get { return surpportCounterCombo; } }

    protected DamageArgs damageArgs;

    /// <summary>
    /// Optional callback that OnDamage invokes with each hit's arguments before storing them.
    /// </summary>
    public Action<DamageArgs> damageHandler;

    protected HierarchicalStateMachine hsm;

    protected EnemyEquipment equipment;

    protected StatusEffectController statusEffectController;

    protected ParticleManager.Profile particleProfile;

    protected EnemyStatusEffect currentStatusEffect;

    internal float hp;

    /// <summary>
    /// The animator must be assigned beforehand, because it is used here without a null check. hsm
    /// must exist before OnAwake, which registers the subclass states into it.
    /// </summary>
    void Awake()
    {
        hsm = new HierarchicalStateMachine(enableDebug, gameObject);

        equipment = GetComponent<EnemyEquipment>();

        statusEffectController = GetComponentInChildren<StatusEffectController>();
        animator.logWarnings = false;

        OnAwake();
    }

    /// <summary>
    /// ResetEnemy reruns this whole method, so every step here must tolerate repeated calls on the
    /// same object.
    /// </summary>
    void Start()
    {
        isInvincible = false;
        invincibleTimer = 0;

        startFlag = false;

        deadFlag = false;

        ResetAnimator();

        equipment.Init();

        GetComponent<Rigidbody>().WakeUp();

        hp = equipment.hp;

        if (enemyGrade == EnemyGrade.Boss)
        {
            if (enableDebug)
            {
                GameDebug.Log("this is a boss enemy");
            }

            EventManager.InvokeEventDelegate("EnableBossHP", this);
        }

        if (statusEffectController != null)
        {
            statusEffectController.RemoveAllStatusEffects();
        }

        if (HurtFontManager.GetInstance())
        {
            HurtFontManager.GetInstance().AddHurtController(this);
        }
        if (deadDrop)
        {
            deadDrop.RefreshData(true);
        }

        // Looks up a profile by the runtime class name, for example "BombSoldier", and falls back
        // to the "Enemy" profile when none exists.
        particleProfile = ParticleManager.GetInstance().GetProfile(GetType().Name);

        if (particleProfile == null)
        {
            particleProfile = ParticleManager.GetInstance().GetProfile("Enemy");
        }

        OnStart();

    }
    /// <summary>
    /// The loop starts at 1, so layer 0 is left alone while every other layer returns to "New
    /// State". The colour triggers are cleared so a flash from a previous life does not carry over.
    /// </summary>
    protected void ResetAnimator()
    {
        animator.ResetTrigger("StartColor");
        animator.ResetTrigger("EndColor");

        for (int i = 1, c = animator.layerCount; i < c; ++i)
        {
            animator.Play("New State", i);
        }
    }

    void ResetEnemy()
    {
        Start();
    }

    void OnDestroy()
    {
        if (HurtFontManager.GetInstance())
        {
            HurtFontManager.GetInstance().RemoveHurtController(this);
        }
    }

    /// <summary>
    /// The state machine updates before the invincibility countdown, so states still see
    /// isInvincible as true on the frame it ends.
    /// </summary>
    void Update()
    {
        hsm.Update();

        if (isInvincible)
        {
            invincibleTimer -= Time.deltaTime;
            // The check is below zero, not at zero. With invincibleTime 1, EndInvincible fires on
            // the first frame after about one second has passed.
            if (invincibleTimer < 0)
            {
                EndInvincible();
            }
        }

        OnUpdate();
    }

    protected virtual void StartInvincible()
    {
        isInvincible = true;
        invincibleTimer = invincibleTime;

        if (animator != null)
            animator.SetTrigger("StartColor");
    }

    protected virtual void EndInvincible()
    {
        isInvincible = false;
        invincibleTimer = 0;

        if (animator != null)
            animator.SetTrigger("EndColor");
    }

    protected void ResetStuckTimer()
    {
        stuckTimer = 0;
    }

    protected void DestroyEnemy()
    {
        if (HurtFontManager.GetInstance())
        {
            HurtFontManager.GetInstance().RemoveHurtController(this);
        }
        EnemyObjectPool.GetInstance().FreeObject(gameObject);
    }

    /// <summary>
    /// Passing false skips score and pet statistics. Kill statistics are recorded only if
    /// damageArgs was set by an earlier OnDamage.
    /// </summary>
    protected void KillEnemy(bool updateData = true)
    {
        if (updateData)
        {
            UpdateStatistic();
        }

        if (damageArgs != null)
        {
            GameData.GetInstance().UpdateMainLineKilledEnemy(enemyType, damageArgs.actionType);
        }
        DestroyEnemy();
    }

    /// <summary>
    /// The handler runs before damageArgs is stored, so during the callback damageArgs still holds
    /// the previous hit.
    /// </summary>
    protected void OnDamage(DamageArgs args)
    {
        if (damageHandler != null)
            damageHandler(args);

        damageArgs = args;

        AddStatus(args);
    }

    /// <summary>
    /// Picks a sound from the current state and the hit kind. ChargingState always gives HitShield.
    /// A Boost action or a CounterAttack type gives the big hurt sound, which uses the
    /// continuous-pitch player unless it came from CounterAttack. Shoot and Skill hits also use
    /// continuous pitch, while Pet and other hits do not.
    /// </summary>
    protected void PlayHurtSfx(DamageArgs args, bool invincible = false)
    {
        string hurtSfx = string.Empty;
        bool continusPitchAudio = false;

        if (hsm.CurrentStateName == "ChargingState")
        {
            hurtSfx = "HitShield";
        }
        else
        {
            if (args.actionType == DamageActionType.Boost || args.type == DamageType.CounterAttack)
            {
                hurtSfx = "MonsterHurtBig";
                if (args.type != DamageType.CounterAttack)
                {
                    continusPitchAudio = true;
                }
            }
            else if (args.actionType == DamageActionType.Shoot)
            {
                hurtSfx = "MonsterHurtMid";
                continusPitchAudio = true;
            }
            else if (args.actionType == DamageActionType.Skill)
            {
                hurtSfx = "SkillHurt";
                continusPitchAudio = true;
            }
            else if (args.actionType == DamageActionType.Pet)
            {
                hurtSfx = "MonsterHurtFireBall";
            }
            else
            {
                hurtSfx = "MonsterHurtSmall";
            }
        }

        // During invincibility only continuous-pitch sounds play. For example, a Pet hit or a
        // HitShield hit is silent.
        if (invincible && !continusPitchAudio)
        {
            return;
        }

        // Bleed damage never plays a hurt sound.
        if (AudioManager.GetInstance() && args.type != DamageType.Bleed)
        {
            if (continusPitchAudio)
            {
                AudioManager.GetInstance().PlayContinusPitchAudio(hurtSfx);
            }
            else
            {
                AudioManager.GetInstance().PlayAudio(hurtSfx, null);
            }
        }
    }

    void AddStatus(DamageArgs args)
    {
        CharacterSkillManager skillManager = CharacterSkillManager.GetInstance();

        // A bleed effect is applied only to Shoot hits, when the shoot skill carries
        // EnemyBleedStatus and the skill manager, the status effect manager and this enemy's
        // controller all exist.
        if (args.actionType == DamageActionType.Shoot
            && skillManager
            && skillManager.ContainsSkillStatus("EnemyBleedStatus", skillManager.shootSkillObj)
            && StatusEffectManager.GetInstance()
            && statusEffectController)
        {

            StatusEffectManager.GetInstance()
            .AddStatusEffectToTarget("EnemyBleedStatus", statusEffectController,
                (BaseStatusEffect statusEffect) =>
                {
                    // If DataManager is missing, the effect is left unconfigured, keeping whatever
                    // duration and values it already had.
                    if (DataManager.GetInstance() == null)
                        return;

                    var infor = DataManager.GetInstance().playerInfo;

                    statusEffect.duration = 5f;
                    EnemyBleedStatus enemyBleedStatus = statusEffect as EnemyBleedStatus;
                    if (enemyBleedStatus == null)
                    {
                        return;
                    }
                    enemyBleedStatus.enemyOwner = this;
                    enemyBleedStatus.bleedIntervalTime = 1;
                    // The effect ticks once per second for 5 seconds. Each tick uses the player's
                    // BleedTime skill value.
                    enemyBleedStatus.bleedValue = infor.GetSkillEffectValue(SkillEffectType.BleedTime);
                });
        }
    }

    /// <summary>
    /// Modifies args.damage in place. The value is scaled by the grade scale, then the flying or
    /// ground scale, then the scene scale, with the scene falling back to Forest when there is no
    /// current level. Equipment defence is then subtracted with a floor of 1, the result is passed
    /// through the capacity control, a random 1 to 4 is added, and the total is multiplied by 1
    /// plus FinallyAttackScale. Example: damage 10 with all scales at 1 and defence 3 gives 7; a
    /// roll of 2.5 gives 9.5; a final scale of 0.2 gives 11.4.
    /// </summary>
    protected void CalculateDamage(DamageArgs args)
    {
        var config = GameConfig.GetInstance();

        switch (enemyGrade)
        {
            case EnemyGrade.Normal:
                args.damage *= config.GetFloatParameter(GameSettingItem.NormalEnemyAttackScale);
                break;

            case EnemyGrade.Elite:
                args.damage *= config.GetFloatParameter(GameSettingItem.EliteEnemyAttackScale);
                break;

            case EnemyGrade.Boss:
                args.damage *= config.GetFloatParameter(GameSettingItem.BossEnemyAttackScale);
                break;

            default:
                GameDebug.LogError("Invalid enemy grade", gameObject);
                break;
        }

        if (IsFlyingEnemy)
        {
            args.damage *= config.GetFloatParameter(GameSettingItem.FlyingEnemyAttackScale);
        }
        else if (IsGroundEnemy)
        {
            args.damage *= config.GetFloatParameter(GameSettingItem.GroundEnemyAttackScale);
        }

        var sceneType = LevelManager.GetInstance().currentLevel != null ? LevelManager.GetInstance().currentLevel.sceneType : LevelController.SceneType.Forest;
        var sceneSetting = config.GetSceneSetting(sceneType);
        args.damage *= sceneSetting.enemyAttackScale;

        float calcDamage = Mathf.Max(1, args.damage - equipment.defence);

        if (DataManager.GetInstance())
        {
            var capacityControl = DataManager.GetInstance().capacityControl;
            capacityControl.RecalculateDamage(ref calcDamage, FightCapacityControl.TargetType.Enemy);
        }

        calcDamage = calcDamage + UnityEngine.Random.Range(1f, 4f);

        args.damage = calcDamage;

        // 敌人伤害最终系数
        args.damage *= (1 + config.GetFloatParameter(GameSettingItem.FinallyAttackScale));
    }

    /// <summary>
    /// Example: score 100 on an Elite enemy with an EliteEnemyScoreScale of 0.5 becomes 150. The
    /// int cast truncates fractions. Without GameConfig, the raw equipment score is used.
    /// </summary>
    protected void UpdateStatistic()
    {
        float score = equipment.score;

        if (GameConfig.GetInstance())
        {
            switch (enemyGrade)
            {
                case EnemyGrade.Normal:
                    score *= 1 + GameConfig.GetInstance().GetFloatParameter(GameSettingItem.NormalEnemyScoreScale);
                    break;
                case EnemyGrade.Elite:
                    score *= 1 + GameConfig.GetInstance().GetFloatParameter(GameSettingItem.EliteEnemyScoreScale);
                    break;
                case EnemyGrade.Boss:
                    score *= 1 + GameConfig.GetInstance().GetFloatParameter(GameSettingItem.BossEnemyScoreScale);
                    break;
            }
        }

        GameData.GetInstance().score += (int)score;
        GameData.GetInstance().UpdateStatisticByName(this, (int)score);

        if (DataManager.GetInstance())
        {
            int skillRecordID = 0;
            // Bosses are recorded by enemyID and all other grades by enemyType.
            if (enemyGrade == EnemyGrade.Boss)
            {
                skillRecordID = (int)enemyID;
            }
            else
            {
                skillRecordID = (int)enemyType;
            }
            PetSkillManager.UpdateScoreToGameData(PetSkillManager.PetSkillType.KillScore, skillRecordID);
        }
    }

    public void PlayParticle(GameObject fx)
    {
        ParticleManager.GetInstance().PlayFx(fx, particleProfile);
    }

    public void StopParticle(GameObject fx)
    {
        GameHelper.StopFx(fx);
    }

    public GameObject CreateParticle(GameObject prefab)
    {
        return ParticleManager.GetInstance().CreateFx(prefab, particleProfile);
    }

    protected virtual void OnStart()
    {

    }

    protected virtual void OnUpdate()
    {

    }

    protected abstract void OnAwake();

    /// <summary>
    /// Replaces the whole flag set rather than adding to it, then requests DizzyState whatever flag
    /// was passed.
    /// </summary>
    protected void ChangeStatusEffect(EnemyStatusEffect effect)
    {
        currentStatusEffect = effect;
        hsm.ChangeState("DizzyState", false);
    }

    protected void TurnFuryStatus()
    {
        if (AudioManager.GetInstance())
        {
            AudioManager.GetInstance().PlayAudio("BossHowl", null);
        }
    }

    /// <summary>
    /// BOSS进入指定状态调用逻辑
    /// </summary>
    /// <param name="effect"></param>
    protected void StatusStart(EnemyStatusEffect effect)
    {
        // Only Fury and Weak have effects. Dizzy and None do nothing.
        switch (effect)
        {
            case EnemyStatusEffect.Fury:
                if (AudioManager.GetInstance())
                {
                    AudioManager.GetInstance().PlayAudio("BossFury", null);
                }
                EventManager.InvokeEventDelegate("EnableBossFury", null);
                break;
            case EnemyStatusEffect.Weak:
                EventManager.InvokeEventDelegate("EnableBossWeak", null);
                break;
        }
    }

    /// <summary>
    /// BOSS退出指定状态调用逻辑
    /// </summary>
    /// <param name="effect"></param>
    protected void StatusEnd(EnemyStatusEffect effect)
    {
        // The effect argument is not read. Every call raises the same event.
        EventManager.InvokeEventDelegate("DisableBossFX", null);
    }

    protected bool CheckStatusEffect(EnemyStatusEffect effect)
    {
        return (currentStatusEffect & effect) != 0;
    }
}
