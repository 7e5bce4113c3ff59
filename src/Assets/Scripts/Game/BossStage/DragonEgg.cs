/*
 * Moves an egg by the velocity its spawner sets and hatches it on touching Ground or Player, or
 * once duration seconds pass. Hatching spawns hatchFx and, when parent is set, a baby dragon that
 * takes parent's Dragon and the egg's velocity.
 */
using UnityEngine;

/// <summary>
/// 龙蛋: 飞向前方, 落地后孵出小龙, 小龙归属于产蛋的龙
/// </summary>
public class DragonEgg : MonoBehaviour
{
	public float flySpeed = 10f;
	public float duration = 5f;
	public GameObject babyDragonPrefab;
	public GameObject hatchFx;

	internal GameObject parent;
	internal Vector3 velocity;

	private float timer;

	void Update()
	{
		transform.position += velocity * Time.deltaTime;
		timer += Time.deltaTime;
		if (timer > duration)
		{
			Hatch();
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Ground") || other.CompareTag("Player"))
		{
			Hatch();
		}
	}

	void Hatch()
	{
		if (hatchFx)
		{
			var fx = Instantiate(hatchFx);
			fx.transform.position += transform.position;
		}

		// Without a parent only the effect plays and no baby is spawned.
		if (babyDragonPrefab && parent != null)
		{
			GameObject go = Instantiate(babyDragonPrefab, transform.position, Quaternion.identity) as GameObject;
			BabyDragon baby = go.GetComponent<BabyDragon>();
			if (baby != null)
			{
				baby.parent = parent.GetComponent<Dragon>();
				baby.velocity = velocity;
			}
		}

		Destroy(gameObject);
	}
}
