/*
 * SetValue fills the icon and name from either an equipment or a material item; the third label
 * shows the equipment's current level or the material's count. Any other object, including null,
 * leaves the labels unchanged.
 */
using UnityEngine;

/// <summary>
/// 强化界面左侧：显示当前选中的装备或材料
/// </summary>
public class BagMenuNewView : MonoBehaviour
{
	public UISprite icon;
	public UILabel itemName;
	public UILabel level;

	public void SetValue(object obj)
	{
		if (obj is Growth.Equipment)
		{
			Growth.Equipment equipment = obj as Growth.Equipment;
			icon.spriteName = equipment.iconSpriteName;
			itemName.text = equipment.name;
			level.text = equipment.CurrentLevel.ToString();
		}
		else if (obj is Growth.MaterialItem)
		{
			Growth.MaterialItem material = obj as Growth.MaterialItem;
			icon.spriteName = material.iconSpriteName;
			itemName.text = material.name;
			level.text = material.number.ToString();
		}
	}
}
