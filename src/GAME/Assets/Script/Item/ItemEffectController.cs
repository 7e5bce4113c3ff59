/*
 * Keeps a list of active effect objects parented to this object, each with a name, icon state and
 * optional removal callback. Adding raises EffectAdded, and every removal raises EffectRemoved,
 * which icon views consume. An effect can end three ways: a targeted removal, a removal of all, or
 * self-destruction noticed in Update. Each of these goes through OnRemoved, so the list, the
 * callback and the event stay in step.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 道具效果控制器: 挂在玩家身上, 管理玩家获得的道具效果, 效果添加和结束时发出EffectAdded/EffectRemoved事件
/// </summary>
public class ItemEffectController : MonoBehaviour
{
    class EffectUnit
    {
        public GameObject effect;
        public string name;
        public EffectItemIcon.IconState state;
        public System.Action<GameObject> removed;
    }

    private List<EffectUnit> effects = new List<EffectUnit>();

    public void AddItemEffect(GameObject effect, System.Action<GameObject> removed, EffectItemIcon.IconState state)
    {
        if (effect == null)
            return;

        EffectUnit unit = new EffectUnit();
        unit.effect = effect;
        // Instantiated copies carry a "(Clone)" suffix; stripping it lets the name match icon
        // objects.
        unit.name = effect.name.Replace("(Clone)", "");
        unit.state = state;
        unit.removed = removed;
        effects.Add(unit);

        effect.transform.parent = transform;
        effect.transform.localPosition = Vector3.zero;
        effect.SetActive(true);

        EventManager.InvokeEventDelegate("EffectAdded", new EffectItemIcon.EffectMsgUnit(unit.name, state));
    }

    public void RemoveItemEffect(GameObject effect, EffectItemIcon.IconState state)
    {
        EffectUnit unit = effects.Find(x => x.effect == effect);
        if (unit == null)
            return;

        // The removal event reports this caller-given state, not the one from adding.
        unit.state = state;
        End(effect);
        OnRemoved(unit);
    }

    public void RemoveAllItemEffect()
    {
        // A copy is iterated because OnRemoved removes entries from the list.
        foreach (EffectUnit unit in effects.ToArray())
        {
            if (unit.effect != null)
            {
                End(unit.effect);
            }
            OnRemoved(unit);
        }
    }

    // 被移除的状态类效果先结束, 撤销它的修改 (攻击, 防御加成)
    static void End(GameObject effect)
    {
        BaseStatusEffect status = effect.GetComponent<BaseStatusEffect>();
        if (status != null)
        {
            status.OnStatusEnd();
        }
        Destroy(effect);
    }

    /// <summary>
    /// 是否有指定类型的道具效果在对象上生效
    /// </summary>
    public bool CheckCondition(System.Type effectType, Object target)
    {
        foreach (EffectUnit unit in effects)
        {
            if (unit.effect != null && unit.effect.GetComponent(effectType) != null)
                return true;
        }
        return false;
    }

    void OnRemoved(EffectUnit unit)
    {
        effects.Remove(unit);
        if (unit.removed != null)
        {
            // Within the same frame a just-destroyed effect still exists; from Update the callback
            // instead gets a reference that already compares equal to null.
            unit.removed(unit.effect);
        }
        EventManager.InvokeEventDelegate("EffectRemoved", new EffectItemIcon.EffectMsgUnit(unit.name, unit.state));
    }

    void Update()
    {
        // 自己结束(销毁)的效果
        foreach (EffectUnit unit in effects.ToArray())
        {
            if (unit.effect == null)
            {
                OnRemoved(unit);
            }
        }
    }
}
