/*
 * Static helpers for UI code: reparenting, name searches in a hierarchy, reusing grid children,
 * sizing a GridLayoutGroup's content, mapping world points to canvas points, indexed colors and
 * consume type names.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using gamedef;
using SocialPlatform;

public static class UITools
{

    /// <summary>
    /// Extension method that places the object at the parent's origin with its local scale set to
    /// scale on every axis.
    /// </summary>
    public static Transform AddChild(this GameObject go, Transform parent, float scale = 1)
    {
        go.transform.SetParent(parent);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one * scale;
        return go.transform;
    }

    /// <summary>
    /// 根据名字搜索游戏物体第一个
    /// </summary>
    /// <param name="t"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Transform RecursiveSearch(Transform t, string name)
    {
        // Depth-first: t is checked before its children, and each child's subtree before the next
        // child, so the first match in that order wins; null when nothing matches.
        if (t.name == name)
        {
            return t;
        }
        else
        {
            if (t.childCount == 0)
                return null;
        }
        Transform find = null;
        foreach (Transform child in t)
        {
            find = RecursiveSearch(child, name);
            if (find != null)
            {
                break;
            }
        }

        return find;
    }

    /// <summary>
    /// 根据索引号获得子对象
    /// </summary>
    /// <param name="i"></param>
    /// <param name="grid"></param>
    /// <returns></returns>
    public static Transform GetChildInstantiate(int i, Transform grid)
    {
        // A child past the end is cloned from child 0 but left unparented, so callers add it with
        // AddChild; grid needs at least one child.
        Transform t = i < grid.childCount ? grid.GetChild(i) : GameObject.Instantiate(grid.GetChild(0).gameObject).transform;
        return t;
    }

    /// <summary>
    ///设置GridLayoutGroup拉动距离
    /// </summary>
    /// <param name="grid"></param>
    /// <param name="count">总数量</param>
    /// <param name="viewShowCount">控制节点数量</param>
    /// <param name="isHorizontal">设置横向</param>
    public static void SetGridSizeDelta(Transform grid, int count,int viewShowCount = 4, bool isHorizontal = true)
    {
        GridLayoutGroup layout = grid.GetComponent<GridLayoutGroup>();
        if (layout == null)
        {
            Logger.Error("NotFind[GridLayoutGroup]Component!!");
            return;
        }

        RectTransform rect = grid.GetComponent<RectTransform>();
        if (rect == null)
        {
            Logger.Error("NotFind[RectTransform]Component!!");
            return;
        }

        // The size covers only the cells beyond the visible count: cellSize × (count −
        // viewShowCount) plus spacing × (count − viewShowCount + 1). With 200-wide cells, spacing
        // 10, 6 items and 4 in view, that is 400 + 30 = 430. With exactly 4 items only one spacing
        // of 10 remains.
        if (isHorizontal)
        {
            float width = layout.cellSize.x * (count - viewShowCount);
            float spacing = layout.spacing.x * (count - viewShowCount + 1);
            rect.sizeDelta = new Vector2(width + spacing, rect.sizeDelta.y);
        }
        else
        {
            float height = layout.cellSize.y * (count - viewShowCount);
            float spacing = layout.spacing.y * (count - viewShowCount + 1);
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, height + spacing);
        }
    }

    /// <summary>
    /// 搜索一层下游戏物体
    /// </summary>
    /// <param name="t"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Transform OneRecursiveSearch(Transform t, string name)
    {
        // Checks t, then only its direct children; deeper descendants are not searched.
        if (t.name == name)
        {
            return t;
        }
        else
        {
            if (t.childCount == 0)
                return null;
        }
        Transform find = null;
        foreach (Transform child in t)
        {
            if (child.name == name)
            {
                return child;
            }
        }

        return find;
    }

    /// <summary>
    /// 世界坐标转到界面坐标
    /// </summary>
    /// <param name="position"></param>
    /// <param name="canvas"></param>
    /// <returns></returns>
    public static Vector2 WorldPosToUIPos(Vector3 position, Canvas canvas)
    {
        Vector2 temp = new Vector2(0, 0);
        // Camera.main turns the world point into a screen point, and the canvas's worldCamera maps
        // that point into the local space of the canvas rect.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Camera.main.WorldToScreenPoint(position), canvas.worldCamera, out temp);
        return temp;
    }

    /// <summary>
    /// 颜色字符串转Color
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public static Color GetColor(int index)
    {
        // Indexes 0 to 17 each have a fixed hex string, which is parsed with a leading '#'; a
        // failed parse is logged.
        Color color = Color.white;
        string str = string.Empty;
        switch (index)
        {
            case 0:
                str = "85D5FFFF";
                break;
            case 1:
                str = "A9A7FDFF";
                break;
            case 2:
                str = "A3F08CFF";
                break;
            case 3:
                str = "8285A9FF";
                break;
            case 4:
                str = "4FE2F2FF";
                break;
            case 5:
                str = "FFD663FF";
                break;
            case 6:
                str = "71E2B6FF";
                break;
            case 7:
                str = "BB8F7EFF";
                break;
            case 8:
                str = "FFD6FDFF";
                break;
            case 9:
                str = "FFFFFFFF";
                break;
            case 10:
                str = "E8500BFF";
                break;
            case 11:
                str = "DBFF00FF";
                break;
            case 12:
                str = "8A8A8AFF";
                break;
            case 13:
                str = "FF8952FF";
                break;
            case 14:
                str = "525AFFFF";
                break;
            case 15:
                str = "FFFCA8FF";
                break;
            case 16:
                str = "66FF36FF";
                break;
            case 17:
                str = "FFF4D7FF";
                break;
            default:
                break;
        }
        if (ColorUtility.TryParseHtmlString("#" + str, out color))
        {
            return color;
        }
        else
        {
            Logger.Error("TheColorOfIndex = " + index + " NotFind!!");
        }
        return color;
    }

    public static string ConverConsumeTypeToString(ConsumeType type)
    {
        // Display names used in the purchase prompts; any other type gives an empty string.
        switch (type)
        {
            case ConsumeType.Gold:
                return "铜钱";
            case ConsumeType.Diamond:
                return "元宝";
            case ConsumeType.Rmb:
                return "元";
            default:
                return string.Empty;
        }
    }
}
