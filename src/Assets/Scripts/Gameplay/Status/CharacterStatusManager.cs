/*
 * Adds a player-only singleton and a fixed statusController to StatusEffectManager, so player
 * statuses are added by name without passing a target. Prefabs are resolved by the base lookup. A
 * callback typed for BaseCharacterStatus is wrapped to fit the controller's BaseStatusEffect
 * callback.
 */
using UnityEngine;

/// <summary>
/// 玩家状态管理器: 把状态添加到玩家的状态控制器上
/// </summary>
public class CharacterStatusManager : StatusEffectManager
{
    public StatusEffectController statusController;

    private static CharacterStatusManager instance;

    /// <summary>
    /// new hides the base GetInstance. Each class keeps its own cached instance.
    /// </summary>
    public static new CharacterStatusManager GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(CharacterStatusManager)) as CharacterStatusManager;
            if (!instance)
            {
                GameDebug.Log("Can not find CharacterStatusManager instance");
            }
        }
        return instance;
    }

    void OnDisable()
    {
        instance = null;
    }

    /// <summary>
    /// 给玩家添加状态, refresh为真时同名状态已存在则重新计时
    /// </summary>
    public BaseCharacterStatus AddStatusEffectToTarget(string name, System.Action<BaseCharacterStatus> initialization, bool refresh)
    {
        GameObject prefab = GetStatusEffectPrefab(name);
        if (prefab == null)
            return null;

        System.Action<BaseStatusEffect> init = null;
        if (initialization != null)
        {
            // The cast gives null for a status that is not a BaseCharacterStatus, and the callback
            // then receives null.
            init = (statusEffect) => initialization(statusEffect as BaseCharacterStatus);
        }
        // The return value is also null for a status that is not a BaseCharacterStatus.
        return statusController.AddStatusEffect(prefab, init, refresh) as BaseCharacterStatus;
    }

}
