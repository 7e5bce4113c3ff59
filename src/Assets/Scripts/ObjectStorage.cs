/*
 * Keeps a scene-wide lookup from GameObject name to object so other scripts can find, toggle and
 * verify listed objects by name. Awake builds the map from the inspector array. The static
 * Instance finds the component in the scene on demand and is cleared on disable, so the next
 * access searches again. The string constants are names callers pass as keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectStorage : MonoBehaviour
{
    public const string giftButton = "GiftButton";
    public const string fullScreenCollider = "FullScreenCollider";
    public const string petButton = "PetButton";
    public const string menuScene = "MenuScene";
    public const string mainLineButton = "MainLine";
    public const string campsiteMenu = "CampsiteMenu";
    public const string eatFx = "eat material fx";
    public const string specialTips = "Tips";

    /// <summary>
    /// Inspector-filled list; Awake keys each object by its name.
    /// </summary>
    public GameObject[] objects;

    private Dictionary<string, GameObject> objectMap;

    private static ObjectStorage instance;

    public static ObjectStorage Instance
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed instance as missing, so the
            // scene is searched again.
            if (!instance)
            {
                instance = FindObjectOfType(typeof(ObjectStorage)) as ObjectStorage;
                if (!instance)
                {
                    GameDebug.Log("Can not find MenuController instance");
                }
            }
            return instance;
        }
    }

    void OnDisable()
    {
        instance = null;
    }

    void Awake()
    {
        objectMap = new Dictionary<string, GameObject>();
        foreach(GameObject obj in objects)
        {
            if (obj == null)
                continue;
            // Names must be unique, since Dictionary.Add throws on a repeated key; null slots are
            // skipped above.
            objectMap.Add(obj.name, obj);
        }
        
    }

    /// <summary>
    /// Does nothing when no instance exists or the name is not registered.
    /// </summary>
    public static void SetActive(string name, bool flag)
    {
        if (!Instance)
        {
            return;
        }

        if (Instance.objectMap.ContainsKey(name))
        {
            Instance.objectMap[name].SetActive(flag);            
        }
    }

    /// <summary>
    /// Returns null for an unknown name; the map exists only after Awake has run.
    /// </summary>
    public GameObject GetObject(string name)
    {
        if (objectMap.ContainsKey(name))
        {         
            return objectMap[name];
        }
        return null;
    }

    public static void Check(List<string> names)
    {
        Instance._Check(names);
    }

    public static void Check(List<GameObject> objects)
    {
        Instance._Check(objects);
    }

    /// <summary>
    /// Logs an error for each object not found among the map's values, using a linear search.
    /// </summary>
    private void _Check(List<GameObject> objects)
    {
        foreach (GameObject obj in objects)
        {
            if (!objectMap.ContainsValue(obj))
            {
                GameDebug.LogError(obj.name + " not in ObjectStorage! please call developer!");
            }
        }
    }

    /// <summary>
    /// Logs an error for each name not registered as a key.
    /// </summary>
    private void _Check(List<string> names)
    {
        foreach (string name in names)
        {
            if (!objectMap.ContainsKey(name))
            {
                GameDebug.LogError(name + " not in ObjectStorage! please call developer!");
            }
        }
    }
}
