using System.Collections.Generic;
using UnityEngine;

// The patches (asset bundles) downloaded over the shipped resources, by name.
public class PatchManager
{
    public class PatchItem
    {
        public AssetBundle assetBundle;
    }

    private static PatchManager instance;
    private Dictionary<string, PatchItem> patches = new Dictionary<string, PatchItem>();

    public static PatchManager GetInstance()
    {
        if (instance == null)
        {
            instance = new PatchManager();
        }
        return instance;
    }

    public PatchItem GetPatch(string name)
    {
        PatchItem item;
        patches.TryGetValue(name, out item);
        return item;
    }
}
