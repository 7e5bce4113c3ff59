/*
 * Builds a horizontal strip of pet cards, one for each pet the player owns plus one for each pet
 * sold in the market that the player does not own. Every frame it renders each card's 3D model
 * through one shared camera into that card's own texture. Awake creates the item manager that the
 * cards use for buying and upgrading, and Start fills the strip. Update also animates the
 * arrow-button scrolling that ClickScrollView starts. A card's click event only sets a flag, and
 * Close reads that flag to refresh the player's avatar pet before popping the panel.
 */
using UnityEngine;
using OvRes;
using System.Collections.Generic;
public class PetHouseController : MonoBehaviour
{
	public const string NAME = "PetHouse";
	public const int TOTALNUM = 4;
	public const string UPDATEITEM = "UpdateItem";
	public const string ADDITEM = "ADDITEM";

	public float itemOffsetY = 10;
	public int itemOffsetX;
	public Camera itemCamera;
	public PetHouseItem itemPrefeb;
	public UIScrollBar bar;
	public Transform itemMarker;
	public float scrollOffset;
	public int iOffset;
	public UIDragScrollView petScrollView;
	[Range(0f, 1f)]
	public float scrollStep = 0.4f;
	/// <summary>
	/// Created and initialised in Awake; cards reach it through their owner reference in their
	/// Init, so it must exist before Start builds them.
	/// </summary>
	internal PetItemManager manager;
	/// <summary>
	/// Exposed so a card can remove its pet from this list after a successful purchase.
	/// </summary>
	public List<PetItem> OtherPetList{ get { return otherPetList; } }

	/// <summary>
	/// Scroll animation state: ClickScrollView records the start value and target (moveStep) and
	/// resets the timer, and Update interpolates until the bar reaches the target, then sets
	/// direction back to None.
	/// </summary>
	private ClickScrollDirection direction;
	private float direTimer;
	private float moveStartPosition;
	private float moveStep;
	private List<PetItem> otherPetList;
	/// <summary>
	/// Set by ClicOnItem and consumed once by Close.
	/// </summary>
	private bool needUpdateAvatar;
	private enum ClickScrollDirection{None, Left, Right}
	private void Awake()
	{
		manager = new PetItemManager ();
		manager.Init ();
		otherPetList = new List<PetItem> ();
		// Paired with the RemoveHandler calls in OnDestroy.
		EventManager.RegisterHandler (ADDITEM, AddItem);
		EventManager.RegisterHandler (UPDATEITEM, UpdeteItem);
	}

	private void OnDestroy()
	{
		manager.buySuccess = null;
		manager.Clear ();
		otherPetList = null;
		EventManager.RemoveHandler (UPDATEITEM, UpdeteItem);
		EventManager.RemoveHandler (ADDITEM, AddItem);
	}

	private void Start()
	{
		InitItem ();
		TutorialManage.GetInstance ().SetUpStartTutorialPetDone ();
	}

	private void OnEnable()
	{
		EventManager.InvokeEventDelegate ("UPDATEMODELAYER", null);
	}

	public void ClickLottery()
	{
		// Counts instantiated cards, owned and unowned alike. At TOTALNUM (4) or more the lottery
		// is refused with a tip instead of switching menus.
		int HaveNum = itemMarker.GetComponentsInChildren<PetHouseItem>().Length;
		if (HaveNum >= TOTALNUM) 
		{
			TipsWindow.TipWindowArgs tipsArgs = new TipsWindow.TipWindowArgs ();
			tipsArgs.title = Localization.Get("PetAllGet");
			EventManager.InvokeEventDelegate ("INIT_TIPSWINDOW", tipsArgs, 260, null, null);
			return;
		}
		MenuController.GetInstance ().PopPanel ();
		MenuController.GetInstance ().EnterMenu ("LotteryMenu");
	}

	public void Close()
	{
		// The avatar is updated only when a card raised its click event since the last close,
		// using the icon name of the currently equipped pet.
		if (needUpdateAvatar) 
		{
			needUpdateAvatar = false;
			PetItem pet = PlayerCharacters.Instance.PlayerBag.equipmentBag.PetBag.curPet;
			if (pet != null) 
			{
				PlayerAvatar.GetInstance ().ChangePet(pet.whilteIcon);
			}
		}

		MenuController.GetInstance ().PopPanel ();
	}

	public PetHouseItem[] GetItems()
	{
		return itemMarker.GetComponentsInChildren<PetHouseItem>();
	}

	/// <summary>
	/// For each card in turn, every model mount is pushed 10000 units back along local z, card i's
	/// mount is put at (0,-100,-150), and the camera moves to the x where InitOneItem placed card i
	/// before rendering into card i's texture. The camera x uses the same (index + iOffset) *
	/// itemOffsetX formula, so it relies on child order matching creation order. For example,
	/// itemOffsetX 300, iOffset 1 and i 2 give marker x + 900.
	/// </summary>
	void Update () {
		PetHouseItem[] items = itemMarker.GetComponentsInChildren<PetHouseItem>();
		for (int i = 0, count = items.Length; i < count; ++i) 
		{
			for (int j = 0, len = items.Length; j < len; j++) 
			{
				items[j].petModelMount.transform.localPosition += new Vector3(0f,0f,-10000);
			}

			items[i].petModelMount.transform.localPosition = new Vector3(0f,-100,-150);
			itemCamera.transform.localPosition = new Vector3 (itemMarker.transform.localPosition.x + (i + iOffset) * itemOffsetX, itemOffsetY, itemMarker.transform.localPosition.z);
			itemCamera.targetTexture = items[i].renderTexture;
			itemCamera.Render ();
			for (int j = 0, len = items.Length; j < len; j++) 
			{
				if(i!=j)
					items[j].petModelMount.transform.position = new Vector3(0f,-100,-150);
			}
		}

		// Scrolling takes about half a second because the timer grows by twice deltaTime.
		// Mathf.Lerp clamps t at 1, so the bar lands exactly on moveStep and the next frame's
		// comparison ends the move.
		if (direction == ClickScrollDirection.Left) {
			if (bar.value > moveStep) {
				direTimer += Time.deltaTime * 2;
				bar.value = Mathf.Lerp (moveStartPosition, moveStep, direTimer);
			} else {
				direction = ClickScrollDirection.None;
			}
		}
		if (direction == ClickScrollDirection.Right) {
			if (bar.value < moveStep) {
				direTimer += Time.deltaTime * 2;
				bar.value = Mathf.Lerp (moveStartPosition, moveStep, direTimer);
			} else {
				direction = ClickScrollDirection.None;
			}
		}
	}

	/// <summary>
	/// Owned pets are added first and their IDs recorded. Each market entry of pet type is then
	/// resolved through the pet level table to a pet ID, skipped if owned, and otherwise added as a
	/// new PetItem built from its show level and skill group. The combined list is sorted, and each
	/// entry becomes a card, flagged as owned when its ID is in the owned set.
	/// </summary>
	private void InitItem()
	{
		List<int> itemIDs = new List<int>();
		List<PetItem> list = PlayerCharacters.Instance.PlayerBag.equipmentBag.PetBag.PetList;
		if (list != null) 
		{
			for (int i = 0, count = list.Count; i < count; i++) 
			{
				otherPetList.Add (list [i]);
				itemIDs.Add (list [i].ID);
			}
		}

		// Without the data manager or its resource container, owned pets stay in the list but no
		// cards are built.
		if (!DataManager.GetInstance ())
			return;
		if (DataManager.GetInstance ().resContainer == null)
			return;
		Dictionary<int, ResBussinessMarket> market = DataManager.GetInstance ().resContainer.GetResBussinessMarketDictionary ();
		Dictionary<int, ResPetLevel> petlevel = DataManager.GetInstance ().resContainer.GetResPetLevelDictionary ();
		Dictionary<int, ResPet> pet = DataManager.GetInstance ().resContainer.GetResPetDictionary ();
		foreach (ResBussinessMarket market1 in market.Values) 
		{
			if (market1.iItemType == (int)PKGMETA.ITEM_TYPE.ITEM_TYPE_PET) 
			{
				// The market item ID is a pet level ID, not a pet ID; both dictionary indexers
				// throw if the key is absent.
				ResPetLevel pet1 = petlevel [(int)market1.dwItemID];
				if (itemIDs.Contains (pet1.iPetID))
					continue;
				
				ResPet pet2 = pet [pet1.iPetID];
				otherPetList.Add (new PetItem (pet1.iPetID, (uint)pet1.iShowLevel, -1, 0, pet2.dwSkillGroupNum, pet2.SkillGroup));
			}
		}
		int index = 0;
		bool inbag = false;
		otherPetList.Sort ();
		foreach (PetItem item in otherPetList) 
		{
			if (itemIDs.Contains (item.ID)) 
			{
				inbag = true;
			} 
			else 
			{
				inbag = false;
			}
			InitOneItem (index, otherPetList, inbag);
			index++;
		}
	}

	/// <summary>
	/// Creates one card for list[index] under itemMarker, with its own 200x300 render texture shown
	/// on the card's UITexture. The prefab model whose name equals the pet's whilteIcon is
	/// instantiated inside the card's mount: cute pets go to ActionState without the fly animation,
	/// and flying pets go to IdleState. The mount is set recursively to layer NUM_30, and the card
	/// is placed at x = itemOffsetX * (index + indexOffset + iOffset).
	/// </summary>
	void InitOneItem(int index, List<PetItem> list, bool inBag = false, int indexOffset = 0)
	{
		PetItem pet = list [index];
		PetHouseItem item = GameObject.Instantiate (itemPrefeb) as PetHouseItem;
		item.owner = this;
		item.transform.parent = itemMarker;
		item.renderTexture = new RenderTexture (200, 300, 1);
		item.uitexture.mainTexture = item.renderTexture;
		int index1 = System.Array.FindIndex(item.models, x => x.name == pet.whilteIcon);
		GameObject model = GameObject.Instantiate(item.models[index1]) as GameObject;
		CutePet cutePet = model.GetComponent<CutePet>();
		if(cutePet!=null)
		{
			cutePet.ChangeState("ActionState");
			cutePet.useFlyAnimation = false;
		}
		else
		{
			FlyingPet flyingPet = model.GetComponent<FlyingPet>();
			if(flyingPet!=null)
			{
				flyingPet.ChangeState("IdleState");
				flyingPet.isInPetHouse = true;
			}
		}
		model.transform.parent = item.petModelMount.transform;
		model.transform.localPosition = Vector3.zero;
		model.transform.localRotation = Quaternion.identity;
		model.transform.localScale = Vector3.one;
		NGUITools.SetLayer (item.petModelMount,(int)QualityManager.UiLayerOffset.NUM_30);
		item.transform.localPosition = new Vector3 (itemOffsetX * (index + indexOffset + iOffset), 10, 0);
		item.transform.localRotation = Quaternion.identity;
		item.transform.localScale = Vector3.one;
		item.ItemOnClick += ClicOnItem;
		// Init depends on owner being assigned above because it queries owner.manager.
		item.Init (pet, inBag);
	}

	public void ClicOnItem()
	{
		needUpdateAvatar = true;
	}

	/// <summary>
	/// Re-initialises, as owned, every card whose pet seq matches a pet now in the bag, so its text
	/// and buttons reflect the bag's current copy.
	/// </summary>
	void UpdeteItem()
	{
		PetHouseItem[] items = itemMarker.GetComponentsInChildren<PetHouseItem>();
		List<PetItem> list = PlayerCharacters.Instance.PlayerBag.equipmentBag.PetBag.PetList;
		foreach(PetItem pet in list)
		{
			foreach (PetHouseItem item in items) {
				if (pet.seq == item.pet.seq) {
					item.Init (pet, true);
				}
			}
		}
	}

	void AddItem()
	{
		EventManager.InvokeEventDelegate ("ADD_PETSKILLITEM", null);
	}

	public void ClickScrollViewLeft ()
	{
		ClickScrollView (ClickScrollDirection.Left);
	}

	public void ClickScrollViewRight ()
	{
		ClickScrollView (ClickScrollDirection.Right);
	}

	/// <summary>
	/// The target is one scrollStep from the current value, clamped to 0..1. For example, value 0.8
	/// with step 0.4 gives target 1 moving right and 0.4 moving left.
	/// </summary>
	void ClickScrollView (ClickScrollDirection direction)
	{
		this.direction = direction;
		direTimer = 0;
		moveStartPosition = bar.value;
		if (direction == ClickScrollDirection.Right) {
			moveStep = Mathf.Min (moveStartPosition + scrollStep, 1f);
		}
		else if (direction == ClickScrollDirection.Left) {
			moveStep = Mathf.Max (moveStartPosition - scrollStep, 0f);
		}
	}
}
