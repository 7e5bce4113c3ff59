/*
 * Drives the death flow of a run: when the menu is enabled it disables the pause button and, after
 * a short coroutine, either auto-revives the character when a death-use prop is flagged or freezes
 * time and shows the game-over menu. A revive comes from the ReviveEvent handler or from a server
 * reply to message 1122, and both go through Revive, which restores the character, refills boost
 * energy and returns the level to NormalState. Giving up goes through GameOver, which picks a
 * statistic scene by level mode and, for Endless and unlisted modes, first copies the run's
 * GameData into DataManager's statistic unit and updates task progress.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System;
using System.Collections.Generic;
using OvRes;

public class GameOverMenu : MonoBehaviour
{
	/// <summary>
	/// Groups the game-over panel's widgets so they are wired in the inspector as one serializable
	/// block; UpdateGameOverContent touches only the revive button, cost label and revive icon.
	/// </summary>
	[System.Serializable]
	public class GameOverContent
	{
		public RoleAvatarView friendIcon;
		public UILabel friendInfo;
		public GameObject friendRoot;
		public UILabel remainReviveCount;

		public UILabel costLabel;
		public UIButton reviveButton;
        public UISprite reviveIcon;
	}

	public GUISkin menuSkin;
	public int windowID;
	public GameObject reviveSfx;
	public bool showInGameMenu = false;

	public GameObject gameOverMenu;
	public GameObject tipsWindow;
	public UIButton pauseButton;
	public GameOverContent gameOverContent;
    public FriendsSurpass friendSurpass;

    /// <summary>
    /// Revives left in this run: reset to 3 in Awake, decremented on each successful server revive
    /// reply, and at exactly 0 UpdateGameOverContent disables the revive button.
    /// </summary>
    private int remainReviveCount = 3;

	static Dictionary<string, int> mw;

	void Awake()
	{
		// Registers RevivalReply for message 1122; OnDestroy removes the same pair so the network
		// manager stops calling back into a destroyed component.
		NetworkManager.Instance.AddMsgReceiver(1122, RevivalReply);

        remainReviveCount = 3;
	}

	void OnDestroy()
	{
		NetworkManager.Instance.RemoveMsgReceiver(1122, RevivalReply);
	}

	void OnMenuEnable()
	{
		// Subscribing here and unsubscribing in OnMenuDisable must stay paired, since each extra
		// += would make ReviveButton run once more per event.
		GlobalEvent.ReviveEvent += ReviveButton;

		EnableGameOver();
	}

    void Start()
    {

    }

	/// <summary>
	/// Undoes EnableGameOver: re-enables pause and hides the game-over menu; each reference is
	/// checked because either may be unassigned.
	/// </summary>
	void OnMenuDisable()
	{
		GlobalEvent.ReviveEvent -= ReviveButton;

		// Enable pause button
		if (pauseButton)
		{
			pauseButton.isEnabled = true;
		}

		// Disable game over menu
		if (this.gameOverMenu)
		{
			this.gameOverMenu.SetActive(false);
		}
	}

	/// <summary>
	/// Immediate-mode window body drawn by OnGUI while showInGameMenu is set. Its Revive calls
	/// MainCharacter.Revive directly, without the sfx, energy refill and prop reset of the private
	/// Revive method, and Give up stores the score and loads Statistic asynchronously instead of
	/// going through GameOver.
	/// </summary>
	void ShowMenu(int id)
	{

		GUILayout.Label("<color=red>Game Over</color>", "LabelCenter");
		GUILayout.Space(40);


		if (GUILayout.Button("Revive"))
		{
			MenuController.GetInstance().ExitMenu();
			LevelStateMachine.GetInstance().ChangeState("NormalState");

			MainCharacter.GetInstance().Revive();
		}
		if (GUILayout.Button("Give up"))
		{
			MenuController.GetInstance().ExitMenu();
			LevelStateMachine.GetInstance().ChangeState("NormalState");

			DataManager manager = DataManager.GetInstance();
			if (manager)
			{
				PlayerCharacters.Instance.RoleScore = (uint)GameData.GetInstance().score;
			}
				SceneManager.LoadSceneAsync("Statistic");
		}
	}

	void OnGUI()
	{
		 if (!showInGameMenu)
        {
            return;
        }

		GUI.skin = menuSkin;

		// Centres a 600x300 window with integer division; on a 1920x1080 screen its top-left
		// corner is (660, 390).
		Rect windowRect = new Rect((Screen.width - 600) / 2, (Screen.height - 300) / 2, 600, 300);
		windowRect = GUI.Window(windowID, windowRect, ShowMenu, string.Empty);

		// Resets the skin so later OnGUI drawing in the frame uses the default skin.
		GUI.skin = null;
	}


	public void GiveUpButton()
	{
		GameOver();
	}

	/// <summary>
	/// Handler for GlobalEvent.ReviveEvent: restores normal time and clears the battle UI's dead
	/// flag that CheckUesd set, then revives locally without checking remainReviveCount or the
	/// server.
	/// </summary>
	public void ReviveButton()
	{
		Time.timeScale = 1.0f;
        BaseSingleton<BattleUIPackage>.Instance.isDead = false;

        Revive();
	}

	/// <summary>
	/// Handles the server's revive response. Code 0 revives and uses up one remaining revive even
	/// if Revive throws, because the exception is only logged; code -34 opens the tips window with
	/// GameOver as its callback, so closing it ends the run. Returns true only for code 0; any
	/// other code returns false with no UI change.
	/// </summary>
	bool RevivalReply(PKGMETA.SCPkg pkg)
	{
		var rsp = pkg.stBody.stRevivalRsp;

        if (rsp.iRet == 0)
        {
            try
            {
                Revive();
            }
            catch (Exception e)
            {
                GameDebug.Log(e);
            }
            remainReviveCount--;
            return true;
        }
        else if (rsp.iRet == -34)
        {
            TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
            args.title = "钻石不足！\n复活失败！";
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", args, 260, GameOver, null);
        }


        return false;
	}

	// Revive player with double item
	public void HasDashItemDead()
	{
		// Revives only when the bag holds an entry for item 206, then saves 1 under the
		// DieBoostCount key; with no entry nothing happens.
		var data = BaseSingleton<SaveDataManager>.Instance.GetBagData(206);
		if (data != null)
		{
			Time.timeScale = 1.0f;
			Revive();
            BaseSingleton<SaveDataManager>.Instance.Save(1, "DieBoostCount");
		}
	}

	/// <summary>
	/// Shared revive path: plays the optional sfx, a voice line picked by the actor's configured
	/// Sex ("man" or "woman", any other value plays none), resets prop countdowns, revives the
	/// character, refills boost energy to max, then exits the menu and returns to NormalState. It
	/// leaves Time.timeScale unchanged; ReviveButton and HasDashItemDead set it to 1 before
	/// calling.
	/// </summary>
	void Revive()
	{
		// play sfx
		if (reviveSfx)
		{
			reviveSfx.GetComponent<AudioSource>().Play();
		}


		int actor = (int)LocalMode.Instance.playerInfo.Actor;
		string sex = ActorConfigHelper.Instance.Get((uint)actor).Sex;
		switch (sex)
		{
			case "man":
				BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.man_fuhuo);
				break;
			case "woman":
				BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.G_fuhuo);
				break;
			default:
				break;
		}


		// PropCountDown may be absent from the scene, hence the check before Reset.
		if (PropCountDown.GetInstance())
		{
			PropCountDown.GetInstance().Reset();
		}

		MainCharacter.GetInstance().Revive();

		BoostController boostController = MainCharacter.GetInstance().BoostController;
		boostController.ChangeEnergy(boostController.maxEnergy);

		MenuController.GetInstance().ExitMenu();
		LevelStateMachine.GetInstance().ChangeState("NormalState");
	}

	/// <summary>
	/// Ends the run. The tips window is hidden and the level returns to NormalState first; then the
	/// mode picks the exit: PVP fills the ground-done record and loads PVPStatistic, StoryMode
	/// loads StoryModeStatistic, and no DataManager loads InstituteStatistic. Endless and any
	/// unlisted mode fall through to the statistics below and then load Statistic.
	/// </summary>
	public void GameOver()
	{
        tipsWindow.SetActive(false);

		// Change state to normal state
		LevelStateMachine.GetInstance().ChangeState("NormalState");

		DataManager manager = DataManager.GetInstance();
		if (manager != null)
		{
			switch (manager.currentLevelMode)
			{
				case LevelManager.LevelMode.PVPMode:
					{
						PVPManager.GroundDone gd = PlayerCharacters.Instance.pvpManager.groundDone;
						gd.isFinish = true;
						gd.score = (uint)GameData.GetInstance().Score;
						gd.fightCapacity = (uint)manager.capacityControl.FightCapacity;
						// Elapsed time is real time, so stretches at timeScale 0 count too; a
						// start at 100 s and a game over at 175.8 s give 75 after the uint cast
						// truncates.
						gd.useTime = (uint)(Time.realtimeSinceStartup - PlayerCharacters.Instance.pvpManager.startGroundData.startTime);

						PlayerCharacters.Instance.pvpManager.PVPUsePropReq();
						Loader.LoadScene("PVPStatistic");

						return;
					}

				case LevelManager.LevelMode.Endless:
					break;
				case LevelManager.LevelMode.StoryMode:
					{
                     Loader.LoadScene("StoryModeStatistic");
						return;
					}

			}
		}
		else
		{
			SceneManager.LoadScene("InstituteStatistic");

			return;
		}

		// Statistics
		GameData gameData = GameData.GetInstance();
		// manager is non-null here, so this guards against a missing GameData; without it the menu
		// still exits to Statistic but no statistics are updated.
		if (manager && gameData)
		{
			// set score for friends
			PlayerCharacters.Instance.RoleScore = (uint)gameData.Score;

			// collect data for statistic
			PlayerCharacters.Instance.PlayerBag.propsUsedData.Clear();
			// Cleared before copying so the bag holds only this run's prop ids, in order,
			// duplicates kept.
			foreach (var item in gameData.propsUsedData)
			{
				PlayerCharacters.Instance.PlayerBag.propsUsedData.Add(item);
			}

			DataManager.StatisticUnit unit = manager.statisticData;

			unit.coinNumber = gameData.CoinNumber;
			unit.energyNumber = gameData.energyNumber;
			unit.distance = gameData.GetDistanceScore();

			// Sums combo, energy and both pet-skill scores: 1200+300+150+50 = 1700, which with
			// ScoreScale 1.5 writes 2550 to statisticData.score at this step, while unit.score
			// below is set to the unscaled 1700.
			int preScore = GameData.GetInstance().GetComboScore() + GameData.GetInstance().GetEnergyScore() + GameData.GetInstance().GetPetSkillScore() + PetSkillManager.GetPetSkillScoreInGameOver();
			DataManager.GetInstance().statisticData.score = (int)(preScore * GameConfig.GetInstance().ScoreScale);
			unit.score = preScore;
			unit.comboNum = gameData.maxComboNumber;
			unit.mainLineEnemyKilled = gameData.mainLineEnemyKilled;
			if (GameConfig.GetInstance())
			{
				unit.scoreScale = GameConfig.GetInstance().ScoreScale;
				unit.goldScale = GameConfig.GetInstance().GetFloatParameter(GameSettingItem.GoldCoinScale);
			}
			unit.bossIdList = gameData.bossIdList;
			unit.boxNumList = gameData.boxNumList;
			unit.boxIDList = gameData.boxIDList;
			unit.momsterNum = gameData.EnemyKillStatistic;
			unit.levelID = EnemyManager.GetInstance().currentLevel;

			unit.comboScore = GameData.GetInstance().GetComboScore();
			unit.energyScore = gameData.GetEnergyScore();

			// The grade is computed from RoleScore, the gameData score set above, not from
			// unit.score; the three task updates record grade, combined score and max combo.
			var appraisal = CalculateAppraisal(PlayerCharacters.Instance.RoleScore);
            manager.taskData.UpdateTaskData((int)appraisal, AchieveTaskType.Appraisal);
            manager.taskData.UpdateTaskData(unit.score, AchieveTaskType.Score);
            manager.taskData.UpdateTaskData(unit.comboNum, AchieveTaskType.KoNum);
        }

		// Change scene
		MenuController.GetInstance().ExitMenu();
		Loader.LoadScene("Statistic");
	}

	/// <summary>
	/// Starts a new Endless run in a random scene of the level config's start group; logs and
	/// returns false if the group is missing or empty. With 3 scenes Random.Range(0, 3) picks 0, 1
	/// or 2, since the int overload excludes the upper bound.
	/// </summary>
	bool Replay()
	{
		LevelConfig levelConfig = Resources.Load<LevelConfig>("LevelConfig");

		// Load next level
		List<string> levelList = levelConfig.GetSceneListInGroup(levelConfig.startGroupName);
		if (levelList == null || levelList.Count == 0)
		{
			GameDebug.LogError("Invalid start group");
			return false;
		}

		int index = UnityEngine.Random.Range(0, levelList.Count);
		string sceneName = levelList[index];

		SceneManager.LoadScene(sceneName);

		if (DataManager.GetInstance() != null)
		{
			DataManager.GetInstance().currentLevelMode = LevelManager.LevelMode.Endless;
		}


		return true;
	}

	/// <summary>
	/// Disables pause, then starts the death coroutine unless a win screen is active, in which case
	/// it returns at once and also skips the content update. When gameOverMenu is unassigned no
	/// coroutine runs but the content is still updated.
	/// </summary>
	public void EnableGameOver()
	{
		if (pauseButton)
		{
			pauseButton.isEnabled = false;
		}

		if (gameOverMenu)
		{
			if (WinLevelController.Instance != null)
			{
				if (WinLevelController.Instance.gameObject.activeSelf)
				{
					return;
				}
			}

			StartCoroutine(CheckUesd());
		}

		// && binds tighter than ||, so this tests two alternatives: DataManager present and in
		// Endless, or DataManager absent and LevelManager in Endless.
		if (DataManager.GetInstance() != null && DataManager.GetInstance().currentLevelMode == LevelManager.LevelMode.Endless
			|| DataManager.GetInstance() == null && LevelManager.GetInstance() != null && LevelManager.GetInstance().mode == LevelManager.LevelMode.Endless)
		{
			UpdateGameOverContent(true);
		}
		else
		{
			UpdateGameOverContent(false);
		}

	}

	/// <summary>
	/// Returns null when there is no DataManager, no resource container, or no chapter with this
	/// id; only the last case logs a warning.
	/// </summary>
	OvRes.ResChapter GetChapterInfo(int id)
	{
		if (DataManager.GetInstance() == null || DataManager.GetInstance().resContainer == null) return null;
		OvResContainer resC = DataManager.GetInstance().resContainer;

		if (!resC.HasResChapter(id))
		{
			GameDebug.LogWarning("Invalid chapter key " + id);
			return null;
		}

		ResChapter ret = resC.GetResChapter(id);
		return ret;
	}
	// 从c#端计算评分等级
	PKGMETA.GAME_APPRAISAL CalculateAppraisal(uint score)
	{
		// Thresholds come from chapter 10000, and without it the grade is E. Bands are checked
		// from the lowest and bounds are inclusive, so the first match wins at a boundary: with
		// D=1000, C=2000, B=3000, A=4000, a score of 2000 is C, 2001 is B, and 4001 or more is S.
		ResChapter ret = GetChapterInfo(10000);
		if (ret == null) return PKGMETA.GAME_APPRAISAL.E;

		if (score <= ret.iScoreD) return PKGMETA.GAME_APPRAISAL.D;
		else if (ret.iScoreD <= score && score <= ret.iScoreC) return PKGMETA.GAME_APPRAISAL.C;
		else if (ret.iScoreC <= score && score <= ret.iScoreB) return PKGMETA.GAME_APPRAISAL.B;
		else if (ret.iScoreB <= score && score <= ret.iScoreA) return PKGMETA.GAME_APPRAISAL.A;
		else return PKGMETA.GAME_APPRAISAL.S;
	}


	/// <summary>
	/// While revives remain it enables the revive button and tints cost label and icon white; at
	/// exactly 0 only the button is disabled. The cost text always formats the localized HUD_Revive
	/// string with 20.
	/// </summary>
	void UpdateGameOverContent(bool enableFriend = false)
	{
		if (remainReviveCount == 0)
		{
			gameOverContent.reviveButton.isEnabled = false;
		}
		else
		{
			gameOverContent.reviveButton.isEnabled = true;
			gameOverContent.costLabel.color = new Color(1, 1, 1);
			gameOverContent.reviveIcon.color = new Color(1, 1, 1);
		}

		gameOverContent.costLabel.text = string.Format(Localization.Get("HUD_Revive"), 20);
	}

    /// <summary>
    /// Runs the death sequence on scaled time. After 0.5 s it marks the battle UI dead. With a
    /// death-use prop flagged the character revives, and 4 s later, unless a win screen is showing,
    /// the countdown is zeroed, the flag cleared, and after 2 s more time freezes and the menu
    /// opens. Without the prop the menu opens at once unless a win screen is active.
    /// </summary>
    IEnumerator CheckUesd()
    {
        yield return new WaitForSeconds(0.5f);

        BaseSingleton<BattleUIPackage>.Instance.isDead = true;

        if (BaseSingleton<PropItemForBattleBag>.Instance.isDiedUsed)
        {
            // WaitForSeconds counts scaled time, so the waits below would never finish at
            // timeScale 0.
            Time.timeScale = 1;

            MainCharacter.GetInstance().Revive();

            yield return new WaitForSeconds(4f);

            CountdownController counter = MainCharacter.GetInstance().CountdownController;


            if (WinLevelController.Instance!=null)
            {
                if (!WinLevelController.Instance.gameObject.activeSelf)
                {
                    counter.countdown = 0;
                    BaseSingleton<PropItemForBattleBag>.Instance.isDiedUsed = false;

                    yield return new WaitForSeconds(2f);

                    Time.timeScale = 0f;
                    gameOverMenu.SetActive(true);
                }
            }
            else
            {
                counter.countdown = 0;
                BaseSingleton<PropItemForBattleBag>.Instance.isDiedUsed = false;

                yield return new WaitForSeconds(2f);

                Time.timeScale = 0f;
                gameOverMenu.SetActive(true);
            }
        }
        else
        {
            if (WinLevelController.Instance != null)
            {
                if (!WinLevelController.Instance.gameObject.activeSelf)
                {
                    Time.timeScale = 0f;
                    gameOverMenu.SetActive(true);
                }

            }
            else
            {
                Time.timeScale = 0f;
                gameOverMenu.SetActive(true);
            }
        }
    }
}
