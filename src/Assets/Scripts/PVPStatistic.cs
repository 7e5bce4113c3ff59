/*
 * Shows the result screen after a PVP game. Start subscribes to the manager's win, loss and
 * not-finished events and sends an end-game request. A win or loss shows the victory panel with
 * both players' avatars, names and scores, and a win also shows the ground's award. When the
 * opponent has not finished, the waiting panel is shown and the request is sent again after
 * delayTime seconds, so the screen polls until a win or loss arrives. OnDisable detaches the
 * handlers and drops the manager reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PVPStatistic : MonoBehaviour
{
	/// <summary>
	/// One panel serves both win and loss; the handler that runs decides its sprites and whether
	/// the award shows.
	/// </summary>
	public StatisticItem victory;
	public StatisticItem waitOther;

	[Serializable]
	public class StatisticItem
	{
		public GameObject itemObject;
		
		[Header("Self Player")]
		public GameObject selfPlayer;
		public RoleAvatarView selfAvater;
		public UILabel selfName;
		public UILabel selfScore;

		[Header("Other Player")]
		public GameObject otherPlayer;
		public RoleAvatarView otherAvater;
		public UILabel otherName;
		public UILabel otherScore;
		public UISprite girlsSprite;
		public UISprite winSprite;
		public UISprite failureSprite;
		public UILabel waitTip;

		[Header("Win award")]
		public GameObject awardObj;
		public UISprite awardTypeGold;
		public UISprite awardTypeDiamond;
		public UILabel number;
	}

	private PVPManager pvpManager;
	/// <summary>
	/// Seconds to wait before repeating the end-game request while the opponent is unfinished.
	/// </summary>
	public float delayTime = 2f;

	void Start()
	{
		// Without a manager nothing is subscribed or requested, and OnDisable skips detaching
		// because pvpManager stays null.
		if(PlayerCharacters.Instance == null || PlayerCharacters.Instance.pvpManager == null) {
			return ;
		}
		pvpManager = PlayerCharacters.Instance.pvpManager;
		pvpManager.PVPChallengeSuccess += PVPChallengeSuccess;
		pvpManager.PVPChallengeFail += PVPChallengeFail;
		pvpManager.PVPChallengeUnDone += PVPChallengeWaitOther;
		
		pvpManager.PVPEndGameREQ();
	}

	void OnDisable()
	{
		StopCoroutine("REQPVPEndGame");
		if(pvpManager != null) {
			pvpManager.PVPChallengeSuccess -= PVPChallengeSuccess;
			pvpManager.PVPChallengeFail -= PVPChallengeFail;
			pvpManager.PVPChallengeUnDone -= PVPChallengeWaitOther;
			pvpManager = null;
		}
	}

	public void PVPChallengeSuccess(PKGMETA.DT_PVPGAME_TABLE data)
	{
		waitOther.itemObject.SetActive(false);
		victory.itemObject.SetActive(true);
		victory.winSprite.gameObject.SetActive(true);
		victory.failureSprite.gameObject.SetActive(false);
		victory.waitTip.gameObject.SetActive(false);
		victory.awardObj.gameObject.SetActive(true);
		victory.girlsSprite.spriteName = "renwu_01";
		
		// Win styling: the local player's labels get the gold-coloured outline and the opponent's
		// get the cyan one. PVPChallengeFail swaps the two colours.
		victory.selfName.effectStyle = UILabel.Effect.Outline;
		victory.selfName.effectDistance = new Vector2(0.5f, 0.5f);
		victory.selfName.effectColor = new Color(0.996f, 0.78f, 0.16f);
		victory.selfScore.effectStyle = UILabel.Effect.Outline;
		victory.selfScore.effectDistance = new Vector2(0.5f, 0.5f);
		victory.selfScore.effectColor = new Color(0.996f, 0.78f, 0.16f);
		victory.otherName.effectStyle = UILabel.Effect.Outline;
		victory.otherName.effectDistance = new Vector2(0.5f, 0.5f);
		victory.otherName.effectColor = new Color(0.294f, 0.9f, 1.0f);
		victory.otherScore.effectStyle = UILabel.Effect.Outline;
		victory.otherScore.effectDistance = new Vector2(0.5f, 0.5f);
		victory.otherScore.effectColor = new Color(0.294f, 0.9f, 1.0f);

		// The second player entry is treated as the opponent. The ground award is filled in only
		// on a win.
		InitPlayerInfo(data.astPlayers[1]);
		InitGroundInfo(data.bType);
	}

	public void PVPChallengeFail(PKGMETA.DT_PVPGAME_TABLE data)
	{
		waitOther.itemObject.SetActive(false);
		victory.itemObject.SetActive(true);
		victory.winSprite.gameObject.SetActive(false);
		victory.failureSprite.gameObject.SetActive(true);
		victory.waitTip.gameObject.SetActive(false);
		// A loss hides the award, so InitGroundInfo is not called here.
		victory.awardObj.gameObject.SetActive(false);
		victory.girlsSprite.spriteName = "renwu_03";

		victory.selfName.effectStyle = UILabel.Effect.Outline;
		victory.selfName.effectDistance = new Vector2(0.5f, 0.5f);
		victory.selfName.effectColor = new Color(0.294f, 0.9f, 1.0f);
		victory.selfScore.effectStyle = UILabel.Effect.Outline;
		victory.selfScore.effectDistance = new Vector2(0.5f, 0.5f);
		victory.selfScore.effectColor = new Color(0.294f, 0.9f, 1.0f);
		victory.otherName.effectStyle = UILabel.Effect.Outline;
		victory.otherName.effectDistance = new Vector2(0.5f, 0.5f);
		victory.otherName.effectColor = new Color(0.996f, 0.78f, 0.16f);
		victory.otherScore.effectStyle = UILabel.Effect.Outline;
		victory.otherScore.effectDistance = new Vector2(0.5f, 0.5f);
		victory.otherScore.effectColor = new Color(0.996f, 0.78f, 0.16f);

		InitPlayerInfo(data.astPlayers[1]);
	}

	public void PVPChallengeWaitOther(PKGMETA.DT_PVPGAME_TABLE data)
	{
		victory.itemObject.SetActive(false);
		// The wait tip lives in the victory item but is toggled here along with the waiting panel.
		victory.waitTip.gameObject.SetActive(true);
		waitOther.itemObject.SetActive(true);

		waitOther.selfAvater.url = PlayerCharacters.Instance.RoleAvatarUrl;
		waitOther.selfAvater.isPlayer = true;
		waitOther.selfAvater.avatarAssigned = false;
		waitOther.selfAvater.DownloadImg();
		waitOther.selfName.text = PlayerCharacters.Instance.RoleName;
		waitOther.otherAvater.url = TdrHelper.ConvertTDRString(data.astPlayers[1].szPic);
		waitOther.otherAvater.isPlayer = false;
		waitOther.otherAvater.avatarAssigned = false;
		waitOther.otherAvater.DownloadImg();
		waitOther.otherName.text = TdrHelper.ConvertTDRString(data.astPlayers[1].szAccName);

		// Each not-finished reply starts another delayed request, and this goes on until a win or
		// loss reply arrives. If OnDisable has cleared pvpManager, a pending wait ends without
		// sending a request.
		StartCoroutine(REQPVPEndGame(delayTime));
	}

	void InitPlayerInfo(PKGMETA.DT_PVPGAME_TABLE_ITEM playerData)
	{
		victory.selfAvater.url = PlayerCharacters.Instance.RoleAvatarUrl;
		victory.selfAvater.isPlayer = true;
		victory.selfAvater.avatarAssigned = false;
		victory.selfAvater.DownloadImg();
		victory.selfName.text = PlayerCharacters.Instance.RoleName;
		// The local score comes from the manager's record of the finished ground; the opponent's
		// comes from the server entry.
		victory.selfScore.text = pvpManager.groundDone.score.ToString();

		victory.otherAvater.url = TdrHelper.ConvertTDRString(playerData.szPic);
		victory.otherAvater.isPlayer = false;
		victory.otherAvater.avatarAssigned = false;
		victory.otherAvater.DownloadImg();
		victory.otherName.text = TdrHelper.ConvertTDRString(playerData.szAccName);
		victory.otherScore.text = playerData.dwScore.ToString();
	}

	void InitGroundInfo(int groundID)
	{
		OvResContainer resContainer = DataManager.GetInstance().resContainer;
		OvRes.ResPVPGroundItem groundData = resContainer.GetResPVPGroundItem((int)groundID);
		// Same rule as the menu rows: a nonzero diamond award hides the gold icon and shows only
		// the diamond amount.
		if(groundData.dwWinDiamondAward == 0) {
			victory.awardTypeGold.gameObject.SetActive(true);
			victory.awardTypeDiamond.gameObject.SetActive(false);
			victory.number.text = groundData.dwWinGoldAward.ToString();
		} else {
			victory.awardTypeGold.gameObject.SetActive(false);
			victory.awardTypeDiamond.gameObject.SetActive(true);
			victory.number.text = groundData.dwWinDiamondAward.ToString();
		}
   	}

	public void ClickOk()
	{
		Loader.LoadScene("MainMenu");
	}

	public void ClickShare()
	{ 
	}

	IEnumerator REQPVPEndGame(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		// Guards against OnDisable clearing the manager during the wait.
		if (pvpManager != null) { 
			pvpManager.PVPEndGameREQ();
		}
	} 

}
