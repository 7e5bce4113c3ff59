/*
 * Shows a before-and-after comparison for evolving the item held in
 * PlayerUpgrade.Instance.ItemCurrentHanle: one stat line, the level and its cap, and the score
 * bonus. Awake and OnDestroy bind the refresh method to the "UpdateEvolutionDataShow" event, so
 * the screen redraws only when that event fires. OnEnable does nothing except blank everything
 * when no item is held. The refresh picks a PlayerEquipmentBag table by item type and reads two
 * rows from it: the item's current level row and the first row past its colour grade's cap.
 * GetNextColorLevel supplies the cap shown after evolving. Each stat has a caption object that is
 * toggled on or off, and a pair of labels for the current and the evolved value.
 */
using UnityEngine;
using Growth;

public class EvolutionDataMgr : MonoBehaviour {

#pragma warning disable

    //HP
    public GameObject HP_Word;
    public GameObject HP_After_Word;
    public UILabel HP_Label;
    public UILabel HP_After_Label;

    //DP
    public GameObject DP_Word;
    public GameObject DP_After_Word;
    public UILabel DP_Label;
    public UILabel DP_After_Label;

    //AP
    public GameObject AP_Word;
    public GameObject AP_After_Word;
    public UILabel AP_Label;
    public UILabel AP_After_Label;

    //Level
    public GameObject LVL_Word;
    public GameObject LVL_After_Word;
    public UILabel Level_Label;
    public UILabel Level_After_Label;

    //Bonus
    public GameObject Bonus_Word;
    public GameObject Bonus_Word_After;
    public UILabel Bonus_Label;
    public UILabel Bonus_After_Label;

    //Arrow Directions
    public UISprite ArrowUp;
    public UISprite ArrowDown;

    //Init
    void Awake()
    {
        // Registering in Awake and removing only in OnDestroy keeps the handler registered while
        // the object is disabled, from creation until destruction.
        EventManager.RegisterHandler("UpdateEvolutionDataShow", UpdateEvolutionDataShow);
    }

    /// <summary>
    /// Removes the same handler registered in Awake, so the event no longer refers to a destroyed
    /// component.
    /// </summary>
    void OnDestroy()
    {
        EventManager.RemoveHandler("UpdateEvolutionDataShow", UpdateEvolutionDataShow);
    }

    /// <summary>
    /// Only the no-item case is handled here: every label is blanked and every caption and arrow is
    /// hidden. With an item held, the labels keep whatever the last refresh wrote until the event
    /// fires again.
    /// </summary>
    void OnEnable()
    {
        if (PlayerUpgrade.Instance.ItemCurrentHanle == null)
        {
            HP_Label.text = string.Empty;
            HP_After_Label.text = string.Empty;

            DP_Label.text = string.Empty;
            DP_After_Label.text = string.Empty;

            AP_Label.text = string.Empty;
            AP_After_Label.text = string.Empty;

            Level_Label.text = string.Empty;
            Level_After_Label.text = string.Empty;

            Bonus_Label.text = string.Empty;
            Bonus_After_Label.text = string.Empty;

            HP_Word.SetActive(false);
            HP_After_Word.SetActive(false);

            DP_Word.SetActive(false);
            DP_After_Word.SetActive(false);

            AP_Word.SetActive(false);
            AP_After_Word.SetActive(false);

            LVL_Word.SetActive(false);
            LVL_After_Word.SetActive(false);

            Bonus_Word.SetActive(false);
            Bonus_Word_After.SetActive(false);

            ArrowUp.gameObject.SetActive(false);
            ArrowDown.gameObject.SetActive(false);
        }
    }

    //Update Data
    void UpdateEvolutionDataShow()
    {
        //Level
        string curLevelShow = string.Empty;
        string curMaxLevelShow = string.Empty;
        string nextMaxLevelShow = string.Empty;
        string nextLevelShow = string.Empty;

        //Bonus
        string bonusPercentShow = string.Empty;

        // With no item, captions and arrows are hidden but, unlike OnEnable, the label text is
        // left as it was.
        if (PlayerUpgrade.Instance.ItemCurrentHanle == null)
        {
            HP_Word.SetActive(false);
            HP_After_Word.SetActive(false);

            DP_Word.SetActive(false);
            DP_After_Word.SetActive(false);

            AP_Word.SetActive(false);
            AP_After_Word.SetActive(false);

            LVL_Word.SetActive(false);
            LVL_After_Word.SetActive(false);

            Bonus_Word.SetActive(false);
            Bonus_Word_After.SetActive(false);

            ArrowUp.gameObject.SetActive(false);
            ArrowDown.gameObject.SetActive(false);

            return;
        }

        //Init
        curLevelShow = PlayerUpgrade.Instance.ItemCurrentHanle.viewLevel.ToString();
        // Both level strings use the display-level fields rather than Level, which the table keys
        // below are built from.
        curMaxLevelShow = PlayerUpgrade.Instance.ItemCurrentHanle.curColorViewMaxLevel.ToString();

        // The level row and arrows are shown before any table lookup. An early return below
        // therefore leaves them visible with their previous text, while all stat captions stay
        // hidden.
        LVL_Word.SetActive(true);
        LVL_After_Word.SetActive(true);

        ArrowUp.gameObject.SetActive(true);
        ArrowDown.gameObject.SetActive(true);

        // All three stat lines start hidden, and each type branch re-enables only the one it
        // fills.
        HP_Word.SetActive(false);
        HP_After_Word.SetActive(false);

        DP_Word.SetActive(false);
        DP_After_Word.SetActive(false);

        AP_Word.SetActive(false);
        AP_After_Word.SetActive(false);

        if (PlayerUpgrade.Instance.ItemCurrentHanle.itemType == (int)GrowthType.Hero)
        {
            // Two rows are needed: the current one at startID + Level - 1 and the first row past
            // the current grade cap, at startID + curColorMaxLevel. For example, startID 1000,
            // Level 5 and curColorMaxLevel 20 give keys 1004 and 1020. If either key is missing,
            // the method logs and stops.
            if (!PlayerEquipmentBag.heroLevelMap.ContainsKey(PlayerUpgrade.Instance.ItemCurrentHanle.startID + (int)PlayerUpgrade.Instance.ItemCurrentHanle.Level - 1)
                || !PlayerEquipmentBag.heroLevelMap.ContainsKey((PlayerUpgrade.Instance.ItemCurrentHanle.startID + PlayerUpgrade.Instance.ItemCurrentHanle.curColorMaxLevel - 1) + 1)
                )
            {
                GameDebug.Log("Get Hero reslvl err");
                return;
            }

            // The after values come from the row one past the cap, not from Level + 1, so the
            // comparison is against the first level of the next grade.
            OvRes.ResHeroLevel heroLevelRES = PlayerEquipmentBag.heroLevelMap[PlayerUpgrade.Instance.ItemCurrentHanle.startID + (int)PlayerUpgrade.Instance.ItemCurrentHanle.Level - 1];
            OvRes.ResHeroLevel nextHeroLevelRES = PlayerEquipmentBag.heroLevelMap[(PlayerUpgrade.Instance.ItemCurrentHanle.startID + PlayerUpgrade.Instance.ItemCurrentHanle.curColorMaxLevel - 1) + 1];

            HP_Word.SetActive(true);
            HP_After_Word.SetActive(true);

            HP_Label.text = heroLevelRES.dwHealthyP.ToString();
            HP_After_Label.text = nextHeroLevelRES.dwHealthyP.ToString();

            // Heroes fill the HP line from dwHealthyP. The next row also supplies the level shown
            // after evolving and the bonus percent.
            nextLevelShow = nextHeroLevelRES.iViewLevel.ToString();
            bonusPercentShow = nextHeroLevelRES.dwScoreScale.ToString();
        }
        else if (PlayerUpgrade.Instance.ItemCurrentHanle.itemType == (int)GrowthType.Mount)
        {
            // Mount branch: the same two-key rule applies against mountLevelMap. The DP line is
            // filled from dwNAP, and the shown level comes from iShowLevel instead of iViewLevel.
            if (!PlayerEquipmentBag.mountLevelMap.ContainsKey(PlayerUpgrade.Instance.ItemCurrentHanle.startID + (int)PlayerUpgrade.Instance.ItemCurrentHanle.Level - 1)
                || !PlayerEquipmentBag.mountLevelMap.ContainsKey((PlayerUpgrade.Instance.ItemCurrentHanle.startID + PlayerUpgrade.Instance.ItemCurrentHanle.curColorMaxLevel - 1) + 1))
            {
                GameDebug.Log("Get Mount reslvl err");
                return;
            }
            OvRes.ResMountLevel mntLevelRES = PlayerEquipmentBag.mountLevelMap[PlayerUpgrade.Instance.ItemCurrentHanle.startID + (int)PlayerUpgrade.Instance.ItemCurrentHanle.Level - 1];
            OvRes.ResMountLevel nextmntLevelRES = PlayerEquipmentBag.mountLevelMap[(PlayerUpgrade.Instance.ItemCurrentHanle.startID + PlayerUpgrade.Instance.ItemCurrentHanle.curColorMaxLevel - 1) + 1];
            DP_Word.SetActive(true);
            DP_After_Word.SetActive(true);
            DP_Label.text = mntLevelRES.dwNAP.ToString();
            DP_After_Label.text = nextmntLevelRES.dwNAP.ToString();
            nextLevelShow = nextmntLevelRES.iShowLevel.ToString();
            bonusPercentShow = nextmntLevelRES.dwScoreScale.ToString();
        }
        else if (PlayerUpgrade.Instance.ItemCurrentHanle.itemType == (int)GrowthType.Weapon)
        {
            // Weapon branch: the same two-key rule applies against weaponLevelMap, and the AP line
            // is filled from iAP.
            if (!PlayerEquipmentBag.weaponLevelMap.ContainsKey(PlayerUpgrade.Instance.ItemCurrentHanle.startID + (int)PlayerUpgrade.Instance.ItemCurrentHanle.Level - 1)
                || !PlayerEquipmentBag.weaponLevelMap.ContainsKey((PlayerUpgrade.Instance.ItemCurrentHanle.startID + PlayerUpgrade.Instance.ItemCurrentHanle.curColorMaxLevel - 1) + 1))
            {
                GameDebug.Log("Get Weapon reslvl err");
                return;
            }
            OvRes.ResWeaponLevel weaponLevelRES = PlayerEquipmentBag.weaponLevelMap[PlayerUpgrade.Instance.ItemCurrentHanle.startID + (int)PlayerUpgrade.Instance.ItemCurrentHanle.Level - 1];
            OvRes.ResWeaponLevel nextweaponLevelRES = PlayerEquipmentBag.weaponLevelMap[(PlayerUpgrade.Instance.ItemCurrentHanle.startID + PlayerUpgrade.Instance.ItemCurrentHanle.curColorMaxLevel - 1) + 1];
            AP_Word.SetActive(true);
            AP_After_Word.SetActive(true);
            AP_Label.text = weaponLevelRES.iAP.ToString();
            AP_After_Label.text = nextweaponLevelRES.iAP.ToString();
            nextLevelShow = nextweaponLevelRES.iViewLevel.ToString();
            bonusPercentShow = nextweaponLevelRES.dwScoreScale.ToString();
        }
        else if (PlayerUpgrade.Instance.ItemCurrentHanle.itemType == (int)GrowthType.Pet)
        {
            // Pet branch: the same two-key rule applies against petLevelMap. It fills the AP line
            // from dwAP and sets no bonus value, because the bonus line is hidden for pets further
            // down.
            if (!PlayerEquipmentBag.petLevelMap.ContainsKey(PlayerUpgrade.Instance.ItemCurrentHanle.startID + (int)PlayerUpgrade.Instance.ItemCurrentHanle.Level - 1)
                || !PlayerEquipmentBag.petLevelMap.ContainsKey((PlayerUpgrade.Instance.ItemCurrentHanle.startID + PlayerUpgrade.Instance.ItemCurrentHanle.curColorMaxLevel - 1) + 1))
            {
                GameDebug.Log("Get Pet reslvl err");
                return;
            }
            OvRes.ResPetLevel petLevelRES = PlayerEquipmentBag.petLevelMap[PlayerUpgrade.Instance.ItemCurrentHanle.startID + (int)PlayerUpgrade.Instance.ItemCurrentHanle.Level - 1];
            OvRes.ResPetLevel nextpetLevelRES = PlayerEquipmentBag.petLevelMap[(PlayerUpgrade.Instance.ItemCurrentHanle.startID + PlayerUpgrade.Instance.ItemCurrentHanle.curColorMaxLevel - 1) + 1];
            AP_Word.SetActive(true);
            AP_After_Word.SetActive(true);
            AP_Label.text = petLevelRES.dwAP.ToString();
            AP_After_Label.text = nextpetLevelRES.dwAP.ToString();
            nextLevelShow = nextpetLevelRES.iShowLevel.ToString();
        }
        else
        {
            // Any other item type returns here, leaving only the level captions and arrows shown,
            // with their previous label text.
            GameDebug.Log("Invalid type");
            return;
        }

        //Get Next Color Level Max
        int nextLevel;
        int nextLevelView;
        // Only the display value from GetNextColorLevel is used here, as the cap after evolving.
        GetNextColorLevel(PlayerUpgrade.Instance.ItemCurrentHanle, out nextLevel, out nextLevelView);
        nextMaxLevelShow = nextLevelView.ToString();

        //Set Showing
        Level_Label.text = curLevelShow + "/" + curMaxLevelShow;
        // Both level labels read "level/cap"; for example, a current display level 20 with cap 20
        // shows "20/20".
        Level_After_Label.text = nextLevelShow + "/" + nextMaxLevelShow;

        // The bonus before evolving uses the item's own scoreScale, and the bonus after uses the
        // next row's dwScoreScale, each followed by a percent sign. Pets have no bonus, so their
        // bonus labels are cleared and hidden.
        if (PlayerUpgrade.Instance.ItemCurrentHanle.itemType != (int)GrowthType.Pet)
        {
            Bonus_Word.SetActive(true);
            Bonus_Word_After.SetActive(true);
            Bonus_Label.text = PlayerUpgrade.Instance.ItemCurrentHanle.scoreScale + "%";
            Bonus_After_Label.text = bonusPercentShow + "%";
        }
        else
        {
            Bonus_Label.text = string.Empty;
            Bonus_After_Label.text = string.Empty;
            Bonus_Word.SetActive(false);
            Bonus_Word_After.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the begin level of the grade after the item's current grade: each case reads the
    /// next grade's start field, with Purple_Grade2 mapping to maxLevel and Purple_Grade3 to
    /// maxLevel + 1. A grade outside the listed cases leaves the level at 0.
    /// </summary>
    public void GetNextColorLevel(BaseEquipmentItem dataItem, out int level, out int viewLevel)
    {
        int curLevel = 0;
        int viewLvl = 0;
        switch (dataItem.gradeColor)
        {
            case BaseEquipmentItem.GradeColor.White_Grade:
                curLevel = dataItem.blueBeginLevel;
                break;
            case BaseEquipmentItem.GradeColor.Green_Grade:
                curLevel = dataItem.blue_1BeginLevel;
                break;
            case BaseEquipmentItem.GradeColor.Blue_Grade:
                curLevel = dataItem.blue_2BeginLevel;
                break;
            case BaseEquipmentItem.GradeColor.Blue_Grade1:
                curLevel = dataItem.blue_3BeginLevel;
                break;
            case BaseEquipmentItem.GradeColor.Blue_Grade2:
                curLevel = dataItem.purpleBeginLevel;
                break;
            case BaseEquipmentItem.GradeColor.Blue_Grade3:
                curLevel = dataItem.purple_1BeginLevel;
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade:
                curLevel = dataItem.purple_2BeginLevel;
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade1:
                curLevel = dataItem.purple_3BeginLevel;
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade2:
                curLevel = dataItem.maxLevel;
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade3:
                curLevel = dataItem.maxLevel + 1;
                break;
            default:
                break;
        }
        
        // The display level subtracts the grade's enum value from the raw level. For example, a
        // grade whose enum value is 2, with a next begin level of 41, gives level 41 and viewLevel
        // 39. The default case gives 0 minus the enum value.
        viewLvl = curLevel - (int)dataItem.gradeColor;

        level = curLevel;
        viewLevel = viewLvl;
    }
}
