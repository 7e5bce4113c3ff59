/*
 * A boss enemy run by a hierarchical state machine. It sits in WaitState until StartMove sends it
 * down into the background, where it cycles between IdleState and FireballState and reacts to hits
 * in HurtState. Once a hit leaves its HP ratio at or below bgAttackHpRate, it flies out the top
 * and re-enters from the right for a screen phase. There it loops through ScreenIdle, ScreenFire
 * and sometimes ScreenRush. Every state adds the player's Speed times deltaTime along x each frame
 * so the dragon keeps pace with the scrolling, and each state reads only its own inspector data
 * block.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class Dragon : BaseEnemy
{
	/// <summary>
	/// Hashes are computed once, so the per-frame animator checks in the states compare ints rather
	/// than strings.
	/// </summary>
	protected static readonly int BackGoundFireballAnimatorState = Animator.StringToHash("Fireball");//底下火球動畫的state
	protected static readonly int ScreenFireballAnimatorState = Animator.StringToHash("Fireball_B");
	protected static readonly int BackGoundHitAnimatorState = Animator.StringToHash("Hit_B");

	/// <summary>
	/// Inspector tuning blocks, one per phase; each state below reads only the block for its own
	/// movement or attack.
	/// </summary>
	public BackgroudAttakData backgroundAtkData;
	public FlyInFromTopData flyInFromTopData;
	public FlyOutToTopData flyOutToTopData;
	public FlyInFromRightData flyInFromRightData;
	public ScreenAttackData screenAttackData;
	public ScreenRushData screenRushData;
	public FlyBackToRightData flyBackToRightData;

	[Serializable]
	public class BackgroudAttakData
	{
		public Transform attackPoint;
		public Transform fireBallUpPoint;
		public Transform hurtPoint;
		/// <summary>
		/// Despite the name, this is added to the aim point's x in world units, not degrees: a
		/// range of 2 puts each target x within ±2 of fireBallUpPoint.
		/// </summary>
		public float fireBallAngleRange;
		/// <summary>
		/// Seconds of in-window animation time between shots in FireballState.
		/// </summary>
		public float fireballIntervalTime;
		/// <summary>
		/// Seconds IdleState waits before starting a volley; it restarts every time IdleState is
		/// entered.
		/// </summary>
		public float attackCooldown;
		public GameObject fireBall;
		/// <summary>
		/// Stopped and replayed on each shot so the effect restarts even if it is still playing.
		/// </summary>
		public ParticleSystem effect;
	}

	[Serializable]
	public class FlyInFromTopData
	{
		/// <summary>
		/// Only its localPosition is used, as an offset from the camera's x and y with z 0.
		/// </summary>
		public Transform startPoint;
		/// <summary>
		/// Each curve is sampled at elapsed time divided by duration and multiplied by its scale;
		/// for example, a curve value of 0.5 with xScale 6 gives an x offset of 3.
		/// </summary>
		public AnimationCurve xPosition;
		public float xScale;
		public AnimationCurve yPosition;
		public float yScale;
		public float duration;
	}

	[Serializable]
	public class FlyOutToTopData
	{
		/// <summary>
		/// Offsets are relative to where the dragon was when FlyToTopState started.
		/// </summary>
		public AnimationCurve xPosition;
		public float xScale;
		public AnimationCurve yPosition;
		public float yScale;
		public float duration;
	}

	[Serializable]
	public class FlyInFromRightData
	{
		/// <summary>
		/// Its localPosition is an offset from the player's x and y, not the camera's.
		/// </summary>
		public Transform startPoint;
		public AnimationCurve xPosition;
		public float xScale;
		public AnimationCurve yPosition;
		public float yScale;
		public float duration;
		/// <summary>
		/// Seconds the dragon holds its start offset, while still scrolling, before the curves
		/// begin.
		/// </summary>
		public float waitDuration;
	}

	[Serializable]
	public class ScreenAttackData
	{
		public Transform attackPoint;
		/// <summary>
		/// Aim point for dragon eggs; its y gets a small random shift per shot.
		/// </summary>
		public Transform fireballDescPoint;
		/// <summary>
		/// Seconds ScreenIdleState waits before each screen volley.
		/// </summary>
		public float attackCoolDown;
		public float fireballIntervalTime;
		public GameObject fireBall;
		/// <summary>
		/// Spawned instead of fireBall once the HP ratio is at or below fireballHpRate.
		/// </summary>
		public GameObject dragonEgg;
	}

	[Serializable]
	public class ScreenRushData
	{
		/// <summary>
		/// Rush offsets are relative to the position at rush start.
		/// </summary>
		public AnimationCurve xPosition;
		public float xScale;
		public AnimationCurve yPosition;
		public float yScale;
		public float duration;
	}

	[Serializable]
	public class FlyBackToRightData
	{
		/// <summary>
		/// Curves are relative to the position at the moment a hit during a rush sent the dragon
		/// here.
		/// </summary>
		public AnimationCurve xPosition;
		public float xScale;
		public AnimationCurve yPosition;
		public float yScale;
		public float duration;
	}

	//四飛到中間時候，水平點
	public Transform babyDragonIdlePoint;

	//當main傷害超過多少就會開始往下方噴火

	public float bgAttackHpRate;
	//龍蛋用的傷害
	public float fireballHpRate;

	//當血變0， 變成baby龍

	public float eggHpRate;



	/// <summary>
	/// Reports true unconditionally for this enemy.
	/// </summary>
	public override bool IsCounterTarget { get { return true; } }

	/// <summary>
	/// Every state reads target.Speed each frame, so this must be set before any state updates.
	/// </summary>
	private MainCharacter target;

	private CharacterController characterController;

	/// <summary>
	/// Binds each animator state hash to a layer index, the two fireball states to 1 and the hit
	/// state to 2, for the later time and exit checks.
	/// </summary>
	protected override void OnStart()
	{
		target = MainCharacter.GetInstance();
		animatorStateController.BindTagLayer(BackGoundFireballAnimatorState, 1);
		animatorStateController.BindTagLayer(ScreenFireballAnimatorState, 1);
		animatorStateController.BindTagLayer(BackGoundHitAnimatorState, 2);


		characterController = GetComponent<CharacterController>();
	}


	/// <summary>
	/// Registers all eleven states. Transitions elsewhere refer to them by strings matching these
	/// class names, so a rename must also change those strings.
	/// </summary>
	protected override void OnAwake()
	{
		List<IState> states = new List<IState>();

		states.Add(new FlyDownState(this, hsm));

		states.Add(new WaitState(this, hsm));

		states.Add(new IdleState(this, hsm));

		states.Add(new FireballState(this, hsm));

		states.Add(new HurtState(this, hsm));

		states.Add(new FlyToTopState(this, hsm));

		states.Add(new FlyFromRightState(this, hsm));

		states.Add(new ScreenIdleState(this, hsm));

		states.Add(new ScreenFireState(this, hsm));

		states.Add(new ScreenRushState(this, hsm));

		states.Add(new FlyBackToRight(this, hsm));


		hsm.Init(states, "WaitState");
	}



	protected override void OnUpdate()
	{
		Debug.LogWarning(hsm.CurrentStateName);
	}

	/// <summary>
	/// Only a dragon still in WaitState is sent down. A later call changes no state but still sets
	/// startFlag.
	/// </summary>
	private void StartMove()
	{
		if (hsm.CurrentStateName == "WaitState")
		{
			hsm.ChangeState("FlyDownState");
		}
		startFlag = true;
	}


	/// <summary>
	/// The hit always interrupts the current state, even mid-flight, by forcing HurtState.
	/// HurtState reads hp after this subtraction to choose the next phase.
	/// </summary>
	private void Damage(DamageArgs args)
	{
		
		CalculateDamage(args);
		hp -= args.damage;

		OnDamage(args);

		hsm.ForceChangeState("HurtState");
	}


	/// <summary>
	/// Holds the dragon still until StartMove moves it on.
	/// </summary>
	private class WaitState : State<Dragon>
	{
		float timer = 0;

		public WaitState(Dragon owner, HierarchicalStateMachine hsm) : base(owner, hsm)
		{
		}

		public override void OnEnter()
		{

		}

		public override void Update()
		{

		}
	}

	/// <summary>
	/// 飛行中
	/// </summary>
	private class FlyDownState : State<Dragon>
	{
		float timer = 0;

		FlyInFromTopData flyData;
		Vector3 originalPos;
		Vector3 motionOffset;//背景自身移動產生的偏移

		public FlyDownState(Dragon owner, HierarchicalStateMachine hsm) : base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			timer = 0;

			flyData = owner.flyInFromTopData;
			// The offset is applied to the camera's x and y. originalPos is then reassigned to the
			// resulting world position, so the curves below are relative to that point.
			originalPos = flyData.startPoint.localPosition;
			owner.transform.position = new Vector3(CameraController.GetInstance().transform.position.x, CameraController.GetInstance().transform.position.y, 0) + originalPos;
			originalPos = owner.transform.position;
			motionOffset = Vector3.zero;
		}

		public override void Update()
		{
			timer += Time.deltaTime;
			//主角飛行速度
			float playerSpeed = owner.target.Speed;
			//背景自身移動速度
			Vector3 motion = new Vector3(playerSpeed, 0, 0) * Time.deltaTime;
			//根據時間，計算總共的背景移動偏移量
			motionOffset += motion;

			// This value is not clamped; on the last frame it can go slightly past 1 before the
			// duration check switches state.
			float clampTime = timer / flyData.duration;

			float xPos = flyData.xPosition.Evaluate(clampTime) * flyData.xScale;
			float yPos = flyData.yPosition.Evaluate(clampTime) * flyData.yScale;
			Vector3 pos = new Vector3(xPos, yPos, 0);
			// The position is rebuilt from base plus accumulated scroll plus curve offset each
			// frame, so offsets never compound. After 2 s at Speed 3, the scroll part alone is 6
			// units in x.
			owner.transform.position = originalPos + motionOffset + pos;

			if (timer >= owner.flyInFromTopData.duration)
			{
				hsm.ChangeState("IdleState");
			}
		}
	}

	private class IdleState : State<Dragon>
	{
		float timer;

		public IdleState(Dragon owner, HierarchicalStateMachine hsm) : base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			timer = 0;

		}

		public override void Update()
		{
			timer += Time.deltaTime;
			//主角飛行速度
			float playerSpeed = owner.target.Speed;
			//背景自身移動速度
			Vector3 motion = new Vector3(playerSpeed, 0, 0) * Time.deltaTime;
			//根據時間，計算總共的背景移動偏移量
			owner.transform.position += motion;

			// IdleState is re-entered after every volley and after each hit taken above the
			// threshold, so the cooldown restarts each time.
			if (timer >= owner.backgroundAtkData.attackCooldown)
			{
				hsm.ChangeState("FireballState");
			}
		}
	}


	private class FireballState : State<Dragon>
	{
		bool shoot;
		float timer;

		public FireballState(Dragon owner, HierarchicalStateMachine hsm) : base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			shoot = false;
			timer = 0;
			// The trigger name matches the hashed state name polled below.
			owner.animator.SetTrigger("Fireball");
		}

		public override void Update()
		{
			//主角飛行速度
			float playerSpeed = owner.target.Speed;
			//背景自身移動速度
			Vector3 motion = new Vector3(playerSpeed, 0, 0) * Time.deltaTime;
			//根據時間，計算總共的背景移動偏移量
			owner.transform.position += motion;

			// Shots fall inside a window of the Fireball animation: the check at 0.2 must pass and
			// the one at 0.8 must not. The timer only grows inside that window, so a 0.6 s window
			// with a 0.25 s interval gives shots at 0.25 and 0.5.
			if (owner.animatorStateController.CheckAnimatorStateTime(BackGoundFireballAnimatorState, 0.2f) && !owner.animatorStateController.CheckAnimatorStateTime(BackGoundFireballAnimatorState, 0.8f))
			{
				timer += Time.deltaTime;

				if (timer >= owner.backgroundAtkData.fireballIntervalTime)
				{
					Vector3 shootDir = Vector3.left;
					Quaternion rotation = Quaternion.identity;
					float angle = UnityEngine.Random.Range(-owner.backgroundAtkData.fireBallAngleRange, owner.backgroundAtkData.fireBallAngleRange);
					
					// Aim is the up point shifted by the random x amount; the direction runs from
					// attackPoint to it.
					Vector3 min = new Vector3(owner.backgroundAtkData.fireBallUpPoint.position.x + angle , owner.backgroundAtkData.fireBallUpPoint.position.y, owner.backgroundAtkData.fireBallUpPoint.position.z);

					shootDir = (min - owner.backgroundAtkData.attackPoint.position).normalized;
					// The rotation turns the prefab's left axis onto the travel direction.
					rotation = Quaternion.FromToRotation(Vector3.left, shootDir);
					GameObject obj = Instantiate(owner.backgroundAtkData.fireBall, owner.backgroundAtkData.attackPoint.position, rotation) as GameObject;
					DragonFireball fb = obj.GetComponent<DragonFireball>();
					fb.shooter = owner;
					// Velocity is set before switching the fireball into its FlyUpState.
					fb.velocity = shootDir * fb.flyUpSpeed;
					fb.hsm.ChangeState("FlyUpState");

					owner.backgroundAtkData.effect.Stop();
					owner.backgroundAtkData.effect.Play();
					timer = 0;
				}
			}
			else if(owner.animatorStateController.CheckAnimatorStateTime(BackGoundFireballAnimatorState, 0.99f))
			{
				hsm.ChangeState("IdleState");
			}
		}
	}


	private class HurtState : State<Dragon>
	{
		bool shoot;
		float timer;

		float rate;

		public HurtState(Dragon owner, HierarchicalStateMachine hsm) : base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			timer = 0;
			owner.animator.SetTrigger("Hurt_B");
			// The ratio is sampled once, after Damage has already lowered hp.
			rate = owner.hp / owner.MaxHP;
		}

		public override void Update()
		{
			//主角飛行速度
			float playerSpeed = owner.target.Speed;
			//背景自身移動速度
			Vector3 motion = new Vector3(playerSpeed, 0, 0) * Time.deltaTime;
			//根據時間，計算總共的背景移動偏移量
			owner.transform.position += motion;

			// The next state is chosen only after the hit animation exits, so further hits
			// re-enter this state and take a fresh sample.
			if (owner.animatorStateController.CheckAnimatorStateExit(BackGoundHitAnimatorState))
			{
				// With bgAttackHpRate 0.5, a rate of 0.6 returns to the background loop and a rate
				// of 0.4 takes the low-health branch.
				if (rate > owner.bgAttackHpRate)
				{
					hsm.ChangeState("IdleState");
				}
				else if (rate <= owner.bgAttackHpRate)
				{
					// The previous state is the one the hit interrupted. A hit during a rush leads
					// to FlyBackToRight; a hit in any other state, including the screen states,
					// leads to FlyToTopState.
					if(hsm.PreviousStateName == "ScreenRushState")
					{
						hsm.ChangeState("FlyBackToRight");
					}
					else
					{
						hsm.ChangeState("FlyToTopState");
					}
				}
			}
		}

	}


	private class FlyToTopState : State<Dragon>
	{
		float timer = 0;

		FlyOutToTopData flyData;
		Vector3 relativePlayerPos;

		MainCharacter player;

		Vector3 originalPos;
		Vector3 motionOffset;//背景自身移動產生的偏移

		public FlyToTopState(Dragon owner, HierarchicalStateMachine hsm) : base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			timer = 0;
			motionOffset = Vector3.zero;
			flyData = owner.flyOutToTopData;
			player = MainCharacter.GetInstance();

			//決定初始xz座標
			originalPos = owner.transform.position;
		}

		public override void Update()
		{
			timer += Time.deltaTime;

			//主角飛行速度
			float playerSpeed = owner.target.Speed;
			//背景自身移動速度
			Vector3 motion = new Vector3(playerSpeed, 0, 0) * Time.deltaTime;
			//根據時間，計算總共的背景移動偏移量
			motionOffset += motion;

			float clampTime = timer / flyData.duration;
			
			float xPos = flyData.xPosition.Evaluate(clampTime) * flyData.xScale;
			float yPos = flyData.yPosition.Evaluate(clampTime) * flyData.yScale;
			relativePlayerPos = originalPos +  player.transform.position;

			Vector3 pos = new Vector3(xPos, yPos, 0);
			// Same base, scroll and curve composition as the fly-down; when the flight ends,
			// control passes to the right-side entry.
			owner.transform.position = originalPos + motionOffset + pos;

			if (timer >= flyData.duration)
			{
				hsm.ChangeState("FlyFromRightState");
			}
		}
	}

	private class FlyBackToRight : State<Dragon>
	{
		float timer = 0;

		FlyBackToRightData flyData;
		Vector3 motionOffset;//背景自身移動產生的偏移
		Vector3 originalPos;
		float rate;

		public FlyBackToRight(Dragon owner, HierarchicalStateMachine hsm) : base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			timer = 0;
			motionOffset = Vector3.zero;

			flyData = owner.flyBackToRightData;
			originalPos = owner.transform.position;
		}

		public override void Update()
		{
			timer += Time.deltaTime;

			//主角飛行速度
			float playerSpeed = owner.target.Speed;
			//背景自身移動速度
			Vector3 motion = new Vector3(playerSpeed, 0, 0) * Time.deltaTime;
			//根據時間，計算總共的背景移動偏移量
			motionOffset += motion;

			float clampTime = timer / flyData.duration;
			float xPos = flyData.xPosition.Evaluate(clampTime) * flyData.xScale;
			float yPos = flyData.yPosition.Evaluate(clampTime) * flyData.yScale;

			Vector3 pos = new Vector3(xPos, yPos, 0);
			owner.transform.position = originalPos + motionOffset + pos;

			// This check is strict and the change is forced, unlike the other flights.
			if (timer > flyData.duration)
			{
				hsm.ForceChangeState("FlyFromRightState");
			}
		}
	}


	private class FlyFromRightState : State<Dragon>
	{

		float timer = 0;

		FlyInFromRightData flyData;
		MainCharacter player;
		Vector3 originalPos;

		Vector3 motionOffset;//背景自身移動產生的偏移
		float rate;

		float waitTimer;

		public FlyFromRightState(Dragon owner, HierarchicalStateMachine hsm) : base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			timer = 0;
			waitTimer = 0;
			motionOffset = Vector3.zero;

			flyData = owner.flyInFromRightData;
			player = MainCharacter.GetInstance();
			originalPos = flyData.startPoint.localPosition;
			// Places the dragon relative to the player, then rebases originalPos on that world
			// position.
			owner.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, 0) + originalPos;
			originalPos = owner.transform.position;
			// No other state here sets rotation, so this facing persists through the screen phase
			// and any later loops.
			owner.transform.rotation = Quaternion.Euler(0, 90, 0);
		}

		public override void Update()
		{
			waitTimer += Time.deltaTime;
			//主角飛行速度
			float playerSpeed = owner.target.Speed;
			//背景自身移動速度
			Vector3 motion = new Vector3(playerSpeed, 0, 0) * Time.deltaTime;
			//根據時間，計算總共的背景移動偏移量
			motionOffset += motion;

			Vector3 pos = Vector3.zero;

			// pos stays zero during the wait, so the dragon only scrolls at its start offset.
			if (waitTimer > flyData.waitDuration)
			{
				timer += Time.deltaTime;

				float clampTime = timer / flyData.duration;

				float xPos = flyData.xPosition.Evaluate(clampTime) * flyData.xScale;
				float yPos = flyData.yPosition.Evaluate(clampTime) * flyData.yScale;
				pos = new Vector3(xPos, yPos, 0);
			}

			owner.transform.position = originalPos + motionOffset + pos;

			// The timer only advances after the wait, so the total time here is waitDuration plus
			// duration; a 1 s wait with a 2 s flight takes about 3 s.
			if (timer >= flyData.duration)
			{
				hsm.ChangeState("ScreenIdleState");
			}

		}

	}

	private class ScreenIdleState : State<Dragon>
	{

		bool shoot;
		float timer;
		//目前龍的hp百分比
		float ownerHpRate;

		public ScreenIdleState(Dragon owner, HierarchicalStateMachine hsm) : base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			timer = 0;
			ownerHpRate = owner.hp / owner.MaxHP;
		}

		public override void Update()
		{
			timer += Time.deltaTime;
			//主角飛行速度
			float playerSpeed = owner.target.Speed;
			//背景自身移動速度
			Vector3 motion = new Vector3(playerSpeed, 0, 0) * Time.deltaTime;
			//根據時間，計算總共的背景移動偏移量
			owner.transform.position += motion;

			// Every return to ScreenIdleState restarts this cooldown.
			if (timer >= owner.screenAttackData.attackCoolDown)
			{
				hsm.ChangeState("ScreenFireState");
			}
		}

	}

	private class ScreenFireState : State<Dragon>
	{

		bool shoot;
		float timer;
		//目前龍的hp百分比
		float ownerHpRate;

		public ScreenFireState(Dragon owner, HierarchicalStateMachine hsm) : base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			timer = 0;
			// The ratio is sampled once per volley, so the choice between eggs and fireballs and
			// the follow-up transition both use the value at entry.
			ownerHpRate = owner.hp / owner.MaxHP;
			owner.animator.SetTrigger("Fireball_B");
		}

		public override void Update()
		{
			//主角飛行速度
			float playerSpeed = owner.target.Speed;
			//背景自身移動速度
			Vector3 motion = new Vector3(playerSpeed, 0, 0) * Time.deltaTime;
			//根據時間，計算總共的背景移動偏移量
			owner.transform.position += motion;

			if (owner.animatorStateController.CheckAnimatorStateTime(ScreenFireballAnimatorState, 0.2f) && !owner.animatorStateController.CheckAnimatorStateTime(ScreenFireballAnimatorState, 0.8f))
			{
				timer += Time.deltaTime;

				if (timer >= owner.screenAttackData.fireballIntervalTime)
				{
					Vector3 shootDir = Vector3.left;
					Quaternion rotation = Quaternion.identity;
					// With integer arguments, Range returns -1 or 0, so the egg's target y is the
					// desc point's y or one unit below.
					float randAngle = UnityEngine.Random.Range(-1, 1);
					Vector3 pos = new Vector3(owner.screenAttackData.attackPoint.position.x, owner.screenAttackData.attackPoint.position.y, 0);
					Vector3 desPos = new Vector3(owner.screenAttackData.fireballDescPoint.position.x, owner.screenAttackData.fireballDescPoint.position.y + randAngle, 0);
					// Fireballs aim at the player's current position from attackPoint, flattened
					// to z 0.
					shootDir = (owner.target.transform.position - pos).normalized;
					rotation = Quaternion.FromToRotation(Vector3.left, shootDir);

					if (ownerHpRate <= owner.fireballHpRate)
					{
						//RPG 龍蛋
						//no direction
						shootDir = (desPos - pos).normalized;
						GameObject obj1 = Instantiate(owner.screenAttackData.dragonEgg, pos, Quaternion.identity) as GameObject;
						DragonEgg fb1 = obj1.GetComponent<DragonEgg>();
						fb1.parent = owner.gameObject;
						// Egg speed is flySpeed minus the player's Speed; flySpeed 8 with Speed 3
						// gives a magnitude of 5.
						fb1.velocity = shootDir * (fb1.flySpeed - owner.target.Speed);
					}
					else
					{
						//皇帝 火球
						GameObject obj = Instantiate(owner.screenAttackData.fireBall, owner.screenAttackData.attackPoint.position, rotation) as GameObject;
						DragonFireball fb = obj.GetComponent<DragonFireball>();
						fb.shooter = owner;
						// Velocity is set before the fireball switches to straight-line movement.
						fb.velocity = shootDir * fb.lineFlySpeed;
						fb.hsm.ChangeState("LineMoveState");

					}
					timer = 0;


				}
			}
			else if (owner.animatorStateController.CheckAnimatorStateTime(ScreenFireballAnimatorState, 0.99f))
			{

				// With bgAttackHpRate 0.5 and fireballHpRate 0.2, a rate of 0.3 triggers a rush,
				// while 0.1 or 0.6 returns to ScreenIdleState.
				if (ownerHpRate < owner.bgAttackHpRate && ownerHpRate >= owner.fireballHpRate) {
					hsm.ChangeState("ScreenRushState");
				}
				else {
					hsm.ChangeState("ScreenIdleState");
				}
			}


		}
	}

	private class ScreenRushState : State<Dragon>
	{
		float timer = 0;
		Vector3 relativePlayerPos;

		MainCharacter player;

		Vector3 originalPos;
		Vector3 motionOffset;//背景自身移動產生的偏移
		float rate;

		float waitTimer;
		ScreenRushData data;


		public ScreenRushState(Dragon owner, HierarchicalStateMachine hsm) : base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			timer = 0;

			motionOffset = Vector3.zero;
			data = owner.screenRushData;
			player = MainCharacter.GetInstance();

			//決定初始xz座標
			originalPos = owner.transform.position;


		}

		public override void Update()
		{

			//主角飛行速度
			float playerSpeed = owner.target.Speed;
			//背景自身移動速度
			Vector3 motion = new Vector3(playerSpeed, 0, 0) * Time.deltaTime;
			motionOffset += motion;
			timer += Time.deltaTime;

			float clampTime = timer / data.duration;

			float xPos = data.xPosition.Evaluate(clampTime) * data.xScale;
			float yPos = data.yPosition.Evaluate(clampTime) * data.yScale;
			relativePlayerPos = originalPos + player.transform.position;

			Vector3 pos = new Vector3(xPos, yPos, 0);
			// The rush path is relative to its start point. When it ends, FlyFromRightState
			// re-places the dragon relative to the player and the screen loop starts again.
			owner.transform.position = originalPos + motionOffset + pos;

			if (timer >= owner.screenRushData.duration)
			{
				hsm.ChangeState("FlyFromRightState");
			}
		}
	}
}
