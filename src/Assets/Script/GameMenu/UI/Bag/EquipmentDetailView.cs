/*
 * Shows one equipment's icon, name, level, grade, main stat and skill lines, and briefly activates
 * an effect object when level-up or resolve events arrive. Assigning the equipment property fills
 * every widget in one pass. The event handlers subscribed in Awake are removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Growth;

/// <summary>
/// 装备详细信息view。
/// </summary>
public class EquipmentDetailView : MonoBehaviour {
	public UISprite icon;
	public UILabel equipmentName;
	public UILabel grade;
	public UILabel staticGrade;
	public UILabel property;
	public UILabel propertyValue;
	public List<UILabel> skills;
    public GameObject upgradeFX;
    public GameObject resolveFX;
	/// <summary>
	/// Write-only; a null value throws ArgumentNullException instead of clearing the view.
	/// </summary>
	public Growth.Equipment equipment {
		set {
			if (value != null) {
				setInfo(value);
			} else {
				throw new System.ArgumentNullException("null argument equipment!");
			}
		}
	}

	void setInfo(Growth.Equipment equipment) {
		icon.spriteName = equipment.iconSpriteName;
		equipmentName.text = equipment.name;
		// Level shows as current over max, for example 3/10.
		grade.text = equipment.CurrentLevel.ToString() + "/" + equipment.maxLevel;
		staticGrade.text = equipment.staticGrade.ToString();
		// Separate checks: if the equipment is none of these three types, the stat label and value
		// keep their previous text.
		if (equipment is Weapon) {
			property.text = "攻击";
			propertyValue.text = (equipment as Weapon).attack.ToString();
		}
		if (equipment is Mount) {
			property.text = "防御";
			propertyValue.text = (equipment as Mount).armor.ToString();
		}
		if (equipment is Ornament) {
			property.text = "生命";
			propertyValue.text = (equipment as Ornament).HP.ToString();
		}
		// Fills skill labels in order, then blanks the rest. With 2 skills and 4 labels, labels 0
		// and 1 get descriptions and labels 2 and 3 are cleared; skills beyond the label count are
		// not shown.
		int i = 0;
		for (; i < equipment.skills.Count && i < skills.Count; i++) {
			skills[i].text = equipment.skills[i].desc;
		}
		for (; i < skills.Count; i++) {
			skills[i].text = string.Empty;
		}
	}

	void Awake() {
		EventManager.RegisterHandler("EUQIPMENT_LEVEL_UP", ShowUpgradeFX);
		EventManager.RegisterHandler("EQUIPMENT_RESOLVE", ShowResolveFX);
	}



	void OnDestroy() {
		EventManager.RemoveHandler("EUQIPMENT_LEVEL_UP", ShowUpgradeFX);
		EventManager.RemoveHandler("EQUIPMENT_RESOLVE", ShowResolveFX);
	}

	void ShowUpgradeFX(System.Object obj) {
		StartCoroutine(ShowFX(upgradeFX, 0.2f));
	}

	void ShowResolveFX(System.Object obj) {
		StartCoroutine(ShowFX(resolveFX, 0.2f));
	}

	/// <summary>
	/// Keeps fx active for about duration seconds of accumulated frame time, at least one frame. If
	/// two runs overlap on the same fx, the earlier one hides it first.
	/// </summary>
	IEnumerator ShowFX(GameObject fx, float duration) {
		float timer = 0;
		fx.SetActive(true);
		while(timer < duration) {
			timer += Time.deltaTime;
			yield return null;
		}
		fx.SetActive(false);
	
	}
}
