/*
 * Turns target objects into item prefabs. On the first Player contact it plays a sound, shows the
 * optional disappear effect and hides its models. It can raise an effect-icon hint, and it records
 * the DangerConverter collection. Update then waits delay seconds before converting the fixed
 * targets and any tracked targets, and destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemConverter : MonoBehaviour
{
    public GameObject[] models;
    public GameObject itemPrefab;
    public float delay = 0.5f;
    public Vector3 positionOffset;
    public GameObject[] targets;
    public GameObject transformFx;
    public GameObject disappearFx;
    public bool useTargetTracker;
    public TargetTracker targetTracker;
    public bool actAsEffectItem;

    private float timer = 0f;
    /// <summary>
    /// Set once by the trigger. It stops repeated triggers and starts the countdown in Update.
    /// </summary>
    private bool triggered;

    void Awake()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (!triggered) {
            return;
        }

        timer += Time.deltaTime;

        // Uses a strict comparison. Example: with delay 0.5, conversion happens on the first frame
        // whose accumulated time is above 0.5.
        if (timer > delay) {
            ConvertTargets();

            // The converter removes itself right after converting, so ConvertTargets runs only
            // once from Update.
            Destroy(gameObject);
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.magenta;

        foreach (GameObject targetObj in targets) {
            if (targetObj != null) {
                Gizmos.DrawLine(transform.position, targetObj.transform.position);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player")) {
            return;
        }

        if (triggered) {
            return;
        }

        if (AudioManager.GetInstance()) {
            AudioManager.GetInstance().PlayAudio("GainProp");
        }

        if (disappearFx) {
            GameObject tmpFx = Instantiate(disappearFx) as GameObject;
            tmpFx.transform.position += transform.position;
        }

        timer = 0f;
        triggered = true;

        foreach (GameObject model in models) {
            // Hiding the models, instead of destroying the object, keeps Update running for the
            // countdown.
            model.SetActive(false);
        }

        if (actAsEffectItem) {
            EventManager.InvokeEventDelegate("EffectAdded", new EffectItemIcon.EffectMsgUnit("ItemConverter", EffectItemIcon.IconState.OnlyHint));
        }

        GameData.GetInstance().UpdateMainLineCollections(SpecialItem.SpecialItemType.DangerConverter);
    }

    /// <summary>
    /// Public, so it can also be called directly, without the trigger or the delay.
    /// </summary>
    public void ConvertTargets()
    {
        foreach (GameObject target in targets) {
            ConvertTarget(target);
        }

        if (useTargetTracker && targetTracker != null) {
            // Adds whatever the tracker currently holds to the fixed targets array.
            List<GameObject> targetList = targetTracker.GetTargetList();

            foreach (GameObject target in targetList) {
                ConvertTarget(target);
            }
        }
    }

    void ConvertTarget(GameObject target)
    {
        // Null or inactive targets are skipped, so a target listed in both sources is not
        // converted twice once it is gone or hidden.
        if (target == null || !target.activeSelf) {
            return;
        }

        GameObject newItem = Instantiate(itemPrefab, target.transform.position + positionOffset, Quaternion.identity) as GameObject;
        LevelManager lm = LevelManager.GetInstance();

        if (lm != null && lm.currentLevel != null) {
            Transform dynamicNode = lm.currentLevel.dynamicGroup;
            // Parents the new item under the level's dynamic group when a current level exists,
            // otherwise it stays at the scene root.
            newItem.transform.parent = dynamicNode;
        }

        if (transformFx) {
            GameObject fx = Instantiate(transformFx) as GameObject;
            fx.transform.position += target.transform.position + positionOffset;
        }

        // Enemies go back to EnemyObjectPool. Other targets are destroyed outright.
        if (target.GetComponent<BaseEnemy>() != null) {
            EnemyObjectPool.GetInstance().FreeObject(target);
        } else {
            Destroy(target);
        }
    }
}
