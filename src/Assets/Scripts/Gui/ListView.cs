/*
 * Builds a list from one cell template: AddCell clones cellPrefab under this object, activates the
 * clone and flags an attached UIGrid to lay out again; Clear destroys every child.
 */
using UnityEngine;

/// <summary>
/// 列表：按格子模板添加格子，清空时删除全部格子
/// </summary>
public class ListView : MonoBehaviour
{
    public GameObject cellPrefab;

    public GameObject AddCell()
    {
        GameObject cell = NGUITools.AddChild(gameObject, cellPrefab);
        cell.SetActive(true);
        UIGrid grid = GetComponent<UIGrid>();
        if (grid != null)
        {
            grid.repositionNow = true;
        }
        return cell;
    }

    public void Clear()
    {
        foreach (Transform cell in transform)
        {
            Destroy(cell.gameObject);
        }
    }
}
