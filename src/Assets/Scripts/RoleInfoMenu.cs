/*
 * Fills the player's profile panel from live game state each time it is enabled. It shows the
 * name, title, equipped hero, weapon, mount and pet icons with levels, fight capacity and story
 * progress. ClickOnChanlleng leaves this panel for the knight institute menu when that system is
 * unlocked.
 */
using UnityEngine;

public class RoleInfoMenu : MonoBehaviour {

    public UISprite headIcon;
    public UISprite titleIcon;
    public UISprite equipHero;
    public UISprite equipWeapon;
    public UISprite equipMount;
    public UISprite equipPet;
    public UILabel roleName;
    public UILabel fightAbility;
    public UILabel endlessLevelScore;
    public UILabel currentStoryID;
    public UILabel heroStoryProgress;
    public UILabel heroLv;
    public UILabel weaponLv;
    public UILabel mountLv;
    public UILabel petLv;
    public GameObject petLvText;
    public UILabel goldNum;
    public UILabel silverNum;
    public UILabel copperNum;

    void OnEnable()
    {
        PlayerCharacters pc = PlayerCharacters.Instance;
        this.roleName.text = pc.RoleName;
        this.endlessLevelScore.text = pc.CurWeekMaxScore.ToString();
        // The title sprite comes from the knight institute player info held by the data manager.
        KnightInstituteController.PlayerInfo info = DataManager.GetInstance().knightInstituteManager.PlayerInfo;
        this.titleIcon.spriteName = KnightInstituteController.GetTitleSprite(info.title);

        PlayerEquipmentBag peb = PlayerCharacters.Instance.PlayerBag.equipmentBag;

        this.equipHero.spriteName = peb.HeroBag.curHero.iconName;
        this.equipWeapon.spriteName = peb.WeaponBag.curWeapon.iconName;
        this.equipMount.spriteName = peb.MountBag.curMount.iconName;
        // With no pet, the slot shows the item_bg placeholder and the level widgets are hidden.
        if (peb.PetBag.curPet != null)
        {
            this.equipPet.spriteName = peb.PetBag.curPet.iconName;
            this.equipPet.MakePixelPerfect();
            // Pet levels are shown against a fixed cap of 60, e.g. level 12 reads 12/60.
            petLv.text = peb.PetBag.curPet.Level + "/60";
            this.petLv.gameObject.SetActive(true);
            petLvText.SetActive(true);
        }
        else
        {
            this.equipPet.spriteName = "item_bg";
            this.petLv.gameObject.SetActive(false);
            petLvText.SetActive(false);
            petLv.text = "1/99";

        }

        // Each level reads viewLevel over the cap for the item's current color, e.g. 35/40.
        this.heroLv.text = peb.HeroBag.curHero.viewLevel + "/" + peb.HeroBag.curHero.curColorViewMaxLevel;
        this.weaponLv.text = peb.WeaponBag.curWeapon.viewLevel + "/" + peb.WeaponBag.curWeapon.curColorViewMaxLevel;
        this.mountLv.text = peb.MountBag.curMount.viewLevel + "/" + peb.MountBag.curMount.curColorViewMaxLevel;

        // Fight capacity is truncated to a whole number.
        this.fightAbility.text = ((int)DataManager.GetInstance().capacityControl.FightCapacity).ToString();
        // Stored level ids are shown plus one, e.g. max level id 4 reads 5.
        this.currentStoryID.text = (DataManager.GetInstance().storyModeManager.CurrentMaxLevelID + 1).ToString();
        heroStoryProgress.text = (DataManager.GetInstance().storyModeManager.HeroModeMaxLevelID+1).ToString();
         
    }

    public void ClickOnChanlleng()
    {     
        // The unlock check applies only when the unlock manager exists; without it, navigation
        // goes ahead.
        if (GameUnlockManage.GetInstance() && !GameUnlockManage.GetInstance().CheckSystemUnlock("KnightInstituteMenu", true))
        {
            return;
        }

        // The memento is taken after entering the new menu, so it records the state with that menu
        // open.
        MenuController.GetInstance().PopPanel();
        MenuController.GetInstance().EnterMenu("KnightInstituteMenu");
        DataManager.GetInstance().menuMemento = MenuController.GetInstance().GetMemento();
    }

    public void PlayButtonSound()
    {
        if (UISoundManager.GetInstance())
        {
            UISoundManager.GetInstance().PlayConfirm();
        }
    }

}
