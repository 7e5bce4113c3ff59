/*
 * One bag grid cell that shows an item's icon and level, marks new items and items selected for
 * sale, and on click either toggles sale selection or opens the item detail panel. Whether the
 * cell is in sell mode is read back from whether sellModeNode is active.
 */
using UnityEngine;

/// <summary>
/// 背包格子：显示一件物品，普通/出售两种模式; 点击时出售模式下选中出售, 普通模式下看详情
/// </summary>
public class BaseBagMenuItem : MonoBehaviour
{
    public UISprite icon;
    public UILabel level;
    public GameObject sellModeNode;
    public GameObject sellingFlag;
    public UILabel sellingCount;
    public GameObject newFlag;

    private BaseEquipmentItem itemData;

    public void SetItemData(BaseEquipmentItem item)
    {
        itemData = item;
        icon.spriteName = item.iconName;
        level.text = item.viewLevel.ToString();
    }

    public BaseEquipmentItem GetItemData()
    {
        return itemData;
    }

    public void NormalMode()
    {
        sellModeNode.SetActive(false);
    }

    public void SellMode()
    {
        sellModeNode.SetActive(true);
    }

    public void SetIsSelling(int count)
    {
        sellingFlag.SetActive(count > 0);
        // The number appears only for counts above one; 1 shows just the flag and 0 hides it.
        sellingCount.text = count > 1 ? count.ToString() : string.Empty;
    }

    public void SetIsNewItem(bool isNew)
    {
        newFlag.SetActive(isNew);
    }

    // 点击格子: 出售模式下选中或取消出售 (BagMenuController.OnSellItem), 普通模式下显示物品详情
    void OnClick()
    {
        if (sellModeNode.activeSelf)
        {
            // Selection lives in the sellingFlag's active state, so each click flips it and
            // reports the new state.
            bool isSell = !sellingFlag.activeSelf;
            SetIsSelling(isSell ? 1 : 0);
            EventManager.InvokeEventDelegate(EventId.ONSELLITEM_BAGMENU, new BagMenuSellNotify { item = itemData, isSell = isSell });
        }
        else
        {
            MenuStateManager.GetInstance().ShowItemDetailPanel(itemData);
        }
    }
}
