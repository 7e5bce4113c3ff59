/*
 * Drives the bottom bar of the main menu: every time it is enabled it plays its slide-in motion,
 * refreshes the player avatar and button tips, then one frame later opens at most one pending
 * popup. The button handlers either push a modeless panel on top of the menu or go through
 * EnterMenu, which plays the motion in reverse and switches menus only in the reverse-finished
 * callback. Awake subscribes to player exp and title changes and to the REFRESH_REWARD_TIPS event,
 * and OnDestroy removes the same three handlers, so the pairs must stay in step.
 */
using UnityEngine;
using System.Collections;
using PKGMETA;

public class MainMenuBottom : MonoBehaviour,IMenuAnimatorGetter
{
    public RoleAvatarView roleAvatarView;
    /// <summary>
    /// Set on the first enable so that the camera clear mode and background are changed only once,
    /// not on each return to the menu.
    /// </summary>
    private bool    triggered = false;
    public  GameObject  background;
    public  Camera      uiCamera;
    public  UISprite title;

    public const string OBJ_NAME = "NGUIMainMenu";

    public bool     pengdingPopTutorial;
    public const string REFRESH_REWARD_TIPS = "REFRESH_REWARD_TIPS";

    public LegacyAnimationPlayer animationPlayer;
    public string motionClip = "MainMenuBottomMotion";

    public GameObject mainLineTips;

    [Header("Button tips")]
    public UILabel endlessTip;
    public UILabel  challengeTip;

    public float heroSpeakDelay = 1f;

    void Awake()
    {
        UpdateInfo();
        DataManager.GetInstance().mail.SendGetMailList();

        PlayerCharacters.Instance.expChanged += UpdateInfo;
        PlayerCharacters.Instance.titleChanged += UpdateInfo;
        EventManager.RegisterHandler(REFRESH_REWARD_TIPS, RefreshRewardTip);
    }

    void OnDestroy()
    {
        PlayerCharacters.Instance.expChanged -= UpdateInfo;
        PlayerCharacters.Instance.titleChanged -= UpdateInfo;
        EventManager.RemoveHandler(REFRESH_REWARD_TIPS, RefreshRewardTip);
    }

    void OnEnable()
    {
        // "MOVE_DOWN" here pairs with the "MOVE_UP" raised in EnterMenu when the bar leaves.
        EventManager.InvokeEventDelegate("MOVE_DOWN");
        animationPlayer.PlayForward(motionClip);
        EventManager.InvokeEventDelegate("ACTIVE_ROLE_INFO");
        roleAvatarView.url = PlayerCharacters.Instance.RoleAvatarUrl;
        roleAvatarView.isPlayer = true;
        // Clearing avatarAssigned before DownloadImg makes the avatar load again from the current
        // URL on each enable.
        roleAvatarView.avatarAssigned = false;
        roleAvatarView.DownloadImg();
       
        if (!triggered)
        {
            triggered = true;
            // Depth-only clearing keeps what earlier cameras drew under the UI, with the
            // background object shown once behind it.
            uiCamera.clearFlags = CameraClearFlags.Depth;
            background.SetActive(true);
        }

        // The popups are left to a coroutine so they open a frame after the enable work above has
        // run.
        StartCoroutine(DelayProcess());

        if (MenuSceneController.GetInstance())
        {
            MenuSceneController.GetInstance().SwitchTarget(0, false);
            DataManager.GetInstance().cameraNodeIndex = 0;
        }

        RefreshRewardTip();
        ResetButtonTips();
    }

    IEnumerator DelayProcess()
    {
        // Waits one frame; then the checks below run in priority order and at most one popup
        // opens: billboard, then sign-in, then nickname entry, then a tutorial started from the
        // billboard.
        yield return null;
       
        if (BillboardHelper.Instance.NeedShow)
        {
            BillboardHelper.Instance.ShowBillboard(true, false);
        }
        else if (SignMenu.SignNotify)
        {
            MenuController.GetInstance().PushPanel("SignMenu", MenuController.PanelMode.Modeless);
            // The sign-in and billboard-tutorial flags are cleared once used so the popup does not
            // return on the next enable; the nickname panel has no flag and opens again while
            // hasNickName stays false.
            SignMenu.SignNotify = false;
        }
        else if (!PlayerCharacters.Instance.hasNickName)
        {
            MenuController.GetInstance().PushPanel(NickNameController.NAME, MenuController.PanelMode.Modeless);
        }
        else if (TutorialManage.GetInstance().isFromBillboard)
        {
            EventManager.InvokeEventDelegate("EventManage_ActiveTutorial");
            TutorialManage.GetInstance().isFromBillboard = false;
        }
    }

    void OnDisable()
    {
        EventManager.InvokeEventDelegate("DEACTIVE_ROLE_INFO");
    }

    void UpdateInfo()
    {

    }

    #region IMenuAnimatorGetter Members

    public Animator GetAnimator()
    {
        return GetComponent<Animator>();
    }

    #endregion

    /// <summary>
    /// 进入菜单方法（统一调用点）
    /// </summary>
    /// <param name="name"></param>
    public void EnterMenu(string name)
    {
        // The callback is set before the reverse motion starts, so the menu switch happens only
        // after the bar has finished sliding out.
        animationPlayer.revertFinishCallBack = ()=>
            {
                MenuController.GetInstance().EnterMenu(name);
            };
        animationPlayer.PlayRevert(motionClip);
        EventManager.InvokeEventDelegate("MOVE_UP");
    }

    public void ClickOnChallenge()
    {
        // The unlock check is skipped entirely when GameUnlockManage has no instance, and the menu
        // is entered anyway.
        if (GameUnlockManage.GetInstance() &&
             !GameUnlockManage.GetInstance().CheckSystemUnlock("KnightInstituteMenu", true))
            return;
        EnterMenu("KnightInstituteMenu");

        DataManager.GetInstance().menuMemento = MenuController.GetInstance().GetMemento();
    }

    public void ClickOnTask()
    {
        MenuController.GetInstance().PushPanel("TaskMenu", MenuController.PanelMode.Modeless);
    }

    public void ClickOnLottery()
    {
        MenuController.GetInstance().PushPanel("MarketSystem", MenuController.PanelMode.Modeless);
        MarketSystemController.JumpToStore(MarketSystemController.EMarketType.Mistycal);
    }

    public void ClickStoryMode()
    {
        EnterMenu("StoryModeMenu");
    }

    public void ClickOnPet()
    {
        MenuController.GetInstance().PushPanel("PetHouse", MenuController.PanelMode.Modeless);
    }

    public void ClickMainLineTask()
    {
        MainLineTaskController.EnterMainLineTaskMenu();
    }

    public void ClickCasino()
    {
        EnterMenu("CasinoMenu");
    }

    public void ClickBag()
    {
        EnterMenu("DivideBagMenuNew");
    }

    public void ClickActivity()
    {
        MenuController.GetInstance().PushPanel("ActivityMenu", MenuController.PanelMode.Modeless);
    }

    public void ClickStrengthen()
    {
        EnterMenu("Equipment strengthen");
    }

    public void ClickOnCampsite()
    {
        EnterMenu("CampsiteMenu");
    }

    public void ClickOnEndLessBtn()
    {
        EnterMenu("FriendRankMenu");      //无尽模式
    }

    /// <summary>
    /// Shows the main-line reward marker only when a current task exists and IsAchieve() reports it
    /// done; with no task it is hidden. Runs on each enable and whenever REFRESH_REWARD_TIPS is
    /// raised.
    /// </summary>
    void RefreshRewardTip()
    {
        TaskObj taskObj = MainLineTaskController.GetInstance().TaskObj;
        if (taskObj != null)
        {
            NGUITools.SetActive(mainLineTips, taskObj.IsAchieve());
        }
        else
        {
            NGUITools.SetActive(mainLineTips, false);
        }
    }

    /// <summary>
    /// Hides each lock label once its system is unlocked; nothing here shows a label again, and
    /// with no GameUnlockManage instance the labels keep their current state.
    /// </summary>
    private void ResetButtonTips()
    {
        if (!GameUnlockManage.GetInstance())
            return;

        if (GameUnlockManage.GetInstance().CheckSystemUnlock("FriendRankMenu", false))
        {
            endlessTip.gameObject.SetActive(false);
        }

        if (GameUnlockManage.GetInstance().CheckSystemUnlock("KnightInstituteMenu", false))
        {
            challengeTip.gameObject.SetActive(false);
        }
    }
}
