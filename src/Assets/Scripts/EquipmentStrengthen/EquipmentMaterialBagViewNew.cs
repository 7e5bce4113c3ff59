/*
 * Fills one shared scroll view with bag items for the checked tabs: weapons, mounts and ornaments
 * go through one list manager typed for equipment, and materials go through a second manager typed
 * for material items. Both managers use the same scroll view and item prefab. While enabled, the
 * component forwards the change-item event to bagView and reruns every Show method on the
 * bag-invalidate event. Each Show method acts only if its toggle is both on and active in the
 * hierarchy.
 */
using UnityEngine;
using System.Collections;

public class EquipmentMaterialBagViewNew : MonoBehaviour {
	/// <summary>
	/// Serves the weapon, mount and ornament tabs; whichever Show call passes its toggle check last
	/// decides the model list.
	/// </summary>
	private STSVManager<Growth.Equipment,BagMenuItemNew> stsvManager = new STSVManager<Growth.Equipment, BagMenuItemNew>();
	private STSVManager<Growth.MaterialItem,BagMenuItemNew> _stsvManager = new STSVManager<Growth.MaterialItem, BagMenuItemNew>();
	public UIToggle weaponToggle;
	public UIToggle mountToggle;
	public UIToggle ornamentToggle;
	public UIToggle materialToggle;
	public SimpleTabScrollView stsl;
	public GameObject itemPrefab;
	public BagMenuNewView bagView;
	// Use this for initialization
	void Awake () {
		stsvManager.SimpleTabScrollView = stsl;
		stsvManager.itemPrefab = itemPrefab;
		// Each item view it binds starts unselected and out of sell mode, whatever flags it held
		// before, and then receives its equipment.
		stsvManager.customSetItem = (m, v) => {
			v.isSelect = false;
			v.isSellSelect = false;
			v.isSellMode = false;
			v.equipment = m;
		};
		_stsvManager.SimpleTabScrollView = stsl;
		_stsvManager.itemPrefab = itemPrefab;
		// Same reset as above, but the view receives a material item instead of an equipment.
		_stsvManager.customSetItem = (m,v) => {
			v.isSelect = false;
			v.isSellMode = false;
			v.isSellSelect = false;
			v.material = m;
		};
	}
	void OnEnable(){
		EventManager.RegisterHandler("EQUIPMENT_STRENGTHEN_CHANGE_ITEM", Select);
		EventManager.RegisterHandler("NEW_BAGMENU_INVALIDE", Refresh);
		// The first refresh runs one frame after OnEnable rather than inside it.
		StartCoroutine (DelayRefresh());
	}
	void OnDisable(){
		EventManager.RemoveHandler("EQUIPMENT_STRENGTHEN_CHANGE_ITEM", Select);
		EventManager.RemoveHandler("NEW_BAGMENU_INVALIDE", Refresh);
	}
	private void Select(object obj){
		bagView.SetValue(obj);
	}

	IEnumerator DelayRefresh(){
		yield return null;
		Refresh ();
	}
	void Refresh(){
		ShowWeapon();
		ShowMount();
		ShowOrnament();
		ShowMaterial();
	}
	public void ShowWeapon(){
		// A toggle that is on but hidden in the hierarchy is skipped, so only visible tabs rebuild
		// the list.
		if(weaponToggle.gameObject.activeInHierarchy && weaponToggle.value){
			stsvManager.ModelList = Growth.PlayerBagManager.GetInstance().weaponContainer.ToBaseList();
			stsvManager.Refresh();
		}
	}
	public void ShowMount(){
		if(mountToggle.gameObject.activeInHierarchy && mountToggle.value){
			stsvManager.ModelList = Growth.PlayerBagManager.GetInstance().mountContainer.ToBaseList();
			stsvManager.Refresh();
		}
	}
	public void ShowOrnament(){
		if(ornamentToggle.gameObject.activeInHierarchy && ornamentToggle.value){
			stsvManager.ModelList = Growth.PlayerBagManager.GetInstance().ornamentContainer.ToBaseList();
			stsvManager.Refresh();
		}
	}
	public void ShowMaterial(){
		if(materialToggle.gameObject.activeInHierarchy && materialToggle.value){
			_stsvManager.ModelList = Growth.PlayerBagManager.GetInstance().materialContainer.ToList();
			_stsvManager.Refresh();
		}
	}
}
