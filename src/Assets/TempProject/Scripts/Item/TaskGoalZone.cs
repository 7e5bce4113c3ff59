/*
 * Marks a level's goal and ends the level when the player reaches it. A dead player gets a loss at
 * once. Otherwise, with backToMenu set and a DataManager present, scoring is frozen, run totals
 * are copied from GameData into DataManager's statistic data, and BacktoMenu is invoked by name
 * after delayTime seconds. Without those, a win is dispatched immediately. Every non-dead entry
 * also stops the player's movement three seconds later. In Start, a Normal-type zone reports its x
 * position to the HUD map.
 */
using UnityEngine;
using System.Collections;

public class TaskGoalZone : MonoBehaviour {
    /// <summary>
    /// Only compared with Normal in Start, to decide whether the zone reports itself to the HUD
    /// map.
    /// </summary>
    public BossHintTrigger.MonsterType monsterType;

    public GameObject[] fxGroups;
    /// <summary>
    /// 延时多少秒
    /// </summary>
    public float delayTime = 7.0f;

    private float timer = 0;

    /// <summary>
    /// 延时多少秒显示挑战成功
    /// </summary>
    public float delayEnableSuccess = 5.0f;

    /// <summary>
    /// 返回菜单删档
    /// </summary>
    public bool backToMenu = true;

    void Start() {
        // The null check lets the zone work in scenes without a HUD map.
        if (HUDmapControl.GetInstance() != null && monsterType == BossHintTrigger.MonsterType.Normal) { 
            var hud = HUDmapControl.GetInstance();
            hud.StationInSight(transform.position.x, LevelConfig.LevelType.NormalLevel);
        }
    }

    void OnTriggerEnter(Collider other) {
        if (!other.CompareTag("Player")) {
            return;
        }

        // A dead player reaching the goal gets a loss, and nothing is scored.
        if (BattleUIPackage.Instance.isDead) {
            GlobalEvent.DispatchGameOver(LevelType.LevelIn, GameResult.Lose);
            return;
        }

        // Started on both remaining paths, so the character stops three seconds after entry even
        // when the win is dispatched at once.
        StartCoroutine(ContinueRun());
        // The stop-score flag and combo reset are applied before the totals are copied. The Invoke
        // string must match the BacktoMenu method name exactly.
        if (backToMenu && DataManager.GetInstance() != null) {
            PreHandlerStatisticData();
            StatisticData();
            Invoke("BacktoMenu", delayTime);
            return;
        }
        // Used when backToMenu is off or no DataManager exists; the win goes out for LocalMode's
        // current level.
        GlobalEvent.DispatchGameOver(LocalMode.Instance.Level, GameResult.Win);
    }

    void Update() {
    }

    /// <summary>
    /// Picks the exit by DataManager's current level mode. DailyTask stores CheckCondition's result
    /// and Challenge marks success; both then goto the PVPMode case, which returns to the main menu
    /// through InGameMenu. Tutorial only marks success and returns. StoryMode marks the challenge
    /// won and loads the StoryModeStatistic scene. Other modes, or a missing DataManager, fall
    /// through to the game-over dispatch below.
    /// </summary>
    void BacktoMenu() {
        if (DataManager.GetInstance() != null) {
            var dataManager = DataManager.GetInstance();
            switch (dataManager.currentLevelMode) {
                case LevelManager.LevelMode.DailyTask:
                    var dailyTask = DataManager.GetInstance().dailyTaskData;
                    dailyTask.succeed = CheckCondition();
                    goto case LevelManager.LevelMode.PVPMode;

                case LevelManager.LevelMode.Tutorial:
                    var tutorialTask = DataManager.GetInstance().tutorialTaskData;
                    tutorialTask.succeed = true;
                    return;
                case LevelManager.LevelMode.Challenge:
                    var challengeTask = DataManager.GetInstance().challengeTaskData;
                    challengeTask.succeed = true;
                    goto case LevelManager.LevelMode.PVPMode;
                case LevelManager.LevelMode.StoryMode:
                    var storyModeConfig = DataManager.GetInstance().levelChallengeData;
                    storyModeConfig.challengeSuccess = true;   
                    Loader.LoadScene("StoryModeStatistic");
                    return;
                case LevelManager.LevelMode.PVPMode:
                    MenuController.GetInstance().GetMenu("InGameMenu").GetComponent<InGameMenu>().BackMainMenu();
                    return;
                default:
                    break;
            }
        }

        // isDead is read again here because it can change during the delayTime wait.
        if (BattleUIPackage.Instance.isDead) {
            GlobalEvent.DispatchGameOver(LevelType.LevelIn, GameResult.Lose);
            return;
        }

        GlobalEvent.DispatchGameOver(LevelType.LevelIn, GameResult.Win);
    }


    /// <summary>
    /// Outlines the goal collider in yellow in the Scene view.
    /// </summary>
    void OnDrawGizmos() {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.size);
    }

    /// <summary>
    /// Called only on the menu path, right before StatisticData.
    /// </summary>
    private void PreHandlerStatisticData() {
		GameData.GetInstance().isStopCalculateScore = true;
		GameData.GetInstance ().ResetComboNumber ();
	}

	private void StatisticData() {
		if (DataManager.GetInstance () && GameData.GetInstance ()) {

			// Sums the combo, energy and pet-skill scores from GameData plus PetSkillManager's
			// end-of-game pet score. For example, 100 + 50 + 30 + 20 = 200 with a ScoreScale of
			// 1.5 stores 300. The int cast drops any fraction.
			int scoreInt = GameData.GetInstance ().GetComboScore () + GameData.GetInstance ().GetEnergyScore() 
                + GameData.GetInstance().GetPetSkillScore() + PetSkillManager.GetPetSkillScoreInGameOver();

            DataManager.GetInstance().statisticData.score = (int)(scoreInt * GameConfig.GetInstance().ScoreScale);
            DataManager.GetInstance().statisticData.comboNum = GameData.GetInstance().maxComboNumber;
            DataManager.GetInstance().statisticData.coinNumber = GameData.GetInstance().CoinNumber;
            DataManager.GetInstance().statisticData.comboScore = GameData.GetInstance().GetComboScore();
            DataManager.GetInstance().statisticData.energyScore = GameData.GetInstance().GetEnergyScore();
            DataManager.GetInstance().statisticData.boxNumList = GameData.GetInstance().boxNumList;

            DataManager.GetInstance().statisticData.mainLineEnemyKilled = GameData.GetInstance().mainLineEnemyKilled;
            DataManager.GetInstance().statisticData.mainLineCollecttions = GameData.GetInstance().mainLineCollecttions;

            // The score and gold scales are stored only when a GameConfig exists.
            if (GameConfig.GetInstance()) { 
                DataManager.GetInstance().statisticData.scoreScale = GameConfig.GetInstance().ScoreScale;
                DataManager.GetInstance().statisticData.goldScale = GameConfig.GetInstance().GetFloatParameter(GameSettingItem.GoldCoinScale);
            }
		}
	}

    /// <summary>
    /// Returns true only if every entry in the condition list has curProgress at or above
    /// conditionNumber. One entry at 3 of 5 gives false. An empty list gives true, and a missing
    /// DataManager gives false.
    /// </summary>
    public bool CheckCondition() {
        if (DataManager.GetInstance() == null) {
            return false;
        }

        var dailyTask = DataManager.GetInstance().challengeTaskData;
        var conditionDataList = dailyTask.conditionData.GetConditionDataList();
        for (int i = 0, length = conditionDataList.Count; i < length; i++) {
            if (conditionDataList[i].curProgress < conditionDataList[i].conditionNumber) {
                return false;
            }
        }

        return true;
    }

	/// <summary>
	/// Waits three seconds of scaled time, then turns off the main character's movement.
	/// </summary>
	IEnumerator ContinueRun() {
		yield return new WaitForSeconds(3f);
		MainCharacter.GetInstance().enableMove = false;
	}

}
