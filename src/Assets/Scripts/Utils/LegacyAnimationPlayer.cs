/*
 * Plays a legacy Animation clip from its start, or backwards from its end; a backward play waits
 * the clip's length and then fires revertFinishCallBack once.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 旧版动画播放器: 正向或反向播放菜单的Animation片段, 反向播完后回调(用于菜单退出动画)
/// </summary>
public class LegacyAnimationPlayer : MonoBehaviour
{
    public Animation animationTarget;

    public System.Action revertFinishCallBack;

    Animation Target
    {
        // Falls back to the Animation on this object when none is assigned.
        get { return animationTarget != null ? animationTarget : GetComponent<Animation>(); }
    }

    public void PlayForward(string clipName, PlayMode mode = PlayMode.StopSameLayer)
    {
        AnimationState state = Target[clipName];
        state.time = 0f;
        state.speed = 1f;
        Target.Play(clipName, mode);
    }

    public void PlayRevert(string clipName, PlayMode mode = PlayMode.StopSameLayer)
    {
        AnimationState state = Target[clipName];
        state.time = state.length;
        state.speed = -1f;
        Target.Play(clipName, mode);
        StartCoroutine(WaitRevert(state.length));
    }

    IEnumerator WaitRevert(float duration)
    {
        yield return new WaitForSeconds(duration);

        if (revertFinishCallBack != null)
        {
            System.Action callback = revertFinishCallBack;
            // Clearing the field before invoking means the callback fires only once and may
            // register a new one for the next revert.
            revertFinishCallBack = null;
            callback();
        }
    }
}
