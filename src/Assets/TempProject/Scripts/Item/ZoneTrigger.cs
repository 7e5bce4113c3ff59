/*
 * Passes the player's entry to and exit from a trigger volume on as EnterTrigger and ExitTrigger
 * messages. They go to each non-null object in targets, or to this GameObject's own components
 * when targets is empty. notifyType decides which of the two messages are sent. inTrigger blocks
 * repeated enter messages until an exit clears it. Gizmos draw the volume in green, or in magenta
 * with lines to each target when selected.
 */
using UnityEngine;

public class ZoneTrigger : MonoBehaviour {

    public enum NotifyType {
        Both,
        OnEnter,
        OnExit
    }

    public NotifyType notifyType;
    public GameObject[] targets;

    private bool inTrigger = false;

    private void OnDrawGizmos() {
        if (GetComponent<Collider>() != null){
            Gizmos.color = Color.green;
            Gizmos.DrawWireCube(GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.size);
        }
    }

    private void OnDrawGizmosSelected() {
        if (GetComponent<Collider>() != null){
            Gizmos.color = Color.magenta;
            Gizmos.DrawWireCube(GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.size);
        }

        Gizmos.color = Color.magenta;
        foreach (GameObject go in targets) {
            if (go != null) {
                Gizmos.DrawLine(this.transform.position, go.transform.position);
            }
        }
    }

    private void OnTriggerEnter(Collider other) {
        if (!other.CompareTag("Player")) {
            return;
        }

        // A second enter callback from a Player collider is ignored until OnTriggerExit resets the
        // flag.
        if (inTrigger) {
            return;
        }

        if (notifyType != NotifyType.OnExit) {
            // An empty array sends the message to this object's own components, so a receiver such
            // as ActivationZone can sit next to the trigger.
            if (targets.Length == 0) {
                SendMessage("EnterTrigger", SendMessageOptions.DontRequireReceiver);
            }
            foreach (GameObject go in targets) {
                if (go != null) {
                    go.SendMessage("EnterTrigger", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        // Set even in OnExit mode, so enter suppression works the same way for every notifyType.
        inTrigger = true;
    }

    private void OnTriggerExit(Collider other) {
        if (!other.CompareTag("Player")) {
            return;
        }

        if (notifyType != NotifyType.OnEnter) {
            if (targets.Length == 0) {
                SendMessage("ExitTrigger", SendMessageOptions.DontRequireReceiver);
            }
            foreach (GameObject go in targets) {
                if (go != null) {
                    go.SendMessage("ExitTrigger", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        // Cleared on any Player exit, whatever notifyType is.
        inTrigger = false;
    }

}
