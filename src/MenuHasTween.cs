/*
 * Shows by activating the object and playing all tweens forward. Hides by playing them in reverse,
 * then deactivating once the first tween finishes.
 */
using UnityEngine;

/// <summary>
/// 带动画的菜单：显示时正向播放动画，隐藏时反向播放，播完后关闭物体
/// </summary>
public class MenuHasTween : MonoBehaviour
{
    public UITweener[] tweens;

    public void Show()
    {
        gameObject.SetActive(true);
        foreach (UITweener tween in tweens)
        {
            // Clearing drops a pending hide callback, so a Show during a hide is not undone.
            tween.onFinished.Clear();
            tween.PlayForward();
        }
    }

    public void Hide()
    {
        if (tweens.Length == 0)
        {
            gameObject.SetActive(false);
            return;
        }
        foreach (UITweener tween in tweens)
        {
            tween.onFinished.Clear();
            tween.PlayReverse();
        }
        EventDelegate.Add(tweens[0].onFinished, OnHideFinished, true);
    }

    private void OnHideFinished()
    {
        gameObject.SetActive(false);
    }
}
