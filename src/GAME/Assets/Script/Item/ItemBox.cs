/*
 * Spawns a random prefab from a weighted list. Awake turns the weights into cumulative thresholds
 * between 0 and 1. On Player contact, SpawnItem rolls a uniform number, picks the first config
 * whose threshold covers it, instantiates that prefab at spawnNode, and the box destroys itself.
 */
using UnityEngine;

public class ItemBox : MonoBehaviour
{
    [System.Serializable]
    public class ItemConfig
    {
        public GameObject prefab;
        [Range(0, 1)]
        public float weight = 1;
        /// <summary>
        /// A cumulative upper bound, filled in by Awake. Example: weights 1, 0.5 and 0.5 give
        /// thresholds 0.5, 0.75 and 1.0.
        /// </summary>
        internal float normalizedWeight;
    }

    public ItemConfig[] configs;
    public Transform spawnNode;
    public bool enableDebug;

    void Awake()
    {
        float totalWeight = 0;
        foreach (ItemConfig config in configs) {
            totalWeight += config.weight;
        }

        // With all weights zero, every threshold stays 0 and SpawnItem falls back to the first
        // config.
        if (totalWeight == 0) {
            GameDebug.LogError("Invalid weight", gameObject);
            return;
        }

        float normalizedWeight = 0;
        foreach (ItemConfig config in configs) {
            float percentage = config.weight / totalWeight;
            // Adds this entry's share to the running total, so the thresholds rise and the last
            // one is 1.
            config.normalizedWeight = percentage + normalizedWeight;
            normalizedWeight += percentage;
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

        SpawnItem();

        Destroy(gameObject);
    }

    private void SpawnItem()
    {
        if (configs.Length == 0) {
            return;
        }

        // Example with thresholds 0.5, 0.75 and 1.0: a roll of 0.6 fails index 0, then passes
        // index 1.
        float rdm = UnityEngine.Random.Range(0f, 1f);
        // If rounding leaves the last threshold just under the roll, no entry matches and the
        // first config is used.
        int index = 0;

        for (int i = 0; i < configs.Length; i++) {
            if (rdm <= configs[i].normalizedWeight) {
                index = i;
                break;
            }
        }

        GameObject prefab = configs[index].prefab;

        // An empty prefab slot means that roll spawns nothing.
        if (prefab == null) {
            return;
        }

        if (enableDebug) {
            GameDebug.Log("Spawn random item " + prefab.name, gameObject);
        }

        // spawnNode must be assigned, because its position is read here.
        Instantiate(prefab, spawnNode.position, Quaternion.identity);
    }

    void Kill()
    {
        Destroy(gameObject);
    }
}
