/*
 * Stays still until StartBoost, then flies in a straight line at boostSpeed toward where the
 * player stood at that moment, or left if there is no player. It destroys itself after
 * boostDuration seconds, on touching a Player-tagged collider after sending it Damage, or when
 * damaged while boosting.
 */
using UnityEngine;

/// <summary>
/// 石像鬼召唤的僚机: 跟随石像鬼, 冲刺(StartBoost)时飞向玩家, 撞到玩家造成伤害, 冲刺中被玩家打中即消灭
/// </summary>
public class GargoyleOption : MonoBehaviour
{
    public float boostSpeed = 15f;
    public float boostDuration = 3f;
    public GameObject deadFx;

    /// <summary>
    /// Set from other code, since as an internal field it is not serialized by Unity.
    /// </summary>
    internal float damagePoint;

    private bool boosting;
    private Vector3 velocity;
    private float timer;

    public void StartBoost()
    {
        boosting = true;
        timer = 0;

        MainCharacter target = MainCharacter.GetInstance();
        Vector3 direction = target != null ? (target.transform.position - transform.position).normalized : Vector3.left;
        velocity = direction * boostSpeed;
    }

    void Update()
    {
        if (!boosting)
            return;

        transform.position += velocity * Time.deltaTime;
        timer += Time.deltaTime;
        if (timer > boostDuration)
        {
            Kill();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!boosting || !other.CompareTag("Player"))
            return;

        var args = new DamageArgs(DamageType.Bullet, damagePoint, DamageEffect.KnockBack, gameObject);
        // DontRequireReceiver lets a collider without a Damage handler pass silently.
        other.SendMessage("Damage", args, SendMessageOptions.DontRequireReceiver);
        Kill();
    }

    // 排队时 (石像鬼的 optionList 里, 轮流冲刺) 不受伤害, 冲刺中被打中即消灭
    void Damage(DamageArgs args)
    {
        if (boosting)
            Kill();
    }

    void Kill()
    {
        if (deadFx)
        {
            var fx = Instantiate(deadFx);
            // Adding the position keeps the effect prefab's own offset relative to this object.
            fx.transform.position += transform.position;
        }
        Destroy(gameObject);
    }
}
