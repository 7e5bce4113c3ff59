/*
 * Keeps inactive copies of a set of prefabs and matches requests to prefabs by object name. Start
 * pre-instantiates a buffer per prefab and parks each copy under a new container object.
 * GetObjectForType takes the front copy from the matching list, or optionally makes a fresh one.
 * PoolObject deactivates an object and files it back under the prefab with the same name.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour {
    /// <summary>
    /// Set in Awake; when several pools exist, the last one to wake is the one reachable here.
    /// </summary>
    public static ObjectPool instance;

    public GameObject[] objectPrefabs;
    public List<GameObject>[] pooledObjects;

    public int[] amountToBuffer;
    public int defaultBufferAmount = 3;

    protected GameObject containerObject;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        containerObject = new GameObject("ObjectPool");

        pooledObjects = new List<GameObject>[objectPrefabs.Length];

        int inspectorOverrideIndex = 0;

        foreach (GameObject objectPrefab in objectPrefabs)
        {
            pooledObjects[inspectorOverrideIndex] = new List<GameObject>();

            int bufferAmount;

            // With four prefabs and amountToBuffer {5, 0}, the prefabs buffer 5, 0, 3 and 3
            // copies.
            if (inspectorOverrideIndex < amountToBuffer.Length)
                bufferAmount = amountToBuffer[inspectorOverrideIndex];
            else
                bufferAmount = defaultBufferAmount;

            for (int i = 0; i < bufferAmount; i++)
            {
                GameObject newObj = Instantiate(objectPrefab) as GameObject;
                // Instantiate names copies with a "(Clone)" suffix, so the prefab name is restored
                // to let PoolObject and GetObjectForType match by name.
                newObj.name = objectPrefab.name;
                PoolObject(newObj);
            }
            inspectorOverrideIndex++;
        }
    }

    /// <summary>
    /// Returns null for an unknown name, or for an empty pool when onlyPooled is true. A freshly
    /// instantiated object is not tracked until it is passed to PoolObject.
    /// </summary>
    public GameObject GetObjectForType(string objectType, bool onlyPooled)
    {
        for (int i = 0; i < objectPrefabs.Length; i++)
        {
            GameObject prefab = objectPrefabs[i];
            if (prefab.name == objectType)
            {
                if (pooledObjects[i].Count > 0)
                {
                    GameObject pooledObject = pooledObjects[i][0];
                    pooledObjects[i].RemoveAt(0);
                    // Detaches the object from the container so it lives at the scene root while
                    // in use.
                    pooledObject.transform.parent = null;
                    pooledObject.SetActive(true);
                    return pooledObject;
                }
                else if (!onlyPooled)
                {
                    GameObject newObj = Instantiate(objectPrefabs[i]) as GameObject;
                    newObj.name = objectPrefabs[i].name;
                    return newObj;
                }
                break;
            }
        }
        return null;
    }

    /// <summary>
    /// Relies on Start having built pooledObjects and containerObject. An object whose name matches
    /// no prefab is only logged and stays active where it was.
    /// </summary>
    public void PoolObject(GameObject obj)
    {
        for (int i = 0; i < objectPrefabs.Length; i++)
        {
            if (objectPrefabs[i].name == obj.name)
            {
                obj.SetActive(false);
                obj.transform.parent = containerObject.transform;
                pooledObjects[i].Add(obj);
                return;
            }
        }
        GameDebug.Log("加入对象池失败，检查放入对象池的物体是否有误！");
    }
}
