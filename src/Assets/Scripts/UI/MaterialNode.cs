/*
 * Copies a MaterialItem's icon, name, count and description into four widgets; it keeps no
 * reference, so each call simply overwrites the display.
 */
using UnityEngine;

/// <summary>
/// 属性详情中的材料节点：图标、名字、数量、描述
/// </summary>
public class MaterialNode : MonoBehaviour
{
    public UISprite icon;
    public UILabel itemName;
    public UILabel number;
    public UILabel desc;

    public void SetItemDetail(MaterialItem item)
    {
        icon.spriteName = item.iconName;
        itemName.text = item.itemName;
        number.text = item.number.ToString();
        desc.text = item.desc;
    }
}
