/*
 * Timed area damage. Update adds frame time each frame, and once the total passes delay it calls
 * Explode and destroys the object. Explode gives every collider in the sphere the same knock-back
 * DamageArgs and spawns an optional effect. Explode is public, so it can also fire at once.
 */
using UnityEngine;

public class ExplosionController : MonoBehaviour
{
    public float radius = 5.0f;
    public float delay;
    public float damagePoint;
    public DamageType damageType = DamageType.Bomb;
    /// <summary>
    /// All bits set, so by default the sphere includes every layer.
    /// </summary>
    public LayerMask layerMask = unchecked((int)0xFFFFFFFF);
    public GameObject explosionFx;
    public bool enableDebug;

    float timer;

    void Update()
    {
        timer += Time.deltaTime;

        // The comparison is strict: with delay 0 the explosion fires on the first frame that has
        // nonzero deltaTime.
        if (timer > delay)
        {
            Explode();
            Destroy(gameObject);
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, radius);
    }

    public void Explode()
    {
        Collider[] targets = Physics.OverlapSphere(transform.position, radius, layerMask);
        // A single instance is shared by all targets, so a receiver that changes it changes what
        // later targets receive.
        DamageArgs damage = new DamageArgs(damageType, damagePoint, DamageEffect.KnockBack);

        foreach (var target in targets)
        {
            if (enableDebug)
            {
                GameDebug.Log(name + " send explosion damage to " + target.name, gameObject);
            }
            target.SendMessage("Damage", damage, SendMessageOptions.DontRequireReceiver);
        }

        if (explosionFx)
        {
            GameObject fx = ParticleManager.GetInstance().CreateFx(explosionFx, "Attack");

            if (fx != null)
            {
                // Adds the explosion's position to the effect's position.
                fx.transform.position += transform.position;
            }
        }
    }
}
