/*
 * Passes drag end to the story map and moves the map's scroll object to the map's target position,
 * either by tween or at once.
 */
using UnityEngine;

/// <summary>
/// 把剧情地图上的拖动交给地图，并把地图移到当前章节
/// </summary>
public class DragEventRedirector : MonoBehaviour
{
    public StoryMapControl mapControl;
    public UIWidget background;
    public float moveTime = 0.3f;

    void OnDragEnd()
    {
        mapControl.OnDragEnd();
    }

    /// <summary>
    /// 章节切换后把地图移到新章节
    /// </summary>
    public void ChapterChanged(int idChanged)
    {
        JumpChapter(mapControl.controller.DragIndex, true, false);
    }

    /// <summary>
    /// 把地图移到第index页，tween为真时缓动过去
    /// </summary>
    public void JumpChapter(int index, bool tween, bool immediately)
    {
        GameObject scroll = mapControl.GetScrollObject();
        // Only x comes from the negated map target. The y and z values keep the scroll object's
        // current values.
        Vector3 target = -mapControl.GetTargetPosition();
        target.y = scroll.transform.localPosition.y;
        target.z = scroll.transform.localPosition.z;
        // immediately overrides tween, so passing both as true still snaps.
        if (tween && !immediately)
        {
            TweenPosition.Begin(scroll, moveTime, target);
        }
        else
        {
            scroll.transform.localPosition = target;
        }
    }

    public void SetBackgroundColor(Color color)
    {
        background.color = color;
    }
}
