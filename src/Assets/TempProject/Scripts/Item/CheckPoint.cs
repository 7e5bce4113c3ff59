/*
 * Draws its collider's bounds as a white wire box in the Scene view; the trigger handler returns
 * at once for colliders not tagged Player.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour {

    private void OnTriggerEnter(Collider other) {
        if (!other.CompareTag("Player")) {
            return;
        }
    }

    private void OnDrawGizmos() {
        if (GetComponent<Collider>()) {
            Gizmos.color = Color.white;
            Gizmos.DrawWireCube(GetComponent<Collider>().bounds.center,
                GetComponent<Collider>().bounds.size);
        }
    }

}
