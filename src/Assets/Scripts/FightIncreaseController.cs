/*
 * Decides on each Awake whether to pop up a panel of shortcuts to other menus, and hides it when
 * the player follows a shortcut or presses close. The first Awake only sets a flag on the
 * PlayerCharacters singleton. Because that flag outlives this component, the panel can appear from
 * a later Awake on, and only once at least 35 tutorial items are done.
 */
using UnityEngine;

public class FightIncreaseController : MonoBehaviour {
    public GameObject fightIncreasePanel;

    void Awake()
    {
        if (PlayerCharacters.Instance.isShowFightIncreasePanel == false)
        {
            PlayerCharacters.Instance.isShowFightIncreasePanel = true;
        }
        else
        {
            if(PlayerCharacters.Instance.doneTutorialItemIDs.Count < 35)
            {
                return;
            }
            fightIncreasePanel.SetActive(true);
        }
    }

    public void Close()
    {
        fightIncreasePanel.SetActive(false);
    }

    /// <summary>
    /// Each Goto method enters its menu or pushes its panel before hiding this panel.
    /// </summary>
    public void GotoCampsiteMenu()
    {
        MenuController.GetInstance().EnterMenu("CampsiteMenu");
        fightIncreasePanel.SetActive(false);
    }

    public void GotoPet()
    {
        MenuController.GetInstance().PushPanel("PetHouse", MenuController.PanelMode.Modeless);
        fightIncreasePanel.SetActive(false);
    }

    public void GotoCall()
    {
        MenuController.GetInstance().EnterMenu("CasinoMenu");
        fightIncreasePanel.SetActive(false);
    }

    public void GotoStrength()
    {
        MenuController.GetInstance().EnterMenu("Equipment strengthen");
        fightIncreasePanel.SetActive(false);
    }
}
