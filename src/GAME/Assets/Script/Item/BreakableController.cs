/*
 * Breaks on any Damage message. It spawns the optional particle and sound prefabs, adds its score
 * to GameData and destroys itself.
 */
using UnityEngine;

public class BreakableController : MonoBehaviour
{
    public int score;
    public GameObject breakFx;
    public GameObject breakSfx;

    /// <summary>
    /// The DamageArgs are not read, so every damage type and amount breaks the object on the first
    /// hit.
    /// </summary>
    void Damage(DamageArgs args)
    {
        if (breakFx) {
            GameObject fx = ParticleManager.GetInstance().CreateFx(breakFx, "GPE");
            if (fx) {
                // The effect's own position serves as an offset from this object.
                fx.transform.position += transform.position;
            }
        }

        if (breakSfx) {
            Instantiate(breakSfx);
        }

        // Adds the authored score directly, with no pet-skill bonus.
        GameData.GetInstance().score += score;

        Destroy(gameObject);
    }

    void OnDrawGizmos()
    {
        if (GetComponent<Collider>()) {
            Gizmos.color = Color.green;
            Gizmos.DrawWireCube(GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.size);
        }
    }
}
