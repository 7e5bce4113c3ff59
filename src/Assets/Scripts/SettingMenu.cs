/*
 * Runs the settings panel: switches for music, sound, stamina push, opening animation, virtual key
 * and language, three quality buttons, and buttons that open help, feedback, about, sign-in and
 * account panels. Awake takes the shared PlayerSetting from DataManager. OnEnable draws every
 * control from it and only then sets inited. Each toggle click flips the value through a
 * PlayerSetting SetX method, which stores it, and redraws the switch from the value read back.
 */
using UnityEngine;


public class SettingMenu : MonoBehaviour
{
    public const string OBJ_NAME = "SettingMenu";

    public UnityEngine.Color textLightClolor;
    public UnityEngine.Color textDarkClolor;

    public GameObject BGMSwith;
    public UILabel BGMOn;
    public UILabel BGMOFF;

    public GameObject SFXSwith;
    public UILabel SFXOn;
    public UILabel SFXOFF;

	public	GameObject	staminaSwith;
	public	UILabel		staminaOn;
	public	UILabel		staminaOFF;
	
	public GameObject OPAnimationSwith;
	public UILabel OPAnimationOn;
	public UILabel OPAnimationOFF;
	
    public GameObject virtualKeySwith;
    public UILabel virtualKeyOn;
    public UILabel virtualKeyOFF;

    public SwitchControl qualityLow;
    public SwitchControl qualityNormal;
    public SwitchControl qualityHigh;

    public GameObject languageSwith;
    public UILabel languageCH;
    public UILabel languageEN;

    public UIToggle BGMOpenToggle;
    public UIToggle BGMCloseToggle;

    public UIToggle soundOpenToggle;
    public UIToggle soundCloseToggle;

		public	UIToggle	staminaOpenToggle;
		public	UIToggle	staminaCloseToggle;
	
	
    /// <summary>
    /// 语言选择toggle
    /// </summary>
    public LanguageBox languageBox;
    /// <summary>
    /// 切换语言的icon的背景框
    /// </summary>
    public GameObject iconBg;

    /// <summary>
    /// 初始化完成
    /// </summary>
    private bool inited = false;

    /// <summary>
    /// Taken in Awake, before OnEnable first reads it.
    /// </summary>
    private PlayerSetting manager;

    /// <summary>
    /// 背景音乐开关 OnClick
    /// </summary>
    public void ClickOnBGM()
    {
        // Clicks are ignored until OnEnable has drawn the panel once.
        if (!inited)
            return;

        manager.SetBGM(!manager.Bgm);
        updateSwith(BGMSwith, BGMOn, BGMOFF, manager.Bgm);
    }

    /// <summary>
    /// 音效开关 OnClick
    /// </summary>
    public void ClickOnSFX()
    {
        if (!inited)
            return;

        manager.SetSound(!manager.Sound);
        updateSwith(SFXSwith, SFXOn, SFXOFF, manager.Sound);
    }

	public void ClickOnStamina()
	{
		if (!inited)
			return;
		
		// REFESHSENDSWITCH fires before the value flips, so listeners that read Stamina still see
		// the old value.
		EventManager.InvokeEventDelegate("REFESHSENDSWITCH", null);
        manager.SetStamina(!manager.Stamina);
        updateSwith(staminaSwith, staminaOn, staminaOFF, manager.Stamina);
	}
	
	public void ClickOnOPAnimation()
	{
		if (!inited)
			return;
		
        manager.SetOpAnimation(!manager.OpAnimation);
        updateSwith(OPAnimationSwith, OPAnimationOn, OPAnimationOFF, manager.OpAnimation);
	}
	
    public void ClickOnVirtualKey()
    {
        if (!inited)
            return;

        manager.SetVirtualKey(!manager.VirtualKey);
        updateSwith(virtualKeySwith, virtualKeyOn, virtualKeyOFF, manager.VirtualKey);
    }

    /// <summary>
    /// 语言开关 OnClick
    /// </summary>
    public void ClickOnLanguage()
    {
        if (!inited)
            return;

        manager.SetLanguage(!manager.Language);
        // languageCH is the "on" side, since Language true means Chinese.
        updateSwith(languageSwith, languageCH, languageEN, manager.Language);
    }

	public void ClickOnHelp()
	{
		MenuController.GetInstance ().PushPanel ("HelpPanel", MenuController.PanelMode.Modal);
	}

	public void ClickOnFeedBack()
	{
		MenuController.GetInstance ().PushPanel ("FeedBackPanel", MenuController.PanelMode.Modal);
	}

	public void ClickOnAbout()
	{
		MenuController.GetInstance ().PushPanel ("AboutPanel", MenuController.PanelMode.Modal);
	}

	public void ClickOnSign()
	{
		// Closes the current panel before opening SignMenu modeless.
		MenuController.GetInstance().PopPanel();
        MenuController.GetInstance().PushPanel ("SignMenu", MenuController.PanelMode.Modeless);
	}
	
	public void ClickBindingAccount()
	{
        MenuController.GetInstance().PushPanel("AccountBindMenu", MenuController.PanelMode.Modal);
	}
	
    public void ClickOnQuality(SwitchControl sender)
    {
        if (!inited)
            return;

        // A sender that matches none of the three controls falls back to Low.
        QualityLevel newQuality = QualityLevel.Low;

        if (sender == qualityLow)
        {
            newQuality = QualityLevel.Low;
        }
        else if (sender == qualityNormal)
        {
            newQuality = QualityLevel.Normal;
        }
        else if (sender == qualityHigh)
        {
            newQuality = QualityLevel.High;
        }

        
        // Highlights the chosen control first, then applies the quality through QualityManager.
        UpdateQualityControl(newQuality);

        QualityManager.GetInstance().SetQuality(newQuality);
    }

    /// <summary>
    /// 更新开关
    /// </summary>
    private void updateSwith(GameObject swith, UILabel on, UILabel off, bool open)
    {
		// If any piece is missing, nothing happens.
		if ((swith == null) || (on == null) || (off == null))
		{
			return;
		}
        if (open)
        {
            // 开
            swith.transform.localPosition = on.transform.localPosition;
            on.color = Color.white;
            off.color = Color.gray;
        }
        else
        {
            // 关
            on.color = Color.gray;
            off.color = Color.white;
            swith.transform.localPosition = off.transform.localPosition;
        }
    }

    private void UpdateQualityControl(QualityLevel newQuality)
    {
        EnableSwitch(qualityLow, newQuality == QualityLevel.Low);
        EnableSwitch(qualityNormal, newQuality == QualityLevel.Normal);
        EnableSwitch(qualityHigh, newQuality == QualityLevel.High);
    }

    /// <summary>
    /// The selected control shows its background with white text; the others hide it and use gray.
    /// </summary>
    private void EnableSwitch(SwitchControl control, bool enabled)
    {
        if (enabled)
        {
            control.background.enabled = true;
            control.text.color = Color.white;
        }
        else
        {
            control.background.enabled = false;
            control.text.color = Color.gray;

        }
    }

    public void ShowFeedBackPanel()
    {
        MenuController.GetInstance().PushPanel("FeedBackPanel", MenuController.PanelMode.Modal);
    }

	public void ShowAboutPanel()
	{
		MenuController.GetInstance ().PushPanel ("AboutPanel", MenuController.PanelMode.Modal);
	}

	public void ShowHelpPanel()
	{
			MenuController.GetInstance ().PushPanel ("HelpPanel", MenuController.PanelMode.Modal);
	}
	
	public void SignOut()
    {
        // The Logout flag is stored before the tip window appears. BackToStart is handed to the
        // window as its callback.
        PlayerPrefs.SetInt("Logout", 1);

        TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
        args.title = "注销并重新登录";
        EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 258, LoginLogic.Instance.BackToStart, null);
	}

    public void ReOpenVideo()
    {
        Loader.LoadScene("MovieScene");
    }

    void Awake()
    {
        manager = DataManager.GetInstance().playerSetting;
    }

    void OnEnable()
    {
        InitDisplay();
        inited = true;
    }
	
    /// <summary>
    /// 初始化显示
    /// </summary>
    private void InitDisplay()
    {
        updateSwith(BGMSwith, BGMOn, BGMOFF, manager.Bgm);
        updateSwith(SFXSwith, SFXOn, SFXOFF, manager.Sound);
        updateSwith(staminaSwith, staminaOn, staminaOFF, manager.Stamina);
        updateSwith(OPAnimationSwith, OPAnimationOn, OPAnimationOFF, manager.OpAnimation);
        updateSwith(virtualKeySwith, virtualKeyOn, virtualKeyOFF, manager.VirtualKey);
        updateSwith(languageSwith, languageCH, languageEN, manager.Language);

        // Quality is read from QualityManager, not PlayerSetting.
        UpdateQualityControl(QualityManager.CurrentQuality);
    }

}
