/*
 * Controls the character's forward speed, gear shifts, energy and boost with a hierarchical state
 * machine of four states: Idle, Move, Charge and Boost. In Move, moveSpeed changes each frame by
 * the net acceleration plus any loads, and it is mapped to a shift through contiguous speed
 * ranges. StartBoost enters Charge. After chargeDuration, Charge picks the boost data and spends
 * energy, then hands over to Boost. Boost drives speed from animation curves over the boost
 * duration, then returns to Move. The collider acts as a damage hitbox only while boosting. Energy
 * regenerates only in Move.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoostController : MonoBehaviour
{
	public MainCharacter mainCharacter;
	public float initialSpeed = 1f;
	public float maxSpeed = 10f;
	public float speedAcceleration = 0.5f;
	/// <summary>
	/// Added to speedAcceleration in MoveState. With the defaults the net rate is 0.5 + (-0.2) =
	/// +0.3 units per second, before loads.
	/// </summary>
	public float speedDeceleration = -0.2f;
	public float shootDeceleration = -0.5f;
	/// <summary>
	/// Each SpeedDown call adds this many seconds to the window in which shootDeceleration also
	/// applies.
	/// </summary>
	public float shootDecelerationTime = 1f;
	public float chargeDuration;

	/// <summary>
	/// Ordered gears whose speedRange values must join end to start; Awake checks this.
	/// </summary>
	public ShiftData[] shifts;

	public BoostData normalBoost;
	public BoostData powerBoost;

	public GameObject chargeSmokeFx;
	public GameObject chargeFx;
	public GameObject releaseFx;

	public GameObject chargeSfx;
	public GameObject releaseSfx;

	public Transform runContainer;

	public CameraMotion cameraMotion;
	public SlowMotionController slowMotionController;

	public bool enableDebug;
	public bool showDebugGUI;
	public int windowID;
	public Rect windowRect;

	/// <summary>
	/// Index into shifts. Init sets it to -1 so the next DoShiftChange always counts as a change.
	/// </summary>
	private int shift;
	/// <summary>
	/// moveSpeed is the base travel speed, boostSpeed is the extra from the boost curve, and speed
	/// is their clamped sum that callers read.
	/// </summary>
	private float moveSpeed;
	private float boostSpeed;
	private float speed;

	/// <summary>
	/// Loads are summed into slowDown. Duplicate values are allowed, and RemoveLoad removes only
	/// one matching occurrence.
	/// </summary>
	private List<float> slowdownList = new List<float>();

	private BoostData currentBoost;

	internal HierarchicalStateMachine hsm;
	internal DamageEffect boostDamageEffect;

	private float energy;
	public float maxEnergy;
	private bool isPowerBoost;
	private bool isBoostItem;

	private float slowDown;

	private float shootSlowDownTimer = 0;

	private bool spearGuardEnabled;

	/// <summary>
	/// True only in BoostState; the charge phase does not count as boosting.
	/// </summary>
	public bool IsBoosting
	{
		get { return CurrentStateName == "BoostState"; }
	}

	public float Speed
	{
		get { return speed; }
	}

	public float BoostSpeed
	{
		get { return boostSpeed; }
	}

	public string CurrentStateName
	{
		get { return hsm.CurrentStateName; }
	}

	public int Shift
	{
		get { return shift; }
	}

	public int ShiftCount
	{
		get { return shifts.Length; }
	}

	public ShiftData MinShift
	{
		get { return shifts[0]; }
	}

	public ShiftData MaxShift
	{
		get { return shifts[shifts.Length - 1]; }
	}

	public bool IsEnergyFull
	{
		get { return energy >= maxEnergy; }
	}

	public float EnergyPercentage
	{
		get { return energy / maxEnergy; }
	}

	public bool IsEnergyReadyForShoot
	{
		get { return energy >= GameConfig.GetInstance().ShootEnergyConsume; }
	}

	public bool IsEnergyReadyForBoost
	{
		get { return energy >= GameConfig.GetInstance().BoostEnergyConsume; }
	}

	public bool IsEnergyReadyForSkill
	{
		get { return energy >= GameConfig.GetInstance().SkillEnergyConsume; }
	}

	/// <summary>
	/// Reports 0 while movement is disabled, but the internal moveSpeed keeps evolving.
	/// </summary>
	public float MoveSpeed
	{
		get 
		{ 
			if (mainCharacter.enableMove)
			{
				return moveSpeed;
			}
			return 0;
		}
	}

	private void Awake()
	{
		// With ranges [0,3] then [3,6] the check passes; [0,3] then [4,6] logs an error, but setup
		// continues anyway.
		float previousEnd = 0;

		for (int i = 0; i < shifts.Length; i++)
		{
			if (i == 0)
			{
				previousEnd = shifts[i].speedRange.y;
			}
			else
			{
				if (previousEnd != shifts[i].speedRange.x)
				{
					GameDebug.LogError("Speed range must continues");
				}
				previousEnd = shifts[i].speedRange.y;
			}
		}

		hsm = new HierarchicalStateMachine(enableDebug, gameObject);
		List<IState> states = new List<IState>();
		states.Add(new IdleState(this, hsm));
		states.Add(new MoveState(this, hsm));
		states.Add(new BoostState(this, hsm));
		states.Add(new ChargeState(this, hsm));

		hsm.Init(states, "IdleState");

		// The collider stays off until BoostState enables it, so boost damage is dealt only during
		// a boost.
		GetComponent<Collider>().enabled = false;
	}

	public void Init()
	{
		moveSpeed = initialSpeed;
		// The -1 makes DoShiftChange notify the character and play the shift effect for the
		// starting speed.
		shift = -1;
		DoShiftChange();
	}

	private void Start()
	{
		maxEnergy = GameConfig.GetInstance().Energy;
		energy = 0;
		EventManager.InvokeEventDelegate(EventName.BoostStageChanged, null);

		SetShifts();
	}

	private void SetShifts()
	{
		// The actor value minus 1001 selects the child, so actor 1001 uses the first child of
		// runContainer. This requires at least two shifts.
		shifts[1].fx = runContainer.GetChild((int)LocalMode.Instance.playerInfo.Actor - 1001).gameObject;
	}

	private void Update()
	{
		hsm.Update();


		// A manual boost needs all of these: Move state, grounded, enough energy, and the knight
		// idle or attacking.
		if (CurrentStateName == "MoveState" && !mainCharacter.IsInAir && IsEnergyReadyForBoost)
		{
			if (mainCharacter.knight.CurrentStateName == "IdleState" || mainCharacter.knight.IsAttacking)
			{
				if (GameInput.GetInstance().IsButtonDown(GameInput.Button.Boost))
				{
					StartBoost(BoostType.Power);
					// StartBoost sets isBoostItem to true; clearing it here makes ChargeState
					// charge energy for a button-started boost.
					isBoostItem = false;
				}
			}
		}

		// Clamps speed into 0..maxSpeed each frame, after the state update.
		speed = Mathf.Clamp(speed, 0, maxSpeed);
	}

	/// <summary>
	/// The sliders' return values are discarded, so this window only displays values.
	/// </summary>
	private void DebugWindow(int id)
	{
		GUILayout.BeginVertical();

		GUILayout.BeginHorizontal();
		GUILayout.Label("MoveSpeed");
		GUILayout.Label(moveSpeed.ToString("F2"));
		GUILayout.FlexibleSpace();
		GUILayout.HorizontalSlider(moveSpeed, 0, maxSpeed, GUILayout.Width(250));
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("Speed");
		GUILayout.Label(speed.ToString("F2"));
		GUILayout.FlexibleSpace();
		GUILayout.HorizontalSlider(speed, 0, maxSpeed, GUILayout.Width(250));
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("Energy");
		GUILayout.Label(energy.ToString("F0"));
		GUILayout.FlexibleSpace();
		GUILayout.HorizontalSlider(energy, 0, maxEnergy, GUILayout.Width(250));
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("Slowdown");
		GUILayout.Label(slowDown.ToString());
		GUILayout.Label("BoostSpeed");
		GUILayout.Label(boostSpeed.ToString("F2"));
		GUILayout.Label("Shift");
		GUILayout.Label(shift.ToString());
		GUILayout.Label("State");
		GUILayout.Label(CurrentStateName);
		GUILayout.EndHorizontal();

		GUILayout.EndVertical();

		GUI.DragWindow();
	}

	private void OnTriggerStay(Collider other)
	{
		if (other.CompareTag("Enemy") || other.CompareTag("Breakable"))
		{
			if (enableDebug)
				GameDebug.Log(name + " collides with " + other.name);

			// OnTriggerStay runs on every physics step while the overlap lasts, so damage is sent
			// repeatedly during a boost.
			float damage = currentBoost.powerBoost
				? GameConfig.GetInstance().PowerBoostAttack
				: GameConfig.GetInstance().NormalBoostAttack;
			DamageArgs arg = new DamageArgs(DamageType.Boost, damage, boostDamageEffect);
			arg.actionType = DamageActionType.Boost;
			AttackHelper.CalculateCriticalAttack(arg);
			other.SendMessage("Damage", arg, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void UpdateEnergy()
	{
		// No regeneration happens during a boost or once the bar is full.
		if (IsBoosting || IsEnergyFull) return;

		float restoreSpeed = GameConfig.GetInstance().EnergyRestoreSpeed;
		float change = restoreSpeed * Time.deltaTime;
		IncreaseEnergy(change);
	}

	public void IncreaseEnergy(float value)
	{
		// The raw amount is multiplied by a configurable scale. A result that is almost zero skips
		// the update and the event.
		float scale = value * GameConfig.GetInstance().GetFloatParameter(GameSettingItem.EnergyIncrementScale);
		if (Mathf.Approximately(scale, 0)) return;

		ChangeEnergy(scale);
	}

	public void DecreaseEnergy(float value)
	{
		float scale = value *
		              GameConfig.GetInstance().GetFloatParameter(GameSettingItem.EnergyDecrementScale);
		if (Mathf.Approximately(scale, 0)) return;

		ChangeEnergy(-scale);
	}

	public void ChangeEnergy(float value)
	{
		energy += value;
		energy = Mathf.Clamp(energy, 0, maxEnergy);
		// BoostStageChanged fires on every change, even when clamping leaves the value unchanged.
		EventManager.InvokeEventDelegate(EventName.BoostStageChanged, null);
	}

	public void ResetEnergy()
	{
		maxEnergy = GameConfig.GetInstance().Energy;
		energy = GameConfig.GetInstance().InitialEnergy;
	}

	/// <summary>
	/// The percentage is a fraction: with maxEnergy 100, a value of 0.25 gives 25 before the
	/// increment scale is applied.
	/// </summary>
	public void AddEnegyPercentage(float percentage)
	{
		float restoreChance = maxEnergy * percentage;
		IncreaseEnergy(restoreChance);
	}

	public void StartBoost(BoostType boostType)
	{
		// Defaults to item mode, which skips the energy cost; the button path in Update clears the
		// flag after this call.
		isBoostItem = true;

		if (boostType == BoostType.Power)
		{
			isPowerBoost = true;
		}
		else
		{
			isPowerBoost = false;
		}

		if(AudioManager.GetInstance())
			AudioManager.GetInstance().PlayTauntAudio("StartBoostTaunt");

		if (mainCharacter.IsInSkill)
		{
			mainCharacter.skillController.StopSkill();
		}

		mainCharacter.knight.counterController.CleanTargets();

		// Every boost passes through ChargeState before BoostState.
		hsm.ChangeState("ChargeState", true);
	}

	public void EndBoost()
	{
		hsm.ChangeState("MoveState", true);
		GameHelper.StopFx(normalBoost.fx);
		GameHelper.StopFx(powerBoost.fx);
		// Forcing a return to Move, then re-evaluating the shift for the current moveSpeed.
		DoShiftChange();
	}

	public void StartMove(float newSpeed = 0)
	{
		GameHelper.StopFx(normalBoost.fx);
		GameHelper.StopFx(powerBoost.fx);
		moveSpeed = newSpeed;
		DoShiftChange();
		hsm.ChangeState("MoveState", true);
	}

	public void StopMove()
	{
		hsm.ChangeState("IdleState", true);
	}

	public void EnableSmoke(bool enable)
	{
		if (enable)
		{
			// Needs shift to be a valid index, so it must run after Init or Idle has set it.
			GameHelper.PlayFx(shifts[shift].fx);
		}
		else
		{
			foreach (ShiftData data in shifts)
			{
				data.fx.GetComponent<ParticleSystem>().Stop();
			}
		}
	}

	/// <summary>
	/// With ranges [0,3],[3,6],[6,10]: speed 4 gives 1, speed 10 or more gives 2, and speed 0 or
	/// less gives 0. Ranges are treated as half-open, and a speed that falls in a gap returns 0.
	/// </summary>
	public int GetShiftIndex(float speed)
	{
		if (speed <= MinShift.speedRange.x)
		{
			return 0;
		}
		else if (speed >= MaxShift.speedRange.y)
		{
			return ShiftCount - 1;
		}

		int result = 0;
		for (int i = 0; i < shifts.Length; i++)
		{
			if (speed >= shifts[i].speedRange.x && speed < shifts[i].speedRange.y)
			{
				result = i;
				break;
			}
		}

		return result;
	}

	/// <summary>
	/// Notifies the character on every change, but swaps the smoke effect only on the ground. The
	/// shift index is updated even while airborne.
	/// </summary>
	private void DoShiftChange()
	{
		int newShift = GetShiftIndex(moveSpeed);
		if (newShift != shift)
		{
			if (enableDebug)
				GameDebug.Log("Shift changed from " + shift + " to " + newShift);

			mainCharacter.ShiftChanged(newShift);
			if (!mainCharacter.IsInAir)
			{
				foreach (ShiftData data in shifts)
				{
					data.fx.GetComponent<ParticleSystem>().Stop();
				}

				GameHelper.PlayFx(shifts[newShift].fx);
			}

			shift = newShift;
		}
	}

	public void ResetSlowDown()
	{
		slowDown = 0f;
	}

	/// <summary>
	/// slowDown is added to moveSpeed's rate in MoveState, so a negative load slows the character
	/// and a positive one speeds it up.
	/// </summary>
	public void AddLoad(float value)
	{
		slowdownList.Add(value);
		UpdateSlowdown();
	}

	public void RemoveLoad(float value)
	{
		slowdownList.Remove(value);
		UpdateSlowdown();
	}

	private void UpdateSlowdown()
	{
		slowDown = 0;
		foreach (float value in slowdownList)
		{
			slowDown += value;
		}
	}

	/// <summary>
	/// Calls stack: two calls give 2 × shootDecelerationTime seconds of extra deceleration.
	/// </summary>
	public void SpeedDown()
	{
		shootSlowDownTimer += shootDecelerationTime;
	}

	/// <summary>
	/// Subtracts the current shift's hurt penalty and floors at zero; for example, 5 − 2 = 3. Needs
	/// a valid shift.
	/// </summary>
	public float GetRestoreSpeed()
	{
		float hurt = shifts[shift].hurtDecreaseSpeed;

		float newSpeed = Mathf.Max(0, moveSpeed - hurt);
		return newSpeed;
	}

	[System.Serializable]
	public class BoostData
	{
		public bool powerBoost;
		/// <summary>
		/// Evaluated over normalized time 0..1 and multiplied by boostSpeedCurveScale to give
		/// boostSpeed.
		/// </summary>
		public AnimationCurve boostSpeedCurve;
		public float boostSpeedCurveScale;
		/// <summary>
		/// Multiplied by the width of the shift active at boost start, then added to the speed
		/// saved at that moment.
		/// </summary>
		public AnimationCurve moveSpeedCurve;
		public float duration;
		public GameObject fx;
	}

	[System.Serializable]
	public class ShiftData
	{
		public string mountAnimation;
		public string knightAnimation;
		public float hurtDecreaseSpeed;
		/// <summary>
		/// x is the inclusive lower bound and y the upper bound, which GetShiftIndex treats as
		/// exclusive.
		/// </summary>
		public Vector2 speedRange;
		public GameObject fx;
	}

	public enum BoostType
	{
		Normal,
		Power
	}

	private class IdleState : State<BoostController>
	{
		private bool firstUpdate;

		public IdleState(BoostController owner, HierarchicalStateMachine hsm) : base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			firstUpdate = true;
			owner.moveSpeed = 0;
			owner.DoShiftChange();
			owner.speed = 0;
			owner.shift = 0;
		}

		public override void OnExit()
		{
			ScreenEffectManager.GetInstance().StartParticleEffect("SpeedLine Blue");
		}

		/// <summary>
		/// Stops the effects on the first frame after entering, not in OnEnter.
		/// </summary>
		public override void Update()
		{
			if (firstUpdate)
			{
				firstUpdate = false;
				ScreenEffectManager.GetInstance().StopParticleEffect("SpeedLine Blue");
				CameraController.GetInstance().motionCameraEffect.Stop(owner.cameraMotion);
				owner.slowMotionController.StopSlowdown();
			}
		}
	}

	private class MoveState : State<BoostController>
	{
		public MoveState(BoostController owner, HierarchicalStateMachine hsm) : base(owner, hsm)
		{
		}

		public override void Update()
		{
			// Example: 0.5 − 0.2 + 0 gives +0.3 per second, which is +0.005 per frame at 60 fps.
			float deceleration = owner.speedAcceleration
				                     + owner.speedDeceleration
				                     + owner.slowDown;

			owner.moveSpeed += deceleration * Time.deltaTime;

			if (owner.shootSlowDownTimer > 0)
			{
				owner.moveSpeed += owner.shootDeceleration*Time.deltaTime;
				owner.shootSlowDownTimer -= Time.deltaTime;
			}

			// Kept 0.01 below the top so moveSpeed stays inside the last shift's half-open range.
			owner.moveSpeed = Mathf.Clamp(owner.moveSpeed,
				owner.MinShift.speedRange.x, owner.MaxShift.speedRange.y - 0.01f);

			owner.DoShiftChange();

			owner.speed = owner.moveSpeed;

			// This is the only place energy regenerates over time.
			owner.UpdateEnergy();
		}
	}

	private class ChargeState : State<BoostController>
	{
		private float timer;

		public ChargeState(BoostController owner, HierarchicalStateMachine hsm) : base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			owner.mainCharacter.SetCharge();
			timer = 0;
			CameraController.GetInstance().motionCameraEffect.Play(owner.cameraMotion);
			owner.slowMotionController.StartSlowdown();
			GameHelper.PlayFx(owner.chargeFx);
			GameHelper.PlayFx(owner.chargeSmokeFx);
			if (owner.chargeSfx)
			{
				owner.chargeSfx.GetComponent<AudioSource>().Play();
			}
			if (AudioManager.GetInstance())
			{
				AudioManager.GetInstance().PlayAudio("BoostCharge");
			}
		}

		/// <summary>
		/// BoostState.OnEnter reads currentBoost, which is chosen here. Energy is deducted only for
		/// button-started boosts, whichever boost type it is.
		/// </summary>
		public override void OnExit()
		{
			if (owner.isPowerBoost)
			{
				owner.currentBoost = owner.powerBoost;
				if (!owner.isBoostItem)
				{
					owner.ChangeEnergy(-GameConfig.GetInstance().BoostEnergyConsume);
				}
			}
			else
			{
				owner.currentBoost = owner.normalBoost;
				if (!owner.isBoostItem)
				{
					owner.ChangeEnergy(-GameConfig.GetInstance().BoostEnergyConsume);
				}
			}
			EventManager.InvokeEventDelegate(EventName.BoostStageChanged, null);

			if (owner.chargeFx)
			{
				owner.chargeFx.GetComponent<ParticleSystem>().Stop();
			}
			if (owner.chargeSmokeFx)
			{
				owner.chargeSmokeFx.GetComponent<ParticleSystem>().Stop();
			}
			if (owner.chargeSfx)
			{
				owner.chargeSfx.GetComponent<AudioSource>().Stop();
			}

			PlayerGUI.GetInstance().ShowBoostResult(2);
		}

		public override void Update()
		{
			timer += Time.deltaTime;
			// Charge lasts chargeDuration seconds, then moves to the boost.
			if (timer > owner.chargeDuration)
			{
				hsm.ChangeState("BoostState", true);
			}
		}
	}

	private class BoostState : State<BoostController>
	{
		private float timer;
		private float savedSpeed;
		private float boostSpeedScale;
		private float moveSpeedScale;

		public BoostState(BoostController owner, HierarchicalStateMachine hsm) : base(owner, hsm)
		{
		}

		/// <summary>
		/// Snapshots moveSpeed and the current shift width; for shift [3,6] the width is 3. Boost
		/// curves are applied relative to these values.
		/// </summary>
		public override void OnEnter()
		{
			timer = 0;
			owner.boostSpeed = 0;
			owner.GetComponent<Collider>().enabled = true;
			owner.GetComponent<Rigidbody>().WakeUp();

			boostSpeedScale = owner.currentBoost.boostSpeedCurveScale;
			ShiftData shift = owner.shifts[owner.shift];
			moveSpeedScale = shift.speedRange.y - shift.speedRange.x;
			savedSpeed = owner.moveSpeed;
			
			owner.GetComponent<Collider>().enabled = true;
			owner.GetComponent<Collider>().GetComponent<Rigidbody>().WakeUp();

			GameHelper.PlayFx(owner.currentBoost.fx);
			GameHelper.PlayFx(owner.releaseFx);
			if (owner.releaseSfx)
			{
				owner.releaseSfx.GetComponent<AudioSource>().Play();
			}

			owner.mainCharacter.SetBoost(true);
		}

		/// <summary>
		/// Turns off the hitbox and zeroes boostSpeed. It then re-evaluates the shift from the
		/// post-boost moveSpeed and clears item mode for the next boost.
		/// </summary>
		public override void OnExit()
		{
			CameraController.GetInstance().motionCameraEffect.Stop(owner.cameraMotion);
			owner.slowMotionController.StopSlowdown();
			owner.boostSpeed = 0;
			owner.isBoostItem = false;
			owner.DoShiftChange();
			owner.GetComponent<Collider>().enabled = false;
			GameHelper.StopFx(owner.currentBoost.fx);

			if (owner.releaseSfx)
			{
				owner.releaseSfx.GetComponent<AudioSource>().Stop();
			}

			owner.mainCharacter.SetBoost(false);

			owner.GetComponent<Collider>().enabled = false;

			if (AudioManager.GetInstance())
			{
				AudioManager.GetInstance().StopAudio("BoostCharge");
			}
		}

		public override void Update()
		{
			// Example: duration 2 and timer 1 give ratio 0.5, so moveSpeed = saved + curve(0.5) ×
			// width, clamped to the top shift.
			float ratio = Mathf.Clamp01(timer / owner.currentBoost.duration);

			owner.boostSpeed = owner.currentBoost.boostSpeedCurve.Evaluate(ratio) * boostSpeedScale;
			owner.moveSpeed = (savedSpeed + owner.currentBoost.moveSpeedCurve.Evaluate(ratio) * moveSpeedScale);
			owner.moveSpeed = Mathf.Clamp(owner.moveSpeed, 0, owner.MaxShift.speedRange.y);
			owner.speed = owner.moveSpeed + owner.boostSpeed;

			// The timer advances after evaluation, so the first boost frame uses ratio 0.
			timer += Time.deltaTime;

			if (timer > owner.currentBoost.duration)
			{
				hsm.ChangeState("MoveState", true);
			}
		}
	}
}
