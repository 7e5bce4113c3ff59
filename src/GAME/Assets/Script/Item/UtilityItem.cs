/*
 * A pickup that starts a normal or power boost on the main character when touched by the player,
 * and then destroys itself. None triggers nothing but still removes the item.
 */
using UnityEngine;

public class UtilityItem : MonoBehaviour
{
    public enum ActionType
    {
        None,
        NormalBoost,
        PowerBoost,
    }

    public ActionType action;

    void OnDrawGizmos()
    {
        if (GetComponent<Collider>()) {
            Gizmos.color = Color.green;
            Gizmos.DrawWireCube(GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.size);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player")) {
            return;
        }

        switch (action) {
            case ActionType.None:
                break;
            case ActionType.NormalBoost:
                // Acts on MainCharacter's singleton instance, not on the collider that touched the
                // item.
                MainCharacter.GetInstance().BoostController.StartBoost(BoostController.BoostType.Normal);

                break;
            case ActionType.PowerBoost:
                MainCharacter.GetInstance().BoostController.StartBoost(BoostController.BoostType.Power);
                    
                break;
            default:
                break;
        }

        // Destroyed for every action, including None.
        Destroy(gameObject);
    }

    void Kill()
    {
        Destroy(gameObject);
    }
}
