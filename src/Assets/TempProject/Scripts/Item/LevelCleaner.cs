/*
 * Outlines its collider's bounds in red in the Scene view; the GetComponent check skips drawing
 * when no Collider is attached.
 */
using UnityEngine;

public class LevelCleaner : MonoBehaviour {

    private void OnDrawGizmos() {
        if (GetComponent<Collider>()) {
            Gizmos.color = Color.red;
            Gizmos.DrawWireCube(GetComponent<Collider>().bounds.center,
                GetComponent<Collider>().bounds.size);
        }
    }

    private void OnTriggerEnter(Collider other) {
    }
}
