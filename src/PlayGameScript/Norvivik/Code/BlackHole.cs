/*
 * Runs a hovering spawner with hit points. It bobs vertically along a curve, and every spawnPeroid
 * seconds it raycasts down to ground at a random distance to its right. There it shows a spawn
 * effect at once and, after spawnDelay, creates a random enemy prefab. It removes itself with a
 * disappear effect after duration seconds. Damage arrives as a Damage message, and each hit that
 * lands starts a short invincibility window; once hp falls below zero it sends DestroyBlackHole to
 * owner and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class BlackHole : MonoBehaviour {
	public float hp;
	public LayerMask groundLayerMask;
	public GameObject[] enemyPrefabs;

	public AnimationCurve positionY;
	public float positionScaleY;
	public float movePeriod;

	public GameObject destroyFxPrefab;
	public GameObject disappearFxPrefab;
	public GameObject spawnFxPrefab;
	public GameObject hurtFxPrefab;

	public float duration = 20f;
	public float invincibleTime = 1f;
	public float spawnPeroid = 3f;
	public float spawnDelay = 0.5f;
	public float distance = 5f;
	public float distanceRandom = 2f;
	public Vector3 spawnSafeOffset = new Vector3(0, 0.2f, 0);

	public bool enableDebug = false;

	internal GameObject owner;
	private float spawnTimer = 0f;
	private float timer = 0f;
	private float invincibleTimer = 0f;
	private bool isInvincible = false;

	/// <summary>
	/// Base position captured once in Start; each frame's bob is added to this base rather than to
	/// the current position, so the motion never drifts.
	/// </summary>
	Vector3 localPosition;
	// Use this for initialization
	void Start () {
		localPosition = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		spawnTimer += Time.deltaTime;

		if(isInvincible)
		{
			invincibleTimer -= Time.deltaTime;
			if(invincibleTimer < 0)
			{
				isInvincible = false;
			}
		}

		// t keeps growing past 1, so whether the bob repeats depends on the curve's wrap mode.
		float t = timer / movePeriod;
		float y = positionY.Evaluate(t) * positionScaleY;
		Vector3 v = new Vector3(0, y, 0);
		transform.localPosition = localPosition + v;

		if(spawnTimer > spawnPeroid)
		{
			// The modulo keeps the overshoot: with spawnPeroid 3 and spawnTimer 3.2, the timer
			// becomes 0.2 and the next spawn comes 2.8 s later. At most one spawn happens per
			// frame.
			spawnTimer = spawnTimer % spawnPeroid;
			SpawnEnemy();
		}

		if(timer > duration)
		{
			GameObject fx = ParticleManager.GetInstance().CreateFx(disappearFxPrefab, "Attack");
			if(fx != null)
			{
				fx.transform.position += transform.position;
			}

			Destroy(gameObject);
		}
	}

	private void SpawnEnemy()
	{
		RaycastHit hit;

		// With the defaults 5 and 2, the spawn column lies 3 to 7 units along +x from the hole.
		float d = distance + Random.Range(-distanceRandom, distanceRandom);
		Vector3 start = transform.position + new Vector3(d, 0, 0);
		// If no ground on groundLayerMask lies below that point, nothing spawns this period.
		bool success = Physics.Raycast(start, Vector3.down, out hit, Mathf.Infinity, groundLayerMask);
		if(success)
		{
			// Show FX instantly	
			GameObject fx = Object.Instantiate(spawnFxPrefab) as GameObject;
			fx.transform.position += hit.point;

			// Delay spawning the enemy
			Vector3 position = hit.point + spawnSafeOffset;
			StartCoroutine(DelaySpawn(position));
		}
	}

	private System.Collections.IEnumerator DelaySpawn(Vector3 position)
	{
		// The coroutine belongs to this object, so if the hole is destroyed during the delay the
		// enemy never appears even though its effect was shown.
		yield return new WaitForSeconds(spawnDelay);

		// The integer Random.Range excludes the upper bound, so any prefab index from 0 to
		// Length−1 can be picked.
		int randomIndex = Random.Range(0, enemyPrefabs.Length);
		GameObject prefab = enemyPrefabs[randomIndex];
		GameObject enemy = Object.Instantiate(prefab, position, Quaternion.identity) as GameObject;

		if(AudioManager.GetInstance())
		{
			AudioManager.GetInstance().PlayAudio("WizardSummonRelease");
		}
	}

	private void Damage(DamageArgs args)
	{
		// Hits during the invincibility window are dropped entirely, without any effect.
		if(isInvincible)
		{
			return;
		}

		if(enableDebug)
		{
			GameDebug.Log("OnDamage", gameObject);
		}

		hp -= args.damage;
		isInvincible = true;
		invincibleTimer = invincibleTime;

		// The check is strict: hp 3 hit for 3 leaves 0, which survives and only plays the hurt
		// effect.
		if(hp < 0)
		{
			// Destroy
			GameObject fx = ParticleManager.GetInstance().CreateFx(destroyFxPrefab, "Attack");
			if(fx != null)
			{
				fx.transform.position += transform.position;
			}

			if(owner != null)
			{
				owner.SendMessage("DestroyBlackHole");
			}

			Destroy(gameObject);
		}
		else
		{
			GameObject fx = Object.Instantiate(hurtFxPrefab) as GameObject;
			fx.transform.position += transform.position;
		}
	}
}
