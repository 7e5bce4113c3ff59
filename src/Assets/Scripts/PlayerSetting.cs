/*
 * Holds six on/off player preferences, stores them in PlayerPrefs as 0 or 1 under fixed keys, and
 * announces changes through EventManager. The constructor writes defaults on first run, then
 * ReadConfig loads every key. Five properties update a field and raise a SettingEvent; Language
 * instead switches Localization.language. The SetX methods, all but SetVirtualKey, assign through
 * a property and then persist, so setting a property alone changes only the in-memory value.
 */
using UnityEngine;

public class PlayerSetting
{
    public const string LANGUAGE_CH = "Chinese";
    public const string LANGUAGE_EN = "English";

    public const string PATH_VIRTUALKEY = "RGameVirtualKey";

    private bool sound;                     //音效
    private bool bgm;                       //音乐
    private bool stamina;                   //体力推送
    private bool opAniamtion;               //开场动画
    private bool virtualKey;                //虚拟按键
    /// <summary>
    /// true means Chinese, false English.
    /// </summary>
    private bool language;                  //语言

    //setting key
    private const string PATH_DEFAULT_SETTING = "rgame_default_setting2";
    private const string PATH_BGM = "RGameBGM";
    private const string PATH_SOUND = "RGameSound";
    private const string PATH_STAMINA = "RGameStamina";
    private const string PATH_OPAnimation = "RGameOPAnimation";
    private const string PATH_LANGUAGE = "RgameLanguage";

    /// <summary>
    /// 音效.
    /// </summary>
    /// <value><c>true</c> if sound; otherwise, <c>false</c>.</value>
    public bool Sound
    {
        get { return sound; }
        set
        {
            sound = value;
            EventManager.InvokeEventDelegate(SettingEvent.SOUND_CHANGE, sound);
        }
    }

    /// <summary>
    /// 背景音乐
    /// </summary>
    /// <value><c>true</c> if bgm; otherwise, <c>false</c>.</value>
    public bool Bgm
    {
        get { return bgm; }
        set
        {
            bgm = value;
            EventManager.InvokeEventDelegate(SettingEvent.BGM_CHANGE, bgm);
        }
    }

    /// <summary>
    /// 体力推送
    /// </summary>
    /// <value><c>true</c> if stamina; otherwise, <c>false</c>.</value>
    public bool Stamina
    {
        get { return stamina; }
        set
        {
            stamina = value;
            EventManager.InvokeEventDelegate(SettingEvent.STAMINA_SEND_CHANGE, stamina);
        }
    }
	
	/// <summary>
	/// 开场动画
	/// </summary>
	/// <value><c>true</c> if opening animation; otherwise, <c>false</c>.</value>
	public bool OpAnimation
	{
		get { return opAniamtion; }
		set
        { 
			opAniamtion = value;
            EventManager.InvokeEventDelegate(SettingEvent.OPANIMATION_CHANGE, opAniamtion);
        }
	}
	
    /// <summary>
    /// 虚拟按键
    /// </summary>
    /// <value><c>true</c> if virtual key; otherwise, <c>false</c>.</value>
    public bool VirtualKey
    {
        get { return virtualKey; }
        set
        {
            virtualKey = value;
            EventManager.InvokeEventDelegate(SettingEvent.VIRTUALKEY_CHANGE, virtualKey);
        }
    }

    /// <summary>
    /// 语言选择.
    /// </summary>
    /// <value><c>true</c> if Chinese; otherwise, <c>false</c>.</value>
    public bool Language
    {
        // Raises no SettingEvent and applies the language to Localization directly.
        get { return language; }
        set
        {
			language = value;

			if (language)
			{
				Localization.language = LANGUAGE_CH;
			}
			else
			{
				Localization.language = LANGUAGE_EN;
			}
        }
    }

    public PlayerSetting()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key. On first run defaults are written and
        // the marker is set to 1; later runs go straight to reading.
        if (PlayerPrefs.GetInt(PATH_DEFAULT_SETTING) != 1)
        {
            // 初始化数据
            SetDefaultSetting();
            PlayerPrefs.SetInt(PATH_DEFAULT_SETTING, 1);
            DebugHelper.LogSetting("SetDefaultSetting");
        }

        ReadConfig();
    }

    /// <summary>
    /// 读取配置
    /// </summary>
    private void ReadConfig()
    {
        DebugHelper.LogSetting("ReadConfig");
        // bgm
        int bgmInt = PlayerPrefs.GetInt(PATH_BGM);
        DebugHelper.LogSetting("read BGM : " + bgmInt);
        // Loaded values go into the fields directly, so loading raises no change events. Only
        // Language goes through its property, so Localization is set at startup.
        bgm = GetBool(bgmInt);

        // sound
        int soundInt = PlayerPrefs.GetInt(PATH_SOUND);
        sound = GetBool(soundInt);

        // stamina
        int staminaInt = PlayerPrefs.GetInt(PATH_STAMINA);
        DebugHelper.LogSetting("read stamina : " + staminaInt);
        stamina = GetBool(staminaInt);

        // opAnimation
        int opAniamtionInt = PlayerPrefs.GetInt(PATH_OPAnimation);
        opAniamtion = GetBool(opAniamtionInt);

        // virtualkey
        int virtualKeyInt = PlayerPrefs.GetInt(PATH_VIRTUALKEY);
        virtualKey = GetBool(virtualKeyInt);

        // language
        int languageInt = PlayerPrefs.GetInt(PATH_LANGUAGE);
        Language = GetBool(languageInt);
        DebugHelper.LogSetting("read Language : " + Language);
    }

    /// <summary>
    /// 保存sound设置
    /// </summary>
    public void SetSound(bool b)
    {
        // The property is set first so listeners get the new value, then the value is stored as 1
        // or 0.
        Sound = b;
        PlayerPrefs.SetInt(PATH_SOUND, GetInt(b));
        DebugHelper.LogSetting("set sound : " + GetInt(b));
    }

    /// <summary>
    /// 保存BGM设置
    /// </summary>
    public void SetBGM(bool b)
    {
        Bgm = b;
        PlayerPrefs.SetInt(PATH_BGM, GetInt(b));
        DebugHelper.LogSetting("set BGM : " + GetInt(b));
    }

    /// <summary>
    /// 保存Stamina设置
    /// </summary>
    public void SetStamina(bool b)
    {
        Stamina = b;
        PlayerPrefs.SetInt(PATH_STAMINA, GetInt(b));
        DebugHelper.LogSetting("set STAMINA : " + GetInt(b));
    }
    
    /// <summary>
    /// 保存OpAnimation设置
    /// </summary>
    public void SetOpAnimation(bool b)
    {
        OpAnimation = b;
        PlayerPrefs.SetInt(PATH_OPAnimation, GetInt(b));
    }

    /// <summary>
    /// 保存虚拟设置
    /// </summary>
    public void SetVirtualKey(bool b)
    {
        // Assigns the field, not the VirtualKey property, so no VIRTUALKEY_CHANGE event is raised.
        // Only the stored value and the getter change.
        virtualKey = b;
        PlayerPrefs.SetInt(PATH_VIRTUALKEY, GetInt(b));
    }

    /// <summary>
    /// 保存语言设置
    /// </summary>
    public void SetLanguage(bool isCH)
    {
        Language = isCH;
        PlayerPrefs.SetInt(PATH_LANGUAGE, GetInt(isCH));
    }

    /// <summary>
    /// 设置默认设置
    /// </summary>
    private void SetDefaultSetting()
    {
        // Defaults: music, sound, stamina push, Chinese and the opening animation on; virtual key
        // off.
        PlayerPrefs.SetInt(PATH_BGM, GetInt(true));
        PlayerPrefs.SetInt(PATH_SOUND, GetInt(true));
        PlayerPrefs.SetInt(PATH_STAMINA, GetInt(true));
		PlayerPrefs.SetInt(PATH_LANGUAGE, GetInt(true));
		PlayerPrefs.SetInt(PATH_OPAnimation, GetInt(true));
        PlayerPrefs.SetInt(PATH_VIRTUALKEY, GetInt(false));
    }

    /// <summary>
    /// 0为关1为开
    /// </summary>
    /// <returns><c>true</c>, if bool was gotten, <c>false</c> otherwise.</returns>
    /// <param name="i">Stored value.</param>
    private bool GetBool(int i)
    {
        // Any nonzero value reads as true (2 gives true); only 0 is false.
        if (i == 0)
            return false;
        else
            return true;
    }

    /// <summary>
    /// false-0 true-1
    /// </summary>
    /// <returns>The int.</returns>
    /// <param name="b">If set to <c>true</c> b.</param>
    private int GetInt(bool b)
    {
        if (b)
            return 1;
        else
            return 0;
    }
}
