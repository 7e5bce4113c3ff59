/*
 * Forwards animation calls to the knight's main Animator through one singleton. The two controller
 * setters share SetControllers, which puts a main override controller on one Animator. It then
 * pairs the sub-controller array with subAnimators by index.
 */
using UnityEngine;

/// <summary>
/// 骑士动画控制器: 挂在骑士模型上, 转发动画参数到骑士的Animator, 切换武器和反击动作的覆盖控制器
/// </summary>
public class KnightAnimationController : BaseSingleton<KnightAnimationController>
{
    public Animator animator;

    // 武器等子模型上的Animator, 与subOverrideControllers一一对应
    public Animator[] subAnimators;

    // 反击动作使用的Animator(反击动作按骑士配置)
    public Animator counterAnimator;

    public void LogWarning(bool enabled)
    {
        animator.logWarnings = enabled;
    }

    public void Play(string stateName, int layer)
    {
        animator.Play(stateName, layer);
    }

    public void Play(string stateName, int layer, float normalizedTime)
    {
        animator.Play(stateName, layer, normalizedTime);
    }

    public void SetTrigger(string name)
    {
        animator.SetTrigger(name);
    }

    public void ResetTrigger(string name)
    {
        animator.ResetTrigger(name);
    }

    public void SetBool(string name, bool value)
    {
        animator.SetBool(name, value);
    }

    public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime)
    {
        animator.CrossFade(stateName, transitionDuration, layer, normalizedTime);
    }

    public void SetFloat(string name, float value)
    {
        animator.SetFloat(name, value);
    }

    public void SetAnimatorOverrideController(AnimatorOverrideController overrideController, AnimatorOverrideController[] subOverrideControllers)
    {
        SetControllers(animator, overrideController, subOverrideControllers);
    }

    public void SetCounterAnimation(AnimatorOverrideController overrideController, AnimatorOverrideController[] subOverrideControllers)
    {
        // Falls back to the main animator when no counterAnimator is assigned.
        SetControllers(counterAnimator != null ? counterAnimator : animator, overrideController, subOverrideControllers);
    }

    void SetControllers(Animator target, AnimatorOverrideController overrideController, AnimatorOverrideController[] subOverrideControllers)
    {
        // A null main controller leaves the target's current controller in place, and the
        // sub-controllers are still applied.
        if (overrideController != null)
        {
            target.runtimeAnimatorController = overrideController;
        }

        if (subOverrideControllers == null || subAnimators == null)
            return;

        // Stops at the shorter of the two arrays, so extra entries on either side are ignored. A
        // null entry keeps that sub-Animator's current controller.
        for (int i = 0; i < subOverrideControllers.Length && i < subAnimators.Length; i++)
        {
            if (subOverrideControllers[i] != null)
            {
                subAnimators[i].runtimeAnimatorController = subOverrideControllers[i];
            }
        }
    }
}
