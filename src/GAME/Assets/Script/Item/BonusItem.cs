/*
 * Handles a bonus pickup. When a collider tagged Player enters, it spawns the optional effect at
 * this object's collider centre, reports its flag to BonusLevelManager and destroys itself. In the
 * editor it draws its collider bounds as a green wire box.
 */
using UnityEngine;

public class BonusItem : MonoBehaviour
{
    /// <summary>
    /// Each letter is its own bit, so collected letters can be combined with OR. All equals 31
    /// (1+2+4+8+16).
    /// </summary>
    [System.Flags]
    public enum BonusItemType
    {
        None = 0,
        B = 1,
        O = 1 << 1,
        N = 1 << 2,
        U = 1 << 3,
        S = 1 << 4,
        All = B | O | N | U | S,
    }

    public BonusItemType itemType;
    public GameObject fx;

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player")) {
            return;
        }

        if (fx) {
            GameObject tmpFx = ParticleManager.GetInstance().CreateFx(fx, "GPE");

            if (tmpFx) {
                // The created effect keeps its own position as an offset, which is why the centre
                // is added rather than assigned.
                tmpFx.transform.position += GetComponent<Collider>().bounds.center;
            }
        }

        BonusLevelManager.GetInstance().CollectBonusItem(itemType);

        // The item is removed after reporting, so each instance is counted only once.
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
