/*
 * Fills the detail labels from a BaseEquipmentItem; closing pops the panel through MenuController.
 */
using UnityEngine;

/// <summary>
/// 物品详情面板：图标、名字、等级、描述、售价
/// </summary>
public class ItemDetailView : MonoBehaviour
{
	public UISprite icon;
	public UILabel itemName;
	public UILabel level;
	public UILabel desc;
	public UILabel sellPrice;
	public GameObject sellButton;

	private BaseEquipmentItem item;

	public void SetItemDetail(BaseEquipmentItem item, bool isFriend)
	{
		this.item = item;
		icon.spriteName = item.iconName;
		itemName.text = item.itemName;
		level.text = item.viewLevel.ToString();
		desc.text = item.desc;
		sellPrice.text = item.sellPrice.ToString();
		// The sell button is shown only when isFriend is false.
		sellButton.SetActive(!isFriend);
	}

	public void OnClickClose()
	{
		MenuController.GetInstance().PopPanel();
	}
}
