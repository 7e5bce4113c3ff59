/*
 * Exposes three setters that toggle the icon renderer, toggle the circle renderer and tint the
 * circle, leaving every decision to the caller.
 */
using UnityEngine;

/// <summary>
/// 反击提示图标: 反击目标上方的图标和收缩的圆圈, 圆圈颜色表示是否在反击范围内
/// </summary>
public class CounterSprite : MonoBehaviour
{
    public SpriteRenderer icon;
    public SpriteRenderer circle;

    public void SetIconEnabled(bool enabled)
    {
        icon.enabled = enabled;
    }

    public void SetCircleEnabled(bool enabled)
    {
        circle.enabled = enabled;
    }

    public void SetCircleColor(Color color)
    {
        circle.color = color;
    }
}
