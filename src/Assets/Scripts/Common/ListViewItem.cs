/*
 * OnClick passes this item to onItemClick and does nothing when no handler is set.
 */
using UnityEngine;

/// <summary>
/// 列表中的一个条目，点击时通知注册的处理者
/// </summary>
public class ListViewItem : MonoBehaviour
{
    public ItemClickEventHandler onItemClick;

    void OnClick()
    {
        if (onItemClick != null)
        {
            onItemClick(this);
        }
    }
}
