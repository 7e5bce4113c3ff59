/*
 * Reuses GameObjects per key: pools holds every object made for a key, and keys maps each one back
 * to its key. CreateObject reactivates a free one at the new position and rotation, or
 * instantiates the prefab. MyDestory only hides objects the pool made and destroys any other.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 按key缓存的GameObject池: MyDestory 回收(隐藏), CreateObject 优先取回收的对象
/// </summary>
public static class GameObjectPool
{
    private static Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();
    private static Dictionary<GameObject, string> keys = new Dictionary<GameObject, string>();

    public static GameObject CreateObject(string key, GameObject prefab, Vector3 position, Quaternion rotation)
    {
        List<GameObject> pool;
        if (!pools.TryGetValue(key, out pool))
        {
            pool = new List<GameObject>();
            pools.Add(key, pool);
        }
        pool.RemoveAll(go => go == null);
        // Any object of the key that is switched off counts as free, whoever switched it off; the
        // prefab argument matters only when none is free.
        GameObject result = pool.Find(go => !go.activeSelf);
        if (result != null)
        {
            result.transform.position = position;
            result.transform.rotation = rotation;
            result.SetActive(true);
            return result;
        }
        result = (GameObject)Object.Instantiate(prefab, position, rotation);
        result.SetActive(true);
        pool.Add(result);
        keys[result] = key;
        return result;
    }

    public static void MyDestory(GameObject go)
    {
        if (keys.ContainsKey(go))
        {
            go.SetActive(false);
        }
        else
        {
            Object.Destroy(go);
        }
    }
}
