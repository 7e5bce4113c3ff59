/*
 * Write-only Left and Right properties fill each side's labels from an Equipment, the level plus
 * the property name and value joined by a space; Active shows or hides the panel, and a click on
 * it hides it.
 */
using UnityEngine;
using Growth;

/// <summary>
/// 强化成功提示：左边强化前、右边强化后的等级与属性
/// </summary>
public class EquipmentStrengthenTips : MonoBehaviour
{
	public UILabel leftLevel;
	public UILabel leftProperty;
	public UILabel rightLevel;
	public UILabel rightProperty;

	public Equipment Left
	{
		set
		{
			leftLevel.text = value.CurrentLevel.ToString();
			leftProperty.text = value.PropertyName + " " + value.PropertyValue;
		}
	}

	public Equipment Right
	{
		set
		{
			rightLevel.text = value.CurrentLevel.ToString();
			rightProperty.text = value.PropertyName + " " + value.PropertyValue;
		}
	}

	public bool Active
	{
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}

	void OnClick()
	{
		Active = false;
	}
}
