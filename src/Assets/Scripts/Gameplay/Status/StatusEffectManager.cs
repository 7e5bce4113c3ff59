/*
 * Scene singleton that resolves status prefabs by name and adds them to a given controller. The
 * lookup checks statusEffectPrefabs first, then Resources under StatusEffects, and warns when
 * neither has the name. AddStatusEffectToTarget never refreshes, so each call adds a new instance.
 */
using UnityEngine;

/// <summary>
/// 状态管理器: 按名字找到状态预制体(配置列表或Resources/StatusEffects下), 添加到目标的状态控制器
/// </summary>
public class StatusEffectManager : MonoBehaviour
{
    public GameObject[] statusEffectPrefabs;

    private static StatusEffectManager instance;

    public static StatusEffectManager GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(StatusEffectManager)) as StatusEffectManager;
            if (!instance)
            {
                GameDebug.Log("Can not find StatusEffectManager instance");
            }
        }
        return instance;
    }

    void OnDisable()
    {
        instance = null;
    }

    protected GameObject GetStatusEffectPrefab(string name)
    {
        if (statusEffectPrefabs != null)
        {
            foreach (GameObject prefab in statusEffectPrefabs)
            {
                // The first match wins, and null slots are skipped.
                if (prefab != null && prefab.name == name)
                    return prefab;
            }
        }

        GameObject res = Resources.Load<GameObject>("StatusEffects/" + name);
        if (res == null)
        {
            GameDebug.LogWarning("Invalid status effect " + name);
        }
        return res;
    }

    public BaseStatusEffect AddStatusEffectToTarget(string name, StatusEffectController target, System.Action<BaseStatusEffect> initialization)
    {
        GameObject prefab = GetStatusEffectPrefab(name);
        // A null target returns null without logging.
        if (prefab == null || target == null)
            return null;

        return target.AddStatusEffect(prefab, initialization, false);
    }
}
