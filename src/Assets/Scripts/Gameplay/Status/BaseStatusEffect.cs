/*
 * Base for timed effects. Update adds frame time, calls OnStatusUpdate, and ends the effect once
 * timer reaches Duration. With a controller, ending goes through RemoveStatusEffect. Without one,
 * the effect starts itself in Start and ends and destroys itself.
 */
using UnityEngine;

/// <summary>
/// 状态效果基类: 挂在目标的状态控制器下, 持续时间到了自动移除
/// </summary>
public class BaseStatusEffect : MonoBehaviour
{
    public float duration;

    internal StatusEffectController controller;

    protected float timer;

    public virtual float Duration
    {
        get { return duration; }
    }

    public void Restart()
    {
        // Only the timer is reset, so the effect runs a full Duration again from now.
        timer = 0;
    }

    void Start()
    {
        // 作为道具效果加入(没有状态控制器)时自己开始
        if (controller == null)
        {
            OnStatusStart();
        }
    }

    void Update()
    {
        timer += Time.deltaTime;
        OnStatusUpdate();

        // A Duration of 0 ends the effect on its first Update.
        if (timer >= Duration)
        {
            if (controller != null)
            {
                controller.RemoveStatusEffect(this);
            }
            else
            {
                OnStatusEnd();
                Destroy(gameObject);
            }
        }
    }

    public virtual void OnStatusStart()
    {
    }

    protected virtual void OnStatusUpdate()
    {
    }

    public virtual void OnStatusEnd()
    {
    }
}
