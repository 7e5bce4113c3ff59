/*
 * Runs a non-pooled bullet that moves at a fixed velocity and is destroyed after duration seconds,
 * spawning an optional death effect. A trigger tagged Enemy or Breakable, or Ground when
 * collideWithGround is set, gets a hit effect at its centre. Non-Ground targets also get a Damage
 * message after a critical-hit pass. Fragile bullets destroy themselves on the first such hit; the
 * others pass through.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	public DamageEffect effect;
	public DamageActionType actionType;

	public Vector3 velocity;
	public bool alignWithSpeed = false;
	public bool fragile = false;
	public bool collideWithGround = false;

	public GameObject hitPrefab;
	public GameObject deadPrefab;

	public bool enableDebug = false;

	public float duration = 4f;
	public float damagePoint = 1f;

	private float timer = 0f;

	private void Awake()
	{
		// Awake runs once at creation, so this uses the velocity the bullet was created with;
		// later changes need AlignBullet.
		if(alignWithSpeed)
		{
			Vector3 direction = velocity.normalized;
			Quaternion rotation = Quaternion.FromToRotation(Vector3.right, direction);
			transform.rotation = rotation;
		}
	}

	private void Update()
	{
		Vector3 delta = velocity * Time.deltaTime;
		transform.position += delta;

		timer += Time.deltaTime;
		// Lifetime end: for example, with duration 4 the bullet is removed in the first frame
		// after 4 s of travel.
		if(timer > duration)
		{
			if(deadPrefab)
			{
				var fx = ParticleManager.GetInstance().CreateFx(deadPrefab, "Attack");
				if (null != fx)
				{
					fx.transform.position += transform.position;
				}
			}

			Kill();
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
		if(collideWithGround)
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

		if(enableDebug)
		{
			GameDebug.Log(name + " collides with " + other.name);
		}

		// Fx
		if(hitPrefab)
		{
			GameObject fx = ParticleManager.GetInstance().CreateFx(hitPrefab, "Attack");
			if (null != fx)
			{
				// The hit effect is placed at the centre of the struck object, not at the bullet.
				fx.transform.position += GameHelper.GetCenterPoint(other.gameObject);
			}
		}

		if(!other.CompareTag("Ground"))
		{
			DamageArgs damageArgs = new DamageArgs(DamageType.Bullet, damagePoint, effect, gameObject);
			damageArgs.actionType = actionType;
			// Runs the critical-hit step on the args before sending, so the receiver gets its
			// result.
			AttackHelper.CalculateCriticalAttack(damageArgs);
			other.SendMessage("Damage", damageArgs, SendMessageOptions.DontRequireReceiver);
		}

		// Non-fragile bullets keep moving and can damage several targets, once per trigger entry.
		if(fragile)
		{
			Kill();
		}
	}

	private void Kill()
	{
		Destroy(gameObject);
	}

	public void AlignBullet()
	{
		Vector3 direction = velocity.normalized;
		Quaternion rotation = Quaternion.FromToRotation(Vector3.right, direction);
		// Points the local right axis along the current velocity; with zero velocity the direction
		// is zero too.
		transform.rotation = rotation;
	}
}
