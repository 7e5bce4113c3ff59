/*
 * Keeps the status effects parented under one character and owns their lifecycle. AddStatusEffect
 * either restarts an existing effect with the prefab's name or creates a child. It links the child
 * to this controller, runs the caller's initialization, then calls OnStatusStart. Effects call
 * RemoveStatusEffect when they expire, which calls OnStatusEnd and destroys them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 状态控制器: 管理挂在一个角色(玩家或敌人)身上的状态效果
/// </summary>
public class StatusEffectController : MonoBehaviour
{
    private List<BaseStatusEffect> statusEffects = new List<BaseStatusEffect>();

    /// <summary>
    /// 用预制体生成状态并挂到自己下面, refresh为真时同名状态已存在则重新计时
    /// </summary>
    public BaseStatusEffect AddStatusEffect(GameObject prefab, System.Action<BaseStatusEffect> initialization, bool refresh)
    {
        if (refresh)
        {
            // The lookup is by GameObject name, which new instances take from the prefab below.
            BaseStatusEffect existing = FindStatusEffect(prefab.name);
            if (existing != null)
            {
                if (initialization != null)
                {
                    // On a refresh, initialization runs again on the existing effect, but
                    // OnStatusStart does not.
                    initialization(existing);
                }
                existing.Restart();
                return existing;
            }
        }

        GameObject go = Instantiate(prefab) as GameObject;
        // Renaming drops Unity's "(Clone)" suffix so that FindStatusEffect can match by prefab
        // name.
        go.name = prefab.name;
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;

        BaseStatusEffect statusEffect = go.GetComponent<BaseStatusEffect>();
        // The controller is set before Start runs, so BaseStatusEffect.Start sees it and does not
        // start the effect a second time.
        statusEffect.controller = this;
        if (initialization != null)
        {
            initialization(statusEffect);
        }

        statusEffects.Add(statusEffect);
        // Initialization runs first, so the values it sets are in place when the effect starts.
        statusEffect.OnStatusStart();
        return statusEffect;
    }

    public BaseStatusEffect FindStatusEffect(string name)
    {
        // The null check skips entries whose objects were destroyed.
        return statusEffects.Find(x => x != null && x.name == name);
    }

    public void RemoveStatusEffect(BaseStatusEffect statusEffect)
    {
        // An effect not in the list returns early, so a second removal does not end or destroy it
        // twice.
        if (!statusEffects.Remove(statusEffect))
            return;

        statusEffect.OnStatusEnd();
        Destroy(statusEffect.gameObject);
    }

    public void RemoveAllStatusEffects()
    {
        // Iterates over a copy because RemoveStatusEffect changes the list.
        foreach (BaseStatusEffect statusEffect in statusEffects.ToArray())
        {
            RemoveStatusEffect(statusEffect);
        }
    }
}
