/*
 * Drives the strengthen panel: the player chooses one equipment, then picks materials and spare
 * equipment from a scroll list to feed it experience before paying gold. Picks are kept in Mats
 * (material ID to count) and Equips (bag sequence to type). Every add or delete adjusts TotalExp,
 * whose setter replays that experience on tempEquipment, a clone, to work out the preview level,
 * progress text, price and cap. The real equipment stays unchanged until LevelUPNew hands it and
 * the picks to the strengthen controller. The level-up event then reloads the panel and shows a
 * before/after tip against old. Update animates the bar toward targetProgress, playing any level
 * changes first.
 */
using UnityEngine;
using System;
using Growth;
using System.Collections.Generic;

/// <summary>
/// 强化界面info的显示
/// </summary>
public class EquipmentStrengthenInfoView : MonoBehaviour {

	
	public EquipmentDetailView detail;
	public UILabel levelUpPrice;
	public UIButton strengthenButton;
	public GameObject ExpViewPrefab;
	public UIProgressBar expBar;
	public UILabel progressText;
	/// <summary>
	/// 当前等级 临时变量用于不断的增加特效
	/// </summary>
	private int currentTempLevel;
	public UILabel leftGrade;
	public UILabel rightGrade;

	public GameObject maxLeveltips;
	public GameObject maxLevelStaticTips;
	public GameObject progressNode;
	public GameObject expItemsView;
	public EquipmentStrengthenTips strengthenTips;

	public GameObject selectEquipmentTips;
	public GameObject selectMaterialTips;
	public GameObject successTips;

	int price;
	public int Price
	{
		get { return price;}
		set {
			price = value;
			// The price shows in red through an NGUI colour tag when the player's money is below
			// it.
			if((long)PlayerCharacters.Instance.PlayerBag.RoleMoney >= price)
			{
				levelUpPrice.text = price.ToString();
			}
			else
			{
				levelUpPrice.text = "[ff0000]"+price+"[-]";
			}
		}
	}

	public SimpleTabScrollView stsv;
	STSVManager<object,ExpItemView> stsvManager;
	public EquipmentBagView equipmentBag;

	/// <summary>
	/// 当前选取替代消耗的东西
	/// </summary>
	Dictionary<int,int> mats;
	/// <summary>
	/// The equips.
	/// key  The index of the euipment in my bag
	/// value It's type.
	/// </summary>
	private Dictionary<int,int> equips;
	Dictionary<int,int> Mats{
		get {
			if(mats == null)
			{
				mats = new Dictionary<int, int>();
			}
			return mats;
		}
	}
	Dictionary<int,int> Equips{
		get {
			if(equips == null)
			{
				equips = new Dictionary<int, int>();
			}
			return equips;
		}
	}

	/// <summary>
	/// 经验值达到最大
	/// </summary>
	bool isMax;
	/// <summary>
	/// 左右两边等级的更替
	/// </summary>
	private int deltaLevel;
	/// <summary>
	/// 最终的经验值 or 假想的barvalue
	/// </summary>
	float targetProgress;
	/// <summary>
	/// 第一次计数
	/// </summary>
	private bool isFirst;
	/// <summary>
	/// 只用于刷新界面,时时的经验值刷新必须用这个
	/// </summary>
	Equipment tempEquipment;
	/// <summary>
	/// The total exp.
	/// </summary>
	int totalExp;
	/// <summary>
	/// 当前强化的装备  实际的经验值必须用这个
	/// </summary>
	Equipment  equipment;

	public UISprite foreground;
	public UISprite green;
	public UISprite yellow;

	private Equipment old;

	int TotalExp
	{
		get{
			return totalExp;
		}
		set{
			totalExp = value;
			if(tempEquipment != null)
			{
				// deltaLevel holds the level from before this change, so it can be turned into a
				// difference below.
				deltaLevel = tempEquipment.CurrentLevel;
				currentTempLevel = tempEquipment.CurrentLevel;
				//用于左右两个强化特效的升级
				SetLevelTips(0);
				//临时影响数据升级
				while(totalExp >= tempEquipment.NextLevelTotalExp && tempEquipment.CurrentLevel < tempEquipment.maxLevel -1 ){
					tempEquipment.CurrentLevel ++;
				}
				// Lowers the level again when removed picks drop the total below the clone's
				// current level total, down to level 0.
				while(totalExp < tempEquipment.TotalExp  && tempEquipment.CurrentLevel > 0 )
				{
					tempEquipment.CurrentLevel --;
				}
				// Signed number of levels gained or lost, which Update plays as full bar sweeps;
				// for example, going from level 3 to level 5 gives 2.
				deltaLevel = tempEquipment.CurrentLevel - deltaLevel;

				// Reached only when the clone already sat at maxLevel, because the raising loop
				// stops one level short.
				if(tempEquipment.CurrentLevel == tempEquipment.maxLevel)
				{
					isMax = true;
					leftGrade.text = string.Empty;
					rightGrade.text = string.Empty;
					progressText.text = string.Empty;
					expBar.value = 1f;
					maxLevelStaticTips.SetActive(true);
					expItemsView.SetActive(true);
					Price = 0;
				}
				else
				{
					int needExp = tempEquipment.NextLevelTotalExp - tempEquipment.TotalExp;
					// Example: level total 100, next level total 250, totalExp 180 gives needExp
					// 150 and provide 80, so the text reads "80/150" and targetProgress is about
					// 0.53. Experience above the next level's total is capped at needExp.
					int provide = Mathf.Min(totalExp - tempEquipment.TotalExp, needExp);
					targetProgress = provide / (float)needExp;

					// The first set after choosing an equipment moves the bar straight to the
					// value instead of animating it.
					if(isFirst)
					{
						expBar.value = targetProgress;
						barValue = targetProgress;
						isFirst = !isFirst;
					}
					progressText.text = provide+"/"+needExp;
					// The price is 10% of the added experience, rounded down: real exp 100 and
					// totalExp 185 give floor(8.5) = 8.
					Price  = Mathf.FloorToInt((totalExp - equipment.CurrentExp) * 0.1f);

					// A full bar at maxLevel - 1 blocks further picks through AddMaterial,
					// AddEquipment and EnableSelect.
					if(provide == needExp && tempEquipment.CurrentLevel == tempEquipment.maxLevel  -1)
					{
						isMax = true;
					}
					else
					{
						isMax = false;
					}
					maxLevelStaticTips.SetActive(false);

					// With nothing picked, the prompt text replaces the price label that Price
					// just wrote.
					if(totalExp > equipment.CurrentExp)
					{
						strengthenButton.isEnabled = true;
						selectMaterialTips.SetActive(false);
					}
					else{	//升级材料为0
						strengthenButton.isEnabled = false;
						levelUpPrice.text = "未选择材料";
						selectMaterialTips.SetActive(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// 得到装备的信息并且刷新界面
	/// </summary>
	/// <value>The equipment.</value>
	public Equipment Equipment{
		set{
			equipment = value;
			Equips.Clear();
			Mats.Clear();
			if( equipment != null)
			{
				// isFirst must be set before TotalExp so that the bar jumps to the starting value.
				isFirst = true;
				progressNode.SetActive(true);
				detail.gameObject.SetActive(true);
				// The preview works on a clone, so the added experience never touches the real
				// equipment.
				tempEquipment = equipment.Clone();
				TotalExp = equipment.CurrentExp;
				detail.equipment = value;
				currentTempLevel = equipment.CurrentLevel;
				SetLevelTips(0);
				if(equipment.CurrentLevel == equipment.maxLevel)
				{
					levelUpPrice.text = "等级已满";
					selectEquipmentTips.SetActive(false);
					selectMaterialTips.SetActive(false);   
					expItemsView.SetActive(false);
					leftGrade.text = string.Empty;
					rightGrade.text = string.Empty;
				}
				else
				{
					levelUpPrice.text = "未选择材料";
					selectEquipmentTips.SetActive(false);
					selectMaterialTips.SetActive(true);
					expItemsView.SetActive(true);
				}
			}
			else
			{
				progressNode.SetActive(false);
				detail.gameObject.SetActive(false);
				tempEquipment = null;
				// tempEquipment is null here, so the setter only stores 0 and changes no UI.
				TotalExp = 0;
				levelUpPrice.text = "未选择装备";
				selectEquipmentTips.SetActive(true);
				selectMaterialTips.SetActive(false);
				expItemsView.SetActive(false);
			}

			stsvManager.ModelList = Growth.StrengthenController.GetInstance().GetEquipmentExpMat(equipment);
			stsvManager.Refresh();		//刷新强化界面的下面材料列表

			// The bar colour goes back to yellow, which the panel uses when no picks are pending.
			foreground.spriteName = yellow.spriteName;
		}
	}

	void SetItem(object obj)
	{
		if(obj is Equipment)
			Equipment = obj as Equipment;
	}

	void Awake(){

		stsvManager = new STSVManager<object, ExpItemView>();

		stsvManager.SimpleTabScrollView = stsv;
		stsvManager.itemPrefab = ExpViewPrefab;
		// A list entry must be an Equipment or a MaterialItem; any other model throws
		// ArgumentException. The callbacks route picks into the Add and Delete methods below.
		stsvManager.customSetItem = (m,v) =>{
			if( m is Equipment)
			{
				v.EquipExp.Equipment = m as Equipment;
				v.EquipExp.addCallBack = AddEquipment;
				v.equipExp.enableSelect = EnableSelect;
				v.EquipExp.deleteCallBack = DeletEquipment;
			}
			else if ( m is Growth.MaterialItem)
			{
				v.MatExp.MaterialItem = m as Growth.MaterialItem;
				v.MatExp.addCallBack = AddMaterial;
				v.MatExp.deleteCallBack = DeletMaterial;
			}
			else
			{
				throw new ArgumentException();
			}
			
		};
		// The handlers are registered in Awake and removed in OnDestroy, so the panel keeps
		// listening while it is disabled.
		EventManager.RegisterHandler("EUQIPMENT_LEVEL_UP",SetInfo);
		EventManager.RegisterHandler("EQUIPMENT_STRENGTHEN_CHANGE_ITEM",SetItem);
	}

	public string motionClip = "EquipmentStrengthenMotion";

	void OnEnable(){
		// Every time the panel opens, it starts with no equipment and no picks.
		Equipment = null;
		strengthenButton.isEnabled = false;
		//播放弹出动画
		animationPlayer.PlayForward(motionClip);
		EventManager.InvokeEventDelegate("MOVE_DOWN");
	}

	void OnDestroy(){
		EventManager.RemoveHandler("EUQIPMENT_LEVEL_UP",SetInfo);
		EventManager.RemoveHandler("EQUIPMENT_STRENGTHEN_CHANGE_ITEM", SetItem);
	}

	public LegacyAnimationPlayer animationPlayer;

	void SetInfo(object obj)
	{
		if(obj is Equipment)
		{
			if(UISoundManager.GetInstance())
			{
				UISoundManager.GetInstance().PlayBuyComplete3();
			}
			// Reloading clears the picks. old is the clone taken before the request, so the tip
			// compares the levels before and after.
			Equipment = obj as Equipment;
			strengthenTips.Left = old;
			strengthenTips.Right = equipment;
			strengthenTips.Active = true;
		}
	}

	/// <summary>
	/// 等级提升
	/// </summary>
	public void LevelUP()
	{
		if( price > (long)PlayerCharacters.Instance.PlayerBag.RoleMoney)
		{
			TipsWindow.TipWindowArgs e = new TipsWindow.TipWindowArgs();
			e.title = Localization.Get("NotEnoughGold");
			EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", e, 18, null, null);
			return;
		}
		if(equipment.CurrentLevel >= equipment.maxLevel)
		{
			TipsWindow.TipWindowArgs e = new TipsWindow.TipWindowArgs ();
			e.title = "已满级";
			EventManager.InvokeEventDelegate("INIT_TIPSWINDOW",e,256,null,null);
			return;
		}
		// old must be cloned before the controller call, because SetInfo compares against it when
		// the level-up event arrives.
		old = equipment.Clone();
		StrengthenController.GetInstance().EquipmentLevelUp(equipment);
	}

	/// <summary>
	/// 回收
	/// </summary>
	public void Resolve()
	{
		// Equipment with isCurrent set is not sent for resolve.
		if(equipment.isCurrent)
		{
			return;
		}
		StrengthenController.GetInstance().EquipmentResolve(equipment);
	}

	/// <summary>
	/// 这个界面被关闭
	/// </summary>
	public void Close()
	{
		animationPlayer.revertFinishCallBack = () => {
			MenuController.GetInstance().ExitMenu();
		};//弹出退出
		animationPlayer.PlayRevert(motionClip);
		EventManager.InvokeEventDelegate("MOVE_UP");
	}

	bool AddMaterial(int ID, int number)
	{
		// When the cap is reached, the pick is refused and the max-level tip is shown.
		if(isMax)
		{
			maxLeveltips.SetActive(true);
			return false;
		}
		if(Mats.ContainsKey(ID))
		{
			Mats[ID] += number;
		}
		else
		{
			Mats[ID] = number;
		}

		// Counts build up per ID. Three items that each provide 20 exp add 60.
		TotalExp += Growth.PlayerBagManager.GetInstance().materialContainer[ID].expProvide * number;

		return true;
	}

	bool DeletMaterial(int ID , int number)
	{

		if(Mats.ContainsKey(ID))
		{
			Mats[ID] -= number;
			// An entry whose count falls to 0 is removed, so Mats.Count is 0 when no materials are
			// picked. Deleting an ID that was never added throws.
			if(Mats[ID] == 0)
				Mats.Remove(ID);
		}
		else
		{
			throw new ArgumentException();
		}

		TotalExp -= Growth.PlayerBagManager.GetInstance().materialContainer[ID].expProvide * number;

		return true;
	}

	bool EnableSelect()
	{
		return !isMax;
	}

	bool AddEquipment(int seq , int type)
	{
		if(isMax)
		{
			maxLeveltips.SetActive(true);
			return false;
		}
		// Each bag sequence can be picked only once; a second add of the same seq throws.
		if(!Equips.ContainsKey(seq))
		{
			Equips[seq] = type;
		}
		else
		{
			throw new ArgumentException();
		}

		TotalExp += Growth.PlayerBagManager.GetInstance().GetEquipment(seq).provideExp;
		return true;
	}

	bool DeletEquipment(int seq)
	{
		Equips.Remove(seq);
		// Subtracts the provideExp of the equipment after dropping it from Equips.
		TotalExp -= Growth.PlayerBagManager.GetInstance().GetEquipment(seq).provideExp;

		return true;
	}

	
	/// <summary>
	/// 等级提升
	/// </summary>
	public void LevelUPNew()
	{
		// With nothing picked, it returns silently. Gold is checked before the level cap.
		if(Mats.Count == 0  && Equips.Count == 0)
		{
			return;
		}
		if( price > (long)PlayerCharacters.Instance.PlayerBag.RoleMoney)
		{
			TipsWindow.TipWindowArgs e = new TipsWindow.TipWindowArgs();
			e.title = Localization.Get("NotEnoughGold");
			EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", e, 18, null, null);
			return;
		}
		if(equipment.CurrentLevel >= equipment.maxLevel)
		{
			TipsWindow.TipWindowArgs e = new TipsWindow.TipWindowArgs ();
			e.title = "已满级";
			EventManager.InvokeEventDelegate("INIT_TIPSWINDOW",e,256,null,null);
			return;
		}
		old = equipment.Clone();
		StrengthenController.GetInstance().EquipmentLevelUpNew(equipment, Mats, Equips);
	}

	/// <summary>
	/// 打开装备背包
	/// </summary>
	public void OpenEquipmentBag()
	{
		equipmentBag.gameObject.SetActive(true);
	}

	void SetLevelTips( int offset)
	{
		// The labels show the current preview level and the level after it; offset steps both by
		// one.
		currentTempLevel += offset;
		GameDebug.LogWarning(currentTempLevel);

		leftGrade.text = string.Format("强化{0}", currentTempLevel);
		rightGrade.text = string.Format("强化{0}", currentTempLevel + 1);

	}

	float barValue;
	/// <summary>
	/// Bar step per frame: 0.05, so a full sweep takes about 20 frames.
	/// </summary>
	private float changeEveryTimes = 0.05f;
	void Update(){
		// 左右等级强化
		if(deltaLevel > 0)
		{
			barValue += changeEveryTimes;
			if(barValue > 1f)
			{
				deltaLevel --;
				SetLevelTips(1);
				barValue = 0f;
			}
			expBar.value = barValue;
			foreground.spriteName = green.spriteName;
		}
		else if ( deltaLevel < 0)
		{
			barValue -= changeEveryTimes;
			if(barValue < 0f)
			{
				deltaLevel ++;
				SetLevelTips(-1);
				barValue = 1f;
			}
			expBar.value = barValue;
			foreground.spriteName = green.spriteName;
		}
		// 当前等级强化
		else{
			if(barValue < targetProgress)
			{
				barValue += changeEveryTimes;
				// Snaps to the target when within one step, so the bar does not overshoot and
				// swing around it.
				if( Mathf.Abs(targetProgress - barValue) < changeEveryTimes)
				{
					barValue = targetProgress;
				}
				expBar.value = barValue;
				// Reads the value back, so barValue matches what the progress bar accepted.
				barValue = expBar.value;
				if(equipment != null)
				if(barValue == targetProgress && TotalExp == equipment.CurrentExp)
				{
					foreground.spriteName = yellow.spriteName;
				}
				else
				{
					foreground.spriteName = green.spriteName;
				}
			}
			else if (barValue > targetProgress)
			{
				barValue -= changeEveryTimes;
				if( Mathf.Abs(targetProgress - barValue) < changeEveryTimes)
				{
					barValue = targetProgress;
				}
				expBar.value = barValue;
				barValue = expBar.value;
				if(equipment != null)
				if(barValue == targetProgress && TotalExp == equipment.CurrentExp)
				{
					foreground.spriteName = yellow.spriteName;
				}
				else
				{
					foreground.spriteName = green.spriteName;
				}
			}
		}
	}
}
