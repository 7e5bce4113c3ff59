/*
 * Drives a fireball through a small state machine built in Awake. It starts in IdleState, which
 * does nothing, until other code switches it to one of two states. FlyUpState moves by velocity
 * for flyUpDuration and then enters FallState, which aims at the main character at fallSpeed.
 * LineMoveState keeps moving along the unchanged velocity. In every state, Update kills the ball
 * after duration seconds, and touching Player or Ground spawns hitFx and destroys it, with damage
 * dealt only to the Player.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 龙的火球: 背景攻击时先向上飞出再落向玩家(FlyUpState), 屏幕攻击时直线飞向玩家(LineMoveState)
/// </summary>
public class DragonFireball : MonoBehaviour
{
	public float flyUpSpeed = 15f;
	public float flyUpDuration = 1f;
	public float fallSpeed = 20f;
	public float lineFlySpeed = 15f;
	public float duration = 6f;
	public float damagePoint = 10f;
	public GameObject hitFx;
	public bool enableDebug;

	internal Dragon shooter;
	internal Vector3 velocity;
	/// <summary>
	/// Internal so other code can call ChangeState to start FlyUpState or LineMoveState; while the
	/// ball stays in IdleState it never moves.
	/// </summary>
	internal HierarchicalStateMachine hsm;

	private float timer;

	void Awake()
	{
		hsm = new HierarchicalStateMachine(enableDebug, gameObject);
		List<IState> states = new List<IState>();
		states.Add(new IdleState(this, hsm));
		states.Add(new FlyUpState(this, hsm));
		states.Add(new FallState(this, hsm));
		states.Add(new LineMoveState(this, hsm));
		hsm.Init(states, "IdleState");
	}

	void Update()
	{
		hsm.Update();

		// The lifetime timer runs whatever the state, so duration bounds the whole flight: with
		// the defaults, 1 s going up leaves at most 5 s of falling.
		timer += Time.deltaTime;
		if (timer > duration)
		{
			Kill();
		}
	}

	void Move()
	{
		transform.position += velocity * Time.deltaTime;
	}

	void OnTriggerEnter(Collider other)
	{
		if (!other.CompareTag("Player") && !other.CompareTag("Ground"))
			return;

		if (other.CompareTag("Player"))
		{
			// With a shooter, the damage is that dragon's equipment attack; otherwise the
			// inspector damagePoint is used.
			float damage = shooter != null ? shooter.Equipment.attack : damagePoint;
			var args = new DamageArgs(DamageType.Bullet, damage, DamageEffect.KnockBack, gameObject);
			other.SendMessage("Damage", args, SendMessageOptions.DontRequireReceiver);
		}

		if (hitFx)
		{
			var fx = Instantiate(hitFx);
			fx.transform.position += transform.position;
		}

		Kill();
	}

	void Kill()
	{
		Destroy(gameObject);
	}

	private class IdleState : State<DragonFireball>
	{
		public IdleState(DragonFireball owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }
	}

	private class FlyUpState : State<DragonFireball>
	{
		float timer;

		public FlyUpState(DragonFireball owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

		public override void OnEnter()
		{
			// Reset on each entry because the same state object is reused.
			timer = 0;
		}

		public override void Update()
		{
			owner.Move();
			timer += Time.deltaTime;
			if (timer > owner.flyUpDuration)
			{
				hsm.ChangeState("FallState", true);
			}
		}
	}

	private class FallState : State<DragonFireball>
	{
		public FallState(DragonFireball owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

		public override void OnEnter()
		{
			MainCharacter target = MainCharacter.GetInstance();
			// Without a main character, the ball falls straight down.
			Vector3 targetPosition = target != null ? target.transform.position : owner.transform.position + Vector3.down;
			// Velocity is set once on entry, so the fall is a straight line toward where the
			// player stood at that moment.
			owner.velocity = (targetPosition - owner.transform.position).normalized * owner.fallSpeed;
		}

		public override void Update()
		{
			owner.Move();
		}
	}

	private class LineMoveState : State<DragonFireball>
	{
		public LineMoveState(DragonFireball owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

		public override void Update()
		{
			owner.Move();
		}
	}
}
