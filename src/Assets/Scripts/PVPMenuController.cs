/*
 * Drives the PVP menu. On start it builds the ground grid from the resource table. When the list
 * is opened it asks the PVP manager for unfinished games and fills a second grid with one row per
 * player. OnEnable subscribes to the manager's info event and OnDisable unsubscribes, so the list
 * is filled only while the menu is active. Rows it creates are tracked so ExitFightingList can
 * destroy them before hiding the panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class PVPMenuControler : MonoBehaviour
{
	public GameObject fightGroundItemPrefab;
	public GameObject fightingListItemPrefab;
	public GameObject fightGroundGrid;
	public GameObject fightingListGrid;
	public UILabel notWaitTip;

	[Header("Sub Menu")]
	public GameObject fightGround;
	public MenuHasTween fighingListPanelMotion;

	internal PVPManager manager;	// ref pvp menu manager
	/// <summary>
	/// Rows added by InitFightingList; ExitFightingList empties this list and destroys each row.
	/// </summary>
	List<GameObject> fightingItemList;

	void OnEnable()
	{
        EventManager.InvokeEventDelegate(CommandEvent.MOVE_DOWN);
		DataManager.GetInstance().currentLevelMode = LevelManager.LevelMode.PVPMode;
		manager = PlayerCharacters.Instance.pvpManager;
		manager.PVPGetInfoSuccess += InitFightingList;
	}

	// Use this for initialization
	void Start ()
	{
		InitFightGround();
		fightingItemList = new List<GameObject>();
	}

	void OnDisable()
	{
		manager.PVPGetInfoSuccess -= InitFightingList;
		manager = null;
	}

	void InitFightGround()
	{
		if(DataManager.GetInstance() == null || DataManager.GetInstance().resContainer == null) {
			GameDebug.LogWarning("DataManager == null");
			return ;
		}
	
		OvResContainer resContainer = DataManager.GetInstance().resContainer;
		Dictionary<int, OvRes.ResPVPGroundItem> data = resContainer.GetResPVPGroundItemDictionary();
		int tableCount = data.Count;
		int count = 0;
		List<OvRes.ResPVPGroundItem> tableItem = new List<OvRes.ResPVPGroundItem>(2);
		for(int i=0 ; i<tableCount ; ++i) {
			// Keys are read as 1 through Count, so a key missing from that range throws. Entries
			// are grouped two per ground item: with 5 entries, items get [1,2], then [3,4], then
			// [5] alone, because the last index closes a group whatever count holds.
			OvRes.ResPVPGroundItem groundItemData = data[i + 1];
			if (count == 1 || i + 1 == tableCount) {
				tableItem.Add(groundItemData);
				count = 0;
			} else if (count == 0) {
				tableItem.Add(groundItemData);
				++count;
				continue;
			} else {
				GameDebug.LogError("Data error.");
			}
			
			GameObject groundObj = GameObject.Instantiate(fightGroundItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			groundObj.transform.parent = fightGroundGrid.transform;
			groundObj.transform.localScale = Vector3.one;

			FightGroundItem fightGroudItem = groundObj.GetComponent<FightGroundItem>();
			fightGroudItem.owner = this;
			fightGroudItem.Init(tableItem);
			// The same list instance is passed to every item and cleared here, so Init must use
			// its contents before returning.
			tableItem.Clear();
		}
		
		fightGroundGrid.GetComponent<UIGrid>().Reposition();
	}

	void InitFightingList(PKGMETA.DT_PVPGAME_TABLE[] notFinishGame, int count)
	{
		int groundId = 0;
		// Stays true only when count is zero, which shows the no-games tip.
		bool isHide = true;
		for (int i=0; i<count; ++i) {
			isHide = false;
			PKGMETA.DT_PVPGAME_TABLE playerData = notFinishGame[i];
			// Every player row of a game shares that game's bType as its ground ID.
			groundId = playerData.bType;
			foreach(PKGMETA.DT_PVPGAME_TABLE_ITEM playerItem in playerData.astPlayers) {
				GameObject list = GameObject.Instantiate(fightingListItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
				list.transform.parent = fightingListGrid.transform;
				list.transform.localScale = Vector3.one;
				FightingItem item = list.GetComponent<FightingItem>();
				item.owner = this;
				item.Init(playerItem, groundId);
				fightingItemList.Add(list);
			}
		}

		notWaitTip.gameObject.SetActive(isHide);
		fightingListGrid.GetComponent<UIGrid>().Reposition();
	}

	public void ShowFightingList()
	{
		manager.PVPGetInfoREQ();
		fighingListPanelMotion.Show();
		GameDebug.LogWarning("Show FightingList!");
   	}

	public void ExitFightingList()
	{
		GameObject tmpObj = null;
		while(fightingItemList.Count > 0) {
			tmpObj = fightingItemList[0];
			fightingItemList.Remove(tmpObj);
			GameObject.Destroy(tmpObj);
		}
		fighingListPanelMotion.Hide();
	}

	public void ExitFightGround()
	{
        EventManager.InvokeEventDelegate(CommandEvent.MOVE_UP);
		MenuController.GetInstance().ExitMenu();
	}
}
