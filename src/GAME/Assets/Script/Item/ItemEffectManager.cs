/*
 * Builds an effect object by name, first from the inspector prefab array and then from the
 * ItemEffects Resources folder. When neither has it, it logs a warning and returns null. A lazily
 * found static instance is reset on disable.
 */
using UnityEngine;

/// <summary>
/// 道具效果管理器: 按名字生成道具效果(配置列表或Resources/ItemEffects下的预制体)
/// </summary>
public class ItemEffectManager : MonoBehaviour
{
    public GameObject[] itemEffectPrefabs;

    private static ItemEffectManager instance;

    public static ItemEffectManager GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(ItemEffectManager)) as ItemEffectManager;
            if (!instance)
            {
                GameDebug.Log("Can not find ItemEffectManager instance");
            }
        }
        return instance;
    }

    void OnDisable()
    {
        instance = null;
    }

    public GameObject CreateItemEffect(string name)
    {
        GameObject prefab = null;
        if (itemEffectPrefabs != null)
        {
            // The first non-null prefab with an exact name match wins over any Resources asset.
            prefab = System.Array.Find(itemEffectPrefabs, x => x != null && x.name == name);
        }
        if (prefab == null)
        {
            prefab = Resources.Load<GameObject>("ItemEffects/" + name);
        }
        if (prefab == null)
        {
            GameDebug.LogWarning("Invalid item effect " + name);
            return null;
        }

        GameObject effect = Instantiate(prefab) as GameObject;
        // Renaming to the plain name drops the "(Clone)" suffix.
        effect.name = name;
        return effect;
    }
}
