/*
 * Flies an enemy projectile along two animation curves from its spawn point and damages any
 * Player-tagged collider it touches. It is destroyed when the timer passes duration or when its
 * owner dies. The damagePoint and owner fields are internal and are not set here.
 */
using UnityEngine;

/// <summary>
/// 敌人曲线子弹(飞斧): 沿曲线飞出再飞回投掷者, 途中碰到玩家造成伤害
/// </summary>
public class EnemyCurveBullet : MonoBehaviour
{
	public AnimationCurve xCurve;
	public float xScale = 10f;
	public AnimationCurve yCurve;
	public float yScale = 1f;
	public float duration = 2f;
	public GameObject hitFx;

	internal float damagePoint;
	internal BaseEnemy owner;

	private Vector3 startPosition;
	private float timer;

	void Start()
	{
		startPosition = transform.position;
	}

	void Update()
	{
		timer += Time.deltaTime;
		// t is clamped to 0..1. With duration 2 and a timer of 1, t is 0.5.
		float t = Mathf.Clamp01(timer / duration);
		float x = xCurve != null ? xCurve.Evaluate(t) * xScale : 0;
		float y = yCurve != null ? yCurve.Evaluate(t) * yScale : 0;
		// The x value is negated, so positive xCurve values move the bullet toward negative world
		// X.
		transform.position = startPosition + new Vector3(-x, y, 0);

		if (timer > duration || (owner != null && owner.IsDead))
		{
			Kill();
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (!other.CompareTag("Player"))
			return;

		var args = new DamageArgs(DamageType.Bullet, damagePoint, DamageEffect.KnockBack, gameObject);
		other.SendMessage("Damage", args, SendMessageOptions.DontRequireReceiver);

		if (hitFx)
		{
			var fx = Instantiate(hitFx);
			// The bullet's position is added to the prefab's own position, so that position works
			// as an offset from the hit point.
			fx.transform.position += transform.position;
		}
	}

	void Kill()
	{
		Destroy(gameObject);
	}
}
