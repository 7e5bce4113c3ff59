/*
 * Unity component reached through a static instance that Awake sets. GetPatch returns the stored
 * PatchItem for a name, or null when none is stored.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 补丁管理：保存已下载的补丁资源包，按名字取用
/// </summary>
public class PatchManager : MonoBehaviour
{
    public class PatchItem
    {
        public string name;
        public AssetBundle assetBundle;
    }

    private static PatchManager instance;

    private Dictionary<string, PatchItem> patches = new Dictionary<string, PatchItem>();

    public static PatchManager GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        // The static slot is cleared only if it still points to this object, so destroying an
        // older copy cannot null out a newer one registered by its own Awake.
        if (instance == this)
        {
            instance = null;
        }
    }

    public PatchItem GetPatch(string name)
    {
        PatchItem item;
        return patches.TryGetValue(name, out item) ? item : null;
    }
}
