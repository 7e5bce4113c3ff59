/*
 * Hides its target objects on Awake and shows them again the first time an EnterTrigger message
 * arrives, such as the one ZoneTrigger sends; later EnterTrigger messages are ignored.
 */
using UnityEngine;

public class ActivationZone : MonoBehaviour {

    public GameObject[] targets;
    private bool triggered;

    private void Awake() {
        foreach (GameObject go in targets) {
            if (go == null) {
                continue;
            }
            go.SetActive(false);
        }
    }

    private void EnterTrigger() {
        if (triggered) {
            return;
        }

        triggered = true;
        ActiveTargets();
    }

    /// <summary>
    /// Public and not guarded by the triggered flag, so a direct call shows the targets again every
    /// time.
    /// </summary>
    public void ActiveTargets() {
        foreach (GameObject go in targets) {
            if (go == null) {
                continue;
            }
            go.SetActive(true);
        }
    }
}
