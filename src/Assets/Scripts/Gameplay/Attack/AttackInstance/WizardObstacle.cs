/*
 * Stays for duration seconds and damages each Player collider entering its trigger, using GPE
 * damage with the configured effect.
 */
using UnityEngine;

public class WizardObstacle : MonoBehaviour
{
	public float duration;
	public float damagePoint;
	public DamageEffect damageEffect;
	public bool enableDebug;

	private float timer;

	private void OnDrawGizmos()
	{
		if (GetComponent<Collider>())
		{
			Gizmos.color = Color.red;
			Gizmos.DrawWireCube(GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.size);
		}
	}

	void Update()
	{
		timer += Time.deltaTime;

		// A duration of 0 removes the obstacle on the first frame that has a positive deltaTime.
		if (timer > duration)
		{
			Kill();
		}
	}

	/// <summary>
	/// Contact does not destroy the obstacle, so a player who leaves and re-enters is damaged
	/// again.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (!other.CompareTag("Player"))
		{
			return;
		}

		if (enableDebug)
		{
			GameDebug.Log(name + " collides with " + other.name);
		}

		var args = new DamageArgs(DamageType.GPE, damagePoint, damageEffect);

		other.gameObject.SendMessage("Damage", args, SendMessageOptions.DontRequireReceiver);
	}

	void Kill()
	{
		Destroy(gameObject);
	}
}
