/*
 * Switches the MonsterStronger mode on when a Player-tagged collider enters the trigger and off
 * when one leaves, both times through the MonsterStronger singleton. The collider is drawn as a
 * cyan wire box.
 */
using UnityEngine;

public class MonsterStrongerTrigger : MonoBehaviour {

    private void OnTriggerEnter(Collider other) {
        if (!other.CompareTag("Player")) {
            return;
        }

        MonsterStronger ms = MonsterStronger.GetInstance();
        ms.EnableMonsterStronger();
    }

    private void OnTriggerExit(Collider other) {
        if (!other.CompareTag("Player")) {
            return;
        }

        MonsterStronger ms = MonsterStronger.GetInstance();
        ms.DisableMonsterStronger();
    }

    private void OnDrawGizmos() {
        if (GetComponent<Collider>()) {
            Gizmos.color = Color.cyan;
            Gizmos.DrawWireCube(GetComponent<Collider>().bounds.center,
                GetComponent<Collider>().bounds.size);
        }
    }
}
