/*
 * Serves and reclaims drop objects from a GenericObjectPool, which is cleaned up and initialized
 * in Awake. A prefab the pool does not know yet is registered on its first request, so callers can
 * pass any prefab.
 */
using UnityEngine;

/// <summary>
/// 掉落物管理器: 用对象池创建和回收掉落的物品
/// </summary>
public class DropManager : MonoBehaviour
{
    public float lifeTime = 30f;
    public int maxCount = 20;
    public GenericObjectPool pool;

    private static DropManager instance;

    public static DropManager GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(DropManager)) as DropManager;
            if (!instance)
            {
                GameDebug.Log("Can not find DropManager instance");
            }
        }
        return instance;
    }

    void Awake()
    {
        pool.CleanUp();
        pool.Init();
    }

    void OnDisable()
    {
        instance = null;
    }

    public GameObject GetObject(GameObject prefab)
    {
        if (!pool.IsDynamicPrefab(prefab))
        {
            // Every prefab is registered with this manager's lifeTime and maxCount.
            pool.RegisterDynamicPrefab(prefab, lifeTime, maxCount);
        }
        return pool.GetObject(prefab);
    }

    public void FreeObject(GameObject item)
    {
        pool.FreeObject(item);
    }
}
