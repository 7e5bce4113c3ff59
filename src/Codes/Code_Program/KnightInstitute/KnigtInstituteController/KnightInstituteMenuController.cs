/*
 * Chooses which of the two tabs opens when the menu is shown. OnEnable reads the page stored in
 * DataManager and sets both toggles' start state and value, and leaves them alone for Default.
 * OnDisable resets the stored page to Default, so a requested tab applies only to the next
 * opening.
 */
using UnityEngine;

public class KnightInstituteMenuController : MonoBehaviour
{
    public enum ETabPage
    {
        Default,
        Challenge,
        Dailytask
    }

    public UIToggle challengeTab;
    public UIToggle dailytaskTab;

    void OnDisable()
    {
        DataManager.GetInstance().knightInstituteDefault = ETabPage.Default;
    }

    void OnEnable()
    {
        switch (DataManager.GetInstance().knightInstituteDefault)
        {
            case ETabPage.Challenge:
                challengeTab.startsActive = true;
                dailytaskTab.startsActive = false;
                challengeTab.value = true;
                dailytaskTab.value = false;
                break;

            case ETabPage.Dailytask:
                challengeTab.startsActive = false;
                dailytaskTab.startsActive = true;
                challengeTab.value = false;
                dailytaskTab.value = true;

                break;
        }
    }
}
