/*
 * Shows up to two PVP arena entries, one gold-priced and one diamond-priced, and starts a match
 * when the player can pay. Init hands each resource record to a GroundItem, which picks its
 * background sprite and copies costs, awards and enemy level settings into its startGroundData.
 * The Enter buttons route to EnterFightGround, which checks the matching currency and raises a
 * tips-window event on a shortfall. Otherwise it passes the chosen startGroundData to the owner's
 * manager before opening the next menu. Init must run before either Enter method, or the checks
 * read startGroundData as first constructed.
 */
using UnityEngine;
using System.Collections.Generic;

public class FightGroundItem : MonoBehaviour
{
    /// <summary>
    /// Assigned from outside; EnterFightGround reads its manager to hand over the chosen ground, so
    /// it must be set before any Enter call.
    /// </summary>
    [HideInInspector]
    public PVPMenuControler owner;

    public enum GroundType
    {
        None = 0,
        GroundType_Gold = 1,
        GroundType_Diamond = 2
    }

    /// <summary>
    /// Holds the inspector widgets of one arena entry; startGroundData is the match setup this
    /// entry builds and later hands to the PVP manager.
    /// </summary>
    [System.Serializable]
    public class GroundItem
    {
        public UISprite groundBg;
        public UISprite richFlagSprite;

        public UISprite goldGroundSprite;
        public UISprite diamondGroundSprite;
        [Header("Win Award")]
        public UISprite winDiamondSprite;
        public UISprite winTypeSprite;
        public UILabel  winTypeLabel;

        [Header("Enter Cost")]
        public UISprite costDiamondSprite;
        public UISprite costTypeSprite;
        public UILabel costTypeLabel;

        internal PVPManager.StartGroundItem startGroundData = new PVPManager.StartGroundItem();

        /// <summary>
        /// Only ids 1 to 4 are handled, each mapping to its own background sprite, e.g. id 3 gives
        /// dz_3.
        /// </summary>
        public void InitGroundItem(OvRes.ResPVPGroundItem data)
        {
            switch (data.dwID)
            {
                case 1:
                    {
                        groundBg.spriteName = "dz_1";
                    }
                    break;
                case 2:
                    {
                        groundBg.spriteName = "dz_2";
                    }
                    break;
                case 3:
                    {
                        groundBg.spriteName = "dz_3";
                    }
                    break;
                case 4:
                    {
                        groundBg.spriteName = "dz_4";
                    }
                    break;
                // Any other id returns at once, leaving the background, the rich flag and
                // startGroundData as they were.
                default:
                    {
                        return;
                    }
            }

            // The rich flag starts hidden for every handled id.
            richFlagSprite.gameObject.SetActive(false);

            startGroundData.id = data.dwID;
            startGroundData.costGold = data.dwCostGold;
            startGroundData.costDiamond = data.dwCostDiamond;
            startGroundData.awardDiamond = data.dwWinDiamondAward;
            startGroundData.awardGold = data.dwWinGoldAward;

            // Without the data manager or its resource container, costs and awards are already
            // copied but the enemy level fields keep their previous values.
            if (DataManager.GetInstance() == null || DataManager.GetInstance().resContainer == null)
                return;

            // dwLevelConfigID selects the level config whose monster level and scale become the
            // enemy's starting level and scaling for the match.
            OvRes.ResPVPLevelConfig levelData = DataManager.GetInstance().resContainer.GetResPVPLevelConfig((int)data.dwLevelConfigID);
            startGroundData.enemyLevelScale = (int)levelData.dwMonsterLevelScale;
            startGroundData.enemyInitLevel = (int)levelData.dwMonsterLevel;
        }

        /// <summary>
        /// Shows or hides the diamond background together with the diamond award and cost icons as
        /// one set.
        /// </summary>
        public void SetActiveDiamondGround(bool isActive)
        {
            NGUITools.SetActive(diamondGroundSprite.gameObject, isActive);
            NGUITools.SetActive(winDiamondSprite.gameObject, isActive);
            NGUITools.SetActive(costDiamondSprite.gameObject, isActive);
      
        }

        /// <summary>
        /// Gold counterpart: toggles the gold background plus the type icons for award and cost.
        /// </summary>
        public void SetActiveGoldGround(bool isActive)
        {
            NGUITools.SetActive(goldGroundSprite.gameObject, isActive);
            NGUITools.SetActive(winTypeSprite.gameObject, isActive);
            NGUITools.SetActive(costTypeSprite.gameObject, isActive);
        }
    }

    public GroundItem groundItemGold;
    public GroundItem groundItemDiamond;

    void Start()
    {

    }

    /// <summary>
    /// The first record always feeds groundItemGold and a second feeds groundItemDiamond; records
    /// past the second are ignored.
    /// </summary>
    public void Init(List<OvRes.ResPVPGroundItem> itemDataList)
    {
        // Out-of-range counts only log a warning; execution continues into the branches below.
        if (itemDataList.Count < 1 || itemDataList.Count > 2)
        {
            GameDebug.LogWarning("itemDataList is too long.");
        }

        // With one record the diamond entry's background is hidden, so only the gold arena shows;
        // every other count shows both entries.
        if (itemDataList.Count == 1)
        {
            groundItemGold.groundBg.gameObject.SetActive(true);
            groundItemDiamond.groundBg.gameObject.SetActive(false);

            groundItemGold.InitGroundItem(itemDataList[0]);
        }
        else
        {
            groundItemGold.groundBg.gameObject.SetActive(true);
            groundItemDiamond.groundBg.gameObject.SetActive(true);

            groundItemGold.InitGroundItem(itemDataList[0]);
            groundItemDiamond.InitGroundItem(itemDataList[1]);
        }
    }

    public void EnterGoldGround()
    {
        EnterFightGround(GroundType.GroundType_Gold);
    }

    public void EnterDiamondGround()
    {
        EnterFightGround(GroundType.GroundType_Diamond);
    }

    /// <summary>
    /// The gold ground checks only RoleMoney against costGold, and the diamond ground checks only
    /// RoleDiamond against costDiamond. Example: costGold 500 with RoleMoney 300 opens the
    /// not-enough-gold tip and returns, leaving the manager untouched.
    /// </summary>
    private void EnterFightGround(GroundType type)
    {
        GameDebug.LogWarning("Enter ready menu.");

        if (type == GroundType.GroundType_Gold)
        {
            if (PlayerCharacters.Instance.PlayerBag.RoleMoney < groundItemGold.startGroundData.costGold)
            {
                TipsWindow.TipWindowArgs tipWindowArgs = new TipsWindow.TipWindowArgs();
                tipWindowArgs.title = Localization.Get("NotEnoughGold");
                EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tipWindowArgs, (int)TipsWindow.TipWindowType.TWT_NotEnoughGold, null, null);

                return;
            }

            // The manager receives this entry's startGroundData, so the next menu sees the chosen
            // arena's costs, awards and enemy levels.
            owner.manager.startGroundData = groundItemGold.startGroundData;
        }
        else if (type == GroundType.GroundType_Diamond)
        {
            if (PlayerCharacters.Instance.PlayerBag.RoleDiamond < groundItemDiamond.startGroundData.costDiamond)
            {
                TipsWindow.TipWindowArgs tipWindowArgs = new TipsWindow.TipWindowArgs();
                tipWindowArgs.title = Localization.Get("NotEnoughDiamond");
                EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", tipWindowArgs, (int)TipsWindow.TipWindowType.TWT_DiamondNotEnough, null, null);

                return;
            }

            owner.manager.startGroundData = groundItemDiamond.startGroundData;
        }

        // Reached only after a passed check; flags that the flow started from the PVP menu, then
        // opens the shop menu.
        owner.manager.IsFromPVPMenu = true;
        MenuController.GetInstance().EnterMenu("ShopMenu");
    }
}
