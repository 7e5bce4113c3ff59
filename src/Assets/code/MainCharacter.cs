/*
 * Runs the player character of a side-scrolling runner: each frame it updates a hierarchical state
 * machine, reads jump and skill input, picks a horizontal speed and applies gravity plus the
 * current vertical speed through the CharacterController. The nested state classes share the
 * character's private fields: they write jumpSpeed, knockbackMoveSpeed, dashSpeed and the jump and
 * knockback flags, and Update reads those fields after hsm.Update to move the body. Health is a
 * countdown of time. Damage and Kill lower it and move the machine into hurt, knockback, float or
 * dead states, and DeadState then leads to WaitReviveState, whose entry calls NotifyDead. Revival
 * works through a dash: Revive, DashOnDie and DoDeathDash set reviveFlag and deathDashFlag, and
 * DashState's exit uses them to decide whether the run goes on or ends. Awake gathers child
 * components, and Start builds the state machine, so every property and method that reads hsm
 * needs Start to have run first.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

public class MainCharacter : MonoBehaviour {

    public float damageToTime = 1f;
    /// <summary>
    /// Seconds of invincibility given after a hit (with colour), after knockback ends and by
    /// ResetToDefault (without colour).
    /// </summary>
    public float invincibleTime = 1f;
    /// <summary>
    /// Constant vertical speed that Update adds to jumpSpeed each frame; it is negative so the body
    /// sinks whenever no state pushes it up.
    /// </summary>
    public float gravitySpeed = -10;
    public float movementCrossFadeTime = 0.2f;

	/// <summary>
	/// 启用角色移动。
	/// </summary>
	public bool enableMove;

    /// <summary>
    /// Copied to the knight in Awake; HurtState returns to MoveState once its timer passes this
    /// many seconds.
    /// </summary>
    public float hurtDuration;
    /// <summary>
    /// Curves sampled by KnockBackState to give the knockback speeds; its duration is also copied
    /// to the knight in Awake.
    /// </summary>
    public MotionData knockBack;
    /// <summary>
    /// Curves sampled by DeadState; after its duration the machine goes on to WaitReviveState.
    /// </summary>
    public MotionData deadMotion;
    /// <summary>
    /// Shared dash settings. Awake turns its attack box off, DashState turns it on, and StartDash
    /// writes dashDistance.
    /// </summary>
    public DashData dashData;
    public JumpData jumpData;
    public InvincibleStatusData invincibleStatusData;
    /// <summary>
    /// Float settings; Kill takes damagePercentage from here, and FloatState uses the prefabs and
    /// the invincibility time.
    /// </summary>
    public FloatData floatData;
 

    /// <summary>
    /// The animator of the horse part.
    /// </summary>
    internal Animator horseAnimator;

    /// <summary>
    /// The knight part.
    /// </summary>
    public Knight knight;

    /// <summary>
    /// Global animation events. like music, effects.
    /// </summary>
    public Animator rootAnimator;

	/// <summary>
	/// Shown only while DashState is active, in place of the horse animator's object.
	/// </summary>
	public Animator pegasusAnimator;

    /// <summary>
    /// Used by ResetAnimator to bind the "Dead" animator state to layer 2.
    /// </summary>
    internal AnimatorStateController animatorStateController;

    /// <summary>
    /// The character controller for detection of collisions and moving the character in the world.
    /// </summary>
    internal CharacterController characterController;

    /// <summary>
    /// The block node controller.
    /// </summary>
    public NodeController blockNodeController;

    /// <summary>
    /// When set, Damage passes the hit to this effect and returns before any health is lost.
    /// </summary>
    internal ShieldItemEffect shieldEffect;

    public ItemEffectController itemEffectController;
    public SlowMotionController counterTimeController;

    public CustomizationController customizationController;

    public PetController petController;

    internal SkillController skillController;

    public DashController dashController;
    /// <summary>
    /// Played by PreDashState on a normal dash; deadDashCameraMotion is played by DashingState when
    /// reviveFlag is set.
    /// </summary>
    public CameraMotion normalDashCameraMotion;
    public SlowMotionController normalDashTimeController;
    public CameraMotion deadDashCameraMotion;

    public GameObject hurtSfx;
    public GameObject reviveSfx;
    /// <summary>
    /// kbShake is started by KnockBackState and hurtShake by HurtState.
    /// </summary>
    public CameraShake.ShakeType kbShake;
    public CameraShake.ShakeType hurtShake;

    /// <summary>
    /// enableDebug is passed to the state machine and gates the log calls; the other three fields
    /// hold the settings for the debug window.
    /// </summary>
    public bool enableDebug;
    public bool showDebugGUI;
    public Rect windowRect;
    public int windowID;

    /// <summary>
    /// Event raised when get damaged
    /// </summary>
    internal System.Action<DamageArgs> damageHandler;

    /// <summary>
    /// Event raised when do an air jump 
    /// </summary>
    internal System.Action airJumpNotify;

    /// <summary>
    /// Invoked by Revive and DashOnDie before the character is moved back to the path.
    /// </summary>
    internal Action reviveNotify;

    /// <summary>
    /// Invoked by Update right after a revive that NotifyDead scheduled.
    /// </summary>
    internal Action autoReviveNotify;
    /// <summary>
    /// Invoked with this game object each time MoveState is entered.
    /// </summary>
    internal Action<GameObject> EnterMoveState;
    /// <summary>
    /// Set by NotifyDead when a revive status is active, and used up on the next Update, so the
    /// revive runs from Update and not from inside WaitReviveState's entry.
    /// </summary>
    private bool autoReviveFlag;

    /// <summary>
    /// Lazy components
    /// </summary>
    private HierarchicalStateMachine hsm;
    /// <summary>
    /// Found among the children in Awake; it supplies the base running speed, the energy and the
    /// boost state.
    /// </summary>
    private BoostController boostController;
    private CountdownController countdownController;

    /// <summary>
    /// 计算出的角色受重力和推力影响后的移速
    /// </summary>
    private float jumpSpeed;
    /// <summary>
    /// Horizontal speed that KnockBackState and DeadState write each frame; Update uses it only
    /// while hurtKnockback or deadKnockback is true.
    /// </summary>
    private float knockbackMoveSpeed;
    /// <summary>
    /// Horizontal speed written by PreDashState and DashingState, read while dashing and set back
    /// to zero when DashingState exits.
    /// </summary>
    private float dashSpeed;

    /// <summary>
    /// 跳跃前的角色高度
    /// </summary>
    private float jumpStartHeight;

    /// <summary>
    /// Curves and duration of the current bumper jump, stored by DoBumperJump and sampled by
    /// JumpState.
    /// </summary>
    private Bumper.JumpData bumperJumpData;
    /// <summary>
    /// True while a bumper jump drives the motion; JumpState's exit, ResetToDefault and SetPosition
    /// clear it.
    /// </summary>
    private bool bumperJump;
    /// <summary>
    /// Horizontal speed that JumpState computes from the bumper x curve; Update uses it while
    /// bumperJump is set.
    /// </summary>
    private float bumperJumpMoveSpeed;

    /// <summary>
    /// Spline and options of the current spline jump; JumpState moves the body along this spline
    /// itself.
    /// </summary>
    private SplineBumper.JumpData splineJumpData;
    private bool splineJump;
    /// <summary>
    /// Current parameter on the spline, advanced by reference in JumpState; reaching exactly 1 ends
    /// the spline jump.
    /// </summary>
    private float splineJumpTF;
    /// <summary>
    /// Travel direction passed by reference to the spline's MoveBy; DoSplineJump sets it to 1.
    /// </summary>
    private int splineJumpDirection;
    /// <summary>
    /// Horizontal speed worked out from the x distance moved along the spline each frame.
    /// </summary>
    private float splineJumpMoveSpeed;

    /// <summary>
    /// Set when a normal jump runs out of time and cleared when FallingState exits, so InJumpMotion
    /// can count the part of the fall above the take-off height.
    /// </summary>
    private bool fallingAfterJump;
    /// <summary>
    /// hurtKnockback is true during KnockBackState and deadKnockback during DeadState; either one
    /// makes Update use knockbackMoveSpeed.
    /// </summary>
    private bool hurtKnockback;
    private bool deadKnockback;
    private bool isInvincible;
	/// <summary>
	/// Marks that the one extra jump in the air has been used; MoveState's entry, ResetToDefault
	/// and SetPosition clear it, so a third jump is refused until the character lands.
	/// </summary>
	private bool airJump;
    /// <summary>
    /// Seconds of short invincibility left; Update counts it down while isInvincible is true.
    /// </summary>
    private float invincibleTimer;

    //角色移动速度 通过BoostController控制
    private float speed;
	//上个帧角色横坐标偏移
	private float movementX;
    /// <summary>
    /// X distance covered by the last CharacterController.Move; LateUpdate copies it to movementX,
    /// so MovementX read during Update returns the previous frame's value.
    /// </summary>
    private float pendingMovementX;

    /// <summary>
    /// Time added by DoAirCombo. While it is positive, vertical movement and the JumpState timer
    /// are scaled by jumpAttackTimeScale.
    /// </summary>
    private float jumpAttackTimer;

    /// <summary>
    /// True from Revive, DashOnDie or DoDeathDash until DashState exits. PreDashState then skips
    /// its wind-up, and DashingState uses the revive camera motion.
    /// </summary>
    private bool reviveFlag = false;
    /// <summary>
    /// When true, DashState's exit ends the run: it calls SetDeadState and NotifyDead after the
    /// dash.
    /// </summary>
    private bool deathDashFlag = false;
    /// <summary>
    /// Kill returns early while this is set; ResetToDefault clears it.
    /// </summary>
    private bool deadFlag = false;

    /// <summary>
    /// Set when DoVictory is called during a dash or a jump; MoveState moves to VictoryState once
    /// the character has landed.
    /// </summary>
    private bool pendingVictory;
    /// <summary>
    /// Long-lasting invincibility set by SetInvincibleStatus. It blocks Damage and turns on an
    /// attack box and effects.
    /// </summary>
    private bool invincibleStatus;

	/// <summary>
	/// Cache for GetInstance; OnDisable clears it.
	/// </summary>
	private static MainCharacter instance = null;

    /// <summary>
    /// Blocks further skill presses while the Delate coroutine is waiting; Delate sets it back to
    /// true after DoSkill.
    /// </summary>
    private bool isSkill = true;
    private static readonly int DeadAnimatorState = Animator.StringToHash("Dead");

	public CountdownController CountdownController {
		get {
			return countdownController;
		}
	}

	public BoostController BoostController {
		get {
			return boostController;
		}
	}

	/// <summary>
	/// hsm is created in Start, so this property and the others that read the state machine need
	/// Start to have run.
	/// </summary>
	public string CurrentStateName {
		get {
			return hsm.CurrentStateName;
		}
	}

	public float MovementX {
		get {
			return movementX;
		}
	}

    /// <summary>
    /// These properties compare against the names of the state classes registered in Start;
    /// renaming a state class means updating these strings.
    /// </summary>
    public bool IsDashing {
        get {
            return hsm.CurrentState.Name == "DashState";
        }
    }

    public bool IsJumping {
        get {
            return hsm.CurrentState.Name == "JumpState";
        }
    }

    /// <summary>
    /// True for both bumper jumps and spline jumps; used to block the skill key and air jumps.
    /// </summary>
    public bool IsBumperJump {
        get {
			return bumperJump || splineJump;
        }
    }

	/// <summary>
	/// Bolt form is a spline jump whose data has boltMode set; Damage ignores hits while in it.
	/// </summary>
	public bool IsBoltForm {
		get {
			return splineJump && splineJumpData.boltMode;
		}
	}

	public bool IsFalling {
		get {
			return hsm.CurrentState.Name == "FallingState";
		}
	}

    /// <summary>
    /// WaitReviveState also counts as dead, so the death flow is still seen as dead after DeadState
    /// has finished.
    /// </summary>
    public bool IsDead {
        get {
            return CurrentStateName == "DeadState" || CurrentStateName == "WaitReviveState";
        }
    }

    public bool IsInjured {
        get {
            return CurrentStateName == "HurtState" || CurrentStateName == "KnockBackState";
        }
    }

    public bool IsKnockBack {
        get {
            return CurrentStateName == "KnockBackState";
        }
    }

    /// <summary>
    /// Follows the skill controller; Damage ignores hits while a skill runs.
    /// </summary>
    public bool IsInSkill {
        get {
            return skillController.SkillEnabled;
        }
    }

    public bool InFloatState {
        get {
            return hsm.CurrentState.Name == "FloatState";
        }
    }

	public float Speed {
		get { 
			return speed; 
		}
	}

    /// <summary>
    /// True while boosting or dashing.
    /// </summary>
    public bool CrushMode {
		get { 
			return boostController.IsBoosting || IsDashing;
		}
	}

	/// <summary>
	/// When the CharacterController is off, isGrounded says nothing, so dashing alone decides
	/// whether the body is in the air.
	/// </summary>
	public bool IsInAir {
		get {
			if (characterController.enabled) {
				return !characterController.isGrounded;
			}
			return IsDashing;
		}
	}

	/// <summary>
	/// Also true while falling after a timed-out normal jump, as long as the body is above the
	/// take-off height. Example: a jump from y = 2, now falling at y = 3, gives true; at y = 1.5 it
	/// gives false.
	/// </summary>
	public bool InJumpMotion {
		get {
			if (IsJumping) {
				return true;
			}
			if (IsFalling && fallingAfterJump) {
				if (transform.position.y > jumpStartHeight) {
					return true;
				}
			}
			return false;
		}
	}

	public HierarchicalStateMachine StateMachine {
		get {
			return hsm;
		}
	}

	/// <summary>
	/// Looks for a MainCharacter in the scene on the first call and after OnDisable has cleared the
	/// cache; it logs and returns null if there is none.
	/// </summary>
	public static MainCharacter GetInstance()
	{
		if (!instance) {
			instance = FindObjectOfType(typeof(MainCharacter)) as MainCharacter;
			if (!instance) {
				GameDebug.Log("Can not find MainCharacter instance");
			}
		}
		return instance;
	}

	void OnDisable()
	{
		instance = null;
	}

	/// <summary>
	/// Gathers the child controllers and gives the knight the hurt and knockback durations. It
	/// switches off the dash, invincible and bolt attack boxes until those modes turn them on, and
	/// registers the hurt controller with HurtFontManager when that manager exists.
	/// </summary>
	void Awake()
	{
		boostController = GetComponentInChildren<BoostController>();
		countdownController = GetComponentInChildren<CountdownController>();
		characterController = GetComponent<CharacterController>();
		skillController = GetComponentInChildren<SkillController>();

		knight.hurtDuration = hurtDuration;
		knight.knockbackDuration = knockBack.duration;
		dashData.attackBox.gameObject.SetActive(false);
		invincibleStatusData.attackBox.gameObject.SetActive(false);
		jumpData.boltAttackBox.gameObject.SetActive(false);


		PlayerHurtController controller = gameObject.GetComponentInChildren<PlayerHurtController>();
		if (HurtFontManager.GetInstance())
        {
			HurtFontManager.GetInstance().AddHurtController(controller);
        }

	}

	/// <summary>
	/// Initialises customization, knight and boost before building the machine. It registers the
	/// eleven top-level states and starts in FallingState, so the character settles onto the ground
	/// first; jumpStartHeight is taken from the spawn position before that.
	/// </summary>
	void Start() {

		customizationController.Init();
		knight.Init();
		boostController.Init();

		hsm = new HierarchicalStateMachine(enableDebug, gameObject);
		List<IState> states = new List<IState>();
		states.Add(new IdleState(this, hsm));
		states.Add(new MoveState(this, hsm));
		states.Add(new JumpState(this, hsm));
		states.Add(new HurtState(this, hsm));
		states.Add(new KnockBackState(this, hsm));
		states.Add(new FallingState(this, hsm));
		states.Add(new DeadState(this, hsm));
		states.Add(new DashState(this, hsm));
        states.Add(new WaitReviveState(this, hsm));
        states.Add(new VictoryState(this, hsm));
        states.Add(new FloatState(this, hsm));

        jumpStartHeight = transform.position.y;
		hsm.Init(states, "FallingState");
        
        // The countdown that serves as health starts full at the player's HP, for both maximum and
        // current value.
        countdownController.maxTime = LocalMode.Instance.playerInfo.HP;
        countdownController.countdown = LocalMode.Instance.playerInfo.HP;
        // The dash attack reads its damage from config at each hit, not once here.
        dashData.attackBox.getDamagePoint = () => GameConfig.GetInstance().DashAttack;

        boostController.StartMove(boostController.initialSpeed);

        // Adds the configured pet unless the level is a daily task; a missing DataManager counts
        // as not a daily task.
        if((DataManager.GetInstance() == null || DataManager.GetInstance().currentLevelMode != LevelManager.LevelMode.DailyTask))
        {
            string petName = GameConfig.GetInstance().PetName;
            if(!string.IsNullOrEmpty(petName))
                PetManager.GetInstance().AddPet(petName);
        }
        ScreenEffectManager.GetInstance().StartEffect("FadeInScreen");
        // ResetAnimator runs before SyncMoveAnimation so the layer binding is in place before the
        // first run animation starts.
        ResetAnimator();
        SyncMoveAnimation();

    }

    public void ResetAnimator()
    {
        // Binds the "Dead" state hash to layer 2 of the animator state controller and turns off
        // the horse animator's warnings.
        animatorStateController.BindTagLayer(DeadAnimatorState, 2);
        horseAnimator.logWarnings = false;
    }

    /// <summary>
    /// Runs DoSkill after half a second when NewGuideID is above 11, otherwise after one frame, and
    /// then allows skill input again.
    /// </summary>
    IEnumerator Delate()
    {
        if(LocalMode.Instance.NewGuideID > 11)
        {
            yield return new WaitForSeconds(.5f);
        }
        else
        {
            yield return null;
        }       
        DoSkill();
        isSkill = true;
    }

	void Update()
	{
		// The state machine updates first, so whatever the states write this frame (jumpSpeed,
		// knockback speed, dash speed, flags) is used by the movement further down.
		hsm.Update();

        // Jumping is refused during the knight's smash and while floating; HandleJumpButton checks
        // the remaining state rules.
        if(GameInput.GetInstance().IsButtonDown(GameInput.Button.Jump) && !knight.InSmashState && !InFloatState)
        {
            HandleJumpButton();
        }

        // A skill press needs full energy, no hurt, death, victory, charge, dash, boost, bumper
        // jump or float, and no skill already pending. isSkill is cleared at once so pressing
        // again does nothing until Delate finishes.
        if (isSkill && GameInput.GetInstance().IsButtonDown(GameInput.Button.Skill) &&
            boostController.IsEnergyFull &&
            CurrentStateName != "HurtState" &&
            CurrentStateName != "DeadState" &&
            CurrentStateName != "KnockBackState" &&
            CurrentStateName != "WaitReviveState" &&
            CurrentStateName != "VictoryState" &&
            boostController.CurrentStateName != "ChargeState" &&
            !IsDashing &&
            !boostController.IsBoosting &&
            !knight.IsCharging  &&
            !IsBumperJump &&
            !InFloatState)
        {
            isSkill = false;
            StartCoroutine(Delate());
        }

        // When the timer drops below zero, invincibility ends and the EndColor triggers clear the
        // hit tint on knight and horse.
        if (isInvincible)
        {
            invincibleTimer -= Time.deltaTime;
            if (invincibleTimer < 0)
            {
                isInvincible = false;
                knight.animationController.SetTrigger("EndColor");
                horseAnimator.SetTrigger("EndColor");
            }
        }

		// Later checks override earlier ones: boost, then bumper, spline, knockback and dash, and
		// a disabled move forces 0. Example: knocked back while a bumper jump is active gives
		// knockbackMoveSpeed.
		speed = boostController.Speed;
		if (bumperJump) {
			speed = bumperJumpMoveSpeed;
		}
		if (splineJump) {
			speed = splineJumpMoveSpeed;
		}
		if (hurtKnockback || deadKnockback) {
			speed = knockbackMoveSpeed;
		}
        if(IsDashing)
        {
            speed = dashSpeed;
        }
        if(!enableMove)
        {
            speed = 0;
        }

		// Dash, spline-jump and float motion set the transform directly in their states, so the
		// gravity-based move is skipped for them.
		if (!IsDashing && !splineJump && !InFloatState) {

            // Example: gravitySpeed -10 plus a jump curve value of 15 gives +5 units per second
            // upward; with jumpSpeed 0 the body sinks at 10.
            float ySpeed = gravitySpeed + jumpSpeed;

            Vector3 velocity = new Vector3(speed, ySpeed, 0);
            Vector3 temp = velocity * Time.deltaTime;

            // During an air combo the vertical step in jump or fall is scaled down. With
            // jumpAttackTimeScale 0.3, a rise of 5 units per second becomes 1.5, while horizontal
            // speed stays the same.
            if(jumpAttackTimer > 0 )
            {
                jumpAttackTimer -= Time.deltaTime;
                if (hsm.CurrentState.Name == "JumpState" || hsm.CurrentState.Name == "FallingState")
                {
                    temp.y *= jumpData.jumpAttackTimeScale;
                }
                
            }
            
            // The x distance is measured after Move, so collisions that stop the body count as no
            // progress.
            float oldX = transform.position.x;
			characterController.Move(temp);
            pendingMovementX = transform.position.x - oldX;
		}


        // Only zero or forward movement is reported to GameData, so backward knockback steps are
        // not passed on.
        if (pendingMovementX >= 0)
            GameData.GetInstance().Distance = pendingMovementX;


        // The revive that NotifyDead scheduled runs here, and the flag is cleared before the
        // notification is sent.
        if (autoReviveFlag)
        {
            Revive();
            autoReviveFlag = false;
            if (autoReviveNotify != null)
                autoReviveNotify();
        }

        CheckSkillCondition();
    }

	void LateUpdate() {
		// Publishing the movement in LateUpdate gives every other script in this frame's Update
		// the same MovementX value.
		movementX = pendingMovementX;
	}

    /// <summary>
    /// When the player has the QTE shield skill effect and more QTEs are done than the configured
    /// threshold, the counter resets and a shield item effect is added. Example: with a threshold
    /// of 5, the sixth success does it. The energy-status effect follows the same pattern with
    /// perfect QTEs, and its duration is set in the callback from the skill effect's duration.
    /// </summary>
    void CheckSkillCondition()
    {
        if (DataManager.GetInstance() == null ||
            DataManager.GetInstance().playerInfo == null)
            return;
        DataManager.PlayerInfo player = DataManager.GetInstance().playerInfo;
        if( player.GetSkillEffectUnit( SkillEffectType.QTEDoneShield ) != null )
        {
            if (knight.qteDoneTimes > GameConfig.GetInstance().GetIntParameter(GameSettingItem.QTETimeForShield))
            {
                knight.qteDoneTimes = 0;
                GameObject effect = ItemEffectManager.GetInstance().CreateItemEffect("ShieldItemEffect");
				itemEffectController.AddItemEffect(effect, null, EffectItemIcon.IconState.None);
            }
        }
        if (player.HasSkillEffectType(SkillEffectType.EnergyStatus))
        {
            if (knight.qtePerfectTimes > GameConfig.GetInstance().GetIntParameter(GameSettingItem.QTEPerfectTimesForEnergy))
            {
                knight.qtePerfectTimes = 0;
                CharacterStatusManager.GetInstance().AddStatusEffectToTarget("EnergyStatus", (statusEffect) =>
                {
                    EnergyStatus energyStatus = statusEffect as EnergyStatus;
                    if (energyStatus != null)
                    {
                        energyStatus.statusDuration.value = player.GetSkillEffectUnit(SkillEffectType.EnergyStatus).duration;
                    }
                }, true);
            }
        }
    }


	/// <summary>
	/// Hit taken while floating: it removes HP from config times damagePercentage. Example: HP 100
	/// with 0.3 removes 30. ResetToDefault runs before the reduction. An empty countdown goes
	/// straight to WaitReviveState, skipping DeadState's motion; otherwise the character enters
	/// FloatState.
	/// </summary>
	void Kill() {
		if (IsDashing || deadFlag || InFloatState) {
			return;
		}

        float maxTime = GameConfig.GetInstance().HP;
		float damageTime = maxTime * floatData.damagePercentage;

        ResetToDefault();

        countdownController.ReduceTime(damageTime);

        if (countdownController.Countdown <= 0f)
        {
            if (AudioManager.GetInstance())
            {
                AudioManager.GetInstance().PlayAudio("Dead");
            }

            hsm.ChangeState("WaitReviveState", false);
        }
        else
        {
            if (enableDebug)
            {
                GameDebug.Log("Player get damage " + damageTime);
            }

            hsm.ChangeState("FloatState", false);
        }
    }

    /// <summary>
    /// In Normal level mode all item effects are removed first. An active ReviveStatus only
    /// schedules the automatic revive for the next Update and returns, so no combo scoring and no
    /// menu happen. Otherwise the combo is turned into score, and either the prop countdown takes
    /// over or the game-over menu opens.
    /// </summary>
    void NotifyDead()
    {
        if(DataManager.GetInstance() && 
            DataManager.GetInstance().currentLevelMode == LevelManager.LevelMode.Normal)
        {
            itemEffectController.RemoveAllItemEffect();
        }

        if ( CharacterSkillManager.GetInstance() && CharacterSkillManager.GetInstance().HasStatus("ReviveStatus") )
        {
            // duplicate code : revive()
            autoReviveFlag = true;
            return;
        }

        if(GameData.GetInstance())
        {
            float distance = GameData.GetInstance().ResetComboNumber();
            GameData.GetInstance().UpdateComboScore(distance);
        }
        if(GameData.GetInstance() && GameData.GetInstance().CheckOverProp() && PropCountDown.GetInstance() != null)
        {
            PropCountDown.GetInstance().OverPropControll();
        }
        else
        {

            GameDebug.Log("<color=red> game over menu active</color>");
            // If the game-over menu is already active this is only logged; EnterMenu is still
            // called.
            if (MenuController.GetInstance().GetMenu("GameOverMenu").activeInHierarchy)
            {
                GameDebug.Log("<color=red> Game over menu logic error</color>");
            }

            MenuController.GetInstance().EnterMenu("GameOverMenu");
        }

    }

    public void DestroyAttachedEnemy()
    {
        blockNodeController.ResetNodeList();
    }

	/// <summary>
	/// Does nothing while already dead or waiting for revive, so the death motion is not restarted.
	/// </summary>
	public void SetDeadState() {

        if (CurrentStateName == "DeadState" ||
            CurrentStateName == "WaitReviveState")
            return;
		hsm.ChangeState("DeadState", false);
	}

	public void SetDeadAnimation() {
		horseAnimator.SetTrigger("Dead");
		rootAnimator.SetTrigger("Dead");
        knight.animationController.SetTrigger("Dead");
	}

    /// <summary>
    /// Used for revives: snaps to the nearest point of the dash path, refills health and resets
    /// energy, resets background and run state, snaps the camera and restarts running at the
    /// initial speed.
    /// </summary>
    void ResetPlayer(bool autoRevive = false)
    {
        Vector3 position = dashController.GetNearestPoint(transform.position);
        transform.position = position;
        // boost 回到开始位置
        boostController.ResetEnergy();
        // 重置血量
        countdownController.Revive();
        // ResetBackground
        if (BackgroundManager.GetInstance())
        {
            BackgroundManager.GetInstance().ResetBackground();
        }
        ResetToDefault();
        // 相机跟随角色
        CameraController cameraController = CameraController.GetInstance();
        cameraController.trackCameraEffect.SnapTarget();
        boostController.StartMove(boostController.initialSpeed);
        if (reviveSfx)
        {
            reviveSfx.GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// Same steps as ResetPlayer except that energy and the health countdown are left alone.
    /// </summary>
    void DashPlayer(bool autoRevive = false)
    {
        Vector3 position = dashController.GetNearestPoint(transform.position);
        transform.position = position;
        // ResetBackground
        if (BackgroundManager.GetInstance())
        {
            BackgroundManager.GetInstance().ResetBackground();
        }
        ResetToDefault();
        // 相机跟随角色
        CameraController cameraController = CameraController.GetInstance();
        cameraController.trackCameraEffect.SnapTarget();
        boostController.StartMove(boostController.initialSpeed);
        if (reviveSfx)
        {
            reviveSfx.GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// Shared reset that clears every motion flag, camera effect, skill, boost, knight and attached
    /// enemy. It sets the take-off height to the current y, gives invincibleTime seconds of
    /// invincibility without tint and resets the combo.
    /// </summary>
    private void ResetToDefault()
    {
        CameraController cameraController = CameraController.GetInstance();
        cameraController.ResetEffect();
        cameraController.trackCameraEffect.DisableTrackY();
        cameraController.motionCameraEffect.ForceStop();

        hurtKnockback = false;
        deadKnockback = false;
        bumperJump = false;
        splineJump = false;
        fallingAfterJump = false;
		airJump = false;
        deadFlag = false;
        pendingVictory = false;
        
        jumpStartHeight = transform.position.y;
        pendingMovementX = 0;
        movementX = 0;

        skillController.StopSkill();
        if (boostController.IsBoosting)
        {
            boostController.EndBoost();
        }

        knight.ResetKnight();
        ScreenEffectManager.GetInstance().StopAllEffects();

        DestroyAttachedEnemy();
        SetInvincible(invincibleTime, false);

        if (GameData.GetInstance() != null)
        {
            GameData.GetInstance().ResetComboNumber();
        }
    }

    /// <summary>
    /// Normal revive: deathDashFlag is cleared so the dash ends in normal running. The countdown
    /// object is re-enabled before ResetPlayer refills it, and the dash covers reviveDashDistance.
    /// </summary>
    public void Revive() {
        reviveFlag = true;
        deathDashFlag = false;
        if (reviveNotify != null)
        {
            reviveNotify();
        }

        countdownController.gameObject.SetActive(true);
        ResetPlayer();
        
        StartDash(dashData.reviveDashDistance);

    }


    /// <summary>
    /// DashPlayer moves the character back first. DoDeathDash then sets deathDashFlag and runs
    /// ResetPlayer before the dash, so when DashState exits it calls SetDeadState and NotifyDead
    /// and the run ends.
    /// </summary>
    public void DashOnDie() {

        reviveFlag = true;
        deathDashFlag = false;
        if (reviveNotify != null)
        {
            reviveNotify();
        }

        DashPlayer();
       
        DoDeathDash(dashData.dashDistance);
    }


    /// <summary>
    /// Victory cannot start in the middle of a dash or a jump. In those cases pendingVictory is set
    /// and the machine falls, and MoveState enters VictoryState after landing. Block nodes receive
    /// PlayerJump in every case.
    /// </summary>
    public void DoVictory()
    {
        ResetAnimation();
		petController.ChangeState("ActionState");

        blockNodeController.BroadcastMessage("PlayerJump", this, SendMessageOptions.DontRequireReceiver);

        if (IsDashing)
        {
            pendingVictory = true;  // 在状态更新中进行处理
            dashController.EndDash();
            hsm.ChangeState("FallingState", true);
        }
		else if (IsJumping)
		{
			pendingVictory = true;
			hsm.ChangeState("FallingState", true);
		}
        else
        {
            hsm.ChangeState("VictoryState", true);
        }
    }

    /// <summary>
    /// Dos the death dash.
    /// </summary>
    public void DoDeathDash(float distance) {
        reviveFlag = true;
        deathDashFlag = true;
        ResetPlayer();
        StartDash(distance);
    }

    /// <summary>
    /// Energy cost is the configured consumption times its scale. Example: 100 × 0.5 removes 50.
    /// The daily-challenge skill count goes up only when DataManager exists.
    /// </summary>
    public void DoSkill()
    {
        boostController.ChangeEnergy(-GameConfig.GetInstance().SkillEnergyConsume * GameConfig.GetInstance().GetFloatParameter(GameSettingItem.SkillEnergyConsumeScale));
        skillController.StartSkill();

        if (DataManager.GetInstance() != null)
        {
            ChallengeConditionData data = DataManager.GetInstance().challengeTaskData.conditionData;
            data.AddConditionData(DailyChallengeCondition.Done_SSkill, 1);
        }
    }

    public void ChangeToFloatState() {
        hsm.ChangeState("FloatState", false);
    }

    /// <summary>
    /// 是否处于隐身技能
    /// </summary>
    public bool InStealthStatus()
    {
        if (CharacterSkillManager.GetInstance() == null)
            return false;

        return CharacterSkillManager.GetInstance().HasStatus("StealthStatus");
    }

    /// <summary>
    /// A grounded press starts a normal jump. In the air, one extra jump is allowed unless a bumper
    /// or spline jump is running or the character is hurt. airJump is set before the state change
    /// so JumpState reads it on entry.
    /// </summary>
    void HandleJumpButton() {
		if (boostController.CurrentStateName == "ChargeState" || 
			CurrentStateName == "WaitReviveState" ||
			CurrentStateName == "VictoryState" ||
			CurrentStateName == "DeadState" ||
			CurrentStateName == "KnockBackState" || 
			IsDashing) 
		{
			return;
		}

        if (characterController.isGrounded)
        {
            hsm.ChangeState("JumpState", true);
        }
			// Allow double jump
		else if (!airJump && !bumperJump && !splineJump && CurrentStateName != "KnockBackState" && CurrentStateName != "HurtState")
        {
			airJump = true;
			hsm.ChangeState("JumpState", true);
		}
    }

    /// <summary>
    /// Turning boost on or off switches the knight, both animators, the speed-line effect and the
    /// pet's position and state together.
    /// </summary>
    public void SetBoost(bool enabled) {
        knight.SetBoost(enabled);
        if (enabled) {
            horseAnimator.SetBool("EndBoost", false);
            rootAnimator.SetBool("EndBoost", false);
            ScreenEffectManager.GetInstance().StartParticleEffect("SpeedLine");
            petController.SetHoverPosition(PetController.HoverPosition.Boost);
			petController.ChangeState("ChargeState");

        }
        else {
            horseAnimator.SetTrigger("EndBoost");
            rootAnimator.SetTrigger("EndBoost");
            ScreenEffectManager.GetInstance().StopParticleEffect("SpeedLine");
            petController.SetHoverPosition(PetController.HoverPosition.Default);
			petController.ChangeState("IdleState");
        }
    }

    /// <summary>
    /// The distance is stored in dashData before the state change, because DashingState reads
    /// dashData.dashDistance on entry.
    /// </summary>
    public void StartDash(float distance)
    {
        dashData.dashDistance = distance;
        hsm.ChangeState("DashState", true);
        if (AudioManager.GetInstance())
        {
            AudioManager.GetInstance().PlayAudio("ReviveDash");
        }
    }

    public void SetCharge() 
    {
        horseAnimator.SetTrigger("Charge");
        rootAnimator.SetTrigger("Charge");
        knight.ChangeState("BoostChargeState");
    }

    /// <summary>
    /// Ignored while dashing or dead. When already jumping, OnEnter is run again instead of
    /// changing state, so JumpState's exit does not run and clear the new bumperJump flag; the jump
    /// timer restarts with the new curves.
    /// </summary>
    public void DoBumperJump(Bumper.JumpData data) {

        if (IsDashing || IsDead) {
            return;
        }

        bumperJumpData = data;
		splineJump = false;
        bumperJump = true;
        // 无缝切换到Jump
        if (hsm.CurrentStateName == "JumpState")
        {
            hsm.CurrentState.OnEnter();
        }
        else
        {
            hsm.ForceChangeState("JumpState");
        }
    }

    /// <summary>
    /// A bolt-mode spline jump ends any boost first. The start parameter is 0 when snapToStartPoint
    /// is set, otherwise the nearest point on the spline. The body is placed on the spline, and
    /// Move(Vector3.zero) refreshes the controller's state at the new spot. When already jumping,
    /// OnEnter runs again and any pending state is dropped.
    /// </summary>
    public void DoSplineJump(SplineBumper.JumpData data) {

		if (IsDashing || IsDead || InFloatState) {
			return;
		}

		if (data.boltMode && boostController.IsBoosting) {
			boostController.EndBoost();
		}

		splineJumpData = data;
		splineJumpDirection = 1;

		if (!data.spline.IsInitialized) {
			GameDebug.LogWarning("Spline is not initialized", gameObject);
		}
		// 确定起点位置
		splineJumpTF = 0f;
		if (!data.snapToStartPoint) {
			splineJumpTF = data.spline.GetNearestPointTF(transform.position);
		}

		Vector3 splinePosition = data.spline.Interpolate(splineJumpTF);
		transform.position = splinePosition;
		characterController.Move(Vector3.zero);
        bumperJump = false;
		splineJump = true;

		if (data.cameraTrack) {
			CameraController.GetInstance().trackCameraEffect.EnableTrackY(data.trackSpringiness);
		}

        // 无缝切换到Jump
        if (hsm.CurrentStateName == "JumpState")
        {
            hsm.CurrentState.OnEnter();
            hsm.CleanPendingState();
        }
        else
        {
            hsm.ForceChangeState("JumpState");
        }
    }

	/// <summary>
	/// Replaces the remaining time instead of adding to it. Example: with 2 seconds left,
	/// SetInvincible(1) leaves 1. Only setColor starts the tint.
	/// </summary>
	public void SetInvincible(float time, bool setColor = false) {
        isInvincible = true;
        invincibleTimer = time;
        if (setColor)
        {
            knight.animationController.SetTrigger("StartColor");
            horseAnimator.SetTrigger("StartColor");
        }

    }

    /// <summary>
    /// Starts the current shift's run animations at the same point in their cycle as the root
    /// animator. Example: normalizedTime 3.25 gives 0.25, so all three animators restart a quarter
    /// of the way through the loop.
    /// </summary>
    public void SyncMoveAnimation()
    {
        int currentShift = boostController.Shift;
        string mountAnimation = boostController.shifts[currentShift].mountAnimation;
        AnimatorStateInfo rootState = rootAnimator.GetCurrentAnimatorStateInfo(0);

        float percent = rootState.normalizedTime % 1f;
		rootAnimator.Play(mountAnimation, 0, percent);
		horseAnimator.Play(mountAnimation, 0, percent);
        // change animation of knight
        string knightAnimation = boostController.shifts[currentShift].knightAnimation;
        knight.animationController.Play(knightAnimation, 0, percent);
    }

    /// <summary>
    /// Same phase-keeping switch as SyncMoveAnimation, but for the shift passed in.
    /// </summary>
    public void ShiftChanged(int shift)
    {
        // change animation of horse
        string mountAnimation = boostController.shifts[shift].mountAnimation;
        AnimatorStateInfo rootState = rootAnimator.GetCurrentAnimatorStateInfo(0);

        float percent = rootState.normalizedTime % 1f;
		rootAnimator.Play(mountAnimation, 0, percent);
		horseAnimator.Play(mountAnimation, 0, percent);
        // change animation of knight
        string knightAnimation = boostController.shifts[shift].knightAnimation;
        knight.animationController.Play(knightAnimation, 0, percent);
        if (enableDebug) {
            GameDebug.Log("Change move animation, new shift: " + shift, gameObject);
        }
    }

    /// <summary>
    /// Clears the jump and fall bools on all three animators and returns layer 2 of root and horse
    /// to "New State".
    /// </summary>
    void QuitJumpAnimation()
    {
		rootAnimator.SetBool("JumpUp", false);
		rootAnimator.SetBool("StartFall", false);
		rootAnimator.SetBool("EndFall", false);

		horseAnimator.SetBool("JumpUp", false);
		horseAnimator.SetBool("StartFall", false);
		horseAnimator.SetBool("EndFall", false);

        knight.animationController.SetBool("JumpUp", false);
        knight.animationController.SetBool("StartFall", false);
        knight.animationController.SetBool("EndFall", false);

        horseAnimator.Play("New State", 2);
        rootAnimator.Play("New State", 2);

        // 不恢复 KnightAnimator , 恢复将会导致执行awake操作
        if (knight.CurrentStateName == "IdleState")
        {
            knight.animationController.Play("New State", 1);
        }
    }

	/// <summary>
	/// Clears every state trigger that might still be pending, so an old trigger cannot fire a
	/// hurt, dead or dash clip later, and returns the extra layers to "New State". The horse also
	/// clears its colour triggers and layer 3.
	/// </summary>
	void ResetAnimation() {
		rootAnimator.ResetTrigger ("Hurt");
		rootAnimator.ResetTrigger ("Dead");
		rootAnimator.ResetTrigger ("JumpUp");
		rootAnimator.ResetTrigger ("StartFall");
		rootAnimator.ResetTrigger ("EndFall");
        rootAnimator.ResetTrigger ("KnockBack");
		rootAnimator.ResetTrigger ("Charge");
		rootAnimator.ResetTrigger ("EndBoost");
		rootAnimator.ResetTrigger ("StartDash");
		rootAnimator.ResetTrigger ("EndDash");
        rootAnimator.ResetTrigger ("SkillA");
        rootAnimator.ResetTrigger("StartFloat");
        rootAnimator.ResetTrigger("EndFloat");
        rootAnimator.Play("New State", 1);
		rootAnimator.Play ("New State", 2);

		horseAnimator.ResetTrigger ("Hurt");
		horseAnimator.ResetTrigger ("Dead");
		horseAnimator.ResetTrigger ("JumpUp");
		horseAnimator.ResetTrigger ("StartFall");
		horseAnimator.ResetTrigger ("EndFall");
		horseAnimator.ResetTrigger ("KnockBack");
		horseAnimator.ResetTrigger ("Charge");
		horseAnimator.ResetTrigger ("EndBoost");
		horseAnimator.ResetTrigger ("StartDash");
		horseAnimator.ResetTrigger ("EndDash");
        horseAnimator.ResetTrigger ("StartColor");
        horseAnimator.ResetTrigger ("EndColor");
        horseAnimator.ResetTrigger ("SkillA");
        horseAnimator.ResetTrigger("StartFloat");
        horseAnimator.ResetTrigger("EndFloat");
        horseAnimator.Play("New State", 1);
		horseAnimator.Play ("New State", 2);
        horseAnimator.Play("New State", 3);
    }

	/// <summary>
	/// The EndFall triggers are only sent while falling; a ground touch in any other state changes
	/// nothing here.
	/// </summary>
	public void TouchGround(Collider other) {
		if (enableDebug) {
            GameDebug.Log("TouchGround: " + other.name, gameObject);
        }

        if (CurrentStateName == "FallingState")
        {
			horseAnimator.SetTrigger("EndFall");
			rootAnimator.SetTrigger("EndFall");
            knight.animationController.SetTrigger("EndFall");
        }
    }

	/// <summary>
	/// Any listed state, boost or charge, bolt form, counter, either kind of invincibility, dash,
	/// skill, stealth or float cancels the hit completely. A shield absorbs it next. Otherwise the
	/// combo resets, the countdown drops by the damage and short invincibility with tint starts.
	/// </summary>
	void Damage(DamageArgs args) {

        if (CurrentStateName == "DeadState" || 
            CurrentStateName == "HurtState" || 
            CurrentStateName == "KnockBackState" || 
            CurrentStateName == "VictoryState" || 
            CurrentStateName == "WaitReviveState" ||
            boostController.CurrentStateName == "BoostState" || 
            boostController.CurrentStateName == "ChargeState" ||
			IsBoltForm ||
            knight.InCounterState || 
            isInvincible || 
            IsDashing ||
			invincibleStatus ||
            skillController.SkillEnabled ||
            InStealthStatus() ||
            InFloatState ) {
            return;
        }

        if (shieldEffect) {
            shieldEffect.HandleDamage();
            return;
        }

        float damage = AttackHelper.CalculateDamage(args);
        if (GameData.GetInstance() != null)
        {
            GameData.GetInstance().ResetComboNumber();
        }
        countdownController.ReduceTime(damage);
        if (damageHandler != null)
        {
            // Listeners receive the damage that the countdown controller recorded, not the value
            // from CalculateDamage.
            args.damage = countdownController._currentDamage;
            damageHandler(args);
        }
        if (enableDebug) {
            GameDebug.Log("Player get damage " + damage);
        }
        SetInvincible(invincibleTime, true);

        if(args.CheckDamageEffect(DamageEffect.KnockBack) && HintGUI.GetInstance())
        {
            HintGUI.GetInstance().PlayRedScreen();
        }

        if (CharacterInfoEffect.GetInstance())
        {
            CharacterInfoEffect.GetInstance().StartEffect();
        }

        // An empty countdown means death. A GPE hit with the GPE-reduction skill only adds its
        // effect and skips the hurt reaction. Otherwise the reaction is knockback, a tint only for
        // NoAnimation, the knight's hurt state in the air, or the full HurtState on the ground.
        if (countdownController.Countdown <= 0f) {

            hsm.ChangeState("DeadState", false);

        }else if(args.type == DamageType.GPE && 
            DataManager.GetInstance() && DataManager.GetInstance().playerInfo != null &&
            DataManager.GetInstance().playerInfo.HasSkillEffectType(SkillEffectType.GPEHurtReduced))
        {
            GameObject effect = ItemEffectManager.GetInstance().CreateItemEffect("GPEHurtEffect");
			itemEffectController.AddItemEffect(effect, null, EffectItemIcon.IconState.BothHintAndIcon);
        }else
        {
            if (args.CheckDamageEffect(DamageEffect.KnockBack)){
                hsm.ChangeState("KnockBackState", false);
            }else if (args.CheckDamageEffect(DamageEffect.NoAnimation)) {
                horseAnimator.SetTrigger("StartColor");
                knight.animationController.SetTrigger("StartColor");
                if (AudioManager.GetInstance()){
                    AudioManager.GetInstance().PlayAudio("PlayerHurt");
                }
            }else if(IsInAir) {
                knight.ChangeState("HurtState");
            }else {
                hsm.ChangeState("HurtState", false);
            }

            // MountRebound is rolled with the skill's probability, and its effect starts only when
            // the skill object also allows triggering; the start time is recorded with real time.
            if (DataManager.GetInstance() && DataManager.GetInstance().playerInfo != null && 
                DataManager.GetInstance().playerInfo.HasEquipSkill( EquipmentSkillObj.SkillType.MountRebound) &&
                GameHelper.TestProbability(DataManager.GetInstance().playerInfo.GetEquipSkillObj(EquipmentSkillObj.SkillType.MountRebound).SkillProbability))
            {
                DataManager.PlayerInfo player = DataManager.GetInstance().playerInfo;
                EquipmentSkillObj skillObj = player.GetEquipSkillObj(EquipmentSkillObj.SkillType.MountRebound);
                if (skillObj.CanTrigger)
                {
                    skillObj.startSkillTime = Time.realtimeSinceStartup;
                    GameObject effect = ItemEffectManager.GetInstance().CreateItemEffect("HurtBounceEffect");
					itemEffectController.AddItemEffect(effect, null, EffectItemIcon.IconState.BothHintAndIcon);
                }
            }

        }
    }

    /// <summary>
    /// Adds to the timer instead of replacing it. Example: two combos of 0.5 seconds give 1 second
    /// of slowed vertical motion.
    /// </summary>
    public void DoAirCombo() {
        jumpAttackTimer += jumpData.jumpAttackSlowDownDuration;
    }

    /// <summary>
    /// 做AirCombo 类跳跃
    /// </summary>
    public void DoAirJump() {
        airJump = true;
        hsm.ChangeState("JumpState", true);
    }

    /// <summary>
    /// 计算玩家下落位置
    /// </summary>
    /// <returns>下落位置</returns>
    public Vector3 GetProjectedPosition() {
        RaycastHit hit;
        bool detection = Physics.Raycast(transform.position, Vector3.down, out hit, Mathf.Infinity, dashData.groundLayerMask);
        if (detection) {
            return hit.point;
        }
        Vector3 pos = transform.position;
        pos.y = jumpStartHeight;
        return pos;
    }

    /// <summary>
    /// 设置玩家无敌状态
    /// </summary>
    public void SetInvincibleStatus(bool enabled) {

        invincibleStatus = enabled; 

        if(invincibleStatus){
            GameHelper.PlayFx(invincibleStatusData.statusFx);
            if (CurrentStateName == "MoveState"){
                GameHelper.PlayFx(invincibleStatusData.moveFx);
            }

            invincibleStatusData.attackBox.gameObject.SetActive(true);
            invincibleStatusData.attackBox.GetComponent<Rigidbody>().WakeUp();
        }else{
            GameHelper.StopFx(invincibleStatusData.statusFx);
            GameHelper.StopFx(invincibleStatusData.moveFx);

            invincibleStatusData.attackBox.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Bolt mode hides the horse and knight models and uses the bolt effect and attack box instead;
    /// the effect's rotation is reset so JumpState can aim it along the spline.
    /// </summary>
    public void SetBoltMode(bool enabled) {
		if (enabled) {
			jumpData.boltFx.transform.rotation = Quaternion.identity;
			GameHelper.PlayFx(jumpData.boltFx);
			jumpData.boltAttackBox.gameObject.SetActive(true);
			jumpData.boltAttackBox.GetComponent<Rigidbody>().WakeUp();

			EnableModel(false);

		} else {
			GameHelper.StopFx(jumpData.boltFx);
            GameHelper.PlayFx(jumpData.boltEndFx);

			jumpData.boltAttackBox.gameObject.SetActive(false);

			EnableModel(true);
		}
	}

	/// <summary>
	/// After the models are shown or hidden, the knight's attack speed is applied again.
	/// </summary>
	public void EnableModel(bool enabled) {
		horseAnimator.gameObject.SetActive(enabled);
		knight.animationController.gameObject.SetActive(enabled);
        knight.SetAttackSpeed();
	}

	/// <summary>
	/// Teleports the character: an active dash is ended first, the motion flags and movement are
	/// cleared, running restarts at the initial speed and the machine falls from the new spot.
	/// Health and energy are not changed.
	/// </summary>
	public void SetPosition(Vector3 position) {
        if (IsDashing) {
            dashController.EndDash();
        }
		transform.position = position;

		hurtKnockback = false;
		deadKnockback = false;
		bumperJump = false;
		splineJump = false;
		airJump = false;
		pendingMovementX = 0f;
		movementX = 0f;

		skillController.StopSkill();
		knight.ResetKnight();
		DestroyAttachedEnemy();
		boostController.StartMove(boostController.initialSpeed);
		hsm.ChangeState("FallingState", true);

        if (BackgroundManager.GetInstance())
        {
            BackgroundManager.GetInstance().ResetBackground();
        }

        CameraController.GetInstance().trackCameraEffect.SnapTarget();
        CameraController.GetInstance().ResetEffect();
	}

	/// <summary>
	/// 调试窗口
	/// </summary>
	private void DebugWindow(int id) {
		GUILayout.BeginVertical();
		GUILayout.BeginHorizontal();
		{
			GUILayout.Label("State");
			GUILayout.Label(hsm.CurrentStateName);
			GUILayout.FlexibleSpace();
			GUILayout.Label("Knight State");
			GUILayout.Label(knight.CurrentStateName);
		}
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		{
            if(GUILayout.Button("Idle")) { 
                boostController.StopMove();
                hsm.ChangeState("IdleState", true); 
            }
            if (GUILayout.Button("Hurt")) {
                DamageArgs args = new DamageArgs(DamageType.GPE, 1.0f);
                Damage(args);
            }
			if (GUILayout.Button("KB")) {
                DamageArgs args = new DamageArgs(DamageType.GPE, 1.0f, DamageEffect.KnockBack);
                Damage(args);
            }
            if (GUILayout.Button("Dead")) {
                hsm.ChangeState("DeadState", true); 
            }
            if (GUILayout.Button("Jump")) { 
                HandleJumpButton(); 
            }
            if (GUILayout.Button("Attack")) { 
                knight.Attack(); 
            }
			if (GUILayout.Button("JA")) { 
				knight.ChangeState("JumpAttackState");
			}
			if (GUILayout.Button("Counter")) { 
				knight.CounterAttack(); 
			}
            if (GUILayout.Button("Shoot")) { 
                knight.Shoot(); 
            }
            if (GUILayout.Button("Boost")) {
				boostController.StartBoost(global::BoostController.BoostType.Normal);
			}
            if (GUILayout.Button("Dash")) {
                StartDash(100);
            }
            if (GUILayout.Button("Skill")) {
                DoSkill();
            }

            if (GUILayout.Button("Float"))
            {
                ChangeToFloatState();
            }


            if (GUILayout.Button("Invincible")) {
                SetInvincibleStatus( !invincibleStatus );
            }

        }
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		{
			GUILayout.Label("Speed");
			GUILayout.Label(speed.ToString("F02"));
			GUILayout.Label("JumpMotion");
			GUILayout.Label(InJumpMotion.ToString());
			GUILayout.Label("BumperJump");
			GUILayout.Label(IsBumperJump.ToString());
			GUILayout.Label("In Air");
			GUILayout.Label(IsInAir.ToString());
        }
        GUILayout.EndHorizontal();

        knight.DrawGUI();

		GUILayout.EndVertical();
	}

	/// <summary>
	/// 一个角色动作的数据
	/// </summary>
	[Serializable]
	public class MotionData
	{
		/// <summary>
		/// Speeds are curve(t) × scale, where t is the state's timer divided by duration.
		/// </summary>
		public AnimationCurve xSpeed;

		public float xScale;

		public AnimationCurve ySpeed;

		public float yScale;

		public float duration;
	}

	/// <summary>
    /// Dash 过程中相关的参数
    /// </summary>
	[Serializable]
	public class DashData
	{
        /// <summary>
        /// Dash 开始之前的速度
        /// </summary>
		public AnimationCurve speedX;

		/// <summary>
		/// Multiplies speedX; PreDashState uses the result only when it is faster than the speed at
		/// dash start.
		/// </summary>
		public float speedXScale;

        /// <summary>
        /// Dash 相对 Y 轴的高度
        /// </summary>
        public AnimationCurve positionY;

        /// <summary>
        /// Multiplies positionY; the result is added to the height at dash start.
        /// </summary>
        public float positionYScale;

        /// <summary>
        /// 角色变大的过程中相对原来大小的需要增加的倍数
        /// </summary>
        public AnimationCurve startScale;

        /// <summary>
        /// Scale during pre-dash is curve × factor + 1. Example: curve 0.5 with factor 2 gives
        /// scale 2; DashState's exit sets it back to 1.
        /// </summary>
        public float startScaleFactor;

        /// <summary>
        /// Pre Dash 持续的时间
        /// </summary>
        public float preDashDuration;

        /// <summary>
        /// 骑士的播放动画
        /// </summary>
        public string dashAnimation = "airboost_2x";

        /// <summary>
        /// 攻击盒子
        /// </summary>
		public ContinuousAttack attackBox;

        /// <summary>
        /// 释放的特效 仅在 Pre Dash 过程中出现
        /// </summary>
		public GameObject releaseFx;

        /// <summary>
        /// Played by DashingState on entry and stopped on exit.
        /// </summary>
        public GameObject dashFx;

        /// <summary>
        /// 检测地面
        /// </summary>
        public Vector3 detectionOffset;

        /// <summary>
        /// 生成云雾的位置
        /// </summary>
        public Vector3 cloudOffset;

        /// <summary>
        /// 云雾的prefab
        /// </summary>
        public GameObject cloudPrefab;

        /// <summary>
        /// Length of the downward ray cast when a dash ends; with no ground within it, a cloud is
        /// spawned under the character.
        /// </summary>
        public float maxDepth;

        /// <summary>
        /// Also used by GetProjectedPosition.
        /// </summary>
        public LayerMask groundLayerMask;

        /// <summary>
        /// Enabled in place of the main collider during dash and float.
        /// </summary>
        public Collider dashCollider;

        /// <summary>
        /// Spawned at the character's position when a dash ends.
        /// </summary>
        public GameObject explosionPrefab;
        /// <summary>
        /// 如果是复活重冲，那么运动的距离
        /// </summary>
        public float reviveDashDistance;

        /// <summary>
        /// 运动距离
        /// </summary>
        internal float dashDistance;
	}

	/// <summary>
	/// 跳跃过程中的参数
	/// </summary>
	[Serializable]
	public class JumpData
	{
        /// <summary>
        /// 跳跃时Y的速度曲线
        /// </summary>
        public AnimationCurve jumpSpeedCurve;

		/// <summary>
		/// 跳跃时Y的速度
		/// </summary>
		public float jumpSpeedScale;
        
        /// <summary>
        /// Used in place of jumpSpeedScale when the jump is an air jump.
        /// </summary>
        public float airJumpSpeedScale;

		/// <summary>
		/// 跳跃时子弹时间的持续时间
		/// </summary>
        public float jumpAttackSlowDownDuration;
		
		/// <summary>
		/// 超过该时间后开始检测接触地面
		/// </summary>
		public float groundDetectionTime;

        /// <summary>
        /// 跳跃持续的时间
        /// </summary>
		public float jumpDuration;

		/// <summary>
		/// 跳跃攻击时子弹时间的倍数
		/// </summary>
		public float jumpAttackTimeScale = 0.3f;

        /// <summary>
        /// bolt跳跃时的攻击盒子
        /// </summary>
		public AttackBox boltAttackBox;

        /// <summary>
        /// 开始跳跃时生成的特效
        /// </summary>
		public GameObject jumpFx;

        /// <summary>
        /// Played in place of jumpFx when the jump is an air jump.
        /// </summary>
        public GameObject airJumpFx;

        /// <summary>
        /// 贯穿跳跃时放的特效
        /// </summary>
		public GameObject boltFx;
        /// <summary>
        /// Played when bolt mode ends.
        /// </summary>
        public GameObject boltEndFx;
	}

	/// <summary>
	/// Settings for the invincible status set by SetInvincibleStatus.
	/// </summary>
	[Serializable]
	public class InvincibleStatusData
	{
		/// <summary>
		/// 攻击盒子
		/// </summary>
		public AttackBox attackBox;

		/// <summary>
		/// 状态中移动特效
		/// </summary>
		public GameObject moveFx;

		/// <summary>
		/// 开始无敌状态的特效
		/// </summary>
		public GameObject statusFx;
	}

	/// <summary>
	/// Settings for FloatState and for Kill.
	/// </summary>
	[Serializable]
	public class FloatData
	{
		/// <summary>
		/// 结束浮游时的特效
		/// </summary>
		public GameObject breakFx;

		/// <summary>
		/// 浮游过程中的特效 携带守护效果
		/// </summary>
		public GameObject shieldFxPrefab;

		/// <summary>
		/// 浮游过程中冲撞时产生的爆炸特效
		/// </summary>
		public GameObject explosionPrefab;

		/// <summary>
		/// 浮游状态下阻挡伤害的比例
		/// </summary>
		[Range(0f, 1f)]
		public float damagePercentage = 0.3f;

		/// <summary>
		/// 浮游至少要走的距离
		/// </summary>
		public float minDistance = 20f;

		/// <summary>
		/// 预备阶段的速度
		/// </summary>
		public float upSpeed = 10f;
	
        /// <summary>
        /// 结束浮游状态之后的无敌时间
        /// </summary>
		public float invincibleTime = 2f;
	}

	/// <summary>
	/// 默认站立
	/// </summary>
	class IdleState : State<MainCharacter> {

		/// <summary>
		/// Stops running and passes the now-stopped speed to all three animators.
		/// </summary>
		public IdleState(MainCharacter owner, HierarchicalStateMachine hsm) : base(owner, hsm) {
		}
		
		public override void OnEnter() {
			owner.boostController.StopMove();
            owner.horseAnimator.SetFloat("Speed", owner.boostController.Speed);
            owner.rootAnimator.SetFloat("Speed", owner.boostController.Speed);
            owner.knight.animationController.SetFloat("Speed", owner.boostController.Speed);
		}
	}
	
	/// <summary>
	/// 结算
	/// </summary>
	class VictoryState : State<MainCharacter> {

		/// <summary>
		/// The health countdown is paused so the result screen cannot drain it.
		/// </summary>
		public VictoryState(MainCharacter owner, HierarchicalStateMachine hsm) : base(owner, hsm) {
		}
		
		public override void OnEnter() {
			owner.ResetAnimation();
            owner.knight.ChangeState("VictoryState");
			owner.countdownController.PauseTimer(true);
		}
	}

	/// <summary>
	/// 正常移动
	/// </summary>
	class MoveState : State<MainCharacter> {

		/// <summary>
		/// Falling needs two ungrounded frames in a row, so one missed ground contact does not
		/// start a fall; frames with zero deltaTime are ignored.
		/// </summary>
		private bool lastGrounded;

		public MoveState(MainCharacter owner, HierarchicalStateMachine hsm) : base(owner, hsm) {
		}
		
		/// <summary>
		/// Landing clears airJump, so the next air jump becomes available again.
		/// </summary>
		public override void OnEnter() {

            owner.airJump = false;

			owner.boostController.EnableSmoke(true);

			lastGrounded = owner.characterController.isGrounded;
			if (owner.EnterMoveState != null) {
				owner.EnterMoveState(owner.gameObject);
			}

			owner.SyncMoveAnimation();

            if (owner.invincibleStatus){
                GameHelper.PlayFx(owner.invincibleStatusData.moveFx);
            }

			owner.petController.SetHoverPosition(PetController.HoverPosition.Default);
        }

		public override void OnExit() {
            owner.boostController.EnableSmoke(false);
            if (owner.invincibleStatus){
                GameHelper.StopFx(owner.invincibleStatusData.moveFx);
            }
        }

		public override void Update() {

			// 判断掉落
			if (!owner.characterController.isGrounded && !lastGrounded && Time.deltaTime != 0) {
				hsm.ChangeState("FallingState", true);
			}

			// 结算剩余时间 （若持续受攻击会触发）
			if (owner.countdownController.gameObject.activeSelf && owner.countdownController.Countdown <= 0f) {
				hsm.ChangeState("DeadState", false);
			}

			if (owner.pendingVictory) {
				hsm.ChangeState("VictoryState", false);
			}
 
            lastGrounded = owner.characterController.isGrounded;
		}
	}

	/// <summary>
	/// 处于下落状态 准备着陆
	/// </summary>
	class FallingState : State<MainCharacter> {

		/// <summary>
		/// FallingState is the starting state and follows every jump, dash or teleport. It ends
		/// only on ground contact below, and its exit clears fallingAfterJump.
		/// </summary>
		public FallingState(MainCharacter owner, HierarchicalStateMachine hsm) : base(owner, hsm) {
		}
		
		public override void OnEnter() {
			owner.horseAnimator.SetTrigger("StartFall");
			owner.rootAnimator.SetTrigger("StartFall");

            // The knight's fall trigger is only sent when the knight is idle, so a running knight
            // action is not interrupted.
            if (owner.knight.CurrentStateName == "IdleState")
            {
                owner.knight.animationController.SetTrigger("StartFall");
            }

			// one-time attack
			if (owner.airJump && owner.airJumpNotify != null) {
				owner.airJumpNotify();
			}
		}

        public override void OnExit() {
            owner.fallingAfterJump = false;
            owner.horseAnimator.SetTrigger("EndFall");
			owner.rootAnimator.SetTrigger("EndFall");
            owner.knight.animationController.SetTrigger("EndFall");
        }

		public override void Update() {

			// 检测到接触地面
			CollisionFlags flags = owner.characterController.collisionFlags;
			// Uses the collision flags of the last Move, which Update has already applied this
			// frame.
			if ((flags & CollisionFlags.CollidedBelow) != 0) {
				owner.QuitJumpAnimation();
				
				hsm.ChangeState("MoveState", true);
            }
		}

	}

	/// <summary>
	/// 跳跃
	/// </summary>
	class JumpState : State<MainCharacter> {

		/// <summary>
		/// Time into the jump; it runs slower during an air combo.
		/// </summary>
		private float timer;

		public JumpState(MainCharacter owner, HierarchicalStateMachine hsm) : base(owner, hsm) {
		}

		public override void OnEnter() {

			timer = 0f;
            owner.fallingAfterJump = false;

            // An air jump keeps the first take-off height, so InJumpMotion and
            // GetProjectedPosition still use the height where the ground jump began.
            if (owner.airJump == false) {
              owner.jumpStartHeight = owner.transform.position.y;
            }

			owner.jumpSpeed = 0f;
            owner.jumpAttackTimer = 0f;

            // The knight's attack is cancelled unless boosting, charging or the attack is
            // disabled.
            if (!owner.boostController.IsBoosting && !owner.knight.IsCharging && !owner.knight.DisableAttack)
            {
                owner.knight.CancelAttack();
            }

			owner.QuitJumpAnimation();
			owner.horseAnimator.SetTrigger ("JumpUp");
			owner.rootAnimator.SetTrigger ("JumpUp");

            if ( ! owner.boostController.IsBoosting )
            { 
                owner.knight.animationController.SetTrigger ("JumpUp");
            }

		    owner.blockNodeController.BroadcastMessage("PlayerJump", owner, SendMessageOptions.DontRequireReceiver);

			if (owner.airJump) {
				GameHelper.PlayFx(owner.jumpData.airJumpFx);
			} else {
				GameHelper.PlayFx(owner.jumpData.jumpFx);
			}

			// 检测到是螺栓跳跃
			if (owner.splineJump && owner.splineJumpData.boltMode) {
				owner.SetBoltMode(true);
			}

            if (AudioManager.GetInstance() && !owner.splineJump )
            {
                if (owner.airJump)
                {
                    AudioManager.GetInstance().PlayRandomJumpAudio();
                }else
                {
                    AudioManager.GetInstance().PlayRandomJumpAudio();
                }
            }

            if (DataManager.GetInstance() != null)
            {
                ChallengeConditionData data = DataManager.GetInstance().challengeTaskData.conditionData;
                data.AddConditionData(DailyChallengeCondition.Done_JumpCount, 1);

                if (owner.airJump)
                {
                    data.AddConditionData(DailyChallengeCondition.Done_AirJumpCount, 1);
                }
            }

			owner.petController.SetHoverPosition(PetController.HoverPosition.Jump);
		}

		/// <summary>
		/// Leaving the jump in any way clears both special jump flags, ends bolt mode and stops the
		/// vertical camera tracking a spline jump turned on.
		/// </summary>
		public override void OnExit() {
			if (owner.splineJump) {
				if (owner.splineJumpData.boltMode) {
					owner.SetBoltMode(false);
				}

				CameraController.GetInstance().trackCameraEffect.DisableTrackY();

			}
			owner.bumperJump = false;
			owner.splineJump = false;
			owner.jumpSpeed = 0f;
		}

		public override void Update() {

			// An air combo slows the jump clock too, so the jump curves stretch in step with the
			// slowed vertical motion.
			if (owner.jumpAttackTimer > 0) {
				timer += Time.deltaTime * owner.jumpData.jumpAttackTimeScale;
			} else {
				timer += Time.deltaTime;
			}

			float t = 0f;

			if (owner.splineJump) {

				SplineBumper.JumpData data = owner.splineJumpData;
				Vector3 value = data.spline.InterpolateUserValue(owner.splineJumpTF, 0);
				// The spline's user value gives x speed per second; multiplied by the frame time
				// it becomes the distance to move along the spline.
				float startX = value.x * Time.deltaTime;

                // Clamping holds the parameter at 1 at the end of the spline, which the equality
                // check below uses to end the jump.
                Vector3 newPoint = data.spline.MoveBy(ref owner.splineJumpTF,
                                                      ref owner.splineJumpDirection, 
                                                      startX, CurvyClamping.Clamp, 0.1f);

                //calculate move speed
                if (Mathf.Approximately(Time.deltaTime, 0f))
                {
                    owner.splineJumpMoveSpeed = 0f;
                }else
                {
                    owner.splineJumpMoveSpeed = (newPoint.x - owner.transform.position.x) / Time.deltaTime;
                }
                Vector3 dir = newPoint - owner.transform.position;

                owner.transform.position = newPoint;
				owner.characterController.Move(Vector3.zero);

				if (owner.splineJumpTF == 1f) {
					hsm.ChangeState("FallingState", true);
				}

				if (owner.splineJumpData.boltMode) {
					Vector3 dirNorm = dir.normalized;
					Quaternion rotation = Quaternion.FromToRotation(Vector3.right, dirNorm);
					owner.jumpData.boltFx.transform.rotation = rotation;
				}

			} else if (owner.bumperJump) {
				// A bumper jump always falls once its duration is over, and can land early only
				// after groundDetectionTime.
				t = timer / owner.bumperJumpData.duration;
				t = Mathf.Clamp01(t);
				owner.jumpSpeed = owner.bumperJumpData.ySpeed.Evaluate(t) * owner.bumperJumpData.yScale;
				owner.bumperJumpMoveSpeed = owner.bumperJumpData.xSpeed.Evaluate(t) * owner.bumperJumpData.xScale;

				if (timer > owner.bumperJumpData.duration) {
					hsm.ChangeState("FallingState", true);
                }else if (timer > owner.jumpData.groundDetectionTime){
					ToMoveState();
				}

			} else {
				t = timer / owner.jumpData.jumpDuration;
				t = Mathf.Clamp01 (t);
				// A normal jump that times out sets fallingAfterJump before falling, so
				// InJumpMotion stays true while the body is above the take-off height.
				float ratio = owner.airJump ? owner.jumpData.airJumpSpeedScale : owner.jumpData.jumpSpeedScale ;
				owner.jumpSpeed = owner.jumpData.jumpSpeedCurve.Evaluate(t) * ratio;

				if (timer > owner.jumpData.jumpDuration) {
                    owner.fallingAfterJump = true;
                    hsm.ChangeState("FallingState", true);
                }else if (timer > owner.jumpData.groundDetectionTime){
                    ToMoveState();
				}
			}
		}

		/// <summary>
		/// Lands straight into MoveState when the last Move touched something below.
		/// </summary>
		private void ToMoveState() {
			// 检测到接触地面
			CollisionFlags flags = owner.characterController.collisionFlags;
			if ((flags & CollisionFlags.CollidedBelow) != 0) {
				owner.QuitJumpAnimation();
				
				hsm.ChangeState("MoveState", true);
			}
		}

	}

	/// <summary>
	/// 受小伤害时的状态
	/// </summary>
	class HurtState : State<MainCharacter> {

		private float timer;

		public HurtState(MainCharacter owner, HierarchicalStateMachine hsm) : base(owner, hsm) {
		}
		
		/// <summary>
		/// Runs camera shake, hurt and tint triggers, the knight's hurt state and the hurt sound;
		/// no knockback motion is involved.
		/// </summary>
		public override void OnEnter() {
			timer = 0f;

			// camera shake
            CameraController.GetInstance().cameraShake.StartCameraShake(owner.hurtShake);

			// 受击动画
			owner.horseAnimator.SetTrigger("Hurt");
			owner.rootAnimator.SetTrigger("Hurt");
			owner.horseAnimator.SetTrigger("StartColor");
			owner.knight.ChangeState("HurtState");

            if (AudioManager.GetInstance())
            {
                AudioManager.GetInstance().PlayAudio("PlayerHurt");
            }
		}

		public override void Update() {

			timer += Time.deltaTime;

			// 受击硬直
			if (timer > owner.hurtDuration) {
				hsm.ChangeState("MoveState", true);
			}
		}
	}

	/// <summary>
	/// 击退状态
	/// </summary>
	class KnockBackState : State<MainCharacter> {

		private float timer;
		/// <summary>
		/// The running speed saved at entry, so the exit can restart running at that speed after
		/// StopMove.
		/// </summary>
		private float restoreSpeed;

		public KnockBackState(MainCharacter owner, HierarchicalStateMachine hsm) : base(owner, hsm) {
		}
		
		/// <summary>
		/// Setting hurtKnockback makes Update move the body with knockbackMoveSpeed, which this
		/// state's Update fills in from the curves.
		/// </summary>
		public override void OnEnter() {
            CameraController.GetInstance().cameraShake.StartCameraShake(owner.kbShake);
			owner.knight.ChangeState("KnockBackState");
			owner.ResetAnimation();

			timer = 0f;
			owner.hurtKnockback = true;
			owner.horseAnimator.SetTrigger("KnockBack");
			owner.rootAnimator.SetTrigger("KnockBack");
			owner.horseAnimator.SetTrigger("StartColor");
			owner.blockNodeController.BroadcastMessage("PlayerJump", owner, SendMessageOptions.DontRequireReceiver);
			restoreSpeed = owner.boostController.GetRestoreSpeed();
            owner.boostController.StopMove();
			owner.petController.SetHoverPosition(PetController.HoverPosition.Hurt);

            if (AudioManager.GetInstance())
            {
                AudioManager.GetInstance().PlayAudio("KnockBackHurt");
            }
        }
		
		/// <summary>
		/// The exit restarts running, stops the vertical push and gives invincibility with tint, so
		/// a second hit cannot land at once.
		/// </summary>
		public override void OnExit() {
			owner.boostController.StartMove(restoreSpeed);
			owner.hurtKnockback = false;
			owner.jumpSpeed = 0f;
            owner.SetInvincible(owner.invincibleTime, true);
            owner.knight.ChangeState("IdleState");
		}

		public override void Update() {

			timer += Time.deltaTime;
			// Example: duration 0.5 and timer 0.25 give t = 0.5; speed is curve(0.5) × scale. t
			// goes past 1 in the last frame before the state changes.
			float t = timer / owner.knockBack.duration;
			float moveX = owner.knockBack.xSpeed.Evaluate(t) * owner.knockBack.xScale;
			float moveY = owner.knockBack.ySpeed.Evaluate(t) * owner.knockBack.yScale;
			owner.knockbackMoveSpeed = moveX;
			owner.jumpSpeed = moveY;

			if (timer > owner.knockBack.duration) {
				hsm.ChangeState("MoveState", true);
				return;
			}
		}
	}

	/// <summary>
	/// 死亡状态
	/// </summary>
	class DeadState : State<MainCharacter> {

		private float timer = 0;

		public DeadState(MainCharacter owner, HierarchicalStateMachine hsm) : base(owner, hsm) {

        }

		/// <summary>
		/// Sets deadKnockback so Update moves the body along the death curves, stops running and
		/// plays the death cue that matches the actor's configured sex; other values play no voice.
		/// </summary>
		public override void OnEnter() {
            owner.ResetAnimation();
            owner.knight.ChangeState("DeadState");
			owner.horseAnimator.SetTrigger("Dead");
			owner.rootAnimator.SetTrigger("Dead");
			owner.boostController.StopMove();
			timer = 0f;
			owner.deadKnockback = true;

            if (AudioManager.GetInstance())
            {
                AudioManager.GetInstance().PlayAudio("Dead");
            }

            if (GameData.GetInstance()){
                GameData.GetInstance().HintInfor = HintController.HintType.Hp_Exhausted;
            }

            int actorId = (int)LocalMode.Instance.playerInfo.Actor;
            string sex = ActorConfigHelper.Instance.Get((uint)actorId).Sex;
            switch (sex)
            {
                case "man":
                    AudioController.Instance.PlaySound(AudioController.SoundType.man_die);
                    break;
                case "woman":
                    AudioController.Instance.PlaySound(AudioController.SoundType.G_die);
                    break;
                default:
                    break;
            }
        }

		public override void OnExit() {
			owner.deadKnockback = false;
		}

		public override void Update() {

			timer += Time.deltaTime;
			float t = timer / owner.deadMotion.duration;
			float moveX = owner.deadMotion.xSpeed.Evaluate(t) * owner.deadMotion.xScale;
			float moveY = owner.deadMotion.ySpeed.Evaluate(t) * owner.deadMotion.yScale;
			owner.knockbackMoveSpeed = moveX;
			owner.jumpSpeed = moveY;

			if (timer > owner.deadMotion.duration) {
				hsm.ChangeState("WaitReviveState", true);
            }

        }

    }

    /// <summary>
    /// 等待复活
    /// </summary>
    class WaitReviveState : State<MainCharacter> {

        /// <summary>
        /// Its entry runs NotifyDead, which either schedules an automatic revive or ends the run.
        /// </summary>
        public WaitReviveState(MainCharacter owner, HierarchicalStateMachine hsm) : base(owner, hsm) {
        }

        public override void OnEnter() {
            owner.NotifyDead();
        }
    }

    /// <summary>
    /// Moves the body in a straight line to the nearest point of the dash path at the current
    /// running speed. Example: 5 units at speed 10 take 0.5 seconds. After that it enters the
    /// floating substate.
    /// </summary>
    class PreFloatState : State<MainCharacter> {
		private float timer;
		private float duration;
		private Vector3 sourcePosition;
		private Vector3 targetPosition;
        public PreFloatState(MainCharacter owner, HierarchicalStateMachine hsm) : base(owner, hsm) {
        }
        public override void OnEnter() {
			timer = 0f;

			sourcePosition = owner.transform.position;
			targetPosition = owner.dashController.GetNearestPoint(owner.transform.position);
			float distance = Vector3.Distance(sourcePosition, targetPosition);
			if (Mathf.Approximately(distance, 0)) {
				duration = 0f;
			} else {
				duration = distance / owner.speed;
			}

			if (owner.enableDebug) {
				GameDebug.Log(string.Format("PreFloat distance: {0}, duration: {1}", distance, duration));
			}

			if (AudioManager.GetInstance()) {
				AudioManager.GetInstance().PlayAudio("PlayerPreFloat");
			}
        }

		public override void Update() {

			timer += Time.deltaTime;
			float t = timer / duration;

			Vector3 position = Vector3.Lerp(sourcePosition, targetPosition, t);
			owner.transform.position = position;

			if (timer >= duration) {
				hsm.ChangeState("FloatState::FloatingState", true);
			}
        }

    }

    /// <summary>
    /// Uses the dash controller to travel at least minDistance and falls when the controller turns
    /// off; leaving early ends the dash.
    /// </summary>
    class FloatingState : State<MainCharacter> {
        public FloatingState(MainCharacter owner, HierarchicalStateMachine hsm) : base(owner, hsm) {
        }

        public override void OnEnter() {
            owner.dashController.StartDash(owner.floatData.minDistance);
        }

        public override void OnExit() {
            if (owner.dashController.EnabledFlag) {
                owner.dashController.EndDash();
            }
        }

        public override void Update() {
			if (!owner.dashController.EnabledFlag) {
				hsm.ChangeState("FallingState", true);
			}
		}
    }

    /// <summary>
    /// Composite float state: PreFloatState first, then FloatingState. Its entry swaps to the dash
    /// collider, resets animations, starts the float triggers and attaches a shield effect.
    /// </summary>
    class FloatState : CompositeState<MainCharacter> {
        private GameObject shieldObject;

        public FloatState(MainCharacter owner, HierarchicalStateMachine hsm) : base(owner, hsm) {
            
            List<IState> states = new List<IState>();

            states.Add(new PreFloatState(owner, hsm));
            states.Add(new FloatingState(owner, hsm));
            Init(states, "PreFloatState");
        }

        public override void OnEnter() {
            // base.OnEnter runs first here, so the substate's entry happens before the collider
            // swap and the animation triggers below.
            base.OnEnter();

            owner.GetComponent<Collider>().enabled = false;
            owner.dashData.dashCollider.enabled = true;
            owner.GetComponent<Rigidbody>().WakeUp();

            owner.ResetAnimation();
            owner.knight.ResetAnimation();

            owner.horseAnimator.SetTrigger("StartFloat");
            owner.horseAnimator.ResetTrigger("EndFloat");

            owner.rootAnimator.SetTrigger("StartFloat");
            owner.rootAnimator.ResetTrigger("EndFloat");

            owner.knight.animationController.SetTrigger("StartFloat");
            owner.knight.animationController.ResetTrigger("EndFloat");
            
            shieldObject = GameObject.Instantiate(owner.floatData.shieldFxPrefab);
            // The prefab's own position is kept as an offset from the character.
            shieldObject.transform.position += owner.transform.position;
            shieldObject.transform.parent = owner.transform;
        }

		/// <summary>
		/// The exit swaps the colliders back, removes the shield, plays the break and explosion
		/// effects and grants floatData.invincibleTime seconds of invincibility with tint.
		/// </summary>
		public override void OnExit() {

            owner.GetComponent<Collider>().enabled = true;
            owner.dashData.dashCollider.enabled = false;
            owner.GetComponent<Rigidbody>().WakeUp();

			owner.horseAnimator.SetTrigger("EndFloat");
			owner.rootAnimator.SetTrigger("EndFloat");
			owner.knight.animationController.SetTrigger("EndFloat");

            if (shieldObject) {
                GameObject.Destroy(shieldObject);
                shieldObject = null;
            }
            
            GameHelper.PlayFx(owner.floatData.breakFx);

            GameObject explosion = GameObject.Instantiate(owner.floatData.explosionPrefab);
            explosion.transform.position += owner.transform.position;

            if (AudioManager.GetInstance()) {
                AudioManager.GetInstance().PlayAudio("PlayerFloatOver");
            }

            owner.SetInvincible(owner.floatData.invincibleTime, true);
        }
    }

    /// <summary>
    /// Wind-up before a normal dash. A revive dash skips it on its first update. Otherwise it
    /// pushes forward at no less than the speed at dash start, sets height from the curve above the
    /// start height and grows the character.
    /// </summary>
    class PreDashState : State<MainCharacter> {
		private float timer;
		private float startY;
        private float currentSpeed;

        public PreDashState(MainCharacter owner, HierarchicalStateMachine hsm) : base(owner, hsm) {

        }

		public override void OnEnter() {
            timer = 0f;
            currentSpeed = owner.boostController.Speed;
			startY = owner.transform.position.y;

            if (!owner.reviveFlag) {
				owner.pegasusAnimator.SetTrigger("StartDash");
				owner.rootAnimator.SetTrigger("StartDash");
				owner.knight.animationController.SetTrigger("StartDash");

                CameraController.GetInstance().motionCameraEffect.Play(owner.normalDashCameraMotion);
                owner.normalDashTimeController.StartSlowdown();
            }

            owner.blockNodeController.BroadcastMessage("PlayerJump", owner, SendMessageOptions.DontRequireReceiver);
            GameHelper.PlayFx(owner.dashData.releaseFx);
		}

		public override void Update() {

            if (owner.reviveFlag) {
                hsm.ChangeState("DashState::DashingState", true);
                return;
            }

			timer += Time.deltaTime;
			float t = timer / owner.dashData.preDashDuration;

			float speedX = owner.dashData.speedX.Evaluate(t) * owner.dashData.speedXScale;
			float positionY = owner.dashData.positionY.Evaluate(t) * owner.dashData.positionYScale;

            // Example: a curve speed of 8 against a running speed of 12 keeps 12, so the wind-up
            // never slows the character down.
            if (speedX > currentSpeed) {
                owner.dashSpeed = speedX;
            }else {
                owner.dashSpeed = currentSpeed;
            }
            
			Vector3 position = owner.transform.position;
			position.x += owner.dashSpeed * Time.deltaTime;
			position.y = startY + positionY;
			owner.transform.position = position;

            float startScale = owner.dashData.startScale.Evaluate(t) * owner.dashData.startScaleFactor + 1f;
            owner.transform.localScale = Vector3.one * startScale;

			if (timer > owner.dashData.preDashDuration) {
				hsm.ChangeState("DashState::DashingState", true);
            }
		}
	}

	/// <summary>
	/// Hands the movement to the dash controller for dashData.dashDistance and falls when the
	/// controller turns off.
	/// </summary>
	class DashingState : State<MainCharacter> {

        public DashingState(MainCharacter owner, HierarchicalStateMachine hsm) : base(owner, hsm) {
        }

        public override void OnEnter() {
            GameHelper.PlayFx(owner.dashData.dashFx);

            if (owner.reviveFlag) {
                owner.rootAnimator.Play(owner.dashData.dashAnimation, 1);
                owner.knight.animationController.Play(owner.dashData.dashAnimation, 1);
                owner.pegasusAnimator.Play(owner.dashData.dashAnimation, 0);

                CameraController.GetInstance().motionCameraEffect.Play(owner.deadDashCameraMotion);
            }

            owner.dashSpeed = owner.dashController.speed;
            owner.dashController.StartDash(owner.dashData.dashDistance);
			owner.petController.SetHoverPosition(PetController.HoverPosition.Boost);
        }

        /// <summary>
        /// The exit stops the dash and its camera effects, and for a normal dash ends the slow
        /// motion. If no ground is found within maxDepth a cloud is spawned, and an explosion is
        /// spawned in every case.
        /// </summary>
        public override void OnExit() {
            GameHelper.StopFx(owner.dashData.dashFx);
            owner.dashSpeed = 0f;
            if (owner.dashController.EnabledFlag) {
                owner.dashController.EndDash();
            }

            // revive etc.
            if (owner.reviveFlag) {
                CameraController.GetInstance().motionCameraEffect.Stop(owner.deadDashCameraMotion);
            }else {
                CameraController.GetInstance().motionCameraEffect.Stop(owner.normalDashCameraMotion);
                owner.normalDashTimeController.StopSlowdown();
            }

            RaycastHit hit;
            Vector3 position = owner.transform.position + owner.dashData.detectionOffset;
            bool detection = Physics.Raycast(position, Vector3.down, out hit, owner.dashData.maxDepth, owner.dashData.groundLayerMask);
            if (!detection) {
                GameObject cloud = MonoBehaviour.Instantiate(owner.dashData.cloudPrefab) as GameObject;
                cloud.transform.position = owner.transform.position + owner.dashData.cloudOffset;
            }
            GameObject explosion = GameObject.Instantiate(owner.dashData.explosionPrefab);
            explosion.transform.position += owner.transform.position;
        }

        public override void Update() {

			// dash 结束
            if (!owner.dashController.EnabledFlag) {
				hsm.ChangeState("FallingState", true);
            }
        }
    }

    /// <summary>
    /// Composite dash state: PreDashState first, then DashingState.
    /// </summary>
    class DashState : CompositeState<MainCharacter> {
		private GameObject magnetEffect;

        public DashState(MainCharacter owner, HierarchicalStateMachine hsm) : base(owner, hsm) {
            
            List<IState> states = new List<IState>();
            states.Add(new PreDashState(owner, hsm));
            states.Add(new DashingState(owner, hsm));
            Init(states, "PreDashState");
        }
        
        /// <summary>
        /// Swaps the horse for the pegasus and the body collider for the dash collider, adds a
        /// magnet effect, shows the weapon, turns on the attack box and pauses the health
        /// countdown. base.OnEnter runs last, so the substates start after this setup.
        /// </summary>
        public override void OnEnter() {
            owner.knight.ResetAnimation();
            owner.ResetAnimation();

            owner.horseAnimator.gameObject.SetActive(false);
			owner.pegasusAnimator.gameObject.SetActive(true);

			owner.GetComponent<Collider>().enabled = false;
			owner.dashData.dashCollider.enabled = true;
			owner.GetComponent<Rigidbody>().WakeUp();

			owner.knight.SetDash(true);
			magnetEffect = ItemEffectManager.GetInstance().CreateItemEffect("MagnetItemEffect");
			owner.itemEffectController.AddItemEffect(magnetEffect, null, EffectItemIcon.IconState.None);

            // One actor type moves its weapon from the back mount to the hand instead of using
            // EnableWeapon; the exit reverses this.
            if (LocalMode.Instance.playerInfo.Actor != LocalMode.ActorType.XiaoQing)
            {
                owner.customizationController.EnableWeapon(true);
            }
            else
            {
                owner.customizationController.CurrentKnightCustomization.weaponMount.GetChild(0).gameObject.SetActive(true);
                owner.customizationController.CurrentKnightCustomization.backWeapon.GetChild(0).gameObject.SetActive(false);
            }

			owner.dashData.attackBox.gameObject.SetActive(true);

			owner.boostController.EnableSmoke(false);

            // pause
            owner.countdownController.PauseTimer(true);

            ScreenEffectManager.GetInstance().StartEffect("SkillScreen");
			ScreenEffectManager.GetInstance().StartParticleEffect("SpeedLine");

			base.OnEnter();
		}

		/// <summary>
		/// Undoes the entry setup. On a death dash it marks the character dead and calls NotifyDead
		/// before the colliders are restored. reviveFlag is cleared only after base.OnExit, so the
		/// substate exit still sees it.
		/// </summary>
		public override void OnExit() {
            owner.horseAnimator.gameObject.SetActive(true);
			owner.pegasusAnimator.gameObject.SetActive(false);

            // knight
            owner.knight.ResetAnimation();

            owner.ResetAnimation();
            owner.SyncMoveAnimation();
            // These operations cause obstruction. Command order should be finely adjusted.
            if (owner.deathDashFlag) {
                owner.SetDeadState();
                owner.NotifyDead();
                owner.deathDashFlag = false;
            }

			owner.GetComponent<Collider>().enabled = true;
			owner.dashData.dashCollider.enabled = false;
			owner.GetComponent<Rigidbody>().WakeUp();

			owner.knight.SetDash(false);
			if (magnetEffect != null) {
				owner.itemEffectController.RemoveItemEffect(magnetEffect, EffectItemIcon.IconState.None);
			}

            if (LocalMode.Instance.playerInfo.Actor != LocalMode.ActorType.XiaoQing)
            {
                owner.customizationController.EnableWeapon(true);
            }
            else
            {
                owner.customizationController.CurrentKnightCustomization.weaponMount.GetChild(0).gameObject.SetActive(false);
                owner.customizationController.CurrentKnightCustomization.backWeapon.GetChild(0).gameObject.SetActive(true);
            }
            
            owner.dashData.attackBox.gameObject.SetActive(false);

			owner.transform.localScale = Vector3.one;

            owner.countdownController.PauseTimer(false);

			ScreenEffectManager.GetInstance().StopEffect("SkillScreen");
			ScreenEffectManager.GetInstance().StopParticleEffect("SpeedLine");

			base.OnExit();

            owner.reviveFlag = false;
        }



    }

}
