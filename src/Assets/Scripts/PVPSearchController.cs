/*
 * Runs the matchmaking screen. Start sends a match request and shows the local player and the
 * chosen ground's award. The match-success event then fills in the opponent and, after waitTime
 * seconds, loads a random scene from the config's start group. The subscription made in Start is
 * removed in OnDisable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PVPSearchController : MonoBehaviour
{
	public PlayerItem searchPlayer;
	[Serializable]
	public class PlayerItem
	{
		[Header("Self")]
		public RoleAvatarView selfAvater;
		public UILabel selfName;
		
		[Header("Other")]
		public RoleAvatarView otherAvater;
		public UILabel otherName;

		[Header("Award")]
		public UISprite gold;
		public UISprite diamond;
		public UILabel number;

	}

	private PVPManager pvpManager;
	/// <summary>
	/// Seconds between the opponent appearing and the scene load.
	/// </summary>
	public float waitTime = 2;

	void Start()
	{
		pvpManager = PlayerCharacters.Instance.pvpManager;
		pvpManager.IsFromPVPMenu = false;
		pvpManager.PVPStartMatchSuccess += PVPStartMatchSuccess;
		// The handler is attached before the request is sent, so the success event already has a
		// listener when the reply comes.
		pvpManager.PVPStartMatchREQ();
		InitPlayerInfo();
	}

	void InitPlayerInfo()
	{
		searchPlayer.selfAvater.url = PlayerCharacters.Instance.RoleAvatarUrl;
		searchPlayer.selfAvater.isPlayer = true;
		searchPlayer.selfAvater.avatarAssigned = false;
		searchPlayer.selfAvater.DownloadImg();
		searchPlayer.selfName.text = PlayerCharacters.Instance.RoleName;
		// A nonzero diamond award shows only diamonds; otherwise the gold icon and gold amount are
		// shown.
		if(pvpManager.startGroundData.awardDiamond == 0) {
			searchPlayer.gold.gameObject.SetActive(true);
			searchPlayer.diamond.gameObject.SetActive(false);
			searchPlayer.number.text = pvpManager.startGroundData.awardGold.ToString();
		} else {
			searchPlayer.gold.gameObject.SetActive(false);
			searchPlayer.diamond.gameObject.SetActive(true);
			searchPlayer.number.text = pvpManager.startGroundData.awardDiamond.ToString();
		}
	}

	void OnDisable()
	{
		pvpManager.PVPStartMatchSuccess -= PVPStartMatchSuccess;
	}

	public void PVPStartMatchSuccess(string otherName, string otherPicUrl)
	{
		searchPlayer.otherAvater.url = otherPicUrl;
		searchPlayer.otherAvater.isPlayer = false;
		searchPlayer.otherAvater.avatarAssigned = false;
		searchPlayer.otherAvater.DownloadImg();
		searchPlayer.otherName.text = otherName;

		// Called right away rather than when the avatar download completes, so the delay starts as
		// soon as the opponent is shown.
		OtherPlayerDownLoadImgDone(true);
	}

	public void OtherPlayerDownLoadImgDone(bool isSuccess)
	{
		StartCoroutine(WaitTimeLoadLevel(waitTime));
	}

	IEnumerator WaitTimeLoadLevel(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		LoadLevel();
  	}

	void LoadLevel()
	{
		LevelConfig config = Resources.Load<LevelConfig>("LevelConfig");
		List<string> levelList = config.GetSceneListInGroup(config.startGroupName);
		if(levelList == null || levelList.Count == 0) {
			GameDebug.LogError("Invalid start group");
			return;
		}
		
		DataManager.GetInstance().menuMemento = null;
		// The integer overload excludes the upper bound: with 3 scenes, index is 0, 1 or 2.
		int index = UnityEngine.Random.Range(0, levelList.Count);
		string levelName = levelList[index];
		Loader.LoadScene(levelName);
		if (DataManager.GetInstance() != null) { 
			DataManager.GetInstance().currentLevelMode = LevelManager.LevelMode.PVPMode;
		}
	}
}
