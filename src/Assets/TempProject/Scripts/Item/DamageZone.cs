/*
 * When a Player-tagged collider enters, sends it a GPE-type Damage message carrying damagePoint,
 * then moves the main character to targetNode's position. Gizmos outline the collider in magenta
 * and, when selected, draw a line to the warp node.
 */
using UnityEngine;

public class DamageZone : MonoBehaviour {

    public float damagePoint = 0;
    public Transform targetNode = null;

    public bool enableDebug = false;

    private void OnTriggerEnter(Collider other) {
        if (!other.CompareTag("Player")) {
            return;
        }

        DamageArgs args = new DamageArgs(DamageType.GPE, damagePoint);
        // DontRequireReceiver keeps the send silent if nothing on the player handles Damage; the
        // warp below runs either way.
        other.gameObject.SendMessage("Damage", args, SendMessageOptions.DontRequireReceiver);

        MainCharacter player = MainCharacter.GetInstance();
        player.SetPosition(targetNode.position);

        if (enableDebug) {
            GameDebug.Log("Warp player to node: " + targetNode, this.gameObject);
        }
    }

    private void OnDrawGizmosSelected() {
        if (targetNode) {
            Gizmos.DrawLine(this.transform.position, targetNode.transform.position);
        }
    }

    private void OnDrawGizmos() {
        if (GetComponent<Collider>()) {
            Gizmos.color = Color.magenta;
            Gizmos.DrawWireCube(GetComponent<Collider>().bounds.center,
                GetComponent<Collider>().bounds.size);
        }
    }

}
