/*
 * A trigger volume that damages tagged colliders while they overlap it. OnTriggerStay sends a
 * Damage message on every physics step of contact. OnTriggerEnter spawns the hit effect only once,
 * when contact begins.
 */
using UnityEngine;

/// <summary>
/// 连续不间断的攻击
/// </summary>
public class ContinuousAttack : MonoBehaviour
{
  public DamageType damageType;               // 伤害类型
  public GameObject owner;                    // 攻击者
  public float damagePoint = 1;               // 伤害点数
  public GameObject hitPrefab;                // 碰撞爆炸粒子特效
  public bool enableDebug = false;            // 调试开关
  internal System.Func<float> getDamagePoint; // 动态获取伤害点数

  private void Awake()
  {
    // The owner must already be assigned when Awake runs, and both objects need a Collider, for
    // the collision ignore to take effect.
    if (owner)
    {
      // 忽略碰撞
      Physics.IgnoreCollision(owner.GetComponent<Collider>(), GetComponent<Collider>());
    }
  }

  void OnDrawGizmos()
  {
    if (GetComponent<Collider>())
    {
      // 用红框显示碰撞体积
      Gizmos.color = Color.red;
      Gizmos.DrawWireCube(GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.size);
    }
  }

  void OnTriggerStay(Collider other)
  {
    if (!other.CompareTag("Enemy") && !other.CompareTag("Breakable") && !other.CompareTag("Projectile"))
      return;

    if (enableDebug)
    {
      GameDebug.Log(this.name + " collides with " + other.name);
    }

    if (getDamagePoint != null)
    {
      // Overwriting the field keeps the last computed value if the delegate is later cleared.
      damagePoint = getDamagePoint();
    }

    // The player's ATK is added on every tick, and the critical roll below is made separately for
    // each tick.
    DamageArgs args = new DamageArgs(damageType, damagePoint + LocalMode.Instance.playerInfo.ATK);
    args.actionType = DamageActionType.Skill;
    AttackHelper.CalculateCriticalAttack(args);
    // DontRequireReceiver lets tagged objects without a Damage handler pass silently.
    other.SendMessage("Damage", args, SendMessageOptions.DontRequireReceiver);
  }

  void OnTriggerEnter(Collider other)
  {
    if (!other.CompareTag("Enemy") && !other.CompareTag("Breakable") && !other.CompareTag("Projectile"))
      return;

    if (hitPrefab)
    {
      GameObject impact = ParticleManager.GetInstance().CreateFx(hitPrefab, "Attack");
      if (impact)
      {
        Vector3 pos = GameHelper.GetCenterPoint(other.gameObject);
        // Using += adds the target's center to the position the effect already has, so that
        // position acts as an offset.
        impact.transform.position += pos;
      }
    }
  }
}
