/*
 * Sends Kill to any object entering the trigger whose layer is in layerMask; Start caches the mask
 * as an int.
 */
using UnityEngine;

public class DeadZone : MonoBehaviour {

    public LayerMask layerMask = ~0;
    private int layer;

    private void Start() {
        layer = layerMask.value;
    }

    private void OnDrawGizmos() {
        GameHelper.DrawCollider(this.gameObject, Color.red);
    }

    private void OnTriggerEnter(Collider other) {
        // Layer 8 becomes bit 0x100, which matches only if that bit is set; the default ~0 matches
        // every layer.
        int mask = 1 << other.gameObject.layer;

        if ((mask & layer) != 0) {
            other.SendMessage("Kill", SendMessageOptions.DontRequireReceiver);
        }
    }

}
