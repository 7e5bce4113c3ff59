/*
 * Tells Enemy-tagged colliders entering the trigger to QuitBattle via SendMessage, and outlines
 * the collider in cyan in the Scene view.
 */
using UnityEngine;

public class EndZone : MonoBehaviour {

    private void OnTriggerEnter(Collider other) {
        if (!other.CompareTag("Enemy")) {
            return;
        }

        other.SendMessage("QuitBattle", SendMessageOptions.DontRequireReceiver);
    }

    private void OnDrawGizmos() {
        if (GetComponent<Collider>()) {
            Gizmos.color = Color.cyan;
            Gizmos.DrawWireCube(GetComponent<Collider>().bounds.center,
                GetComponent<Collider>().bounds.size);
        }
    }

}
