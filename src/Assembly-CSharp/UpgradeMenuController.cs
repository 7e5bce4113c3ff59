/*
 * Runs the item-growth menu, where the player either levels up a held hero, weapon, mount or pet
 * with chosen materials or grades it up (evolves it) to its next colour grade. The held item and
 * material lists live on PlayerUpgrade.Instance and are read every frame by Update, while
 * isUpGrade picks the mode. Switching modes or leaving plays the "Strengten" clip backwards, and
 * OnMotionExternally then applies the state stored in menuStateToGo. A grade-up goes through
 * EvolutionTrigger, a confirm window, UpgradeSureClick, a particle effect polled in
 * Spe_Orderup_check, and finally UpgradeSureClick_Iner, which sends the request. Server-side
 * results come back through the EventManager handlers registered in Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using OvRes;

public class UpgradeMenuController : MonoBehaviour
{
	public enum ButtonEvent
	{
		None_Click,
		One_Click,
		Double_Click
	}

	public GameObject tutorialTips;

	/// <summary>
	/// Name of the clip that MotionToExternal and MotionToNormal play backwards and forwards.
	/// </summary>
	private const string ANIMATION = "Strengten";

	public GameObject materialSlots;

	public List<string> materialIconsName;

	/// <summary>
	/// Icon slot for the held item in level-up mode; Update aliases currentHandleItem_Pst to it
	/// while isUpGrade is false.
	/// </summary>
	public UISprite currentHandleItem;

	/// <summary>
	/// Icon slot for the held item in grade-up mode, aliased by Update while isUpGrade is true.
	/// </summary>
	public UISprite currentHandleItem_Evolution;

	public UILabel goldCost;

	/// <summary>
	/// Refreshed every frame by ShowStars from the held item, including when no item is held.
	/// </summary>
	public List<UISprite> LevelStars;

	public GameObject SpE_Left;

	public GameObject SpE_Right;

	public GameObject SpE_level_Up;

	public GameObject SpE_General_1;

	public GameObject SpE_General_2;

	public GameObject SpE_General_3;

	public GameObject SpE_Order_Up;

	public GameObject SpE_Order_Up_Rsp;

	public GameObject SpE_Order_Up_Rsp_Right;

	public GameObject SpE_Level_Up_Rsp;

	public GameObject bigBtnTips;

	public GameObject smallBtnTips;

	public ScoreScaleView scoreScaleView;

	/// <summary>
	/// These three static lists are replaced with empty lists each time Awake runs.
	/// </summary>
	public static List<BaseEquipmentItem> heroTmpList;

	public static List<BaseEquipmentItem> weaponTmpList;

	public static List<BaseEquipmentItem> mountTmpList;

	/// <summary>
	/// Stars_R shows the star count of the next grade, and Stars_L shows that of the current item;
	/// both are filled in ReceiveExitMenuMsg and hidden by ShadowStars.
	/// </summary>
	public List<UISprite> Stars_R;

	public List<UISprite> Stars_L;

	public GameObject detailInforView;

	public UISprite afterEvolution;

	public GameObject levelUpView;

	public GameObject upgradeView;

	public GameObject upgradeButton_L;

	public GameObject evolutionButton_L;

	public GameObject upgradeButton_E;

	public GameObject evolutionButton_E;

	public UILabel Title;

	public UILabel EvolutionTitle;

	public UILabel EvolutionAfterTitle;

	public GameObject materialInfo;

	public UILabel Capality;

	public EquipmentGradeInfo equipmentGradeInfo_levelUp;

	public EquipmentGradeInfo equipmentGradeInfo_gradeUP_left;

	public EquipmentGradeInfo equipmentGradeInfo_gradeUP_right;

	/// <summary>
	/// Target state for the end of the reverse animation: LevleUp, GradeUP or disable (leave the
	/// menu). OnMotionExternally branches on it, and it is set back to enable once an exit has been
	/// carried out.
	/// </summary>
	[HideInInspector]
	public StateType menuStateToGo;

	private UIButton currentHandleButton;

	/// <summary>
	/// True only when both the needed-materials and the needed-equipment lists were empty at the
	/// last ReceiveExitMenuMsg refresh.
	/// </summary>
	private bool canGradeUp;

	/// <summary>
	/// Mode flag: false for level-up, true for grade-up; it steers the icons, the gold text and the
	/// effects.
	/// </summary>
	private bool isUpGrade;

	/// <summary>
	/// Set by UpgradeSureClick and consumed by the next Spe_Orderup_check, which starts the
	/// order-up particles.
	/// </summary>
	private bool isStartOrderupSpe;

	/// <summary>
	/// True while the order-up particles play; once they stop, the grade-up request is sent.
	/// </summary>
	private bool isOrderupSpe_ing;

	/// <summary>
	/// Points at whichever icon slot matches the current mode, so the shared code writes to the
	/// visible one.
	/// </summary>
	private UISprite currentHandleItem_Pst;

	/// <summary>
	/// While true, UpdateSpE turns off the side effects every frame and skips the order-up check.
	/// </summary>
	private bool IsCloseSpe;

	/// <summary>
	/// Level of the held item as read in ReceiveExitMenuMsg; EvolutionTrigger compares it with
	/// curColorMaxLevel.
	/// </summary>
	private int curItemLevel;

	/// <summary>
	/// Localized tip texts, filled by OnLocalize on each enable.
	/// </summary>
	private string selectEquipTip;

	private string selectMaterTip;

	private string selectEquipAndMateTip;

	private string noEnoughMater;

	private string suretoUpgra;

	private string fragmentNotEnough;

	private string levelNotEnough;

	private string goldCostStr;

	/// <summary>
	/// Pushed into PlayerUpgrade in Start, so a value set in the Inspector reaches the gold-cost
	/// calculation.
	/// </summary>
	public int goldCostDividend = 2;

	/// <summary>
	/// Static level rows written through the out parameters in ReceiveExitMenuMsg; a failed lookup
	/// leaves the matching field null.
	/// </summary>
	public static ResHeroLevel resHeroLvl = null;

	public static ResWeaponLevel resWeaponLvl = null;

	public static ResMountLevel resMountLvl = null;

	public static ResPetLevel resPetLevel = null;


	private void Start()
	{
		PlayerUpgrade.Instance.goldCostDividend = goldCostDividend;
	}

	/// <summary>
	/// The order matters: currentHandleItem_Pst must point at the level-up slot before
	/// currentHandleButton is fetched from it. As a result, currentHandleButton is always the
	/// level-up slot's UIButton, even in grade-up mode. Each handler registered here is removed
	/// under the same name in OnDestroy.
	/// </summary>
	private void Awake()
	{
		heroTmpList = new List<BaseEquipmentItem>();
		mountTmpList = new List<BaseEquipmentItem>();
		weaponTmpList = new List<BaseEquipmentItem>();
		upgradeView.SetActive(false);
		currentHandleItem_Pst = currentHandleItem;
		SetLevelUpActive();
		currentHandleButton = currentHandleItem_Pst.GetComponent<UIButton>();
		EventManager.RegisterHandler("UpdateFightingCapality", UpdateFightingCapacity);
		EventManager.RegisterHandler("ClearMaterialsGrid", ClearMaterialsGrid);
		EventManager.RegisterHandler("UpdateItemIcon", UpdateItemIcon);
		EventManager.RegisterHandler("ShowAfterUpgrade", ShowAferUpgrade);
		EventManager.RegisterHandler("CloseSpE", CloseSpEs);
		EventManager.RegisterHandler("OpenSpEs", OpenSpEs);
		EventManager.RegisterHandler("ShowLevelupRspSpe", ShowLevelupRspSpe);
		EventManager.RegisterHandler("UPDATE_UPGRADE_TIPS", updateUpgradeTips);
	}

	private void OnDestroy()
	{
		EventManager.RemoveHandler("UpdateFightingCapality", UpdateFightingCapacity);
		EventManager.RemoveHandler("ClearMaterialsGrid", ClearMaterialsGrid);
		EventManager.RemoveHandler("UpdateItemIcon", UpdateItemIcon);
		EventManager.RemoveHandler("ShowAfterUpgrade", ShowAferUpgrade);
		EventManager.RemoveHandler("CloseSpE", CloseSpEs);
		EventManager.RemoveHandler("OpenSpEs", OpenSpEs);
		EventManager.RemoveHandler("ShowLevelupRspSpe", ShowLevelupRspSpe);
		EventManager.RemoveHandler("UPDATE_UPGRADE_TIPS", updateUpgradeTips);
	}

	/// <summary>
	/// Every opening starts in level-up mode with the effects on, the texts localized and the
	/// forward slide-in animation playing.
	/// </summary>
	private void OnEnable()
	{
		ObjectStorage.SetActive("PetButton", false);
		ObjectStorage.SetActive("MainLine", false);
		UpdateItemIcon();
		OnLocalize();
		UpdateFightingCapacity();
		// Runs on each enable, so the material bag is set up again every time the menu opens.
		PlayerCharacters.Instance.PlayerBag.materialBag.InitMaterialInstanceDic();
		OpenSpEs();
		menuStateToGo = StateType.LevleUp;
		isUpGrade = false;

		MotionToNormal();
	}

	private void OnMenuDisable()
	{
	}

	private void OnLocalize()
	{
		selectEquipTip = Localization.Get("SelectEquipment");
		selectMaterTip = Localization.Get("SelectMaterial");
		selectEquipAndMateTip = Localization.Get("SelectEquipAndMaterial");
		noEnoughMater = Localization.Get("EvolutionNotEnough");
		suretoUpgra = Localization.Get("IsSureEvolution");
		fragmentNotEnough = Localization.Get("FragmentNotEnough");
		levelNotEnough = Localization.Get("LevelNotEnough");
		goldCostStr = Localization.Get("GoldCost");
	}

	/// <summary>
	/// Undoes OnEnable's hiding and stops the response effects, so none are still showing at the
	/// next opening.
	/// </summary>
	private void OnDisable()
	{
		ObjectStorage.SetActive("PetButton", true);
		ObjectStorage.SetActive("MainLine", true);
		CloseGrowthRspSpe();
		menuStateToGo = StateType.enable;
	}

	private void CloseGrowthRspSpe()
	{
		SpE_Order_Up_Rsp.SetActive(false);
		SpE_Order_Up_Rsp_Right.SetActive(false);
		SpE_Order_Up.SetActive(false);
		SpE_Level_Up_Rsp.SetActive(false);
	}

	private void ShowOrderupRspSpe()
	{
		SpE_Order_Up_Rsp.SetActive(true);
		SpE_Order_Up_Rsp.GetComponent<ParticleSystem>().Play();
		SpE_Order_Up_Rsp_Right.SetActive(true);
		SpE_Order_Up_Rsp_Right.GetComponent<ParticleSystem>().Play();
	}

	private void ShowLevelupRspSpe()
	{
		SpE_Level_Up_Rsp.SetActive(true);
		SpE_Level_Up_Rsp.GetComponent<ParticleSystem>().Play();
	}

	/// <summary>
	/// Also sets IsCloseSpe, so UpdateSpE keeps these effects off every frame until OpenSpEs runs.
	/// </summary>
	private void CloseSpEs()
	{
		SpE_Left.SetActive(false);
		SpE_Right.SetActive(false);
		SpE_level_Up.SetActive(false);
		SpE_General_1.SetActive(false);
		SpE_General_2.SetActive(false);
		SpE_General_3.SetActive(false);
		IsCloseSpe = true;
	}

	/// <summary>
	/// Turns on only the three general effects. The left, right and level-up effects come back
	/// through UpdateSpE on the next frame.
	/// </summary>
	private void OpenSpEs()
	{
		SpE_General_1.SetActive(true);
		SpE_General_2.SetActive(true);
		SpE_General_3.SetActive(true);
		IsCloseSpe = false;
	}

	/// <summary>
	/// Called every frame from Update. In grade-up mode, both side effects follow whether an item
	/// is held. In level-up mode, only SpE_level_Up does. The activeInHierarchy checks skip a
	/// SetActive call when the state already matches. The early return when effects are closed also
	/// skips Spe_Orderup_check, so a confirmed grade-up waits until OpenSpEs runs.
	/// </summary>
	private void UpdateSpE()
	{
		if (IsCloseSpe)
		{
			CloseSpEs();
			return;
		}
		if (isUpGrade)
		{
			if (PlayerUpgrade.Instance.ItemCurrentHanle != null)
			{
				if (!SpE_Left.activeInHierarchy)
				{
					SpE_Left.SetActive(true);
				}
			}
			else if (SpE_Left.activeInHierarchy)
			{
				SpE_Left.SetActive(false);
			}
			if (PlayerUpgrade.Instance.ItemCurrentHanle != null)
			{
				if (!SpE_Right.activeInHierarchy)
				{
					SpE_Right.SetActive(true);
				}
			}
			else if (SpE_Right.activeInHierarchy)
			{
				SpE_Right.SetActive(false);
			}
		}
		else if (PlayerUpgrade.Instance.ItemCurrentHanle != null)
		{
			if (!SpE_level_Up.activeInHierarchy)
			{
				SpE_level_Up.SetActive(true);
			}
		}
		else if (SpE_level_Up.activeInHierarchy)
		{
			SpE_level_Up.SetActive(false);
		}
		Spe_Orderup_check();
	}

	private void Update()
	{
		UpdateSpE();
		if (isUpGrade)
		{
			// Re-aliased each frame, so a mode switch retargets the icon writes below without
			// further bookkeeping.
			currentHandleItem_Pst = currentHandleItem_Evolution;
		}
		else
		{
			currentHandleItem_Pst = currentHandleItem;
		}
		if (!isUpGrade)
		{
			// Only level-up costs gold here; grade-up always displays a cost of 0 through the same
			// format string.
			goldCost.text = string.Format(goldCostStr, PlayerUpgrade.Instance.GetGoldConsume());
		}
		else
		{
			goldCost.text = string.Format(goldCostStr, 0);
		}
		// With an item held, the title, grade frame and icon track it; without one, they are all
		// blanked, including the grade-up preview icon.
		if (PlayerUpgrade.Instance.ItemCurrentHanle != null)
		{
			Title.text = PlayerUpgrade.Instance.GetItemName(PlayerUpgrade.Instance.ItemCurrentHanle);
			equipmentGradeInfo_levelUp.Set(PlayerUpgrade.Instance.ItemCurrentHanle.gradeColor);
			PlayerUpgrade.Instance.ItemCurrentHanle.PushNameLabColor(Title);
			currentHandleItem_Pst.spriteName = PlayerUpgrade.Instance.ItemCurrentHanle.iconName;
		}
		else
		{
			Title.text = string.Empty;
			equipmentGradeInfo_levelUp.Set(BaseEquipmentItem.GradeColor.Default);
			currentHandleItem_Pst.spriteName = string.Empty;
			afterEvolution.spriteName = string.Empty;
		}
		PlayerUpgrade.Instance.ShowStars(LevelStars, PlayerUpgrade.Instance.ItemCurrentHanle);
	}

	/// <summary>
	/// Two-step handshake. On the first frame after confirmation, it starts both response effects
	/// and the order-up particles, then switches to polling. On later frames it waits for
	/// SpE_Order_Up's particle system to stop. The playing flag is cleared before
	/// UpgradeSureClick_Iner runs, so each confirmation sends at most one request.
	/// </summary>
	private void Spe_Orderup_check()
	{
		if (isStartOrderupSpe)
		{
			ShowOrderupRspSpe();
			if (!SpE_Order_Up.activeInHierarchy)
			{
				SpE_Order_Up.SetActive(true);
			}
			SpE_Order_Up.GetComponent<ParticleSystem>().Play();
			isStartOrderupSpe = false;
			isOrderupSpe_ing = true;
		}
		if (isOrderupSpe_ing && !SpE_Order_Up.GetComponent<ParticleSystem>().isPlaying)
		{
			isOrderupSpe_ing = false;
			UpgradeSureClick_Iner();
		}
	}

	/// <summary>
	/// Swaps the held item for the bag's record with the same seq, so the view shows the data
	/// refreshed after the upgrade. An unknown seq or type keeps the old object. The method reads
	/// seq before any null check, so it expects a held item.
	/// </summary>
	private void ResetCurItem()
	{
		int seq = PlayerUpgrade.Instance.ItemCurrentHanle.seq;
		switch (PlayerUpgrade.Instance.ItemCurrentHanle.itemType)
		{
		case (int)GrowthType.Hero:
		{
			PlayerHeroBag heroBag = PlayerCharacters.Instance.PlayerBag.equipmentBag.HeroBag;
			if (heroBag.heroRecord.ContainsKey(seq))
			{
				PlayerUpgrade.Instance.ItemCurrentHanle = heroBag.heroRecord[seq];
			}
			break;
		}
		case (int)GrowthType.Weapon:
		{
			PlayerWeaponBag weaponBag = PlayerCharacters.Instance.PlayerBag.equipmentBag.WeaponBag;
			if (weaponBag.weaponRecord.ContainsKey(seq))
			{
				PlayerUpgrade.Instance.ItemCurrentHanle = weaponBag.weaponRecord[seq];
			}
			break;
		}
		case (int)GrowthType.Mount:
		{
			PlayerMountBag mountBag = PlayerCharacters.Instance.PlayerBag.equipmentBag.MountBag;
			if (mountBag.mountRecord.ContainsKey(seq))
			{
				PlayerUpgrade.Instance.ItemCurrentHanle = mountBag.mountRecord[seq];
			}
			break;
		}
		case (int)GrowthType.Pet:
		{
			PlayerPetBag petBag = PlayerCharacters.Instance.PlayerBag.equipmentBag.PetBag;
			if (petBag.petRecord.ContainsKey(seq))
			{
				PlayerUpgrade.Instance.ItemCurrentHanle = petBag.petRecord[seq];
			}
			break;
		}
		}
	}

	/// <summary>
	/// Handler for "ShowAfterUpgrade": first re-fetches the item, then rebuilds the grade-up
	/// preview from it, then tells other views to refresh their evolution data.
	/// </summary>
	private void ShowAferUpgrade()
	{
		ResetCurItem();
		ReceiveExitMenuMsg("ShowAfterUpgrade");
		EventManager.InvokeEventDelegate("UpdateEvolutionDataShow", null);
	}

	/// <summary>
	/// Shows the fighting capacity as a whole number and lets the score view refresh itself with
	/// it.
	/// </summary>
	private void UpdateFightingCapacity()
	{
		Capality.text = ((int)DataManager.GetInstance().capacityControl.FightCapacity).ToString();
		scoreScaleView.UpdateView();
	}

	/// <summary>
	/// Picks one of three sprites for the slot and its button: item held in level-up mode, item
	/// held in grade-up mode, or nothing held (which also resets the material grid). The material
	/// grid then shows the chosen materials in level-up mode, or the required materials or
	/// equipment in grade-up mode.
	/// </summary>
	public void UpdateItemIcon()
	{
		if (null != PlayerUpgrade.Instance.ItemCurrentHanle && !isUpGrade)
		{
			currentHandleItem_Pst.spriteName = "ItemIcon_2_Character_01_A";
			currentHandleButton.normalSprite = "ItemIcon_2_Character_01_A";
		}
		else if (null != PlayerUpgrade.Instance.ItemCurrentHanle && isUpGrade)
		{
			currentHandleItem_Pst.spriteName = "ItemIcon_2_Character_01_B";
			currentHandleButton.normalSprite = "ItemIcon_2_Character_01_B";
		}
		else
		{
			MaterialShowGrids.GetInstance().ResetMaterialIcons();
			currentHandleItem_Pst.spriteName = "PurchaseCharacter_2_01";
			currentHandleButton.normalSprite = "PurchaseCharacter_2_01";
		}
		// The materials list is checked before the equipment-needed list, so if both are filled,
		// only the material path runs.
		if (PlayerUpgrade.Instance.GetMaterialList().Count > 0)
		{
			if (!isUpGrade)
			{
				MaterialShowGrids.GetInstance().SetFromItems(PlayerUpgrade.Instance.GetMaterialList());
			}
			else
			{
				MaterialShowGrids.GetInstance().ShowMaterialIcons(PlayerUpgrade.Instance.materialsNeededList);
			}
		}
		else if (PlayerUpgrade.Instance.equipmentNeedList.Count > 0)
		{
			if (!isUpGrade)
			{
				MaterialShowGrids.GetInstance().SetFromItems(PlayerUpgrade.Instance.GetMaterialList());
			}
			else
			{
				MaterialShowGrids.GetInstance().ShowEquipmentIcons(PlayerUpgrade.Instance.equipmentNeedList);
			}
		}
		else if (null == PlayerUpgrade.Instance.ItemCurrentHanle)
		{
			MaterialShowGrids.GetInstance().ResetMaterialIcons();
		}
	}

	/// <summary>
	/// The level-up and upgrade views are kept mutually exclusive by this pair of methods.
	/// </summary>
	public void SetLevelUpActive()
	{
		levelUpView.SetActive(true);
		upgradeView.SetActive(false);
	}

	public void SetUpgradeActive()
	{
		upgradeView.SetActive(true);
		levelUpView.SetActive(false);
	}

	public void OnMaterialsClick()
	{
		if (isUpGrade)
		{
			ShowFragmentInfo();
		}
		else
		{
			EnterMaterialSelectMenu();
		}
	}

	private void ShowFragmentInfo()
	{
	}

	/// <summary>
	/// Requires a held item, and does nothing in grade-up mode. SendMessage calls
	/// ReceiveEnterMenuMsg by name on the pushed menu's GameObject, telling it what to select.
	/// </summary>
	public void EnterMaterialSelectMenu()
	{
		if (null != PlayerUpgrade.Instance.ItemCurrentHanle)
		{
			if (isUpGrade)
			{
				return;
			}
			MenuController.GetInstance().PushPanel("MaterialSelectMenu", MenuController.PanelMode.Modal);
			MenuController.GetInstance().GetMenu("MaterialSelectMenu").SendMessage("ReceiveEnterMenuMsg", SelectType.Select_Material);
		}
		else
		{
			string content = selectEquipTip;
			TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs
			{
				title = content
			};
			EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 260, null, null);
		}
	}

	/// <summary>
	/// Opens the same selection menu in either mode, only changing the selection target. Level-up
	/// also clears the material icons, since a new target invalidates the old material choice.
	/// </summary>
	public void EnterEquipmentMenu()
	{
		if (!isUpGrade)
		{
			MenuController.GetInstance().PushPanel("MaterialSelectMenu", MenuController.PanelMode.Modal);
			MenuController.GetInstance().GetMenu("MaterialSelectMenu").SendMessage("ReceiveEnterMenuMsg", SelectType.Select_Level_Up_Target);
			MaterialShowGrids.GetInstance().ResetMaterialIcons();
		}
		else
		{
			MenuController.GetInstance().PushPanel("MaterialSelectMenu", MenuController.PanelMode.Modal);
			MenuController.GetInstance().GetMenu("MaterialSelectMenu").SendMessage("ReceiveEnterMenuMsg", SelectType.Select_Upgrade_Target);
		}
	}

	/// <summary>
	/// Only records the target and starts the reverse animation; the actual switch happens in
	/// OnMotionExternally when the animation ends.
	/// </summary>
	public void SwitchToUpgrade()
	{
		isUpGrade = true;
		menuStateToGo = StateType.GradeUP;
		MotionToExternal();
	}

	public void SwitchToLevelUP()
	{
		isUpGrade = false;
		menuStateToGo = StateType.LevleUp;
		MotionToExternal();
	}

	/// <summary>
	/// The preview must be rebuilt first, because it refreshes curItemLevel and canGradeUp, which
	/// EvolutionTrigger reads.
	/// </summary>
	public void Upgrade()
	{
		ReceiveExitMenuMsg("ShowUpgradeMaterial");
		EvolutionTrigger();
	}

	/// <summary>
	/// No item and no materials, or an item but no materials, each show a tip. An item with
	/// materials sends the request. The remaining case, materials without an item, does nothing.
	/// </summary>
	public void LevelUp()
	{
		if (null == PlayerUpgrade.Instance.ItemCurrentHanle && PlayerUpgrade.Instance.GetMaterialList().Count == 0)
		{
			string content = selectEquipAndMateTip;
			TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs
			{
				title = content
			};
			EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 260, null, null);
		}
		else if (null != PlayerUpgrade.Instance.ItemCurrentHanle && PlayerUpgrade.Instance.GetMaterialList().Count == 0)
		{
			string content2 = selectMaterTip;
			TipsWindow.TipWindowArgs args2 = new TipsWindow.TipWindowArgs
			{
				title = content2
			};
			EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args2, 260, null, null);
		}
		else if (null != PlayerUpgrade.Instance.ItemCurrentHanle && PlayerUpgrade.Instance.GetMaterialList().Count != 0)
		{
			PlayerCharacters.Instance.PlayerBag.equipmentBag.SendLevelUpREQ(PlayerUpgrade.Instance.ItemCurrentHanle.seq, (GrowthType)PlayerUpgrade.Instance.ItemCurrentHanle.itemType, PlayerUpgrade.Instance.GetMaterialList());
		}
	}

	private void LevelUpSuccess()
	{
		MaterialShowGrids.GetInstance().ResetMaterialIcons();
		currentHandleItem_Pst.spriteName = "PurchaseCharacter_2_01";
		currentHandleButton.normalSprite = "PurchaseCharacter_2_01";
	}

	/// <summary>
	/// Looks up the row at iStartID + curLevel. For example, iStartID 1000 and curLevel 20 give row
	/// 1020. Returns 0 with the row, or -1 with null when the hero or its row is missing. This
	/// version checks Has* before Get*, while the other three rely on Get* returning null.
	/// </summary>
	public int GetResHeroNextLvl(int HeroId, int curLevel, out ResHeroLevel nextRes)
	{
		OvResContainer resContainer = DataManager.GetInstance().resContainer;
		ResHero resHero = (!resContainer.HasResHero(HeroId)) ? null : resContainer.GetResHero(HeroId);
		if (null == resHero)
		{
			nextRes = null;
			return -1;
		}
		int id = resHero.iStartID + curLevel;
		ResHeroLevel resHeroLevel = (!resContainer.HasResHeroLevel(id)) ? null : resContainer.GetResHeroLevel(id);
		if (null == resHeroLevel)
		{
			nextRes = null;
			return -1;
		}
		nextRes = resHeroLevel;
		return 0;
	}

	/// <summary>
	/// Same scheme as the hero lookup, with the base id taken from iStarID.
	/// </summary>
	public int GetResWeaponNextLvl(int WeaponId, int curLevel, out ResWeaponLevel nextRes)
	{
		OvResContainer resContainer = DataManager.GetInstance().resContainer;
		ResWeapon resWeapon = resContainer.GetResWeapon(WeaponId);
		if (null == resWeapon)
		{
			nextRes = null;
			return -1;
		}
		ResWeaponLevel resWeaponLevel = resContainer.GetResWeaponLevel(resWeapon.iStarID + curLevel);
		if (null == resWeaponLevel)
		{
			nextRes = null;
			return -1;
		}
		nextRes = resWeaponLevel;
		return 0;
	}

	/// <summary>
	/// Same scheme for pets, using iStartID + curLevel.
	/// </summary>
	public int GetRespetNextLevel(int petID, int curLevel, out ResPetLevel nextRes)
	{
		OvResContainer resContainer = DataManager.GetInstance().resContainer;
		ResPet resPet = resContainer.GetResPet(petID);
		if (null == resPet)
		{
			nextRes = null;
			return -1;
		}
		ResPetLevel resPetLevel = resContainer.GetResPetLevel(resPet.iStartID + curLevel);
		if (null == resPetLevel)
		{
			nextRes = null;
			return -1;
		}
		nextRes = resPetLevel;
		return 0;
	}

	/// <summary>
	/// Same scheme for mounts, using iStartID + curLevel.
	/// </summary>
	public int GetResMountNextLvl(int MountId, int curLevel, out ResMountLevel nextRes)
	{
		OvResContainer resContainer = DataManager.GetInstance().resContainer;
		ResMount resMount = resContainer.GetResMount(MountId);
		if (null == resMount)
		{
			nextRes = null;
			return -1;
		}
		ResMountLevel resMountLevel = resContainer.GetResMountLevel(resMount.iStartID + curLevel);
		if (null == resMountLevel)
		{
			nextRes = null;
			return -1;
		}
		nextRes = resMountLevel;
		return 0;
	}

	/// <summary>
	/// Only hides stars; ShowStars is what shows them again.
	/// </summary>
	private void ShadowStars(List<UISprite> Stars)
	{
		for (int i = 0; i < Stars.Count; i++)
		{
			if (Stars[i].gameObject.activeInHierarchy)
			{
				Stars[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Acts only on the two preview messages and builds the grade-up preview. The next grade's row
	/// is looked up at curColorMaxLevel, the level cap of the current colour. If the lookup fails,
	/// the preview keeps its placeholder sprite, zero stars and White_Grade.
	/// </summary>
	public void ReceiveExitMenuMsg(string message)
	{
		if ("ShowUpgradeMaterial" == message || "ShowAfterUpgrade" == message)
		{
			if (null == PlayerUpgrade.Instance.ItemCurrentHanle)
			{
				string content = selectEquipTip;
				TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs
				{
					title = content
				};
				EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 260, null, null);
				return;
			}
			PlayerUpgrade.Instance.ShowStars(Stars_L, PlayerUpgrade.Instance.ItemCurrentHanle);
			afterEvolution.spriteName = "ItemIcon_2_Character_01_C";
			int num = 0;
			BaseEquipmentItem.GradeColor gradeColor = BaseEquipmentItem.GradeColor.White_Grade;
			switch ((GrowthType)PlayerUpgrade.Instance.ItemCurrentHanle.itemType)
			{
			case GrowthType.Hero:
			{
				int resHeroNextLvl = GetResHeroNextLvl(PlayerUpgrade.Instance.ItemCurrentHanle.ID, PlayerUpgrade.Instance.ItemCurrentHanle.curColorMaxLevel, out resHeroLvl);
				if (0 <= resHeroNextLvl)
				{
					afterEvolution.spriteName = TdrHelper.ConvertTDRString(resHeroLvl.szHeroIcon);
					num = resHeroLvl.iOrderGrade;
					// The row's order grade is used both as the star count and, cast to the enum,
					// as the grade colour.
					gradeColor = (BaseEquipmentItem.GradeColor)resHeroLvl.iOrderGrade;
				}
				break;
			}
			case GrowthType.Weapon:
			{
				int resWeaponNextLvl = GetResWeaponNextLvl(PlayerUpgrade.Instance.ItemCurrentHanle.ID, PlayerUpgrade.Instance.ItemCurrentHanle.curColorMaxLevel, out resWeaponLvl);
				if (0 <= resWeaponNextLvl)
				{
					afterEvolution.spriteName = TdrHelper.ConvertTDRString(resWeaponLvl.szWeaponIcon);
					num = resWeaponLvl.iOrderGrade;
					gradeColor = (BaseEquipmentItem.GradeColor)resWeaponLvl.iOrderGrade;
				}
				break;
			}
			case GrowthType.Mount:
			{
				int resMountNextLvl = GetResMountNextLvl(PlayerUpgrade.Instance.ItemCurrentHanle.ID, PlayerUpgrade.Instance.ItemCurrentHanle.curColorMaxLevel, out resMountLvl);
				if (0 <= resMountNextLvl)
				{
					afterEvolution.spriteName = TdrHelper.ConvertTDRString(resMountLvl.szMountIcon);
					num = resMountLvl.iOrderGrade;
					gradeColor = (BaseEquipmentItem.GradeColor)resMountLvl.iOrderGrade;
				}
				break;
			}
			case GrowthType.Pet:
			{
				int respetNextLevel = GetRespetNextLevel(PlayerUpgrade.Instance.ItemCurrentHanle.ID, PlayerUpgrade.Instance.ItemCurrentHanle.curColorMaxLevel, out resPetLevel);
				if (0 <= respetNextLevel)
				{
					afterEvolution.spriteName = TdrHelper.ConvertTDRString(resPetLevel.szPetIcon);
					num = resPetLevel.iOrderGrade;
					gradeColor = (BaseEquipmentItem.GradeColor)resPetLevel.iOrderGrade;
				}
				break;
			}
			}
			PlayerUpgrade.Instance.ShowStars(Stars_R, num);
			EvolutionTitle.text = PlayerUpgrade.Instance.GetItemName(PlayerUpgrade.Instance.ItemCurrentHanle);
			EvolutionAfterTitle.text = PlayerUpgrade.Instance.GetItemNextGradeName(PlayerUpgrade.Instance.ItemCurrentHanle);
			equipmentGradeInfo_gradeUP_left.Set(PlayerUpgrade.Instance.ItemCurrentHanle.gradeColor);
			PlayerUpgrade.Instance.ItemCurrentHanle.PushNameLabColor(EvolutionTitle);
			// A throwaway item, used only so PushNameLabColor can color the after-grade title with
			// the next grade's colour.
			BaseEquipmentItem baseEquipmentItem = new BaseEquipmentItem();
			baseEquipmentItem.gradeColor = gradeColor;
			baseEquipmentItem.itemName = PlayerUpgrade.Instance.ItemCurrentHanle.itemName;
			baseEquipmentItem.PushNameLabColor(EvolutionAfterTitle);
			equipmentGradeInfo_gradeUP_right.Set(baseEquipmentItem.gradeColor);
			curItemLevel = (int)PlayerUpgrade.Instance.ItemCurrentHanle.Level;
			canGradeUp = false;
			// Grade-up is allowed only when PlayerUpgrade reports nothing still needed of either
			// kind.
			if (PlayerUpgrade.Instance.materialsNeededList.Count == 0 && PlayerUpgrade.Instance.equipmentNeedList.Count == 0)
			{
				canGradeUp = true;
			}
			// With curSacrifice set to none, neither grid is refreshed here.
			switch (PlayerUpgrade.Instance.curSacrifice)
			{
			case SacrificeType.equipment:
				MaterialShowGrids.GetInstance().ShowEquipmentIcons(PlayerUpgrade.Instance.equipmentNeedList);
				break;
			case SacrificeType.material:
				MaterialShowGrids.GetInstance().ShowMaterialIcons(PlayerUpgrade.Instance.materialsNeededList);
				break;
			}
		}
	}

	/// <summary>
	/// The checks run in order. Level at or above the cap with nothing missing opens a confirm
	/// window whose OK callback is FeedBackClickOK. A level below the cap shows a level tip.
	/// Otherwise, a shortage tip is shown. For example, level 30 with cap 30 and empty need-lists
	/// gets the confirm window.
	/// </summary>
	public void EvolutionTrigger()
	{
		if (!(null == PlayerUpgrade.Instance.ItemCurrentHanle))
		{
			if (null != PlayerUpgrade.Instance.ItemCurrentHanle && curItemLevel >= PlayerUpgrade.Instance.ItemCurrentHanle.curColorMaxLevel && canGradeUp)
			{
				string text = suretoUpgra;
				// Raised before the confirm window opens, so listeners learn the conditions are
				// met even if the player cancels.
				EventManager.InvokeEventDelegate("UpgradeSatisfy", text);
				TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs
				{
					title = text
				};
				EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 258, FeedBackClickOK, null);
			}
			else if (curItemLevel < PlayerUpgrade.Instance.ItemCurrentHanle.curColorMaxLevel)
			{
				string content = levelNotEnough;
				TipsWindow.TipWindowArgs args2 = new TipsWindow.TipWindowArgs
				{
					title = content
				};
				EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args2, 260, null, null);
			}
			else if (!canGradeUp)
			{
				string content2 = noEnoughMater;
				content2 = fragmentNotEnough;
				TipsWindow.TipWindowArgs args3 = new TipsWindow.TipWindowArgs
				{
					title = content2
				};
				EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args3, 260, null, null);
			}
		}
	}

	/// <summary>
	/// Goes through the menu registered as "UpgradeMenu" with SendMessage, which reaches
	/// UpgradeSureClick on that object.
	/// </summary>
	public void FeedBackClickOK()
	{
		MenuController.GetInstance().GetMenu("UpgradeMenu").SendMessage("UpgradeSureClick", "UpgradeSatisfy");
	}

	/// <summary>
	/// Only arms the flag; the request itself waits until Spe_Orderup_check has played the order-up
	/// effect.
	/// </summary>
	public void UpgradeSureClick(string message)
	{
		if ("UpgradeSatisfy" == message)
		{
			isStartOrderupSpe = true;
		}
	}

	/// <summary>
	/// Checks again at send time, but requires the level to equal the cap exactly. After sending,
	/// it switches to the upgrade view and resets the slot, button and preview sprites to the
	/// empty-slot sprite.
	/// </summary>
	private void UpgradeSureClick_Iner()
	{
		if (PlayerUpgrade.Instance.ItemCurrentHanle != null)
		{
			int num = (int)PlayerUpgrade.Instance.ItemCurrentHanle.Level;
			if (num == PlayerUpgrade.Instance.ItemCurrentHanle.curColorMaxLevel && canGradeUp)
			{
				PlayerCharacters.Instance.PlayerBag.equipmentBag.SendUpgradeREQ(PlayerUpgrade.Instance.ItemCurrentHanle.seq, (GrowthType)PlayerUpgrade.Instance.ItemCurrentHanle.itemType, PlayerUpgrade.Instance.GetMaterialList());
				SetUpgradeActive();
				MaterialShowGrids.GetInstance().ResetMaterialIcons();
				currentHandleItem_Pst.spriteName = "PurchaseCharacter_2_01";
				currentHandleButton.normalSprite = "PurchaseCharacter_2_01";
				afterEvolution.spriteName = "PurchaseCharacter_2_01";
			}
		}
	}

	/// <summary>
	/// Drives the first UIProgressBar under the level-up view. It shows 0 with no item, or the
	/// item's experience fraction, and does nothing if no bar exists.
	/// </summary>
	public void SetSliderPercentage()
	{
		UIProgressBar componentInChildren = levelUpView.GetComponentInChildren<UIProgressBar>();
		float num = 0f;
		if (null == PlayerUpgrade.Instance.ItemCurrentHanle)
		{
			if (null == componentInChildren)
			{
				return;
			}
			componentInChildren.value = 0f;
		}
		else
		{
			if (null == componentInChildren)
			{
				return;
			}
			num = PlayerUpgrade.Instance.ItemCurrentHanle.GetExpPercentage();
			componentInChildren.value = num;
		}
	}

	public void ClearMaterialsGrid()
	{
		// Clears the list object PlayerUpgrade hands out, so PlayerUpgrade sees the change.
		PlayerUpgrade.Instance.GetMaterialList().Clear();
		MaterialShowGrids.GetInstance().ResetMaterialIcons();
	}

	public void AddFras_for_debug()
	{
		PlayerCharacters.Instance.PlayerBag.equipmentBag.SendAddFrasForDebugReq();
	}

	/// <summary>
	/// Clears the preview and the held item, then marks the menu for exit. If the animation is
	/// busy, the exit waits: OnMotionNormally sees disable at the end of the forward run and starts
	/// the reverse run.
	/// </summary>
	public void ExitTriger()
	{
		ShadowStars(Stars_L);
		ShadowStars(Stars_R);
		EvolutionTitle.text = string.Empty;
		EvolutionAfterTitle.text = string.Empty;
		PlayerUpgrade.Instance.ItemCurrentHanle = null;
		menuStateToGo = StateType.disable;
		if (!GetComponent<Animation>().isPlaying)
		{
			MotionToExternal();
		}
	}

	public void OnShowMaterialInfo()
	{
		materialInfo.gameObject.SetActive(true);
	}

	public void OnCloseMaterialInfo()
	{
		materialInfo.gameObject.SetActive(false);
	}

	public void updateUpgradeTips()
	{
		if (PlayerCharacters.Instance.PlayerBag.HasItemNeedUpgrade)
		{
			bigBtnTips.SetActive(true);
			smallBtnTips.SetActive(true);
		}
		else
		{
			bigBtnTips.SetActive(false);
			smallBtnTips.SetActive(false);
		}
	}

	/// <summary>
	/// Waits one frame before leaving, so the current frame's handling finishes first.
	/// </summary>
	private IEnumerator Exit()
	{
		yield return null;
		MenuController.GetInstance().ExitMenu();
	}

	/// <summary>
	/// Applies menuStateToGo when the reverse animation has finished. disable restores the level-up
	/// layout if needed and leaves the menu. LevleUp and GradeUP reset the held item, materials and
	/// sprites for their mode, then slide back in.
	/// </summary>
	public void OnMotionExternally()
	{
		updateUpgradeTips();
		if (StateType.disable == menuStateToGo)
		{
			// Resets to level-up before leaving, so the next opening does not start with grade-up
			// buttons or views.
			if (isUpGrade)
			{
				isUpGrade = false;
				upgradeButton_E.SetActive(false);
				evolutionButton_E.SetActive(false);
				upgradeButton_L.SetActive(true);
				evolutionButton_L.SetActive(true);
				SetLevelUpActive();
				PlayerUpgrade.Instance.ItemCurrentHanle = null;
				PlayerUpgrade.Instance.ClearMaterialList();
				currentHandleItem_Pst.spriteName = "PurchaseCharacter_2_01";
				currentHandleButton.normalSprite = "PurchaseCharacter_2_01";
				CloseGrowthRspSpe();
			}
			PlayerUpgrade.Instance.curSacrifice = SacrificeType.none;
			// Set back to enable so a later animation end does not trigger another exit.
			menuStateToGo = StateType.enable;
			StartCoroutine(Exit());
			return;
		}
		if (StateType.LevleUp == menuStateToGo)
		{
			MaterialShowGrids.GetInstance().ClearMaterialShadows();
			ShadowStars(Stars_L);
			ShadowStars(Stars_R);
			EvolutionTitle.text = string.Empty;
			EvolutionAfterTitle.text = string.Empty;
			equipmentGradeInfo_gradeUP_left.Set(BaseEquipmentItem.GradeColor.Default);
			equipmentGradeInfo_gradeUP_right.Set(BaseEquipmentItem.GradeColor.Default);
			PlayerUpgrade.Instance.ItemCurrentHanle = null;
			upgradeButton_E.SetActive(false);
			evolutionButton_E.SetActive(false);
			upgradeButton_L.SetActive(true);
			evolutionButton_L.SetActive(true);
			SetLevelUpActive();
			PlayerUpgrade.Instance.curSacrifice = SacrificeType.none;
			PlayerUpgrade.Instance.ClearMaterialList();
			MaterialShowGrids.GetInstance().ResetMaterialIcons();
			currentHandleItem_Pst.spriteName = "PurchaseCharacter_2_01";
			currentHandleButton.normalSprite = "PurchaseCharacter_2_01";
			CloseGrowthRspSpe();
			MotionToNormal();
		}
		else if (StateType.GradeUP == menuStateToGo)
		{
			CloseGrowthRspSpe();
			PlayerUpgrade.Instance.ItemCurrentHanle = null;
			upgradeButton_L.SetActive(false);
			evolutionButton_L.SetActive(false);
			upgradeButton_E.SetActive(true);
			evolutionButton_E.SetActive(true);
			SetUpgradeActive();
			PlayerUpgrade.Instance.curSacrifice = SacrificeType.none;
			PlayerUpgrade.Instance.ItemCurrentHanle = null;
			PlayerUpgrade.Instance.ClearMaterialList();
			currentHandleItem_Pst.spriteName = "PurchaseCharacter_2_01";
			currentHandleButton.normalSprite = "PurchaseCharacter_2_01";
			afterEvolution.spriteName = "PurchaseCharacter_2_01";
			MaterialShowGrids.GetInstance().ResetMaterialIcons();
			MotionToNormal();
		}
		// Refreshes the detail panel only while it is shown, since the held item may have been
		// cleared above.
		if (detailInforView.activeInHierarchy)
		{
			CurrentItemDetail component = detailInforView.GetComponent<CurrentItemDetail>();
			if ((bool)component)
			{
				component.UpdateViewData();
			}
		}
	}

	/// <summary>
	/// Runs at the end of the forward animation; an exit requested meanwhile is carried out here.
	/// </summary>
	public void OnMotionNormally()
	{
		updateUpgradeTips();
		if (StateType.disable == menuStateToGo)
		{
			MotionToExternal();
		}
		if (detailInforView.activeInHierarchy)
		{
			CurrentItemDetail component = detailInforView.GetComponent<CurrentItemDetail>();
			if ((bool)component)
			{
				component.UpdateViewData();
			}
		}
	}

	/// <summary>
	/// Starting at the clip's length with speed -1 plays the clip backwards, from its end to its
	/// start.
	/// </summary>
	public void MotionToExternal()
	{
		GetComponent<Animation>()["Strengten"].time = GetComponent<Animation>()["Strengten"].clip.length;
		GetComponent<Animation>()["Strengten"].speed = -1f;
		GetComponent<Animation>().Play("Strengten");
	}

	/// <summary>
	/// Restarts the clip at time 0 with normal speed, which is the forward slide-in.
	/// </summary>
	public void MotionToNormal()
	{
		GetComponent<Animation>()["Strengten"].time = 0f;
		GetComponent<Animation>()["Strengten"].speed = 1f;
		GetComponent<Animation>().Play("Strengten");
	}

	public void PlayButtonSound()
	{
		// The bool cast on a UnityEngine.Object is false both when the manager is null and when it
		// has been destroyed.
		if ((bool)UISoundManager.GetInstance())
		{
			UISoundManager.GetInstance().PlayConfirm();
		}
	}
}
