/*
 * A bag slot shows either one equipment piece or one material stack, and assigning one clears the
 * other. Clicks become events that carry the held item. In sell mode a click toggles the
 * sell-select flag and raises a select or unselect event; otherwise it raises the
 * strengthen-change event.
 */
using UnityEngine;

/// <summary>
/// 背包格子：显示一件装备或一种材料，以及选中、出售选中的状态; 点击时选中或选为出售
/// </summary>
public class BagMenuItemNew : MonoBehaviour
{
    public UISprite icon;
    public UILabel levelOrNumber;
    public GameObject selectFlag;
    public GameObject sellFlag;
    public GameObject sellSelectFlag;

    private Growth.Equipment _equipment;
    private Growth.MaterialItem _material;

    /// <summary>
    /// These flags are write-only. Their state lives in the GameObjects' active flags, which
    /// OnClick reads back.
    /// </summary>
    public bool isSelect
    {
        set { selectFlag.SetActive(value); }
    }

    public bool isSellMode
    {
        set { sellFlag.SetActive(value); }
    }

    public bool isSellSelect
    {
        set { sellSelectFlag.SetActive(value); }
    }

    public Growth.Equipment equipment
    {
        get { return _equipment; }
        set
        {
            _equipment = value;
            _material = null;
            // value must not be null, because its icon and level are read right away.
            icon.spriteName = value.iconSpriteName;
            levelOrNumber.text = value.CurrentLevel.ToString();
        }
    }

    public Growth.MaterialItem material
    {
        get { return _material; }
        set
        {
            _material = value;
            _equipment = null;
            icon.spriteName = value.iconSpriteName;
            levelOrNumber.text = value.number.ToString();
        }
    }

    // 点击格子: 出售模式下选中或取消出售, 否则选中这件装备或材料 (EquipmentMaterialBagView)
    public void OnClick()
    {
        // If neither an equipment piece nor a material is set, item is null and the events carry
        // null.
        object item = _equipment != null ? (object)_equipment : _material;
        // Sell mode is judged by whether sellFlag is active, as set through isSellMode.
        if (sellFlag.activeSelf)
        {
            bool select = !sellSelectFlag.activeSelf;
            isSellSelect = select;
            EventManager.InvokeEventDelegate(select ? "NEW_SELCELT_SELL_ITEM" : "NEW_UNSELCELT_SELL_ITEM", item);
        }
        else
        {
            EventManager.InvokeEventDelegate("EQUIPMENT_STRENGTHEN_CHANGE_ITEM", item);
        }
    }
}
