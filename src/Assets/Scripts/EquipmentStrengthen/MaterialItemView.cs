/*
 * Shows one material in a cell: setting materialItem stores it and at once copies its sprite name,
 * name and count into the icon and the two labels.
 */
using UnityEngine;

/// <summary>
/// 材料格子：图标、名字、数量
/// </summary>
public class MaterialItemView : MonoBehaviour
{
	public UISprite icon;
	public UILabel matName;
	public UILabel number;

	private Growth.MaterialItem _materialItem;

	public Growth.MaterialItem materialItem
	{
		get { return _materialItem; }
		set
		{
			_materialItem = value;
			icon.spriteName = value.iconSpriteName;
			matName.text = value.name;
			number.text = value.number.ToString();
		}
	}
}
