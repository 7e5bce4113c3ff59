/*
 * Spawns the configured drop items around the enemy each time Drop is called, limited per life by
 * maxDropTimes, which RefreshData resets. Items come from DropManager's pool when a manager
 * exists, and from Instantiate otherwise. Each item is parented under the current level's dynamic
 * group.
 */
using UnityEngine;

/// <summary>
/// 掉落控制器: 敌人受伤或死亡时按配置掉落物品(金币, 能量, 宝箱)
/// </summary>
public class DropController : MonoBehaviour
{
    [System.Serializable]
    public class DropItem
    {
        public GameObject prefab;
        public int count = 1;
        public float probability = 1f;
    }

    public DropItem[] items;

    // 每条命最多掉落的次数, 小于0表示不限
    public int maxDropTimes = -1;

    // 掉落物散开的范围
    public Vector3 scatter = new Vector3(1f, 0.5f, 0f);

    private int dropTimes;
    private bool initialized;

    /// <summary>
    /// 敌人(重新)出生时刷新掉落数据
    /// </summary>
    public void RefreshData(bool force)
    {
        // Without force only the first call resets the counter, so later respawns keep counting
        // drops unless they pass force = true.
        if (initialized && !force)
            return;

        initialized = true;
        dropTimes = 0;
    }

    public void Drop()
    {
        if (maxDropTimes >= 0 && dropTimes >= maxDropTimes)
            return;

        // The call counts even if no item passes its roll, so maxDropTimes 1 allows exactly one
        // Drop call per life.
        dropTimes++;

        if (items == null)
            return;

        foreach (DropItem item in items)
        {
            // Each entry rolls once for all its copies; probability 0.3 drops every copy about 30%
            // of the time, and 1 always drops.
            if (item.prefab == null || Random.value > item.probability)
                continue;

            for (int i = 0; i < item.count; i++)
            {
                GameObject go = DropManager.GetInstance() ? DropManager.GetInstance().GetObject(item.prefab) : Instantiate(item.prefab) as GameObject;
                if (go == null)
                    continue;

                // The offset spreads both ways on x and z but only upward on y, so the default
                // scatter keeps y between 0 and 0.5 above the enemy.
                Vector3 offset = new Vector3(Random.Range(-scatter.x, scatter.x), Random.Range(0, scatter.y), Random.Range(-scatter.z, scatter.z));
                go.transform.position = transform.position + offset;

                LevelManager lm = LevelManager.GetInstance();
                if (lm != null && lm.currentLevel != null)
                {
                    go.transform.parent = lm.currentLevel.dynamicGroup;
                }
            }
        }
    }
}
