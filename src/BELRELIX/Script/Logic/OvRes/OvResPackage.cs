/*
 * Callers load one table from a path or a TextAsset, then fetch typed rows by int key. Every
 * lookup first checks whether any ResData has been loaded.
 */
using System.Collections.Generic;
using UnityEngine;

// One resource table: the rows of one table file, read through OvResLoader.
public class OvResPackage
{
    /// <summary>
    /// This stays null until LoadResource or Load runs, and each later call replaces it.
    /// </summary>
    private OvResLoader.ResData resData;

    public void LoadResource(string path)
    {
        resData = OvResLoader.LoadResource(path);
    }

    public void Load(TextAsset asset)
    {
        resData = OvResLoader.LoadData(asset);
    }

    public Dictionary<int, T> GetItemDictionary<T>() where T : class, OvRes.tsf4g_csharp_interface, new()
    {
        // When nothing is loaded, this returns a new empty dictionary rather than null, so callers
        // can iterate over it without a null check.
        return resData != null ? OvResLoader.LoadAllItems<T>(resData) : new Dictionary<int, T>();
    }

    public T GetItem<T>(int key) where T : class, OvRes.tsf4g_csharp_interface, new()
    {
        return resData != null ? OvResLoader.LoadItem<T>(resData, key) : null;
    }

    public bool ContainsItem(int key)
    {
        // Only the key dictionary is checked, so no row is built to answer.
        return resData != null && resData.keyDictionary.ContainsKey(key);
    }
}
