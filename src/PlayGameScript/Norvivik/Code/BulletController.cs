/*
 * Shooters that take bullets from BulletObjectPool, copy their config into each bullet's BulletEx,
 * set its velocity and then send it Init. SingleBulletController fires one straight bullet along
 * +x. MultiBulletController fires one per child transform, using each child's offset and rotation.
 * DirectionalBulletController fires a burst over time, fanned out at random angles, and steers it
 * toward the furthest target found by attackSensor, using the growing speed. PreloadBulletNumber
 * gives each shooter's estimate of how many pooled bullets it needs.
 */
using UnityEngine;

public abstract class BaseBulletController : MonoBehaviour
{
	/// <summary>
	/// Template copied into every bullet by BulletEx.Setup; DirectionalBulletController also writes
	/// each shot's damage, hit prefab and effect into it.
	/// </summary>
	public BulletEx.BulletConfig config;

	/// <summary>
	/// config.hitPrefab takes effect while hitPrefab = null
	/// </summary>
	public abstract void Shoot(Vector3 position, GameObject bulletPrefab, float damage, GameObject hitPrefab, DamageEffect effect);

	/// <summary>
	/// Each override here forwards to the five-argument form with config.effect.
	/// </summary>
	public abstract void Shoot(Vector3 position, GameObject bulletPrefab, float damage, GameObject hitPrefab);

	/// <summary>
	/// Accurate number maybe different to this result.
	/// </summary>
	/// <value>The preload bullet number.</value>
	public abstract int PreloadBulletNumber
	{
		get;
	}
}
public class SingleBulletController : BaseBulletController
{
	public int preloadBulletNumber = 6;

	public override int PreloadBulletNumber
	{
		get
		{
			return preloadBulletNumber;
		}
	}

	public override void Shoot(Vector3 position, GameObject bulletPrefab, float damage, GameObject hitPrefab, DamageEffect effect)
	{
		BulletObjectPool pool = BulletObjectPool.GetInstance();
		GameObject bullet = pool.GetObject(bulletPrefab);
		// If the pool hands back nothing, the shot is dropped silently.
		if(null == bullet)
		{
			return;
		}

		bullet.transform.position = position;

		BulletEx property = bullet.GetComponent<BulletEx>();
		// Setup copies every template value first, then damage, effect and hit prefab are
		// replaced; a null hitPrefab falls back to the template's.
		property.Setup(config);
		property.config.damagePoint = damage;
		property.config.hitPrefab = hitPrefab ?? config.hitPrefab;
		property.config.effect = effect;
		// Up speed. (Straight shot)
		property.velocity = Vector3.right * config.speed;

		// Init is private on BulletEx and reached by message; it resets the lifetime timer and
		// rotation left over from the bullet's previous use in the pool.
		bullet.SendMessage("Init");
	}

	public override void Shoot(Vector3 position, GameObject bulletPrefab, float damage, GameObject hitPrefab)
	{
		Shoot(position, bulletPrefab, damage, hitPrefab, config.effect);
	}
}

public class DirectionalBulletController : BaseBulletController
{

	/// <summary>
	/// Pairs a bullet with its own steering timer, which counts from the bullet's spawn.
	/// </summary>
	private class BulletItem
	{
		public BulletEx bullet;
		public float timer;
	}

	/// <summary>
	/// Bullets created per spawn tick.
	/// </summary>
	public int spwanCount = 1;

	public int bulletPreloadScale;
	/// <summary>
	/// Seconds a bullet takes to turn fully from its launch heading to the target direction.
	/// </summary>
	public float lerpTime;
	/// <summary>
	/// Cap on bullets per Shoot; also the size of the launch-angle array.
	/// </summary>
	public int bulletMax = 0;
	public float initialVelocity;
	public float acceleration;
	
	/// <summary>
	/// Minimum and maximum launch angle in degrees about z, where 0 points along +x.
	/// </summary>
	public Vector2 randomDirectionRange;
	/// <summary>
	/// Minimum and maximum seconds between spawn ticks.
	/// </summary>
	public Vector2 randomSpwanInternal;
	public AttackSensor attackSensor;
	public bool enableDebug;

	private float lerpTimer = 0f;
	private float spawnTimer = 0f;
	private float spwanInternal;
	private System.Collections.Generic.List<BulletItem> bulletInstance;
	private float[] randomDirection;
	private int bulletIndex = 0;
	private Vector3 targetPosition;
	private Vector3 shootPosition;
	private GameObject mBulletPrefab;
	private Transform target;
	private int bulletCount = 0;

	private void Awake()
	{
		bulletInstance = new System.Collections.Generic.List<BulletItem>();
		// Starts disabled so Update does nothing until Shoot turns it on.
		enabled = false;
	}

	private void Update()
	{
		lerpTimer += Time.deltaTime;
		
		// Disabling stops later frames only; this frame still steers and may spawn.
		if(lerpTimer > config.duration)
		{
			enabled = false;
		}

		// Follows the target's collider centre while it exists; once it is gone the last position
		// is kept.
		targetPosition = target != null 
			? target.GetComponent<Collider>().bounds.center 
			: targetPosition;
		// Flattening z keeps steering in the xy plane.
		targetPosition.z = 0f;
		// One speed for all bullets, growing with time since Shoot: initial 10 and acceleration 5
		// give 20 after 2 s.
		float newVelocity = initialVelocity + acceleration * lerpTimer;

		foreach(BulletItem item in bulletInstance)
		{
			// Recycled bullets are deactivated by the pool, so inactive entries are skipped.
			if(item.bullet == null || !item.bullet.gameObject.activeSelf)
			{// it must be destroyed	
				continue;
			}

			// A bullet that has moved right of the target's x is no longer steered and keeps its
			// last velocity.
			if(item.bullet.transform.position.x > targetPosition.x)
			{// passed the target	
				// it must be destroyed	
				continue;
			}

			item.timer += Time.deltaTime;
			Vector3 velocityDir = item.bullet.velocity.normalized;
			Vector3 bulletPosition = item.bullet.transform.position;
			Vector3 targetDir = (targetPosition - bulletPosition);
			targetDir = targetDir.normalized;

			// Slerp clamps its fraction to 1: with lerpTime 0.5, a bullet 0.25 s old heads halfway
			// between launch and target direction, and after 0.5 s straight at it.
			Vector3 lerpDir = Vector3.Slerp(velocityDir, targetDir, item.timer / lerpTime);
			item.bullet.velocity = lerpDir * newVelocity;
			item.bullet.AlignBullet();
		}

		UpdateSpwanTimer();
	}

	private void UpdateSpwanTimer()
	{
		spawnTimer += Time.deltaTime;

		// When the timer passes the interval, it resets to 0 (dropping any overshoot), spawns
		// spwanCount bullets and draws a new random interval.
		if(spawnTimer > spwanInternal)
		{
			spawnTimer = 0;
			for(int i=spwanCount; i>0; --i)
			{
				SpwanBullet();
			}
			
			spwanInternal = Random.Range(randomSpwanInternal.x, randomSpwanInternal.y);
		}
	}

	private void SpwanBullet()
	{
		// Counts across every tick of one Shoot, which also keeps bulletIndex inside
		// randomDirection.
		if(bulletCount >= bulletMax)
		{
			return;
		}

		BulletObjectPool pool = BulletObjectPool.GetInstance();
		GameObject bullet = pool.GetObject(mBulletPrefab);
		if(null == bullet)
		{
			return;
		}
		
		bullet.transform.position = shootPosition;
		
		BulletEx property = bullet.GetComponent<BulletEx>();
		property.Setup(config);
		
		Quaternion rotation = Quaternion.Euler(new Vector3(0, 0, randomDirection[bulletIndex]));
		// Rotating +x about z by the stored angle: 0° fires right, positive angles tilt upward.
		Vector3 velocity = rotation * Vector3.right;
		velocity *= initialVelocity;
		property.velocity = velocity;
		
		bullet.SendMessage("Init");
		
		BulletItem item = new BulletItem();
		item.bullet = property;
		item.timer = 0f;
		bulletInstance.Add(item);

		bulletIndex++;
		bulletCount++;
	}

	public override int PreloadBulletNumber
	{
		get
		{
			// Estimate only: the burst cap times the scale, for example 5 × 2 = 10.
			return bulletMax * bulletPreloadScale;
		}
	}

	public override void Shoot(Vector3 position, GameObject bulletPrefab, float damage, 
		GameObject hitPrefab, DamageEffect effect)
	{
		// Resetting here makes each Shoot restart the burst; clearing the list means bullets from
		// the previous shot are no longer steered.
		enabled = true;
		lerpTimer = 0f;
		spawnTimer = 0f;
		bulletIndex = 0;
		bulletCount = 0;
		bulletInstance.Clear();

		// Without a target the controller switches off and fires nothing.
		GameObject t = attackSensor.GetFurthestTarget();
		if (null == t)
		{
			enabled = false;
			return;
		}
		target = t.transform;
		
		spwanInternal = Random.Range(randomSpwanInternal.x, randomSpwanInternal.y);
		
		randomDirection = new float[bulletMax];
		// Fills the array in mirror pairs (i, last−i) and negates the first of a pair when both
		// share a sign. Example: bulletMax 5 with range 10..30 drawing 20 and 15 for pair (0,4)
		// stores −20 and 15. Pair (1,3) is handled the same way, and index 2 is drawn alone below.
		for(int i=0, count=bulletMax>>1; i<count; ++i)
		{
			randomDirection[i] = Random.Range(randomDirectionRange.x, randomDirectionRange.y);
			randomDirection[bulletMax-1-i] = Random.Range(randomDirectionRange.x, randomDirectionRange.y);
			if(randomDirection[i] * randomDirection[bulletMax-1-i] > 0)
			{
				randomDirection[i] = -randomDirection[i];
			}
		}
		// An odd count leaves the middle slot unpaired, so it gets its own unsigned draw.
		if((bulletMax & 1) != 0)
		{
			randomDirection[bulletMax>>1] = Random.Range(randomDirectionRange.x, randomDirectionRange.y);
		}
		
		shootPosition = position;
		// Stored in the template so every SpwanBullet's Setup carries them; they stay in config
		// for later shots too.
		config.damagePoint = damage;
		config.hitPrefab = hitPrefab ?? config.hitPrefab;
		config.effect = effect;
		mBulletPrefab = bulletPrefab;
		
		// The first volley fires immediately; the rest come from Update's spawn ticks.
		for(int i=spwanCount; i>0; --i)
		{
			SpwanBullet();
		}
	}

	public override void Shoot(Vector3 position, GameObject bulletPrefab, float damage, GameObject hitPrefab)
	{
		Shoot(position, bulletPrefab, damage, hitPrefab, config.effect);
	}
}

public class MultiBulletController : BaseBulletController
{
	public int bulletPreloadScale = 2;

	public override int PreloadBulletNumber
	{
		get
		{
			// One bullet per child transform per shot, times the scale.
			return transform.childCount * bulletPreloadScale;
		}
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		foreach(Transform childTransform in transform)
		{
			// Draws each child's firing direction as a line along its local right axis.
			Gizmos.matrix = childTransform.localToWorldMatrix;
			Gizmos.DrawLine(Vector3.zero, Vector3.right);
			Gizmos.DrawWireSphere(Vector3.right, 0.1f);
		}
	}

	public override void Shoot(Vector3 position, GameObject bulletPrefab, float damage, GameObject hitPrefab, DamageEffect effect)
	{
		BulletObjectPool pool = BulletObjectPool.GetInstance();

		foreach(Transform childTransform in transform)
		{
			{
				GameObject bullet = pool.GetObject(bulletPrefab);
				if (null == bullet)
				{
					// A missing pooled bullet skips only this child; the others still fire.
					continue;
				}

				// The child's local position is added as a world offset, so the parent's rotation
				// and scale do not move the muzzle, while the velocity below uses the child's
				// world rotation.
				bullet.transform.position = position + childTransform.localPosition;

				BulletEx property = bullet.GetComponent<BulletEx>();
				property.Setup(config);
				property.config.damagePoint = damage;
				property.config.hitPrefab = hitPrefab ?? config.hitPrefab;
				property.config.effect = effect;
				property.velocity = childTransform.rotation * Vector3.right * config.speed;

				bullet.SendMessage("Init");
			}
		}
	}

	public override void Shoot(Vector3 position, GameObject bulletPrefab, float damage, GameObject hitPrefab)
	{
		Shoot(position, bulletPrefab, damage, hitPrefab, config.effect);
	}

}
