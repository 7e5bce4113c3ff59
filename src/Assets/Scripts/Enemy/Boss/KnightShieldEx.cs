/*
 * Moves a thrown shield left at a constant speed until it is distance units from where it started.
 * It then homes in on referencePoint and, on arrival, reports the catch to owner and destroys
 * itself. While flying it damages any Player it touches. A CounterAttack or Boost hit breaks it,
 * spawns breakFx and tells owner through DestroyShield.
 */
using UnityEngine;

/// <summary>
/// 骑士BOSS投出的盾牌: 飞出一段距离后飞回BOSS手中, 途中伤害玩家, 被反击后击碎
/// </summary>
public class KnightShieldEx : MonoBehaviour, ICounterTarget
{
    public float speed = 12f;
    public float distance = 10f;
    public GameObject breakFx;

    internal KnightBoss owner;
    internal float damagePoint;
    internal Transform referencePoint;

    /// <summary>
    /// Captured in Start, so the outward distance is measured from the spawn point.
    /// </summary>
    private Vector3 startPosition;
    private bool returning;

    // 飞行中可被反击 (CounterController 只反击 ICounterTarget)
    public bool IsCounterTarget { get { return true; } }
    public bool ShowCounterHint { get { return true; } }
    public bool SupportCounterCombo { get { return false; } }

    void Start()
    {
        startPosition = transform.position;
    }

    void Update()
    {
        // The outward leg ignores rotation and always moves along world left; speed 12 and
        // distance 10 turn back after about 0.83 s.
        if (!returning)
        {
            transform.position += Vector3.left * speed * Time.deltaTime;
            if (Vector3.Distance(transform.position, startPosition) >= distance)
            {
                returning = true;
            }
        }
        else if (referencePoint != null)
        {
            // If referencePoint is null, the returning shield holds still until it is broken.
            transform.position = Vector3.MoveTowards(transform.position, referencePoint.position, speed * Time.deltaTime);
            // MoveTowards never overshoots, so the 0.1 threshold is reached as soon as a frame's
            // step covers the remaining gap.
            if (Vector3.Distance(transform.position, referencePoint.position) < 0.1f)
            {
                if (owner != null)
                {
                    owner.CatchShield();
                }
                Destroy(gameObject);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
            return;

        var args = new DamageArgs(DamageType.Bullet, damagePoint, DamageEffect.KnockBack, gameObject);
        other.SendMessage("Damage", args, SendMessageOptions.DontRequireReceiver);
    }

    void Damage(DamageArgs args)
    {
        // Any other damage type is ignored, so only counters and boosts break the shield.
        if (args.type != DamageType.CounterAttack && args.type != DamageType.Boost)
            return;

        if (breakFx)
        {
            var fx = Instantiate(breakFx);
            // Adding the shield position keeps whatever offset the effect prefab was authored
            // with.
            fx.transform.position += transform.position;
        }

        if (owner != null)
        {
            owner.DestroyShield();
        }
        Destroy(gameObject);
    }
}
