/*
 * Drives the pet upgrade panel. It shows the pet's model through a camera rendering into a
 * texture, plus its level, upgrade cost, skill text, coloured name and stars, and it sends upgrade
 * requests. Awake sets the static instance and the render texture. OnEnable and OnDisable bind
 * Result to the upgrade response only while the panel is active. Init loads the model and calls
 * RefreshDetail, and Result calls RefreshDetail again with the upgraded pet so the panel redraws
 * after each success.
 */
using UnityEngine;
using OvRes;
using PKGMETA;

public class PetUpgradeController : MonoBehaviour
{	
	public const string NAME = "PetUpgrade";
	
	public UILabel petName;
	public UILabel level;
	public UIButton updateButton;
	public UILabel buttonLable;
	public UILabel skillDesc;
	public UILabel skillEffect;
	public Camera petCamare;
	public UITexture uiTexture;
	RenderTexture renderTexture;
	public UIProgressBar progress;
	
	public GameObject petModelMount;
	
	public ParticleSystem upgradeFX;

	public GameObject[] models;

	public GameObject[] stars;
	public GameObject[] starbgs;

	public UISprite[] materialsIcon;
	public UILabel[] materialsNum;
	
	PetItem pet;
	
	/// <summary>
	/// Awake sets this to the panel that woke most recently. When none exists, GetInstance logs an
	/// error and still returns null.
	/// </summary>
	static PetUpgradeController instance;
	public static PetUpgradeController GetInstance()
	{
		if (instance == null)
		{
			Debug.LogError("can not find PetUpgradeController");
		}
		return instance;
	}
	
	void Awake()
	{
		instance = this;
		// A 300x300 target with a depth buffer: the camera draws into it and the UITexture
		// displays it. OnDestroy releases it.
		renderTexture = new RenderTexture(300, 300, 1);
		uiTexture.mainTexture = renderTexture;
		petCamare.targetTexture = renderTexture;
	}

	void OnDestroy()
	{
		renderTexture.DiscardContents();
		renderTexture.Release();
	}

	void OnEnable()
	{
		NetworkManager.Instance.AddMsgReceiver((ushort)PKG_ID.SC_PKG_PET_UPGRADE_RSP, Result);
	}
	
	void OnDisable()
	{
		NetworkManager.Instance.RemoveMsgReceiver((ushort)PKG_ID.SC_PKG_PET_UPGRADE_RSP, Result);
	}

	public void Init(PetItem petitem)
	{
		pet = petitem;
		// Old models are destroyed first, so repeated Init calls leave a single model under the
		// mount.
		foreach (Transform next in petModelMount.transform)
		{
			Destroy(next.gameObject);
		}

		// models must contain an entry named pet.whilteIcon; otherwise FindIndex returns -1 and
		// the indexing throws.
		int index = System.Array.FindIndex(models, x => x.name == pet.whilteIcon);
		GameObject obj = Instantiate(models[index]) as GameObject;
		obj.transform.parent = petModelMount.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;

		// Sets layer 31 on the mount and everything under it, including the new model.
		NGUITools.SetLayer(petModelMount, 31);
		RefreshDetail(pet);
		if (obj.GetComponent<CutePet>() != null)
		{
			obj.GetComponent<CutePet>().ChangeState("ActionState");
			obj.GetComponent<CutePet>().useFlyAnimation = false;
		}
	}
	
	public void RefreshDetail(PetItem petitem)
	{
		pet = petitem;
		petName.text = pet.itemName;

		// NGUI colour codes show the current level in yellow and "/max" in white.
		level.text = "[FFFF00]" + pet.Level.ToString() + "[FFFFFF]/" + pet.maxLevel;
		// Fraction of max level; for example, level 15 of 60 gives 0.25. The float multiply avoids
		// integer division.
		progress.value = pet.Level * 1.0f / pet.maxLevel;

        // At max level the button turns grey and its collider is disabled so it cannot be clicked.
        // The cost icon and count are hidden.
        if (pet.Level >= pet.maxLevel)
        {
            updateButton.normalSprite = "button_default_gary";
            updateButton.GetComponent<BoxCollider>().enabled = false;
            buttonLable.color = new Color(102 / 255.0f, 102 / 255.0f, 102 / 255.0f);
            buttonLable.text = "已满级";
            NGUITools.SetActive(materialsIcon[0].gameObject, false);
            NGUITools.SetActive(materialsNum[0].gameObject, false);
        }
        else
        {
            updateButton.normalSprite = "upgrade";
            updateButton.GetComponent<BoxCollider>().enabled = true;
            buttonLable.color = new Color(1, 1, 1);
            buttonLable.text = "升级";
            NGUITools.SetActive(materialsIcon[0].gameObject, true);
            NGUITools.SetActive(materialsNum[0].gameObject, true);

            ResPetLevel petlevelres = DataManager.GetInstance().resContainer.GetResPetLevel(pet.levelID);
            if (petlevelres != null)
            {
                // A level row with zero gold cost shows its diamond cost; any other row shows
                // gold.
                if (petlevelres.dwUpgradeGold == 0)
                {
                    materialsIcon[0].spriteName = "button_icon_zuanshi";
                    materialsNum[0].text = petlevelres.dwUpgradeDiamond.ToString();
                }
                else
                {
                    materialsIcon[0].spriteName = "button_icon_gold";
                    materialsNum[0].text = petlevelres.dwUpgradeGold.ToString();
                }
            }
        }

        ResPetSkill skillres = DataManager.GetInstance().resContainer.GetResPetSkill((int)pet.skillIDs[0]);
        // Skill level rows run consecutively from dwStartID, so level L reads row dwStartID + L -
        // 1; for example, start 500 at level 3 reads 502. The first skill and that row must exist.
        ResPetSkillLevel skillLevelres = DataManager.GetInstance().resContainer.GetResPetSkillLevel((int)(pet.Level + skillres.dwStartID) - 1);

        skillDesc.text = TdrHelper.ConvertTDRString(skillres.szDesc);
        skillEffect.text = TdrHelper.ConvertTDRString(skillLevelres.szDesc);

		// SetName overwrites the plain name set above with a coloured one.
		SetName ();
		SetStar ();
	}
	
	public void ClickUpgrad()
	{
		// Upgrades the pet shown here. Nothing is sent when sendPkg is null.
		PKGMETA.CSPkg package = NetworkManager.Instance.sendPkg;
		if (package != null)
		{
			package.stHead.wMsgID = (ushort)PKGMETA.PKG_ID.CS_PKG_PET_UPGRADE_REQ;
			package.stBody.stPetUpgradeReq = new PKGMETA.CS_PKG_PET_UPGRADE_REQ();
			package.stBody.stPetUpgradeReq.dwSeq = (uint)pet.seq;
			
			NetworkTimeOutManager.TimeoutMessage timeoutMessage = new NetworkTimeOutManager.TimeoutMessage();
			timeoutMessage.maxWaitTime = 10.0f;
			timeoutMessage.receiveMessageId = (ushort)PKGMETA.PKG_ID.SC_PKG_PET_UPGRADE_RSP;
			timeoutMessage.receiveTimeOut = () => {
				TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
				args.title = Localization.Get("CommunicateTimeOut");
				EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 260, null, null);
			};
			NetworkManager.Instance.SendPackage(timeoutMessage);
		}
	}
	
	private bool Result(PKGMETA.SCPkg pkg)
	{
		// Reads the stPetUpgradeRsp body, while PetItemManager.Result reads stPetUpgradeRspNew.
		if (pkg.stBody.stPetUpgradeRsp.iRet == 0)
		{
			PKGMETA.DT_PET newpet = pkg.stBody.stPetUpgradeRsp.stItem.stItem.stPetItem;
			
			// Display item built from the server's pet data. Its seq is set before RefreshDetail
			// uses it.
			PetItem updatePet = new PetItem(newpet.iPetID, (uint)newpet.iPetLevel, -1, 0, 0);
			PlayerCharacters.Instance.PlayerBag.AddItem(newpet);
			PlayerCharacters.Instance.PlayerBag.RoleDiamond = pkg.stBody.stPetUpgradeRsp.dwDiamond;
			PlayerCharacters.Instance.PlayerBag.RoleMoney = pkg.stBody.stPetUpgradeRsp.dwGold;
			updatePet.seq = (int)newpet.dwSeq;

			upgradeFX.Play();

			RefreshDetail(updatePet);
			
			if (UISoundManager.GetInstance())
			{
				UISoundManager.GetInstance().PlayPetUpgrade();
			}
			
			PlayerCharacters.Instance.PlayerBag.SetItem(newpet);
			
			EventManager.InvokeEventDelegate("UpdateItem");
			
			return true;
		}
		else
		{
			ErrorMsgHandler.HandleErrorMsg(pkg.stBody.stPetUpgradeRsp.iRet);
		}
		
		// Returns true only on success. Errors go to ErrorMsgHandler and return false.
		return false;
	}

	private void SetName()
	{
		// Grades not listed keep the plain name set by RefreshDetail.
		switch (pet.gradeColor)
		{
		case BaseEquipmentItem.GradeColor.White_Grade:
			petName.text = pet.itemName;
			break;
		case BaseEquipmentItem.GradeColor.Green_Grade:
			petName.text = "[6CFF00]" + pet.itemName;
			break;
		case BaseEquipmentItem.GradeColor.Blue_Grade:
		case BaseEquipmentItem.GradeColor.Blue_Grade1:
		case BaseEquipmentItem.GradeColor.Blue_Grade2:
		case BaseEquipmentItem.GradeColor.Blue_Grade3:
			petName.text = "[00AEFF]" + pet.itemName;
			break;
		case BaseEquipmentItem.GradeColor.Purple_Grade:
		case BaseEquipmentItem.GradeColor.Purple_Grade1:
		case BaseEquipmentItem.GradeColor.Purple_Grade2:
		case BaseEquipmentItem.GradeColor.Purple_Grade3:
			petName.text = "[BF2695]" + pet.itemName;
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Hides every star, then shows the first star-count stars and activates background slots from
	/// index star upward. This requires star to be at most stars.Length.
	/// </summary>
	private void SetStar()
	{
		int star = pet.GetItemGradeStar ();
		for (int i = 0; i < stars.Length; i++)
		{
			stars [i].gameObject.SetActive (false);
		}
        for (int i = 0; i < star; i++)
		{
			stars [i].gameObject.SetActive (true);
		}
        for (int i = star; i < starbgs.Length; i++)
        {
            starbgs[i].SetActive(true);
        }
	}
}
