/*
 * Enemy-side hitbox. When a qualifying collider enters the trigger and is not the owner, it spawns
 * the optional hit effect, sends a fixed damagePoint with the configured effect, and then reports
 * the hit to the owner.
 */
using UnityEngine;

public class EnemyWeapon : MonoBehaviour
{
    internal GameObject owner;
    public float damagePoint = 1.0f;
    public DamageEffect effect;
    public GameObject hitPrefab;
    public bool ignoreEnemy = true;
    public bool enableDebug;

    void OnTriggerEnter(Collider other)
    {
        // With ignoreEnemy set, only Player-tagged colliders are hit; with it cleared,
        // Enemy-tagged colliders are hit as well.
        if (ignoreEnemy == true)
        {
            if (other.tag != "Player")
                return;
        }
        else if (other.tag != "Player" && !other.CompareTag("Enemy"))
        {
            return;
        }

        // Keeps the weapon from damaging the object that carries it.
        if (owner != null && other.gameObject == owner)
            return;

        if (enableDebug)
        {
            GameDebug.Log(name + " collides with " + other.name);
        }


        if (hitPrefab)
        {
            GameObject fx = ParticleManager.GetInstance().CreateFx(hitPrefab, "Attack");

            if (fx != null)
            {
                Vector3 fxOffset = GameHelper.GetCenterPoint(other.gameObject);
                // Adds the target's center to whatever position CreateFx gave the effect.
                fx.transform.position += fxOffset;
            }
        }

        DamageArgs damage = new DamageArgs(DamageType.Attack, damagePoint, effect, owner);
        // DontRequireReceiver makes the call a silent no-op on targets without a Damage method.
        other.SendMessage("Damage", damage, SendMessageOptions.DontRequireReceiver);

        if (owner != null)
        {
            owner.SendMessage("OnWeaponAttack", other.gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}
