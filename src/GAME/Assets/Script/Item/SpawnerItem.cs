/*
 * Handles a pickup that spawns a prefab at each of its spawn nodes, in order. A Player trigger or
 * a direct Func call hides the model, plays the start effect and records the SpawnerItem
 * collection. It then switches to the Spawning state, and Update spawns one prefab each time the
 * timer passes another multiple of spawnInterval. The item moves to End after the last node, or at
 * once if there are none.
 */
using UnityEngine;

public class SpawnerItem : MonoBehaviour
{
    enum State
    {
        /// <summary>
        /// The default state, so a new item waits for a trigger.
        /// </summary>
        Normal,
        Spawning,
        End,
    }

    public GameObject model;
    public float spawnInterval;
    public GameObject startFx;
    public GameObject prefab;
    public GameObject spawnFx;
    public Transform[] spawnNodes;
    public bool actAsEffectItem;

    private float timer = 0f;
    private int nodeIndex;
    private State currentState;

    void Update()
    {
        if (currentState != State.Spawning) {
            return;
        }

        // Compares which interval slot the timer is in before and after this frame. Example: with
        // an interval of 0.5, going from 0.48 to 0.52 moves from slot 0 to slot 1 and spawns once.
        int previousNib = Mathf.FloorToInt(timer / spawnInterval);

        timer += Time.deltaTime;

        int currentNib = Mathf.FloorToInt(timer / spawnInterval);

        // At most one spawn per frame, even if a long frame crosses several slots. The first spawn
        // comes one interval after Func, not right away.
        if (currentNib != previousNib) {
            Spawn();
        }
    }

    void OnDrawGizmos()
    {
        if (GetComponent<Collider>()) {
            Gizmos.color = Color.green;
            Gizmos.DrawWireCube(GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.size);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player")) {
            return;
        }

        // Only a Normal item reacts, so touching it again while spawning or after End does
        // nothing.
        if (currentState != State.Normal) {
            return;
        }

        if (AudioManager.GetInstance()) {
            AudioManager.GetInstance().PlayAudio("GainCoin");
        }

        Func();
    }

    /// <summary>
    /// Does not check the state, so calling it directly restarts spawning from the first node.
    /// </summary>
    public void Func()
    {                    
        timer = 0f;
        nodeIndex = 0;
        currentState = State.Spawning;
        model.SetActive(false);
        ParticleManager.GetInstance().PlayFx(startFx, "GPE");

        if (actAsEffectItem) {
            EventManager.InvokeEventDelegate("EffectAdded", new EffectItemIcon.EffectMsgUnit("SpawnerItem", EffectItemIcon.IconState.OnlyHint));
        }

        GameData.GetInstance().UpdateMainLineCollections(SpecialItem.SpecialItemType.SpawnerItem);
    }

    void Spawn()
    {
        if (spawnNodes.Length == 0) {
            currentState = State.End;

            return;
        }

        SpawnObject(spawnNodes[nodeIndex].position);
        // Moves to the next node, and End is set when every node has been used.
        nodeIndex++;

        if (nodeIndex >= spawnNodes.Length) {
            currentState = State.End;
        }
    }

    void SpawnObject(Vector3 position)
    {
        GameObject proj = Instantiate(prefab, position, Quaternion.identity) as GameObject;
        LevelManager lm = LevelManager.GetInstance();

        if (lm != null && lm.currentLevel != null) {
            Transform dynamicNode = lm.currentLevel.dynamicGroup;
            proj.transform.parent = dynamicNode;
        }

        if (spawnFx) {
            // Without a ParticleManager the prefab still spawns and only the effect is skipped.
            if (ParticleManager.GetInstance() == null) {
                return;
            }

            GameObject fx = ParticleManager.GetInstance().CreateFx(spawnFx, "GPE");

            if (fx != null) {
                // The effect's own position acts as an offset from the spawn point.
                fx.transform.position += position;
            }
        }
    }
}
