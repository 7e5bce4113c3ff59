/*
 * Fills one equipment row of a detail view from a BaseEquipmentItem and keeps a reference to that
 * item.
 */
using UnityEngine;

/// <summary>
/// 属性详情中的装备节点：图标、名字、等级、售价
/// </summary>
public class EquipmentNode : MonoBehaviour
{
    public UISprite icon;
    public UILabel itemName;
    public UILabel level;
    public UILabel sellPrice;
    public GameObject sellButton;

    private BaseEquipmentItem item;

    public void SetItemDetail(BaseEquipmentItem item, bool canSell)
    {
        this.item = item;
        icon.spriteName = item.iconName;
        itemName.text = item.itemName;
        level.text = item.viewLevel.ToString();
        sellPrice.text = item.sellPrice.ToString();
        // The sell button shows only when the caller allows selling and the item is not currently
        // equipped.
        sellButton.SetActive(canSell && !item.isCurEquiped);
    }
}
