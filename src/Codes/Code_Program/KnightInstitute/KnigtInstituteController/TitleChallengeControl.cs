/*
 * Holds references to the title challenge panel's labels, icons, objects and button, and raises
 * the UPDATECHALLEGE event with a null argument every time the component is enabled.
 */
using UnityEngine;

public class TitleChallengeControl : MonoBehaviour
{
    public UILabel playerName;

    public UISprite titleIcon;

    public UISprite titleIconName;

    public GameObject experid;

    public GameObject needFight;

    public UILabel needFightAbility;

    public UILabel currentFight;

    public UILabel needCost;

    public UILabel titleDetailInfo;

    public UISprite nextTitleIcon;

    public GameObject blackMask;

    public GameObject topview;

    public UIButton challengeButton;

    void OnEnable()
    {
        EventManager.InvokeEventDelegate("UPDATECHALLEGE", null);
    }
}
