/*
 * Hurts the player on contact. On Player entry, it sends a Damage message tagged as GPE with
 * damagePoint, damageEffect and the gpe type as an integer. Start can replace damagePoint with a
 * value from EnemyManager.
 */
using UnityEngine;

public class DamageController : MonoBehaviour
{
    public GpeType gpeType;
    public DamageEffect damageEffect;
    public int damagePoint;
    public bool enableDebug;

    void Start()
    {
        // Keeps the inspector damage unless an EnemyManager exists and is set to use external
        // data.
        if (EnemyManager.GetInstance() == null || !EnemyManager.GetInstance().useExternalData) {
            return;
        }

        int value = EnemyManager.GetInstance().InitData(gpeType);
        // A returned 0 means no external value, so the authored damagePoint stays.
        damagePoint = (value == 0) ? (damagePoint) : value;
    }

    void OnDrawGizmos()
    {
        GameHelper.DrawCollider(gameObject, Color.red);
    }

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player")) {
            return;
        }

        if (enableDebug) {
            GameDebug.Log(name + " collides with " + other.name);
        }

        DamageArgs args = new DamageArgs(DamageType.GPE, damagePoint, damageEffect);
        // Lets the receiver tell which hazard type hit it.
        args.intValue = (int)gpeType;

        // Objects without a Damage handler ignore the message instead of raising an error.
        other.gameObject.SendMessage("Damage", args, SendMessageOptions.DontRequireReceiver);
    }
}
