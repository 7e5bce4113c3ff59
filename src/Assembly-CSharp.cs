/*
 * Runs a settings panel. Awake finds the music and sound toggle pairs, the close, quit and about
 * buttons, and the about sub-panel with its three text fields by child name, and Start relies on
 * those fields. Start wires the buttons and restores both audio switches from PlayerPrefs. The
 * quit button branches on SDKManager.PackageType: it may open one or two Package dialogs before
 * QuitGame, chaining them through MainTownController.buyCall and UIPackageManager.closeCall. Music
 * is switched through the global AudioListener.pause and sound effects through
 * AudioController.Sound.mute, and each is stored as 1 or 0 under its own key.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SettingController : MonoBehaviour {
    private GameObject close;
    private GameObject closeChild;

    private Transform music;
    private Transform sound;
    private GameObject quitGame;
    private GameObject about;
    private Transform aboutConnect;

    private UnityEngine.UI.Text company;
    private UnityEngine.UI.Text telephone;
    private UnityEngine.UI.Text gameName;

    void Awake() {
        music = UITools.RecursiveSearch(transform, "Music");
        sound = UITools.RecursiveSearch(transform, "Sound");
        close = UITools.RecursiveSearch(transform, "Close").gameObject;
        quitGame = UITools.RecursiveSearch(transform, "Quit").gameObject;
        about = UITools.RecursiveSearch(transform, "About").gameObject;
        aboutConnect = UITools.RecursiveSearch(transform, "AboutConnect");
        // The about panel starts hidden, and its children are then fetched with FindChild, which
        // only matches direct children of AboutConnect.
        aboutConnect.gameObject.SetActive(false);

        closeChild = aboutConnect.FindChild("Close").gameObject;
        company = aboutConnect.FindChild("Text_Company").GetComponent<UnityEngine.UI.Text>();
        telephone = aboutConnect.FindChild("Text_Telephone").GetComponent<UnityEngine.UI.Text>();
        gameName = aboutConnect.FindChild("Text_GameName").GetComponent<UnityEngine.UI.Text>();
    }

    void Start() {
        transform.localPosition = Vector3.back * 1500;

        UIEventListenerForUGUI.Get(close).onClick = go => {
            BaseSingleton<UIManager>.Instance.Close();
        };

        UIEventListenerForUGUI.Get(quitGame).onClick = delegate (GameObject p) {
            //点击退出游戏按钮
            switch(BaseSingleton<SDKManager>.Instance.PackageType)
            {
                case SDKManager.PackageTypeEnum.MoreDialog:

                    // MoreDialog chain: package 10013 opens now, and the buyCall set next is what
                    // a purchase in it triggers. That buyCall opens package 10001 and replaces
                    // buyCall with a QuitGame opener.
                    BaseSingleton<UIManager>.Instance.OpenUI("Package", new object[] { 10013 });

                    // Captured by the lambdas below and only assigned once the first buyCall runs,
                    // so closeCall is attached to the second package's UIPackageManager.
                    UIPackageManager pack = null;
                    BaseSingleton<MainTownController>.Instance.buyCall = () => {
                        pack = BaseSingleton<UIManager>.Instance.OpenUI("Package", new object[] { 10001 }).GetComponent<UIPackageManager>();
                        BaseSingleton<MainTownController>.Instance.buyCall = () =>
                        {
                            BaseSingleton<UIManager>.Instance.OpenUI("QuitGame", null);
                        };

                        pack.closeCall = () =>
                        {
                            BaseSingleton<MainTownController>.Instance.buyCall = null;
                            BaseSingleton<UIManager>.Instance.OpenUI("QuitGame", null);
                        };
                    };

                    break;
                case SDKManager.PackageTypeEnum.LessDialog:

                    // LessDialog shows one package, and only its buyCall leads to QuitGame.
                    BaseSingleton<UIManager>.Instance.OpenUI("Package", new object[] { 10013 });
                    BaseSingleton<MainTownController>.Instance.buyCall = () => {
                        BaseSingleton<UIManager>.Instance.OpenUI("QuitGame", null);
                    };
                    break;
                case SDKManager.PackageTypeEnum.NormalDialog:
                    // NormalDialog opens QuitGame directly; any other PackageType value does
                    // nothing.
                    BaseSingleton<UIManager>.Instance.OpenUI("QuitGame", null);
                    break;
            }
            
        };

        UIEventListenerForUGUI.Get(about).onClick = delegate (GameObject p) {
            //点击关于，弹出公司联系面板
            aboutConnect.gameObject.SetActive(true);
            InitAboutInfor();
        };

        UIEventListenerForUGUI.Get(closeChild).onClick = delegate (GameObject p) {
            //隐藏关于面板
            aboutConnect.gameObject.SetActive(false);
        };

        //初始化音乐、音效开关
        //初始化音乐，检查之前有没有修改过音乐开关的状态，如果没有就显示为默认状态开启
        if (!PlayerPrefs.HasKey("Music")) {
            //没有记录过音乐控制状态，说明玩家没有修改过开关
            music.GetChild(0).GetComponent<UnityEngine.UI.Toggle>().isOn = true;
            music.GetChild(1).GetComponent<UnityEngine.UI.Toggle>().isOn = false;
            AudioListener.pause = false;
        } else {
            // A stored 1 means on and 0 means off, and the pair is set as opposites. For
            // musicState 0 the first toggle is off, the second is on and pause is true. Any other
            // stored number turns both toggles off and pauses audio.
            int musicState = PlayerPrefs.GetInt("Music");
            music.GetChild(0).GetComponent<UnityEngine.UI.Toggle>().isOn = musicState == 1 ? true : false;
            music.GetChild(1).GetComponent<UnityEngine.UI.Toggle>().isOn = musicState == 0 ? true : false;
            // AudioListener.pause pauses every AudioSource that does not set ignoreListenerPause,
            // so the music switch acts globally.
            AudioListener.pause = musicState == 1 ? false : true;
        }

        //初始化音效，检查之前有没有修改过音效开关的状态，如果没有就显示为默认状态开启
        if (!PlayerPrefs.HasKey("Sound")) {
            //没有记录过音效控制状态，说明玩家没有修改过开关
            sound.GetChild(0).GetComponent<UnityEngine.UI.Toggle>().isOn = true;
            sound.GetChild(1).GetComponent<UnityEngine.UI.Toggle>().isOn = false;
            BaseSingleton<AudioController>.Instance.Sound.mute = false;
        } else {
            int soundState = PlayerPrefs.GetInt("Sound");

            sound.GetChild(0).GetComponent<UnityEngine.UI.Toggle>().isOn = soundState == 1 ? true : false;
            sound.GetChild(1).GetComponent<UnityEngine.UI.Toggle>().isOn = soundState == 0 ? true : false;
            // Sound effects only mute AudioController.Sound, and nothing is paused. The 1/0
            // mapping is the same as for music.
            BaseSingleton<AudioController>.Instance.Sound.mute = soundState == 1 ? false : true;
        }

        // Listeners are added after the restored values are assigned, so restoring does not call
        // OnClickMusic or OnClickSound and rewrite PlayerPrefs. Only the first toggle of each pair
        // is listened to.
        music.GetChild(0).GetComponent<UnityEngine.UI.Toggle>().onValueChanged.AddListener(OnClickMusic);
        sound.GetChild(0).GetComponent<UnityEngine.UI.Toggle>().onValueChanged.AddListener(OnClickSound);
    }

    //设置音乐的开关
    void OnClickMusic(bool isOn) {
        PlayerPrefs.SetInt("Music", isOn == true ? 1 : 0);
        AudioListener.pause = !isOn;
    }

    //设置音效的开关
    void OnClickSound(bool isOn) {
        PlayerPrefs.SetInt("Sound", isOn == true ? 1 : 0);
        BaseSingleton<AudioController>.Instance.Sound.mute = !isOn;
    }

    //初始化关于面板数据
    void InitAboutInfor() {
        // Uses the first Property entry of the loaded game config, so ConfigLoader must have
        // finished loading before About is clicked.
        gamedef.GameConfigDefine info = ConfigLoader.Config.GameConfig.Property[0];

        company.text = info.CompanyName;
        telephone.text = info.ServiceTelephone;
        gameName.text = info.GameName;
    }
}
