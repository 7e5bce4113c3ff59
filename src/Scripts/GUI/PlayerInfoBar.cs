/*
 * Shows the player's energy, diamonds and gold and opens a purchase path for each. The values live
 * in saved data under "Energy", "Diamond" and "Gold". InitBarInfor seeds any missing key from the
 * game config and redraws the labels, and it reruns whenever the UpdatePlayerInfoUI event fires.
 * Energy regenerates in two ways: at Start, UpdateEnergyByTime credits the minutes elapsed since
 * the saved "LastTime", and while running, FixedUpdate drives EnergyTimer, which adds one batch
 * per configured interval. Both paths store the new value, refresh "LastTime" and dispatch the
 * update event, which redraws the bar.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class PlayerInfoBar : MonoBehaviour
{
    private GameObject energyAddBtn;
    private GameObject diamondAddBtn;
    private GameObject goldAddBtn;

    private Text energyValue;
    private Text diamondValue;
    private Text goldValue;

    /// <summary>
    /// Seconds accumulated toward the next energy tick; kept only in memory, so it starts at 0 each
    /// time the component is created.
    /// </summary>
    private float t;

    void Awake()
    {

        Transform energy = transform.FindChild("Energy");
        Transform diamond = transform.FindChild("Diamond");
        Transform gold = transform.FindChild("Gold");

        energyAddBtn = energy.FindChild("Button").gameObject;
        diamondAddBtn = diamond.FindChild("Button").gameObject;
        goldAddBtn = gold.FindChild("Button").gameObject;

        energyValue = energy.FindChild("Text").GetComponent<Text>();
        diamondValue = diamond.FindChild("Text").GetComponent<Text>();
        goldValue = gold.FindChild("Text").GetComponent<Text>();

        // The gold and diamond buttons open the shop; the energy button buys directly through a
        // confirmation dialog.
        UIEventListenerForUGUI.Get(energyAddBtn).onClick = OnBuyEnergy;
        UIEventListenerForUGUI.Get(goldAddBtn).onClick = OnBuyGold;
        UIEventListenerForUGUI.Get(diamondAddBtn).onClick = OnBuyDiamond;
    }
    void OnEnable()
    {
        // Subscribes only while enabled, so the static event does not call into a disabled bar.
        GlobalEvent.UpdatePlayerInfoUI += InitBarInfor;
    }

    void OnDisable()
    {
        GlobalEvent.UpdatePlayerInfoUI -= InitBarInfor;
    }
    void Start()
    {
        // Runs first, so a default "Energy" value is saved before the offline regeneration reads
        // it.
        InitBarInfor();
        UpdateEnergyByTime(DateTime.Now);
    }

    /// <summary>
    /// 初始化界面数据
    /// </summary>
    private void InitBarInfor()
    {
        //判断是否已经存储过数据
        energyValue.text = PlayerPrefs.HasKey("Energy") ? string.Format("{0}/{1}", SaveDataManager.Instance.Get<int>("Energy"), ConfigLoader.Config.GameConfig.Property[0].EnergyMax)
                                                        : string.Format("{0}/{1}", ConfigLoader.Config.GameConfig.Property[0].Energy, ConfigLoader.Config.GameConfig.Property[0].EnergyMax);
        diamondValue.text = PlayerPrefs.HasKey("Diamond") ? SaveDataManager.Instance.Get<int>("Diamond").ToString()
                                                        : ConfigLoader.Config.GameConfig.Property[0].Diamond.ToString();
        goldValue.text = PlayerPrefs.HasKey("Gold") ? SaveDataManager.Instance.Get<int>("Gold").ToString()
                                                        : ConfigLoader.Config.GameConfig.Property[0].Gold.ToString();

        // On a first run the labels are drawn from config defaults, and these writes make those
        // defaults the saved starting values.
        if (!PlayerPrefs.HasKey("Energy"))
        {
            SaveDataManager.Instance.Save(ConfigLoader.Config.GameConfig.Property[0].Energy, "Energy");
        }

        if (!PlayerPrefs.HasKey("Gold"))
        {
            SaveDataManager.Instance.Save(ConfigLoader.Config.GameConfig.Property[0].Gold, "Gold");
        }

        if (!PlayerPrefs.HasKey("Diamond"))
        {
            SaveDataManager.Instance.Save(ConfigLoader.Config.GameConfig.Property[0].Diamond, "Diamond");
        }
    }

    /// <summary>
    /// 购买体力
    /// </summary>
    /// <param name="go"></param>
    void OnBuyEnergy(GameObject go)
    {
        // Read once at click time; the purchase callback adds to this captured value.
        int energyValue = SaveDataManager.Instance.Get<int>("Energy");
        AllDialog dialog = UIManager.Instance.OpenUI("Dialog", null).GetComponent<AllDialog>();
        // The cost and amount come from this fixed shop entry; def.Count is both the energy added
        // and the amount named in the dialog.
        var def = ShopConfigHelper.Instance.Get(91010);
        float shopItemPrice = ShopController.GetItemPrice(def);
        dialog.Show(string.Format("花费<color=#FF0000FF>{0}{1}</color>购买<color=#FF0000FF>{2}体力</color>?",
            shopItemPrice, UITools.ConverConsumeTypeToString((ConsumeType)def.ConsumeType), def.Count),
            AllDialog.DialogType.Normal, () =>
            {
                UIManager.Instance.Close();
                // The success callback runs only if CheckBuy accepts the purchase. It saves the
                // new energy and dispatches the update event, so every listening bar redraws.
                ShopController.CheckBuy(def, ShopController.GetItemPrice(def), (ConsumeType)def.ConsumeType, () =>
                {
                    AudioController.Instance.PlaySound(AudioController.SoundType.buyComplete_001);
                    energyValue += def.Count;

                    SaveDataManager.Instance.Save(energyValue, "Energy");

                    GlobalEvent.DispatchUpdatePlayerInfoUI();
                });
            }, AllDialog.BtnType.Buy, def.Count + "体力");
    }
    /// <summary>
    /// 购买金币
    /// </summary>
    /// <param name="go"></param>
    void OnBuyGold(GameObject go)
    {
        // When the shop is already open, this just switches its tab and no second shop is opened.
        if (PlayerInfoBar.CheckIsShop(ConsumeType.Gold))
            return;
        if (WeaponController.Instance != null)
        {
            WeaponMainInfor.Instance.CloseCurrentWeapon();
            WeaponMainInfor.Instance.CloseWeaponEffect();
        }
        // The argument 2 matches the gold tab index used by CheckIsShop.
        UIManager.Instance.OpenUI("Shop", new object[] { 2 });
    }

    /// <summary>
    /// 购买砖石
    /// </summary>
    /// <param name="go"></param>
    void OnBuyDiamond(GameObject go)
    {
        if (PlayerInfoBar.CheckIsShop(ConsumeType.Diamond))
            return;

        if (WeaponController.Instance != null)
        {
            WeaponMainInfor.Instance.CloseCurrentWeapon();
            WeaponMainInfor.Instance.CloseWeaponEffect();
        }
        UIManager.Instance.OpenUI("Shop", new object[] { 3 });
    }

    /// <summary>
    /// Returns true whenever a shop instance exists, switching to tab 2 for gold or tab 3 for
    /// diamond; other types return true without switching.
    /// </summary>
    public static bool CheckIsShop(ConsumeType type)
    {
        if (ShopController.Instance != null)
        {
            switch (type)
            {
                case ConsumeType.Gold:
                    ShopController.Instance.SwitchTab(2);
                    break;
                case ConsumeType.Diamond:
                    ShopController.Instance.SwitchTab(3);
                    break;
            }

            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Returns the absolute minutes between the saved "LastTime" and DateTime.Now, then overwrites
    /// "LastTime" with now, so a second call measures from this moment. An empty saved string is
    /// first replaced with currentTime, giving about 0 minutes.
    /// </summary>
    double CalculateTime(DateTime currentTime)
    {
        string lastTimeStr = SaveDataManager.Instance.Get<string>("LastTime");
        if (lastTimeStr == string.Empty)
        {
            SaveDataManager.Instance.Save(currentTime.ToString(), "LastTime");
            lastTimeStr = SaveDataManager.Instance.Get<string>("LastTime");
        }

        // DateTime.Parse reads the string written by ToString under the current culture.
        DateTime lastTime = DateTime.Parse(lastTimeStr);

        DateTime dt = System.DateTime.Now;
        TimeSpan tsp = dt.Subtract(lastTime).Duration();
        double totalMinutes = tsp.TotalMinutes;
        SaveDataManager.Instance.Save(System.DateTime.Now.ToString(), "LastTime");
        return totalMinutes;
    }

    void UpdateEnergyByTime(DateTime currentTime)
    {
        int energyTimeSpace = ConfigLoader.Config.GameConfig.Property[0].TimeSpace;
        int energyCount = ConfigLoader.Config.GameConfig.Property[0].AddEnergy;
        var total = (int)CalculateTime(currentTime);
        var lastEnergy = SaveDataManager.Instance.Get<int>("Energy");
        // Integer division credits only whole intervals. With TimeSpace 5, AddEnergy 2 and 23
        // minutes: 23 / 5 = 4, so energy rises by 8. The leftover 3 minutes are not carried
        // forward, because CalculateTime has already reset "LastTime".
        int newEnergy = lastEnergy + (total / energyTimeSpace) * energyCount;
        int energyMax = ConfigLoader.Config.GameConfig.Property[0].EnergyMax;
        // Energy already at or above the maximum, e.g. after buying energy, is left unchanged
        // rather than lowered; otherwise the result is capped at the maximum.
        if (lastEnergy >= energyMax)
        {
            newEnergy = lastEnergy;
        }
        else if (newEnergy >= energyMax)
        {
            newEnergy = energyMax;
        }
        SaveDataManager.Instance.Save(newEnergy, "Energy");
        GlobalEvent.DispatchUpdatePlayerInfoUI();
    }

    private void EnergyTimer()
    {
        int energyTimeSpace = ConfigLoader.Config.GameConfig.Property[0].TimeSpace;
        // Adds the fixed step on every FixedUpdate; the threshold is TimeSpace minutes in seconds,
        // e.g. 5 gives 300.
        t += Time.fixedDeltaTime;
        if (t >= energyTimeSpace * 60)
        {
            // Any overshoot past the threshold is dropped when resetting to 0.
            t = 0;

            int lastEnergy = SaveDataManager.Instance.Get<int>("Energy");
            int energyAdd = ConfigLoader.Config.GameConfig.Property[0].AddEnergy;

            int currentEnergy = energyAdd + lastEnergy;
            int energyMax = ConfigLoader.Config.GameConfig.Property[0].EnergyMax;

            if (lastEnergy >= energyMax)
            {
                currentEnergy = lastEnergy;
            }
            else if (currentEnergy >= energyMax)
            {
                currentEnergy = energyMax;
            }

            SaveDataManager.Instance.Save(currentEnergy, "Energy");
            // Updating "LastTime" here keeps the next offline calculation from crediting this
            // interval again.
            SaveDataManager.Instance.Save(System.DateTime.Now.ToString(), "LastTime");
            GlobalEvent.DispatchUpdatePlayerInfoUI();
        }
    }

    void FixedUpdate()
    {
        EnergyTimer();
    }
}
