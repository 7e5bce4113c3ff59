/*
 * One cell in the upgrade material picker showing an item's icon, level, equipped flag and
 * selection flag. A click raises the MaterialSelect event with the item and then redraws the
 * selection flag from item.isSelectToMaterial, so the flag changes only if that field has been
 * updated by the time the event call returns.
 */
using UnityEngine;

/// <summary>
/// 升级材料选择中的一个物品格子，点击选为/取消材料
/// </summary>
public class GearItemView : MonoBehaviour
{
    public UISprite icon;
    public UILabel level;
    public GameObject selectFlag;
    public GameObject equipedFlag;

    private BaseEquipmentItem item;
    private SelectType selectType;

    public void SetItemData(BaseEquipmentItem item, SelectType selectType)
    {
        this.item = item;
        this.selectType = selectType;
        icon.spriteName = item.iconName;
        level.text = item.viewLevel.ToString();
        equipedFlag.SetActive(item.isCurEquiped);
        selectFlag.SetActive(item.isSelectToMaterial);
    }

    public BaseEquipmentItem GetItem()
    {
        return item;
    }

    /// <summary>
    /// 选中或取消当前物品作为材料
    /// </summary>
    public void ButtonClickSelectCurrent()
    {
        EventManager.InvokeEventDelegate("MaterialSelect", item);
        selectFlag.SetActive(item.isSelectToMaterial);
    }

    void OnClick()
    {
        ButtonClickSelectCurrent();
    }
}
