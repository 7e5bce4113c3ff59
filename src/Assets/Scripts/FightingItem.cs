/*
 * Fills one row of the unfinished-games list. It shows a player's name and avatar, and the win
 * award of the ground that game is played on, read from that ground's resource entry.
 */
using UnityEngine;

public class FightingItem : MonoBehaviour {
	public RoleAvatarView playerAvater;
	public UILabel playerName;

	[Header("Win Award")]
	public UISprite GoldAwardSprite;
	public UISprite DiamondAwardSprite;
	public UILabel awardLabel;

	internal PVPMenuControler owner;

	public void Init(PKGMETA.DT_PVPGAME_TABLE_ITEM playerData, int groundID)
	{
		if(DataManager.GetInstance() == null || DataManager.GetInstance().resContainer == null) {
			return ;
		}
		
		OvResContainer resContainer = DataManager.GetInstance().resContainer;
		OvRes.ResPVPGroundItem groundData = resContainer.GetResPVPGroundItem(groundID);
		playerName.text = TdrHelper.ConvertTDRString(playerData.szAccName);

		// A nonzero diamond award wins. Only then are the diamond icon and amount shown; otherwise
		// the gold amount is shown, so a ground with both awards shows only diamonds.
		if(groundData.dwWinDiamondAward == 0) {
			DiamondAwardSprite.gameObject.SetActive(false);
			GoldAwardSprite.gameObject.SetActive(true);
			awardLabel.text = groundData.dwWinGoldAward.ToString();
		} else {
			DiamondAwardSprite.gameObject.SetActive(true);
			GoldAwardSprite.gameObject.SetActive(false);
			awardLabel.text = groundData.dwWinDiamondAward.ToString();
		}

		playerAvater.url = TdrHelper.ConvertTDRString(playerData.szPic);
		playerAvater.isPlayer = false;
		playerAvater.avatarAssigned = false;
		playerAvater.DownloadImg();
	}
}
