/*
 * Shows the player's materials for one category (hero, weapon, mount or pet) as three rows of icon
 * slots, one row each for the green, blue and purple tiers. When the panel is enabled or a
 * category toggle turns on, updateView resets every slot's overlay sprite, rebuilds the three tier
 * lists from the bag, and writes icon, count and id into the matching slots. A material missing
 * from the bag falls back to the resource table with a count of 0, which keeps its slot's overlay
 * on. The tier lists are created once in Awake and are cleared and refilled on every rebuild.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plain data for one slot: icon sprite name, owned count (0 when the bag has none) and material
/// id.
/// </summary>
public class MaterialInfoCell
{
	public string Icon;
	public int Num;
	public int ID;
}

public class MaterialInfo : MonoBehaviour {
	
	public enum HeroMaterialID
	{
		/// <summary>
		/// Ids run from 121 to 132: Green_A..D are 121..124, Blue_A..D are 125..128 and Purple_A..D
		/// are 129..132. The same values appear in all four enums, so every category looks up the
		/// same twelve ids.
		/// </summary>
		Green_A = 121,
		Green_B,
		Green_C,
		Green_D,
		Blue_A,
		Blue_B,
		Blue_C,
		Blue_D,
		Purple_A,
		Purple_B,
		Purple_C,
		Purple_D,
	}
	
	public enum WeaponMaterialID
	{
		Green_A = 121,
		Green_B,
		Green_C,
		Green_D,
		Blue_A,
		Blue_B,
		Blue_C,
		Blue_D,
		Purple_A,
		Purple_B,
		Purple_C,
		Purple_D,
		
	}
	
	public enum MountMaterialID
	{
		Green_A = 121,
		Green_B,
		Green_C,
		Green_D,
		Blue_A,
		Blue_B,
		Blue_C,
		Blue_D,
		Purple_A,
		Purple_B,
		Purple_C,
		Purple_D,
		
	}
	
	public enum PetMaterialID
	{
		Green_A = 121,
		Green_B,
		Green_C,
		Green_D,
		Blue_A,
		Blue_B,
		Blue_C,
		Blue_D,
		Purple_A,
		Purple_B,
		Purple_C,
		Purple_D,

	}
	
	/// <summary>
	/// Serializable so the inspector can assign each category's toggle and its base button sprite.
	/// </summary>
	[System.Serializable]
	public class BagItemGroup
	{
		public UIToggle toggle;
		public UISprite baseBtnSpr;
	}
	
	public GameObject materialDesc;
	
	public BagItemGroup heroGroup;
	public BagItemGroup mountGroup;
	public BagItemGroup weaponGroup;
	public BagItemGroup petGroup;
	
	/// <summary>
	/// Slot rows for the green, blue and purple lists, in that order. Each slot carries a UISprite
	/// and may also carry a UIButton, a child UILabel and a MaterialInfoItem.
	/// </summary>
	public List<UISprite> listUp;
	public List<UISprite> listMid;
	public List<UISprite> listDown;
	
	/// <summary>
	/// Rebuilt by the Get*MaterialFromBag methods. Each list holds at most four cells, one for each
	/// id of its tier that resolves.
	/// </summary>
	private List<MaterialInfoCell> MaterialFromBagList_Green;
	private List<MaterialInfoCell> MaterialFromBagList_Blue;
	private List<MaterialInfoCell> MaterialFromBagList_Purple;
	
	
	/// <summary>
	/// Awake runs before OnEnable, so these lists exist when the first updateView fills them.
	/// </summary>
	void Awake()
	{
		MaterialFromBagList_Green = new List<MaterialInfoCell>();
		MaterialFromBagList_Blue = new List<MaterialInfoCell>();
		MaterialFromBagList_Purple = new List<MaterialInfoCell>();
	}
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnDisable()
	{
		// Hides any open material description when the panel goes away, then fires OpenSpEs;
		// updateView fires CloseSpE.
		materialDesc.SetActive(false);
		EventManager.InvokeEventDelegate("OpenSpEs");
	}
	
	void OnEnable()
	{
		updateView();
	}
	
	public void updateView()
	{
		// All overlays are switched on first, so slots that receive no cell keep them on. SetList
		// then turns them off only for owned materials.
		ClearShadows(listUp);
		ClearShadows(listMid);
		ClearShadows(listDown);
		GetMaterialFromBag();
		SetList(MaterialFromBagList_Green, listUp);
		SetList(MaterialFromBagList_Blue, listMid);
		SetList(MaterialFromBagList_Purple, listDown);
		EventManager.InvokeEventDelegate("CloseSpE");
	}
	
	/// <summary>
	/// GetComponentsInChildren includes the slot's own sprite at index 0, so index 1 is the first
	/// sprite found beneath it, which serves as the overlay. Slots with fewer than two sprites are
	/// skipped.
	/// </summary>
	private void ClearShadows(List<UISprite> list)
	{
		for (int i = 0;i < list.Count;i ++)
		{
			UISprite[] sprs = list[i].GetComponentsInChildren<UISprite>();
			if(sprs.Length > 1 && sprs[1] != null)
			{
				sprs[1].enabled = true;
			}
		}
	}
	
	public void SetList(List<MaterialInfoCell> materialList, List<UISprite> iconList)
	{
		// Stops at the shorter list. With three cells and four slots, the fourth slot keeps its
		// previous icon and label, and its overlay stays on from ClearShadows.
		for (int i = 0;i < materialList.Count && i < iconList.Count; i++)
		{
			// A count of 0 or less turns the overlay on; any positive count turns it off.
			if(materialList[i].Num <= 0)
			{
				UISprite[] sprs = iconList[i].GetComponentsInChildren<UISprite>();
				if(sprs.Length > 1 && sprs[1] != null)
				{
					sprs[1].enabled = true;
				}
			}
			else
			{
				UISprite[] sprs = iconList[i].GetComponentsInChildren<UISprite>();
				if(sprs.Length > 1 && sprs[1] != null)
				{
					sprs[1].enabled = false;
				}
			}
			
			UISprite sprite = iconList[i].GetComponent<UISprite>();
			UIButton btn = iconList[i].GetComponent<UIButton>();
			if(sprite != null)
			{
				sprite.spriteName = materialList[i].Icon;
			}
			if(btn != null)
			{
				// Setting normalSprite too keeps the button's normal state showing the same icon
				// as the sprite.
				btn.normalSprite = materialList[i].Icon;
			}
			
			UILabel text = iconList[i].GetComponentInChildren<UILabel>();
			if(text != null)
			{
				text.text = materialList[i].Num.ToString();
			}
			
			MaterialInfoItem materialInfo = iconList[i].GetComponent<MaterialInfoItem>();
			if (materialInfo != null)
			{
				// Passes the id and count to the slot's MaterialInfoItem.
				materialInfo.SetInfo(materialList[i].ID, materialList[i].Num);
			}
		}
	}
	
	/// <summary>
	/// Toggles are checked in the order hero, weapon, mount, pet, and the first one that is on
	/// wins. If none is on, the lists keep their previous contents.
	/// </summary>
	public void GetMaterialFromBag()
	{
		if(heroGroup.toggle.value)
		{
			GetHeroMaterialFromBag();
		}
		else if(weaponGroup.toggle.value)
		{
			GetWeaponMaterialFromBag();
		}
		else if(mountGroup.toggle.value)
		{
			GetMountMaterialFromBag();
		}
		else if(petGroup.toggle.value)
		{
			GetPetMaterialFromBag();
		}
	}
	
	private void GetHeroMaterialFromBag()
	{
		// Clearing first keeps cells from a previous category out of the rebuilt lists.
		MaterialFromBagList_Green.Clear();
		MaterialFromBagList_Blue.Clear();
		MaterialFromBagList_Purple.Clear();
		
		Dictionary<int, MaterialItem> materialData = PlayerCharacters.Instance.PlayerBag.materialBag.GetMaterialData();

		// Example: with 5 of id 121 in the bag and none of 122, the green list gets (121, 5) and
		// then (122, 0) with the resource icon.
		GetCellFormMatrialBag((int)HeroMaterialID.Green_A, materialData, MaterialFromBagList_Green);
		GetCellFormMatrialBag((int)HeroMaterialID.Green_B, materialData, MaterialFromBagList_Green);
		GetCellFormMatrialBag((int)HeroMaterialID.Green_C, materialData, MaterialFromBagList_Green);
		GetCellFormMatrialBag((int)HeroMaterialID.Green_D, materialData, MaterialFromBagList_Green);
		
		GetCellFormMatrialBag((int)HeroMaterialID.Blue_A, materialData, MaterialFromBagList_Blue);
		GetCellFormMatrialBag((int)HeroMaterialID.Blue_B, materialData, MaterialFromBagList_Blue);
		GetCellFormMatrialBag((int)HeroMaterialID.Blue_C, materialData, MaterialFromBagList_Blue);
		GetCellFormMatrialBag((int)HeroMaterialID.Blue_D, materialData, MaterialFromBagList_Blue);
		
		GetCellFormMatrialBag((int)HeroMaterialID.Purple_A, materialData, MaterialFromBagList_Purple);
		GetCellFormMatrialBag((int)HeroMaterialID.Purple_B, materialData, MaterialFromBagList_Purple);
		GetCellFormMatrialBag((int)HeroMaterialID.Purple_C, materialData, MaterialFromBagList_Purple);
		GetCellFormMatrialBag((int)HeroMaterialID.Purple_D, materialData, MaterialFromBagList_Purple);
	
	}
	
	private void GetWeaponMaterialFromBag()
	{
		MaterialFromBagList_Green.Clear();
		MaterialFromBagList_Blue.Clear();
		MaterialFromBagList_Purple.Clear();
		
		Dictionary<int, MaterialItem> materialData = PlayerCharacters.Instance.PlayerBag.materialBag.GetMaterialData();
		
		GetCellFormMatrialBag((int)WeaponMaterialID.Green_A, materialData, MaterialFromBagList_Green);
		GetCellFormMatrialBag((int)WeaponMaterialID.Green_B, materialData, MaterialFromBagList_Green);
		GetCellFormMatrialBag((int)WeaponMaterialID.Green_C, materialData, MaterialFromBagList_Green);
		GetCellFormMatrialBag((int)WeaponMaterialID.Green_D, materialData, MaterialFromBagList_Green);
		
		GetCellFormMatrialBag((int)WeaponMaterialID.Blue_A, materialData, MaterialFromBagList_Blue);
		GetCellFormMatrialBag((int)WeaponMaterialID.Blue_B, materialData, MaterialFromBagList_Blue);
		GetCellFormMatrialBag((int)WeaponMaterialID.Blue_C, materialData, MaterialFromBagList_Blue);
		GetCellFormMatrialBag((int)WeaponMaterialID.Blue_D, materialData, MaterialFromBagList_Blue);
		
		GetCellFormMatrialBag((int)WeaponMaterialID.Purple_A, materialData, MaterialFromBagList_Purple);
		GetCellFormMatrialBag((int)WeaponMaterialID.Purple_B, materialData, MaterialFromBagList_Purple);
		GetCellFormMatrialBag((int)WeaponMaterialID.Purple_C, materialData, MaterialFromBagList_Purple);
		GetCellFormMatrialBag((int)WeaponMaterialID.Purple_D, materialData, MaterialFromBagList_Purple);
		
	}
	
	private void GetMountMaterialFromBag()
	{
		MaterialFromBagList_Green.Clear();
		MaterialFromBagList_Blue.Clear();
		MaterialFromBagList_Purple.Clear();
		
		Dictionary<int, MaterialItem> materialData = PlayerCharacters.Instance.PlayerBag.materialBag.GetMaterialData();
		
		GetCellFormMatrialBag((int)MountMaterialID.Green_A, materialData, MaterialFromBagList_Green);
		GetCellFormMatrialBag((int)MountMaterialID.Green_B, materialData, MaterialFromBagList_Green);
		GetCellFormMatrialBag((int)MountMaterialID.Green_C, materialData, MaterialFromBagList_Green);
		GetCellFormMatrialBag((int)MountMaterialID.Green_D, materialData, MaterialFromBagList_Green);
		
		GetCellFormMatrialBag((int)MountMaterialID.Blue_A, materialData, MaterialFromBagList_Blue);
		GetCellFormMatrialBag((int)MountMaterialID.Blue_B, materialData, MaterialFromBagList_Blue);
		GetCellFormMatrialBag((int)MountMaterialID.Blue_C, materialData, MaterialFromBagList_Blue);
		GetCellFormMatrialBag((int)MountMaterialID.Blue_D, materialData, MaterialFromBagList_Blue);
		
		GetCellFormMatrialBag((int)MountMaterialID.Purple_A, materialData, MaterialFromBagList_Purple);
		GetCellFormMatrialBag((int)MountMaterialID.Purple_B, materialData, MaterialFromBagList_Purple);
		GetCellFormMatrialBag((int)MountMaterialID.Purple_C, materialData, MaterialFromBagList_Purple);
		GetCellFormMatrialBag((int)MountMaterialID.Purple_D, materialData, MaterialFromBagList_Purple);
		
	}
	
	private void GetPetMaterialFromBag()
	{
		MaterialFromBagList_Green.Clear();
		MaterialFromBagList_Blue.Clear();
		MaterialFromBagList_Purple.Clear();
		
		Dictionary<int, MaterialItem> materialData = PlayerCharacters.Instance.PlayerBag.materialBag.GetMaterialData();
		
		GetCellFormMatrialBag((int)PetMaterialID.Green_A, materialData, MaterialFromBagList_Green);
		GetCellFormMatrialBag((int)PetMaterialID.Green_B, materialData, MaterialFromBagList_Green);
		GetCellFormMatrialBag((int)PetMaterialID.Green_C, materialData, MaterialFromBagList_Green);
		GetCellFormMatrialBag((int)PetMaterialID.Green_D, materialData, MaterialFromBagList_Green);
		
		GetCellFormMatrialBag((int)PetMaterialID.Blue_A, materialData, MaterialFromBagList_Blue);
		GetCellFormMatrialBag((int)PetMaterialID.Blue_B, materialData, MaterialFromBagList_Blue);
		GetCellFormMatrialBag((int)PetMaterialID.Blue_C, materialData, MaterialFromBagList_Blue);
		GetCellFormMatrialBag((int)PetMaterialID.Blue_D, materialData, MaterialFromBagList_Blue);
		
		GetCellFormMatrialBag((int)PetMaterialID.Purple_A, materialData, MaterialFromBagList_Purple);
		GetCellFormMatrialBag((int)PetMaterialID.Purple_B, materialData, MaterialFromBagList_Purple);
		GetCellFormMatrialBag((int)PetMaterialID.Purple_C, materialData, MaterialFromBagList_Purple);
		GetCellFormMatrialBag((int)PetMaterialID.Purple_D, materialData, MaterialFromBagList_Purple);
	}
	
	/// <summary>
	/// Builds one cell for id and appends it to list. A bag entry with a non-zero number supplies
	/// the icon and count; otherwise the resource table supplies the icon and the count is 0. If
	/// neither knows the id, it logs and appends nothing, so the later cells of that tier shift one
	/// slot left.
	/// </summary>
	private void GetCellFormMatrialBag(int id, Dictionary<int, MaterialItem> materialData, List<MaterialInfoCell> list)
	{
		MaterialInfoCell cell = new MaterialInfoCell();
		if (materialData.ContainsKey(id) && materialData[id].number != 0)
		{
			cell.Icon = materialData[id].iconName;
			cell.Num = (int)materialData[id].number;
		}
		else
		{
			OvResContainer resContainer = DataManager.GetInstance().resContainer;
			if (resContainer.HasResItem(id))
			{
				cell.Icon = TdrHelper.ConvertTDRString(resContainer.GetResItem(id).szIconName);
				cell.Num = 0;
			}
			else
			{
				GameDebug.Log("Cant get res");
				return;
			}
		}
		
		cell.ID = id;			
		list.Add(cell);
	}
	
	
	
	/// <summary>
	/// Acts only when the hero toggle is on, so a change that turns it off does not rebuild the
	/// view.
	/// </summary>
	public void ShowHeroMaterials()
	{
		if(heroGroup.toggle.value)
		{
			// All four base sprites are re-enabled, then this category's sprite is hidden, leaving
			// one tab looking selected.
			initBtnGroup();
			heroGroup.baseBtnSpr.enabled = false;
			GetMaterialFromBag();
			updateView();
		}
		
	}
	
	public void ShowMountMaterials()
	{
		if(mountGroup.toggle.value)
		{
			initBtnGroup();
			mountGroup.baseBtnSpr.enabled = false;
			GetMaterialFromBag();
			updateView();
		}
	}
	
	public void ShowWeaponMaterials()
	{
		if(weaponGroup.toggle.value)
		{
			initBtnGroup();
			weaponGroup.baseBtnSpr.enabled = false;
			GetMaterialFromBag();
			updateView();
		}
		
	}
	
	public void ShowPetMaterials()
	{
		if(petGroup.toggle.value)
		{
			initBtnGroup();
			petGroup.baseBtnSpr.enabled = false;
			GetMaterialFromBag();
			updateView();
		}
	}
	
	/// <summary>
	/// Re-enables the base sprite of all four groups; the Show methods then hide the selected one.
	/// </summary>
	public void initBtnGroup()
	{
		heroGroup.baseBtnSpr.enabled = true;
		weaponGroup.baseBtnSpr.enabled = true;
		mountGroup.baseBtnSpr.enabled = true;
		petGroup.baseBtnSpr.enabled = true;
	}
}
