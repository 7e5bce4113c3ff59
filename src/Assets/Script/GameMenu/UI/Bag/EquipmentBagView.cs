/*
 * Lists the player's weapons, mounts or ornaments in a tabbed scroll view, picking the list by
 * which toggle is on, and passes a clicked item to the strengthen view. Awake configures the
 * single STSVManager and subscribes to bag events, and OnDestroy removes the same handlers. A
 * level-up only re-applies the current items, while resolve, bag-invalidate and enabling reload
 * the list from the bag manager. Receiving a changed item sets strengthenView's equipment and
 * hides this panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Growth;

/// <summary>
/// 装备背包页面。
/// </summary>
public class EquipmentBagView : MonoBehaviour {
	public SimpleTabScrollView stsl;
	public GameObject equipmentItemPrefab;
	private STSVManager<Growth.Equipment, EquipmentItemView> stsvManager = new STSVManager<Growth.Equipment, EquipmentItemView>();
	public UIToggle weaponToggle;
	public UIToggle mountToggle;
	public UIToggle ornamentToggle;
	public EquipmentStrengthenInfoView strengthenView;

	void Awake() {
		stsvManager.SimpleTabScrollView = stsl;
		stsvManager.itemPrefab = equipmentItemPrefab;
		// Every rebuilt item starts unhighlighted before it receives its equipment.
		stsvManager.customSetItem = (Growth.Equipment m, EquipmentItemView v) => { 
			v.isSelect = false;
			v.equipment = m;
		};
		// Each handler registered here is removed under the same event name in OnDestroy.
		EventManager.RegisterHandler("EUQIPMENT_LEVEL_UP", RefreshSelf);
		EventManager.RegisterHandler("EQUIPMENT_RESOLVE", RefreshWithDetail);
        EventManager.RegisterHandler("EQUIPMENT_STRENGTHEN_CHANGE_ITEM", SelectChange);
		EventManager.RegisterHandler("NEW_BAGMENU_INVALIDE", RefreshWithoutParam);
	}

	void OnEnable() {
		StartCoroutine(update());
	}

	/// <summary>
	/// Defers the first reload by one frame after enabling.
	/// </summary>
	IEnumerator update() {
		yield return null;
		RefreshWithDetail(null);
	}

	void OnDestroy() {
		EventManager.RemoveHandler("EUQIPMENT_LEVEL_UP", RefreshSelf);
		EventManager.RemoveHandler("EQUIPMENT_RESOLVE", RefreshWithDetail);
        EventManager.RemoveHandler("EQUIPMENT_STRENGTHEN_CHANGE_ITEM", SelectChange);
		EventManager.RemoveHandler("NEW_BAGMENU_INVALIDE", RefreshWithoutParam);
	}
	
	/// <summary>
	/// A non-Equipment argument reaches the strengthen view as null through the as-cast.
	/// </summary>
	public void SelectChange(System.Object obj) {
		strengthenView.Equipment = obj as Growth.Equipment;
		OnClose();
	}


	public void RefreshWithoutParam() {
		RefreshWithDetail(null);
	}


	public void RefreshSelf(System.Object o) {
		stsvManager.InvalidItems();
	}

	/// <summary>
	/// The argument is ignored. Each Show method reloads only when its toggle is on, and all three
	/// share one manager, so if several toggles were on, the last one loaded would stay shown.
	/// </summary>
	public void RefreshWithDetail(System.Object obj) {
		ShowWeapon();
		ShowMount();
		ShowOrnament();
	}

	public void ShowWeapon() {
		if (weaponToggle.value == true) {
			stsvManager.ModelList = PlayerBagManager.GetInstance().weaponContainer.ToBaseList();
			stsvManager.Refresh();
		}
	}

	public void ShowMount() {
		if (mountToggle.value == true) {
			stsvManager.ModelList = PlayerBagManager.GetInstance().mountContainer.ToBaseList();
			stsvManager.Refresh();
		}
	}

	public void ShowOrnament() {
		if (ornamentToggle.value == true) {
			stsvManager.ModelList = PlayerBagManager.GetInstance().ornamentContainer.ToBaseList();
			stsvManager.Refresh();
		}
	}

	public void OnClose() {
		gameObject.SetActive(false);
	}
}
