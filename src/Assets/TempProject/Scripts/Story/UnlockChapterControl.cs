/*
 * Runs the popup that unlocks one story level node. UpdateView compares the player's key count
 * with the node's unlock cost and shows either the confirm layout or a buy-keys layout priced in
 * diamonds, remembering how many keys are missing. OnClickOk then either opens the market's
 * diamond view, if the player can't pay for those keys, or asks the controller to unlock the node.
 * The popup closes in both cases. controller and levelNode must be set first, because UpdateView
 * returns early without levelNode.
 */
using UnityEngine;

public class UnlockChapterControl : MonoBehaviour {

    /// <summary>
    /// 钥匙消耗钻石
    /// </summary>
    public static readonly int KeyCost = 10;

    public UILabel buttonDesc;
    public UILabel subKeyNumber;

    public UILabel keyNumber;
    public UILabel keyNumberEnoughState;

    public GameObject enoughKey;
    public GameObject notEnoughKey;

    public GameObject buyKey;
    public GameObject normal;

    internal StoryModeController controller;
    internal StoryModeController.LevelNode levelNode;
    /// <summary>
    /// Written by UpdateView and set to 0 when the keys are enough, so OnClickOk's diamond check
    /// then compares against 0.
    /// </summary>
    private int needBuyNumber;
    public void UpdateView() {
        if (DataManager.GetInstance() == null || levelNode == null) {
            return;
        }

        int currentKeyNumber = DataManager.GetInstance().storyModeManager.CurrentKeyNumber;
        int unlockCost = levelNode.unlockKeyCount;

        if (currentKeyNumber >= unlockCost) {
            needBuyNumber = 0;
            buttonDesc.text = "确认";
            keyNumberEnoughState.text = "X" + unlockCost.ToString();

            NGUITools.SetActive(notEnoughKey, false);
            NGUITools.SetActive(enoughKey, true);
            NGUITools.SetActive(buyKey, false);
            NGUITools.SetActive(normal, true);

        } else {
            // Cost 5 with 2 keys gives 3, shown as X3, and the button reads 3 × KeyCost = 30
            // diamonds.
            needBuyNumber = unlockCost - currentKeyNumber;
            subKeyNumber.text = "X" + needBuyNumber.ToString();

            keyNumber.text = "X" + unlockCost.ToString();

            buttonDesc.text = (needBuyNumber * KeyCost).ToString();
            NGUITools.SetActive(notEnoughKey, true);
            NGUITools.SetActive(enoughKey, false);
            NGUITools.SetActive(buyKey, true);
            NGUITools.SetActive(normal, false);
        }
    }

    public void OnClickOk() {
        // Uses needBuyNumber from the most recent UpdateView; without one it stays at its default
        // of 0.
        if (PlayerCharacters.Instance.PlayerBag.RoleDiamond < needBuyNumber * KeyCost) {
            NGUITools.SetActive(this.gameObject, false);
            if (MenuController.GetInstance()) {
                // If the market panel is already active only its diamond view is shown; otherwise
                // the panel is pushed as a modal first.
                if (MenuController.GetInstance().GetPanel(MarketMenuManager.MARKETMENUNAME).activeInHierarchy) {
                    MarketMenuManager.GetInstance().ShowDiamondOnly();
                }else {
                    MenuController.GetInstance().PushPanel(MarketMenuManager.MARKETMENUNAME, MenuController.PanelMode.Modal);
                    MarketMenuManager.GetInstance().ShowDiamondOnly();
                }
            }
            return;
        }

        // The popup closes below whether or not the unlock request was sent.
        if (controller != null && levelNode != null) {
            controller.SendUnlockLevel(levelNode);
        }

        NGUITools.SetActive(this.gameObject, false);
    }

    public void OnClickCancel() {
        NGUITools.SetActive(this.gameObject, false);
    }
}
