/*
 * Shows a BaseEquipmentItem's icon, name, level and description; Init also stores the item in the
 * public ItemData property.
 */
using UnityEngine;

/// <summary>
/// 宠物详情面板
/// </summary>
public class PetDetail : MonoBehaviour
{
	public UISprite icon;
	public UILabel petName;
	public UILabel level;
	public UILabel desc;

	public BaseEquipmentItem ItemData { get; set; }

	public void Init(BaseEquipmentItem pet)
	{
		ItemData = pet;
		icon.spriteName = pet.iconName;
		petName.text = pet.itemName;
		level.text = pet.viewLevel.ToString();
		desc.text = pet.desc;
	}

	public void OnClickClose()
	{
		MenuController.GetInstance().PopPanel();
	}
}
