/*
 * Flies left at speed and deals knockback Bullet damage to a Player it touches. It destroys itself
 * on Player or Ground contact, on a Boost-type Damage message, or after duration seconds.
 */
using UnityEngine;

public class TankFireBall : MonoBehaviour
{
	public float damagePoint;
	public float duration = 5f;
	public float speed;
	public GameObject hitFx;
	public bool enableDebug;

	private Vector3 velocity;
	private float timer;

	void Start()
	{
		// Direction and magnitude are fixed here, so changing speed later has no effect on the
		// flight.
		velocity = Vector3.left * speed;
	}

	private void Update()
	{
		var delta = velocity * Time.deltaTime;
		transform.position += delta;
		timer += Time.deltaTime;
		if (timer > duration)
		{
			Kill();
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (!other.CompareTag("Player") && !other.CompareTag("Ground"))
		{
			return;
		}

		if (!other.CompareTag("Ground"))
		{
			var args = new DamageArgs(DamageType.Bullet, damagePoint, DamageEffect.KnockBack);
			other.SendMessage("Damage", args, SendMessageOptions.DontRequireReceiver);
		}

		if (hitFx)
		{
			var fx = Instantiate(hitFx);
			// Offsets the new effect by the ball's position so it appears where the ball was.
			fx.transform.position += transform.position;
		}

		Kill();
	}

	void Damage(DamageArgs args)
	{
		if (args.type != DamageType.Boost)
			return;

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
}
