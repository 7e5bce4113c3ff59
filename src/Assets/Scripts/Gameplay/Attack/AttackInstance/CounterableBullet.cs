/*
 * Flies a bullet left at speed and damages a Player it touches, until a CounterAttack Damage
 * message reverses it. Once reversed it steers toward the shooter's center each frame, restarts
 * its lifetime, and hits the shooter with revertDamagePoint as CounterAttack damage. After the
 * reversal both the tag and IsCounterTarget change, so it cannot be countered twice.
 */
using UnityEngine;

/// <summary>
/// 可反击的子弹: 飞向玩家, 被玩家反击后掉头飞回发射者并对其造成伤害
/// </summary>
public class CounterableBullet : MonoBehaviour, ICounterTarget
{
	public float speed = 10f;
	public float duration = 5f;
	public GameObject hitFx;

	internal GameObject shooter;
	internal float normalDamagePoint;
	internal float revertDamagePoint;

	private Vector3 velocity;
	private bool reverted;
	private float timer;

	public bool IsCounterTarget { get { return !reverted; } }
	public bool ShowCounterHint { get { return true; } }
	public bool SupportCounterCombo { get { return false; } }

	void Start()
	{
		tag = "CounterTarget";
		velocity = Vector3.left * speed;
	}

	void Update()
	{
		if (reverted && shooter != null)
		{
			// The bullet is re-aimed every frame, so a moving shooter is chased; if the shooter is
			// gone, the bullet keeps its last heading.
			velocity = (GameHelper.GetCenterPoint(shooter) - transform.position).normalized * speed;
		}

		transform.position += velocity * Time.deltaTime;
		timer += Time.deltaTime;
		if (timer > duration)
		{
			Kill();
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (!reverted && other.CompareTag("Player"))
		{
			var args = new DamageArgs(DamageType.Bullet, normalDamagePoint, DamageEffect.KnockBack, gameObject);
			other.SendMessage("Damage", args, SendMessageOptions.DontRequireReceiver);
			Hit();
		}
		else if (reverted && shooter != null && other.gameObject == shooter)
		{
			var args = new DamageArgs(DamageType.CounterAttack, revertDamagePoint, DamageEffect.KnockBack, gameObject);
			other.SendMessage("Damage", args, SendMessageOptions.DontRequireReceiver);
			Hit();
		}
	}

	void Damage(DamageArgs args)
	{
		if (reverted || args.type != DamageType.CounterAttack)
			return;

		reverted = true;
		// A fresh lifetime gives the return trip the full duration.
		timer = 0;
		tag = "Untagged";
	}

	void Hit()
	{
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
