/*
 * Shows a social profile for a friend or for the player. Assigning RoleInfoData fills the
 * equipment slots, labels and avatar picture, then on the next frame dresses a 3D player avatar in
 * the shown equipment. A camera renders that avatar into a render texture created in Start, shown
 * on avatarCanva and released in OnDestroy. OnEnable refreshes the player's own friend-list entry
 * with live stats. OnDisable puts the player's own equipment back on the avatar when the menu
 * scene is active. The Click methods open detail views for whatever SetInfoNewGrowth stored.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class RoleinfoMenuSNS : MonoBehaviour
{
    /// <summary>
    /// One profile slot: each setter stores the item and writes its icon and current/max level, or
    /// clears both when given null.
    /// </summary>
    [Serializable]
    public class EquipmentInfo
    {
        public UISprite icon;
        public UILabel level;

        private BaseEquipmentItem itemData;
        private Growth.Hero hero;
        private Growth.Equipment equipment;
        
        private enum Type
        {
            hero,
            equipment,
            pet
        }

        public BaseEquipmentItem ItemData
        {
            set
            {
                itemData = value;

                if (itemData != null)
                {
                    icon.spriteName = itemData.iconName;
                    // E.g. level 7 with maxLevel 20 reads 7/20.
                    level.text = itemData.Level.ToString() + "/" + itemData.maxLevel;
                }
                else
                {
                    icon.spriteName = string.Empty;
                    level.text = string.Empty;
                }
            }
        }

        public Growth.Hero Hero
        {
            set
            {
                hero = value;

                if (value != null)
                {
                    icon.spriteName = hero.iconSpriteName;
                    level.text = hero.CurrentLevel + "/" + hero.maxLevel;
                }
                else
                {
                    icon.spriteName = string.Empty;
                    level.text = string.Empty;
                }
            }
        }

        public Growth.Equipment Equipment
        {
            set
            {
                equipment = value;

                if (value != null)
                {
                    icon.spriteName = equipment.iconSpriteName;
                    level.text = equipment.CurrentLevel + "/" + equipment.maxLevel;
                }
                else
                {
                    icon.spriteName = string.Empty;
                    level.text = string.Empty;
                }
            }
        }
    };

    public Camera avatarCamera;
    public UITexture avatarCanva;

    public EquipmentInfo heroInfo;
    public EquipmentInfo mountInfo;
    public EquipmentInfo weaponInfo;
    public EquipmentInfo ornamentInfo;
    public EquipmentInfo petInfo;

    public RoleAvatarView roleAvatarView;
    public UISprite titleIcon;
    public UILabel roleName;
    public UILabel fightAbility;
    public UILabel level;
    public UILabel endlessLevelScore;
    public UILabel currentStoryID;
    public UILabel currentStoryID_H;
    public UILabel goldNum;
    public UILabel silverNum;
    public UILabel copperNum;

    public GameObject dependMoudle;

    private PlayerAvatar playerAvatarCache;

    /// <summary>
    /// Resolves the avatar lazily and caches it until OnDisable clears the cache. If none is found
    /// after invalidating, dependMoudle is activated and the lookup retried, then the pet manager
    /// instance is invalidated.
    /// </summary>
    private PlayerAvatar PlayerAvatar
    {
        get
        {
            if (playerAvatarCache == null)
            {
                PlayerAvatar.InvalidInstance();
                playerAvatarCache = PlayerAvatar.GetInstance();

                if (playerAvatarCache == null)
                {
                    dependMoudle.SetActive(true);
                    playerAvatarCache = PlayerAvatar.GetInstance();
                    PetManager.InvalidInstance();
                }
            }
            return playerAvatarCache;
        }
    }

    private Growth.Hero hero;
    private Growth.Weapon weapon;
    private Growth.Mount mount;
    private Growth.Ornament ornament;
    private PetItem petItem;

    /// <summary>
    /// Write-only; every assignment repaints the whole panel through SetInfoNewGrowth.
    /// </summary>
    public FriendInforData RoleInfoData
    {
        set
        {
            SetInfoNewGrowth(value);
        }
    }

    public void Start()
    {
        // A 568 by 320 colour buffer with a 16-bit depth buffer; the camera draws into it and the
        // UI texture shows the same texture.
        RenderTexture avatarTex = new RenderTexture(568, 320, 16);
        this.avatarCamera.targetTexture = avatarTex;
        this.avatarCanva.mainTexture = avatarTex;
    }

    void OnDestroy()
    {
        // Release frees the texture's GPU resources after its contents are discarded.
        var tex = avatarCamera.targetTexture;
        if (tex != null)
        {
            tex.DiscardContents();
            tex.Release();
        }
    }

    void OnEnable()
    {
        // isPlayer starts false and becomes true only if a friend entry carries the player's own
        // uin. SetInfoNewGrowth overwrites it from isConvertFromPlayer, so whichever runs later
        // decides.
        roleAvatarView.avatarAssigned = false;
        PlayerCharacters pc = PlayerCharacters.Instance;
        this.roleAvatarView.isPlayer = false;
        foreach (FriendInforData friendInforData in pc.Friends)
        {
            if (friendInforData.uin == PlayerCharacters.Instance.RoleullUin)
            {
                this.roleAvatarView.isPlayer = true;
                // The player's own entry gets current scores, times, level, distance and story
                // progress, so a later RoleInfoData assignment shows live values.
                friendInforData.curWeekMaxScore = pc.CurWeekMaxScore;
                friendInforData.curWeekTime = pc.CurWeekTime;
                friendInforData.lastWeekMaxScore = pc.LastWeekMaxScore;
                friendInforData.lastWeekTime = pc.LastWeekTime;
                friendInforData.level = pc.RoleLevel;
                friendInforData.roleMaxDistance = pc.RoleMaxDistance;
                friendInforData.historyMaxScore = pc.HistoryMaxScore;
                friendInforData.dwMapCurChapterId = DataManager.GetInstance().storyModeManager.CurrentMaxLevelID;
                friendInforData.dwMapCurChapterId_H =  DataManager.GetInstance().storyModeManager.HeroModeMaxLevelID;
            }
        }
    }

    void OnDisable()
    {
        // SystemException and its subclasses are logged instead of propagating out of OnDisable.
        try
        {
            PlayerAvatar.InvalidInstance();
            PetManager.InvalidInstance();
            // The avatar is restored only when the MenuScene object exists and is active in the
            // hierarchy.
            if (ObjectStorage.Instance && ObjectStorage.Instance.GetObject("MenuScene") && ObjectStorage.Instance.GetObject("MenuScene").activeInHierarchy)
            {
                // Runs while playerAvatarCache is still set, so it acts on the cached avatar if
                // one was resolved.
                resetAvatar();
            }
            playerAvatarCache = null;
            petItem = null;
            dependMoudle.SetActive(false);
        }
        catch (SystemException ex)
        {
            GameDebug.LogException(ex);
        }
    }

    /// <summary>
    /// Dresses the avatar in the player's current pet, knight, mount, weapon and ornament; with no
    /// current pet, the pet is removed.
    /// </summary>
    void resetAvatar()
    {
        if (PlayerCharacters.Instance.PlayerBag.equipmentBag.PetBag.curPet != null)
        {
            PlayerAvatar.ChangePet(PlayerCharacters.Instance.PlayerBag.equipmentBag.PetBag.curPet.whilteIcon);
        }
        else
        {
            PlayerAvatar.RemovePet();
        }

        PlayerAvatar.ChangeKnight(Growth.PlayerBagManager.GetInstance().currentHero.modelName);
        PlayerAvatar.ChangeMount(Growth.PlayerBagManager.GetInstance().currentMount.modelName);
        PlayerAvatar.ChangeWeapon(Growth.PlayerBagManager.GetInstance().currentWeapon.modelName);
        PlayerAvatar.ChangeAccessory(Growth.PlayerBagManager.GetInstance().currentOrnament.modelName);
    }

    public void ClickHero()
    {
        if (hero != null)
        {
            NewDetailView.ShowHeroDetail(hero);
        }
    }

    /// <summary>
    /// Mount, weapon and ornament are passed as Growth.Equipment to the shared equipment detail
    /// view; each click does nothing while its slot is empty.
    /// </summary>
    public void ClickMount()
    {
        if (mount != null)
        {
            NewDetailView.ShowEquipmentDetail((Growth.Equipment)mount);
        }
    }

    public void ClickWeapon()
    {
        if (weapon != null)
        {
            NewDetailView.ShowEquipmentDetail((Growth.Equipment)weapon);
        }
    }

    public void ClickOrnament()
    {
        if (ornament != null)
        {
            NewDetailView.ShowEquipmentDetail((Growth.Equipment)ornament);
        }
    }

    public void ClickPet()
    {
        if (petItem != null)
        {
            // The panel is pushed first so GetPanel can return it for initialisation.
            MenuController.GetInstance().PushPanel("PetDetailPanel", MenuController.PanelMode.Modal);
            GameObject panel = MenuController.GetInstance().GetPanel("PetDetailPanel");
            PetDetail petInfo = panel.GetComponent<PetDetail>();
            petInfo.Init(petItem);
        }
    }

    void ShowItemDetail(object obj)
    {
        if (obj is Growth.Hero)
        {

        }
        else if (obj is Growth.Equipment)
        {

        }
        else if (obj is PetItem)
        {

        }
    }

    /// <summary>
    /// Uses the menu state manager when present. Without it, pets open the pet detail panel and
    /// other items open the item detail view, both modal.
    /// </summary>
    void ShowItemDetail(BaseEquipmentItem item)
    {
        MenuStateManager stateManager = MenuStateManager.GetInstance();
        if (stateManager != null)
        {
            stateManager.ShowItemDetailPanel(item, true);
        }
        else if (item.itemType == ItemSystem.ItemType.IT_PET)
        {
            MenuController.GetInstance().PushPanel("PetDetailPanel", MenuController.PanelMode.Modal);
            GameObject panel = MenuController.GetInstance().GetPanel("PetDetailPanel");
            PetDetail petInfo = panel.GetComponent<PetDetail>();
            petInfo.Init(item);
        }
        else
        {
            MenuController.GetInstance().PushPanel("ItemDetailView", MenuController.PanelMode.Modal);
            GameObject panel = MenuController.GetInstance().GetPanel("ItemDetailView");
            ItemDetailView itemDetail = panel.GetComponent<ItemDetailView>();
            itemDetail.SetItemDetail(item, true);
        }
    }

    void SetInfoNewGrowth(FriendInforData roleInfoData)
    {
        if (roleInfoData.isConvertFromPlayer)
        {
            roleAvatarView.isPlayer = true;
        }
        else
        {
            roleAvatarView.isPlayer = false;
        }

        hero = roleInfoData.hero;
        heroInfo.Hero = hero;

        weapon = roleInfoData.weapon;
        weaponInfo.Equipment = weapon;

        mount = roleInfoData.mount;
        mountInfo.Equipment = mount;

        ornament = roleInfoData.ornament;
        ornamentInfo.Equipment = ornament;

        // The pet slot is cleared first, so a profile without a valid pet never keeps the previous
        // profile's pet.
        petItem = null;
        petInfo.ItemData = null;
        if (PlayerEquipmentBag.petMap.ContainsKey(roleInfoData.iPetId))
        {
            // The level key is the pet's startID plus its level minus one, e.g. startID 100 at
            // level 5 gives 104; the pet is built only if petLevelMap has that key.
            int petLevel = PlayerEquipmentBag.petMap[roleInfoData.iPetId].startID + roleInfoData.wPetLvl - 1;
            if (PlayerEquipmentBag.petLevelMap.ContainsKey(petLevel))
            {
                petItem = new PetItem(roleInfoData.iPetId, (uint)roleInfoData.wPetLvl, -1, 0u, 0u, null);
                // The slot shows only a pet with at least one skill, but petItem stays set either
                // way, so ClickPet and the avatar still use it.
                if (petItem.skillIDs.Count > 0)
                {
                    petInfo.ItemData = petItem;
                }
            }
        }
        else
        {
            petInfo.ItemData = null;
        }

        titleIcon.spriteName = KnightInstituteController.GetTitleSprite(roleInfoData.dwTitleId);

        roleName.text = roleInfoData.name;
        roleAvatarView.url = roleInfoData.avatarUrl;
        // Starts loading the profile picture from avatarUrl.
        roleAvatarView.DownloadImg();

        fightAbility.text = roleInfoData.FightAbility.ToString();
        level.text = roleInfoData.level.ToString();
        endlessLevelScore.text = roleInfoData.historyMaxScore.ToString();
        // A stored 10000 is shown as 0; any other id is shown plus one, e.g. 9 reads 10.
        currentStoryID.text = (roleInfoData.dwMapCurChapterId == 10000) ? "0" : (roleInfoData.dwMapCurChapterId + 1).ToString();
        currentStoryID_H.text = (roleInfoData.dwMapCurChapterId_H == 10000) ? "0" : (roleInfoData.dwMapCurChapterId_H + 1).ToString();
        // Prize counts are prefixed with X, e.g. X3.
        goldNum.text = "X" + roleInfoData.wGoldPrizeNum.ToString();
        silverNum.text = "X" + roleInfoData.wSilverPrizeNum.ToString();
        copperNum.text = "X" + roleInfoData.wCopperPrizeNum.ToString();

        StartCoroutine(ChangdeAvatar());
    }

    /// <summary>
    /// Waits one frame, then always sets or removes the pet. Knight, mount, weapon and ornament
    /// change only when present, so empty slots keep the previously shown model.
    /// </summary>
    IEnumerator ChangdeAvatar()
    {
        yield return null;
        if (petItem != null)
        {
            PlayerAvatar.ChangePet(petItem.whilteIcon);
        }
        else
        {
            PlayerAvatar.RemovePet();
        }

        if (hero != null)
        {
            PlayerAvatar.ChangeKnight(hero.modelName);
        }

        if (mount != null)
        {
            PlayerAvatar.ChangeMount(mount.modelName);
        }

        if (weapon != null)
        {
            PlayerAvatar.ChangeWeapon(weapon.modelName);
        }

        if (ornament != null)
        {
            PlayerAvatar.ChangeAccessory(ornament.modelName);
        }
    }

    public void PlayButtonSound()
    {
        if (UISoundManager.GetInstance())
        {
            UISoundManager.GetInstance().PlayConfirm();
        }
    }
}
