/*
 * Renders one equipment entry of a list and forwards clicks. A row click broadcasts
 * EQUIPMENT_STRENGTHEN_CHANGE_ITEM with its equipment, an icon click opens the detail view, and
 * Select hands the item to the bag manager. The equipment setter stores the item and fills every
 * label in one pass.
 */
using UnityEngine;

/// <summary>
/// 装备item view。
/// </summary>
public class EquipmentItemView : MonoBehaviour {

	public UISprite icon;

	public UILabel equipmentName;

	public UILabel grade;

	public UILabel propertyName;

	public UILabel propertyValue;

	public GameObject highLightFrame;

	public GameObject equipedButton;
	
	public GameObject equipedTip;

	public UIDragScrollView drag;

	/// <summary>
	/// Set only through the equipment property and null until then; OnClickIcon skips a null value
	/// and Select throws on it.
	/// </summary>
	Growth.Equipment _equipment;

	public bool isSelect {
		set {
			if (value) {
				highLightFrame.SetActive(true);
			} else {
				highLightFrame.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Write-only. Equipment with isCurrent set shows the equipped tip in place of the equip
	/// button.
	/// </summary>
	public Growth.Equipment equipment {
		set {
			this._equipment = value;
			icon.spriteName = value.iconSpriteName;
			equipmentName.text = value.name;
			if (value.isCurrent) {
				equipedTip.SetActive(true);
				equipedButton.SetActive(false);
			} else {
				equipedTip.SetActive(false);
                equipedButton.SetActive(true);
            }
			// Level text is blank at level 0 or below, and otherwise current/max, for example 2/5.
			if (value.CurrentLevel > 0) {
				grade.text = value.CurrentLevel + "/" + value.maxLevel;
			} else {
				grade.text = string.Empty;
			}
			// Types other than these three leave the stat labels as they were.
			if (value is Growth.Weapon) {
				Growth.Weapon weapon = (Growth.Weapon)value;
				propertyName.text = "攻击";
				propertyValue.text = weapon.attack.ToString();
			} else if (value is Growth.Mount) {
				Growth.Mount mount = (Growth.Mount)value;
				propertyName.text = "防御";
				propertyValue.text = mount.armor.ToString();
			} else if (value is Growth.Ornament) {
				Growth.Ornament ornament = (Growth.Ornament)value;
				propertyName.text = "生命";
				propertyValue.text = ornament.HP.ToString();
			}
			
		}
	}

    /// <summary>
    /// 点击item事件。
    /// </summary>
    public void OnClick() {
        EventManager.InvokeEventDelegate("EQUIPMENT_STRENGTHEN_CHANGE_ITEM", _equipment);
    }

    /// <summary>
    /// 点击图标事件。
    /// </summary>
    public void OnClickIcon()
    {
        //显示 装备详细信息页面
        if (null != _equipment)
        {
            NewDetailView.ShowEquipmentDetail(_equipment);
        }
    }
    /// <summary>
    /// Throws when no equipment has been assigned.
    /// </summary>
    public void Select() {
		if (_equipment == null) {
			throw new System.ArgumentNullException("select equipment data is null;");
		}
		Growth.PlayerBagManager.GetInstance().SelectEquipment(_equipment);
	}
}
