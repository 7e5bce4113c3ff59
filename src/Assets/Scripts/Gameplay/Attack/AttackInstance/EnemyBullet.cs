/*
 * Moves a bullet along its velocity and damages a Player it touches. It vanishes with hitFx on
 * touching Player or Ground, or after duration seconds.
 */
using UnityEngine;

/// <summary>
/// 敌人子弹: 按速度直线飞行, 碰到玩家造成伤害, 碰到地面或超时消失
/// </summary>
public class EnemyBullet : MonoBehaviour
{
	public float damagePoint;
	public float speed = 10f;
	public float duration = 5f;
	public GameObject hitFx;

	internal Vector3 velocity;

	private float timer;

	// 发射者没有给速度时 (Gargoyle.Shoot) 沿自身朝向 (左) 飞行
	void Start()
	{
		// A rotation of 180 degrees around y turns the default left heading into world right.
		if (velocity == Vector3.zero)
		{
			velocity = transform.rotation * Vector3.left * speed;
		}
	}

	void Update()
	{
		transform.position += velocity * Time.deltaTime;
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

		if (other.CompareTag("Player"))
		{
			var args = new DamageArgs(DamageType.Bullet, damagePoint, DamageEffect.KnockBack, gameObject);
			other.SendMessage("Damage", args, SendMessageOptions.DontRequireReceiver);
		}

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
