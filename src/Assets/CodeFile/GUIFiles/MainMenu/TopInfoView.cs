/*
 * Fills the top info bar with the player's level, name, fight capacity, score bonus and energy
 * icon, taken from DataManager and GameConfig. Start fills it once and subscribes the same refresh
 * to player exp and title changes, while OnEnable refreshes the capacity, score and energy parts
 * on each show. Update counts down the lifetime of the experience spark and hides it when the time
 * runs out.
 */
using UnityEngine;
using PKGMETA;

public class TopInfoView : MonoBehaviour
{
    public UILabel  level;
    public UILabel  percentageLabel;
    public UILabel  playerName;
    public UILabel  scoreAdd;
    public UILabel  fight;
    public UI2DSprite energyIcon;
    public UISprite titleIcon;

    public UIProgressBar progressBar;

    /// <summary>
    /// 经验条上面的特效
    /// </summary>
    public GameObject   spark;
    public float    sparkLifetime;

    public Sprite[] energyIconSprites;


    private float   _sparkLifetime;

    void Start()
    {
        _sparkLifetime  =   sparkLifetime;

        SetChallengeTopViewInfo();

        PlayerCharacters.Instance.expChanged += SetChallengeTopViewInfo;
        PlayerCharacters.Instance.titleChanged += SetChallengeTopViewInfo;
        // Assigned with = rather than +=, so this replaces whatever handler nickNameChanged held
        // before.
        PlayerCharacters.Instance.nickNameChanged = SetNickName;
    }

    void OnEnable()
    {       
        fight.text = ((int)DataManager.GetInstance().capacityControl.FightCapacity).ToString();
        // ScoreScale is shown as a percentage bonus: a scale of 1.25 gives (0.25 × 100) formatted
        // with no decimals, "25%".
        scoreAdd.text = ((GameConfig.GetInstance().ScoreScale - 1) * 100).ToString("F0") + "%";
        // EnergyLevel indexes energyIconSprites directly, so the array needs an entry for every
        // level the config can report.
        energyIcon.sprite2D = energyIconSprites[GameConfig.GetInstance().EnergyLevel];
        energyIcon.MakePixelPerfect();
    }

    void OnDestroy()
    {
        PlayerCharacters.Instance.expChanged -= SetChallengeTopViewInfo;
        PlayerCharacters.Instance.titleChanged -= SetChallengeTopViewInfo;
    }

    /// <summary>
    /// 更新经验特效
    /// </summary>
    void Update()
    {
        // While the spark is visible its timer runs down by frame time; at zero it is hidden and
        // the timer is reset to sparkLifetime for the next time it is shown.
        if (spark.activeInHierarchy)
        {
            _sparkLifetime -= Time.deltaTime;

            if (_sparkLifetime <= 0)
            {
                spark.SetActive(false);
                _sparkLifetime = sparkLifetime;
            }
        }
    }

    void SetNickName(string name)
    {
        playerName.text = name;
        PlayerCharacters.Instance.SetNickNameSuccess(name);
    }

    void SetChallengeTopViewInfo()
    {
        KnightInstituteController.PlayerInfo playerInfo =   DataManager.GetInstance().knightInstituteManager.PlayerInfo;
        energyIcon.sprite2D = energyIconSprites[GameConfig.GetInstance().EnergyLevel];
        energyIcon.MakePixelPerfect();
        fight.text      =   ((int)DataManager.GetInstance().capacityControl.FightCapacity).ToString();
        scoreAdd.text   =   ((GameConfig.GetInstance().ScoreScale - 1) * 100).ToString("F0") + "%";

        level.text = playerInfo.level.ToString();
        playerName.text = PlayerCharacters.Instance.RoleName;

        OvResContainer resContainer = DataManager.GetInstance().resContainer;
        resContainer.HasResLevel(playerInfo.level + 1);
    }

    /// <summary>
    /// 按下称号按钮
    /// </summary>
    public void ClickToShowTitleChallenge()
    {
        MenuController.GetInstance().EnterMenu("TitleChallengeMenu");
    }
}
