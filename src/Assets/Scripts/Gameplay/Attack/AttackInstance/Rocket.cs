/*
 * Moves a projectile in a straight line at a fixed velocity. It hurts a Player collider it touches
 * and removes itself on contact with Player or Ground, on a Boost-type Damage message, or after
 * duration seconds. Every removal goes through DestroyRocket, which also credits the missile-dodge
 * task and the pet dodge score unless the rocket reached a player. LateUpdate raises a one-time
 * hint notice once a listener exists.
 */
using UnityEngine;

public class Rocket : MonoBehaviour
{
	public float duration = 5f;
	public float destroyDelay = 1f;
	public DamageAlgorithm algorithm;
	public DamageEffect effect;
	public Vector3 velocity;
	public float damagePoint;
	/// <summary>
	/// Cleared only when the rocket hits a Player. While it is true, DestroyRocket counts the
	/// rocket as dodged, including ground hits, timeouts and Boost kills.
	/// </summary>
	internal bool avoidRocket = true;
	
	public GameObject createSfx;
	public GameObject hitAirFx;
	public GameObject hitGroundFx;
	public bool enableDebug;

	private float timer;
	private bool notified;
	/// <summary>
	/// Set only by the delayed path in DestroyRocket; after that, Damage and OnTriggerEnter return
	/// at once.
	/// </summary>
	private bool dead;

	private void Start()
	{
		if (createSfx)
		{
			Instantiate(createSfx);
		}

		if (EnemyManager.GetInstance() == null)
			return;
		var data = EnemyManager.GetInstance().InitData(GpeType.Rocket);
		// A nonzero table value replaces the inspector damage and zero keeps it. For example, data
		// 0 with damagePoint 10 leaves 10.
		damagePoint = data != 0 ? data : damagePoint;
	}

	void Damage(DamageArgs args)
	{
		if (args.type != DamageType.Boost)
			return;
		if (dead)
			return;

		if (hitAirFx)
		{
			var fx = ParticleManager.GetInstance().CreateFx(hitAirFx, "Attack");
			// Adding the rocket position to the effect's spawned position places the effect
			// relative to the rocket.
			if (fx != null) fx.transform.position += transform.position;
		}
		DestroyRocket(false);
	}
	
	private void Update()
	{
		var delta = velocity* Time.deltaTime;
		transform.position += delta;
		timer += Time.deltaTime;
		// With duration 5, the flight ends on the first frame after more than five accumulated
		// seconds.
		if (timer > duration)
		{
			DestroyRocket(false);
		}
	}

	private void LateUpdate()
	{
		if (HintController.GetInstance() != null &&
		    HintController.GetInstance().EnemyProjectileSpawned != null)
		{
			// Checked every frame until the controller and its callback exist, then sent exactly
			// once.
			if (!notified)
			{
				notified = true;
				HintController.GetInstance().EnemyProjectileSpawned(gameObject.transform.position);
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (dead)
			return;
		if (!other.CompareTag("Player") && !other.CompareTag("Ground"))
		{
			// not player
			return;
		}


		if (enableDebug)
		{
			GameDebug.Log(name + " collides with " + other.name);
		}

		if (!other.CompareTag("Ground"))
		{
			var args = new DamageArgs(DamageType.GPE, damagePoint, effect);
			args.intValue = (int)GpeType.Rocket;
			args.algorithm = algorithm;
			other.SendMessage("Damage", args, SendMessageOptions.DontRequireReceiver);


			if (hitAirFx)
			{
				var fx = ParticleManager.GetInstance().CreateFx(hitAirFx, "Attack");
				if (fx != null) fx.transform.position += transform.position;
			}

			// Suppresses the dodge credit in DestroyRocket for a rocket that reached the player.
			avoidRocket = false;
		}
		else
		{
			if (hitGroundFx)
			{
				var fx = ParticleManager.GetInstance().CreateFx(hitGroundFx, "Attack");
				if (fx != null) fx.transform.position += transform.position;
			}
		}

		DestroyRocket(false);
	}

	///Destroy itself.
	void DestroyRocket(bool delay)
	{
		// The delayed path turns off the collider and flags the rocket dead, so it can neither hit
		// nor be hit during its remaining destroyDelay seconds. The immediate path leaves dead
		// unset.
		if (delay)
		{
			GetComponent<Collider>().enabled = false;
			Destroy(gameObject, destroyDelay);
			dead = true;
		}
		else
		{
			Destroy(gameObject);
		}

		if (DataManager.GetInstance() != null && DataManager.GetInstance().taskData != null && avoidRocket)
		{
			int v = 1;
			DataManager.GetInstance().taskData.SetTaskData(ref v, AchieveTaskType.MissileAvoid);
			PetSkillManager.UpdateScoreToGameData(PetSkillManager.PetSkillType.DodgeScore, (int)GpeType.Rocket);
		}
	}




	/// <summary>
	/// Removes the rocket through the delayed path.
	/// </summary>
	void Kill()
	{
		DestroyRocket(true);
	}



}
