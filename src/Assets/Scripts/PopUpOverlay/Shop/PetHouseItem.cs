/*
 * Drives one pet card: it shows the pet's name, level, score bonus and skill text, colours the
 * background by pet colour, and chooses the visible buy, upgrade and equip buttons from whether
 * the pet is owned. The controller sets owner, renderTexture and the click subscriber before
 * calling Init, since Init and the purchase and upgrade paths go through owner.manager. Buying and
 * upgrading hand a callback to that manager just before sending the request, and the callback
 * refreshes the card or plays an effect. The card also refreshes its equip state and model layer
 * when the EQUIPTUPDATE and UPDATEMODELAYER events fire.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using OvRes;

public class PetHouseItem : MonoBehaviour
{
	public const string EQUIPTUPDATE = "EQUIPTUPDATE";
	public const string UPDATEMODELAYER = "UPDATEMODELAYER";

	/// <summary>
	/// These values index buttonItems, so the inspector list must follow this order. Index 3 is the
	/// equip button, which UpdateEquip and SetBgAndName handle directly.
	/// </summary>
	public enum ButtonType {BuyButton, GradeUpButton, MaxButton, EquipButton}
	private const string disBtSpName = "button_default_gary";
	private const string enBtSpName = "button_default_normal";
	public delegate void clickHandler ();
	/// <summary>
	/// Raised by Equip; the controller subscribes its ClicOnItem so it knows to refresh the avatar
	/// on close.
	/// </summary>
	public event clickHandler ItemOnClick;

	[System.Serializable]
	public class ButtonItem
	{
		public ButtonType type;
		public UIButton button;
		public UISprite buttonIcon;
		public UISprite ButtonSprite;
		public GameObject enableBtObj;
		public GameObject disableBtObj;
		public UILabel label;
		public UILabel disLabel;
	}

	public GameObject petModelMount;
	public UISprite bg;
	public UILabel petName;
	public UILabel scoreBonus;
	public UILabel level;
	public UILabel skillDesc;
	public UILabel skillEffect;
	public GameObject selected;
	public UISprite selectedBg;
	public GameObject[] models;
	public UITexture uitexture;
	public GameObject[] stars;
	public GameObject[] starbgs;
	/// <summary>
	/// Created by the controller for this card and released in OnDestroy.
	/// </summary>
	public RenderTexture renderTexture;
	public PetItem pet;
	public Transform src;
	[Header("ButtonItem")]
	public List<ButtonItem> buttonItems;
	[Header("FX")]
	public GameObject selectFX;
	public GameObject upGradeFX;
	/// <summary>
	/// Assigned by the controller before Init and cleared in OnDestroy.
	/// </summary>
	internal PetHouseController owner;
	/// <summary>
	/// True when the shown pet came from the player's bag; this selects between the owned and buy
	/// layouts throughout the card.
	/// </summary>
	internal bool isExistBag;
	private CutePet cutePet;
	/// <summary>
	/// Price and shop ID for this pet, fetched by start ID in Init and read by BuyPetItem and
	/// SetUpButton.
	/// </summary>
	private PetItemManager.ShopItemInfo petShopInfo;

	void Start()
	{
		src = petModelMount.transform;
		// OnEnable replays this component's Idle animation when the card is re-enabled; it stays
		// null when no CutePet is found under the card.
		cutePet = GetComponentInChildren<CutePet> ();
	}
	private void Awake()
	{
		EventManager.RegisterHandler (EQUIPTUPDATE, UpdateEquip);
		EventManager.RegisterHandler (UPDATEMODELAYER, UpdateModelLayer);
	}

	private void OnDestroy()
	{
		if (renderTexture != null) 
		{
			renderTexture.DiscardContents ();
			renderTexture.Release ();
		}
		petShopInfo = null;
		owner = null;
		EventManager.RemoveHandler (EQUIPTUPDATE, UpdateEquip);
		EventManager.RemoveHandler (UPDATEMODELAYER, UpdateModelLayer);
	}

	private void OnEnable()
	{
		if (cutePet != null)
			cutePet.animator.Play ("Idle");
	}

	/// <summary>
	/// Skill text is filled only when the pet has skills. The skill level row is pet.Level +
	/// skill.dwStartID - 1, so level 3 with start ID 100 reads row 102. Both labels use the same
	/// format string, one with the score increase and one with the bag score increase. Then the
	/// name and background, the equip state and the buttons are refreshed.
	/// </summary>
	public void Init(PetItem petitem, bool isInBag = false)
	{
		pet = petitem;
		isExistBag = isInBag;
		petShopInfo = owner.manager.CheckPetItemShopInfo (pet.startID);
		if (pet.skillIDs.Count > 0) 
		{
			ResPetLevel petLevel = DataManager.GetInstance ().resContainer.GetResPetLevel (pet.levelID);
			scoreBonus.text = "得分加成" + petLevel.dwScoreScale + "%";
			ResPetSkill skill = DataManager.GetInstance ().resContainer.GetResPetSkill ((int)pet.skillIDs [0]);
			ResPetSkillLevel skillLevel = DataManager.GetInstance ().resContainer.GetResPetSkillLevel ((int)(pet.Level + skill.dwStartID) - 1);
			skillDesc.text = string.Format (TdrHelper.ConvertTDRString (skillLevel.szDesc), skillLevel.iScoreIncrease);
			skillEffect.text = string.Format (TdrHelper.ConvertTDRString (skillLevel.szDesc), skillLevel.iBagScoreIncrease);
		}
		level.text = "Lv." + pet.Level.ToString ();
		SetBgAndName ();
		UpdateEquip (false);
		SetUpButton ();
	}

	public void Click()
	{
		// The callback is stored on the shared manager right before the request, so the card
		// clicked last receives the success callback.
		owner.manager.UpGradeSuccess = UpGradeSuccess;
		owner.manager.ClickUpgrad (pet.seq);
	}

	void UpGradeSuccess()
	{
		StartCoroutine (ShowFX (upGradeFX, 1f));
	}

	public void BuyPetItem()
	{
		// A price of zero means the pet is not priced in that currency. Diamonds are checked
		// before coins, and the purchase request is sent with this card's success callback only
		// when both checks pass.
		if (petShopInfo.diamondPrices != 0&&petShopInfo.diamondPrices>PlayerCharacters.Instance.PlayerBag.RoleDiamond) 
		{
			TipsWindow.TipWindowArgs tipsArgs = new TipsWindow.TipWindowArgs ();
			tipsArgs.title = Localization.Get("NotEnoughDiamond");
			EventManager.InvokeEventDelegate ("INIT_TIPSWINDOW", tipsArgs, 34, null, null);
		} 
		else if (petShopInfo.coinPrices != 0u && petShopInfo.coinPrices > PlayerCharacters.Instance.PlayerBag.RoleMoney) 
		{
			TipsWindow.TipWindowArgs tipsArgs = new TipsWindow.TipWindowArgs ();
			tipsArgs.title = Localization.Get("NotEnoughGold");
			EventManager.InvokeEventDelegate ("INIT_TIPSWINDOW", tipsArgs, 18, null, null);
		}
		else 
		{
			owner.manager.buySuccess = BuyPetItemSuccess;
			owner.manager.BuyPetItemRequest (PKGMETA.ITEM_TYPE.ITEM_TYPE_PET, petShopInfo.id, pet.ID, pet.startID, null);
		}
	}

	public void BuyPetItemSuccess()
	{
		// After the purchase the pet leaves the controller's not-owned list, and the card is
		// re-initialised from the bag entry with the same level ID so that later seq-based calls
		// use that entry. If no entry matches, the card keeps its old data.
		owner.OtherPetList.Remove (pet);
		ItemOnClick += owner.ClicOnItem;
		List<PetItem> list = PlayerCharacters.Instance.PlayerBag.equipmentBag.PetBag.PetList;
		foreach(PetItem petitem in list)
		{
			if (petitem.levelID == pet.levelID)
			{
				Init (petitem, true);
				break;
			}
		}

		// The purchase sound plays only when the sound manager instance exists.
		if (UISoundManager.GetInstance ())
		{
			UISoundManager.GetInstance ().PlayPetAudio (PlayerCharacters.Instance.PlayerBag.equipmentBag.GetPetType (DataManager.GetInstance ().GetPetPrefabName(pet)), 0);
		}
	}

	public void MaxLevel()
	{
		TipsWindow.TipWindowArgs tipsArgs = new TipsWindow.TipWindowArgs ();
		tipsArgs.title = "已达到最大等级";
		EventManager.InvokeEventDelegate ("INIT_TIPSWINDOW", tipsArgs, 260, null, null);
	}

	public void Equip()
	{
		// Only pets recorded in the bag under their seq can be equipped. The click event is raised
		// before the select request is sent, so the controller refreshes the avatar on close.
		if (!PlayerCharacters.Instance.PlayerBag.equipmentBag.PetBag.petRecord.ContainsKey (pet.seq))
			return;
		ItemOnClick ();
		PlayerCharacters.Instance.PlayerBag.equipmentBag.SendSelectREQ (pet.seq,GrowthType.Pet);
	}

	void UpdateModelLayer()
	{
		NGUITools.SetLayer (petModelMount,(int)QualityManager.UiLayerOffset.NUM_30);
	}

	/// <summary>
	/// Takes object so it can serve as the EQUIPTUPDATE handler; the value is cast to bool only
	/// when this card holds the equipped pet. That case hands off to SetBgAndName and returns
	/// early. Every other case enables the equip button (owned) or shows it disabled as not owned,
	/// then shows the plain background.
	/// </summary>
	void UpdateEquip(object isSelect)
	{
		selectFX.SetActive (false);
		if(isExistBag)
		{
			if (PlayerCharacters.Instance.PlayerBag.equipmentBag.PetBag.curPet != null && pet!=null)
			{
				if (pet.seq == PlayerCharacters.Instance.PlayerBag.equipmentBag.PetBag.curPet.seq) 
				{
					SetBgAndName ((bool)isSelect);
					return;
				}
				else 
				{
					NGUITools.SetActive(buttonItems[3].enableBtObj, true);
					NGUITools.SetActive(buttonItems[3].disableBtObj, false);
				}
			}
			else 
			{
				NGUITools.SetActive(buttonItems[3].enableBtObj, true);
				NGUITools.SetActive(buttonItems[3].disableBtObj, false);
			}
		}
		else 
		{
			buttonItems[3].disLabel.text = "未拥有";
			NGUITools.SetActive(buttonItems[3].enableBtObj, false);
			NGUITools.SetActive(buttonItems[3].disableBtObj, true);
		}

		ResetButtonSprite ();
		NGUITools.SetActive (selectedBg.gameObject, false);
		NGUITools.SetActive (selected, false);
		NGUITools.SetActive (bg.gameObject, true);
	}

	/// <summary>
	/// Owned and equipped gives the selected background, a disabled equip button with the equipped
	/// label, and the select effect. Owned but not equipped, or nothing equipped, gives the plain
	/// background with the equip button enabled. Not owned gives a disabled equip button with the
	/// not-owned label.
	/// </summary>
	private void SetBgAndName(bool isSelect = false)
	{
		PetItem curPet = PlayerCharacters.Instance.PlayerBag.equipmentBag.PetBag.curPet;
		selectFX.SetActive (false);
		if (isExistBag) 
		{
			if (curPet != null) 
			{
				if (curPet.seq == pet.seq) 
				{
					NGUITools.SetActive (selectedBg.gameObject, true);
					NGUITools.SetActive (selected, true);
					NGUITools.SetActive (bg.gameObject, false);
					buttonItems [3].disLabel.text = "已装备";
					NGUITools.SetActive(buttonItems[3].enableBtObj, false);
					NGUITools.SetActive(buttonItems[3].disableBtObj, true);
					selectFX.SetActive (true);
				}
				else 
				{
					NGUITools.SetActive (selectedBg.gameObject, false);
					NGUITools.SetActive (selected, false);
					NGUITools.SetActive (bg.gameObject, true);
					NGUITools.SetActive(buttonItems[3].enableBtObj, true);
					NGUITools.SetActive(buttonItems[3].disableBtObj, false);
				}
			} 
			else 
			{
				NGUITools.SetActive (selectedBg.gameObject, false);
				NGUITools.SetActive (selected, false);
				NGUITools.SetActive (bg.gameObject, true);
				NGUITools.SetActive(buttonItems[3].enableBtObj, true);
				NGUITools.SetActive(buttonItems[3].disableBtObj, false);
			}
		}
		else 
		{
			buttonItems[3].disLabel.text = "未拥有";
			NGUITools.SetActive(buttonItems[3].enableBtObj, false);
			NGUITools.SetActive(buttonItems[3].disableBtObj, true);
		}

		// Each colour picks a matching background sprite and prefixes the score bonus, and for
		// non-white pets the name, with an NGUI colour tag; any other colour changes nothing.
		switch (pet.petColor) 
		{
		case PetItem.PetColor.White:
			bg.spriteName = "pet_hight_lv1";
			selectedBg.spriteName = "pet_hight_lv1";
			petName.text = pet.itemName;
			scoreBonus.text = "[FFFFCC]" + scoreBonus.text;
			break;
		case PetItem.PetColor.Green:
			bg.spriteName = "pet_hight_lv2";
			selectedBg.spriteName = "pet_hight_lv2";
			petName.text = "[6CFF00]" + pet.itemName;
			scoreBonus.text = "[6CFF00]" + scoreBonus.text;
			break;
		case PetItem.PetColor.Blue:
			bg.spriteName = "pet_hight_lv3";
			selectedBg.spriteName = "pet_hight_lv3";
			petName.text = "[00AEFF]" + pet.itemName;
			scoreBonus.text = "[00AEFF]" + scoreBonus.text;
			break;
		case PetItem.PetColor.Purple:
			bg.spriteName = "pet_hight_lv4";
			selectedBg.spriteName = "pet_hight_lv4";
			petName.text = "[BF2695]" + pet.itemName;
			scoreBonus.text = "[BF2695]" + scoreBonus.text;
			break;
		default:
			break;
		}
	}

	void ResetButtonSprite()
	{
	}

	void SetStar()
	{
		// Shows the first starNum stars and turns on star backgrounds from starNum onward. For
		// example, starNum 2 with four slots shows stars 0 and 1 and backgrounds 2 and 3.
		int starNum = pet.GetItemGradeStar ();
		for (int i = 0; i < stars.Length; i++) 
		{
			stars [i].gameObject.SetActive (false);
		}

		for (int i = 0; i < starNum; i++) {
			stars [i].gameObject.SetActive (true);
		}
		for(int i=starNum;i<starbgs.Length;i++)
		{
			starbgs[i].SetActive(true);
		}
	}

	void SetUpButton()
	{
		// Hides the buy, upgrade and max buttons (indices 0 to 2); the equip button at index 3 is
		// managed by UpdateEquip and SetBgAndName.
		for (int i = 0; i < 3; ++i) 
		{
			NGUITools.SetActive(buttonItems[i].disableBtObj, false);
			NGUITools.SetActive(buttonItems[i].enableBtObj, false);
		}
		if (isExistBag) 
		{
			// At max level the upgrade button shows disabled. Below max it shows the cost, in
			// diamonds when the gold cost is zero and otherwise in gold. A level above max leaves
			// all three buttons hidden.
			if (pet.Level == pet.maxLevel) 
			{
				NGUITools.SetActive(buttonItems[(int)ButtonType.GradeUpButton].disableBtObj, true);
				NGUITools.SetActive(buttonItems[(int)ButtonType.GradeUpButton].enableBtObj, false);
			} 
			else if(pet.Level<pet.maxLevel)
			{
				ResPetLevel petLevel = DataManager.GetInstance ().resContainer.GetResPetLevel (pet.levelID);
				NGUITools.SetActive(buttonItems[(int)ButtonType.GradeUpButton].disableBtObj, false);
				NGUITools.SetActive(buttonItems[(int)ButtonType.GradeUpButton].enableBtObj, true);
				if (petLevel.dwUpgradeGold == 0) 
				{
					buttonItems [(int)ButtonType.GradeUpButton].buttonIcon.spriteName = "icon_zuanshi";
					buttonItems[(int)ButtonType.GradeUpButton].buttonIcon.width = 24;
					buttonItems[(int)ButtonType.GradeUpButton].buttonIcon.height = 20;
					buttonItems [(int)ButtonType.GradeUpButton].label.text = petLevel.dwUpgradeDiamond.ToString () + " 升级";
				}
				else 
				{
					buttonItems[(int)ButtonType.GradeUpButton].buttonIcon.spriteName = "icon_coin";
					buttonItems[(int)ButtonType.GradeUpButton].buttonIcon.width = 25;
					buttonItems[(int)ButtonType.GradeUpButton].buttonIcon.height = 25;
					buttonItems [(int)ButtonType.GradeUpButton].label.text = petLevel.dwUpgradeGold.ToString () + " 升级";
				}
			}
		} 
		else 
		{
			NGUITools.SetActive(buttonItems[(int)ButtonType.BuyButton].disableBtObj, false);
			NGUITools.SetActive(buttonItems[(int)ButtonType.BuyButton].enableBtObj, true);
			// For a pet that is not owned, the buy button shows the coin price when the diamond
			// price is zero, and otherwise the diamond price.
			if (petShopInfo.diamondPrices == 0) 
			{
				buttonItems [(int)ButtonType.BuyButton].buttonIcon.spriteName = "icon_coin";
				buttonItems [(int)ButtonType.BuyButton].label.text = petShopInfo.coinPrices.ToString () + " 购买";
			}
			else 
			{
				buttonItems [(int)ButtonType.BuyButton].buttonIcon.spriteName = "icon_zuanshi";
				buttonItems [(int)ButtonType.BuyButton].label.text = petShopInfo.diamondPrices.ToString () + " 购买";
			}
		}
	}

	/// <summary>
	/// Turns the effect on and plays its particle system with children, waits until the summed
	/// scaled frame times reach duration, then stops and hides the effect.
	/// </summary>
	IEnumerator ShowFX(GameObject fx, float duration)
	{
		float timer = 0;
		fx.SetActive (true);
		fx.GetComponent<ParticleSystem> ().Play (true);
		while (timer < duration) 
		{
			timer += Time.deltaTime;
			yield return null;
		}
		fx.GetComponent<ParticleSystem> ().Stop (true);
		fx.SetActive (false);
	}
}
