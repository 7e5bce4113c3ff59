/*
 * Runs a pooled bullet. BulletConfig holds the per-shot settings that Setup copies in from a
 * controller, which then sets velocity and sends Init. The bullet moves linearly and, after
 * config.duration seconds, spawns its optional death effect and goes back to the pool. Trigger
 * hits are filtered and damage is dealt as in Bullet, but from config values, and a fragile bullet
 * is recycled on its first hit. Recycling hands the object to BulletObjectPool.FreeObject instead
 * of destroying it.
 */
using System;
using UnityEngine;

public class BulletEx : MonoBehaviour
{
	/// <summary>
	/// Serializable so controllers can edit a template in the inspector.
	/// </summary>
	[Serializable]
	public class BulletConfig
	{
		public float duration = 4.0f;
		public float damagePoint = 1.0f;
		public float speed = 40.0f;
		public DamageEffect effect;
		public DamageActionType actionType;
		
		public bool alignWithVelocity = false;
		public bool fragile = false;
		public bool collideWithGround = false;
		public GameObject hitPrefab;
		public GameObject deadPrefab;
	}

	/// <summary>
	/// Hidden because its values arrive through Setup on each shot.
	/// </summary>
	[HideInInspector]
	public BulletConfig config;

	/// <summary>
	/// Set by the controllers on every shot and rewritten each frame by
	/// DirectionalBulletController's steering.
	/// </summary>
	internal Vector3 velocity;

	private float timer = 0f;

	/// <summary>
	/// Also reached by SendMessage on every reuse, so the lifetime timer restarts for each shot.
	/// </summary>
	private void Init()
	{
		timer = 0f;

		// Aligning reads the current velocity, so the velocity must be set before Init; the
		// controllers set it before sending the message.
		if(config.alignWithVelocity)
		{
			AlignWithVelocity();
		}
		else
		{
			// Clears any rotation left from the bullet's previous flight.
			transform.rotation = Quaternion.identity;
		}
	}

	private void Awake()
	{
		Init();
	}

	private void Update()
	{
		Vector3 delta = velocity * Time.deltaTime;
		transform.position += delta;

		timer += Time.deltaTime;
		if(timer > config.duration)
		{
			if(config.deadPrefab)
			{
				// The death effect is created only when a prefab is set and ParticleManager
				// returns an object.
				var fx = ParticleManager.GetInstance().CreateFx(config.deadPrefab, "Attack");
				if (null != fx)
				{
					fx.transform.position += transform.position;
				}
			}

			Recycle();
		}
	}

	private void OnDrawGizmos()
	{
		if(GetComponent<Collider>())
		{
			Gizmos.color = Color.red;
			Gizmos.DrawWireCube(GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.size);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if(config.collideWithGround)
		{
			if(!(other.CompareTag("Enemy") || other.CompareTag("Breakable") || other.CompareTag("Ground")))
			{
				return;
			}
		}
		else
		{
			if(!(other.CompareTag("Enemy") || other.CompareTag("Breakable")))
			{
				return;
			}
		}

		// Fx
		if(config.hitPrefab)
		{
			GameObject fx = ParticleManager.GetInstance().CreateFx(config.hitPrefab, "Attack");
            if (null != fx)
            {
                fx.transform.position += GameHelper.GetCenterPoint(other.gameObject);
            }
		}

		if(!other.CompareTag("Ground"))
		{
			DamageArgs damageArgs = new DamageArgs(DamageType.Bullet, config.damagePoint, config.effect, gameObject);
			damageArgs.actionType = config.actionType;
			AttackHelper.CalculateCriticalAttack(damageArgs);
			other.SendMessage("Damage", damageArgs, SendMessageOptions.DontRequireReceiver);
		}

		if(config.fragile)
		{
			Recycle();
		}
	}

	private void Recycle()
	{
		// Returns the bullet to the pool instead of destroying it; the pool may delay this for
		// trails.
		BulletObjectPool.GetInstance().FreeObject(gameObject);
	}

	public void AlignWithVelocity()
	{
		Vector3 direction = velocity.normalized;
		Quaternion rotation = Quaternion.FromToRotation(Vector3.right, direction);
		transform.rotation = rotation;
	}

	/// <summary>
	/// Copies values field by field into this bullet's own config, so this call does not make the
	/// bullet share the controller's object.
	/// </summary>
	public void Setup(BulletConfig newConfig)
	{
		config.effect = newConfig.effect;
		config.actionType = newConfig.actionType;
		config.duration = newConfig.duration;
		config.damagePoint = newConfig.damagePoint;
		config.speed = newConfig.speed;
		config.alignWithVelocity = newConfig.alignWithVelocity;
		config.fragile = newConfig.fragile;
		config.collideWithGround = newConfig.collideWithGround;
		config.hitPrefab = newConfig.hitPrefab;
		config.deadPrefab = newConfig.deadPrefab;
	}
	
	/// <summary>
	/// Same rotation as AlignWithVelocity; DirectionalBulletController calls it after each steering
	/// step.
	/// </summary>
	public void AlignBullet()
	{
		Vector3 direction = velocity.normalized;
		Quaternion rotation = Quaternion.FromToRotation(Vector3.right, direction);
		transform.rotation = rotation;
	}
}
