/*
 * Pauses and resumes a run. ClickButton freezes time, shows the pause menu and saves IsOut as 1;
 * ResumeButton hides the menu and starts a countdown that Update drives on real time, and when it
 * ends the level returns to NormalState, pause is re-enabled, IsOut is saved as 0 and timeScale
 * goes back to 1. BackMainMenu picks an exit scene by level mode, sending a settle-account package
 * for Endless runs, while BackMainTown restores time and loads MainUI.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class InGameMenu : MonoBehaviour
{
	public GameObject button = null;
	public GameObject countSfx = null;
	public UILabel pauseCountDown = null;

	public float countDownDelay = 3.0f;

	public GameObject PauseMenu = null;
	public bool showInGameMenu = false;
	public UIButton pauseButton = null;

	// ignore pause event
	internal bool isIgnorePause = false;

	private float timer = 0;
	private bool beginTimer = false;
	/// <summary>
	/// Real-time stamp of the previous countdown tick; ResumeButton seeds it so the first delta is
	/// not measured from zero.
	/// </summary>
	private float lastTimeData = 0.0f;

	void Update()
	{
		if (beginTimer)
		{
			float curTime = Time.realtimeSinceStartup;
			// Real time is used because Time.deltaTime is 0 while timeScale is 0.
			float deltaTime = curTime - lastTimeData;
			lastTimeData = curTime;
			timer += deltaTime;

			if (timer > countDownDelay)
			{
				pauseCountDown.enabled = false;
				pauseCountDown.gameObject.SetActive(false);
                BaseSingleton<SaveDataManager>.Instance.Save(0, "IsOut");

                if (countSfx)
				{
					countSfx.GetComponent<AudioSource>().Stop();
				}

				LevelStateMachine.GetInstance().ChangeState("NormalState");

				// Enable pause button
				pauseButton.enabled = true;

				timer = 0.0f;
				lastTimeData = 0.0f;
				beginTimer = false;
				Time.timeScale = 1.0f;
			}
			else
			{
				if (pauseCountDown == null)
				{
					return;
				}
				// Rounds the remaining time up for display: with a 3 s delay, 0.4 s elapsed gives
				// (int)3.6 = 3, and 2.5 s elapsed gives 1.
				int countdownshow = (int)(countDownDelay - timer + 1f);
				string countdownshow2 = countdownshow.ToString();
				// Returning while the number is unchanged makes the tick sound play once per new
				// number rather than every frame.
				if (countdownshow2 == pauseCountDown.text)
				{
                    return;
				}

				if (countSfx)
				{
					countSfx.GetComponent<AudioSource>().Play();
				}

				pauseCountDown.text = countdownshow2;
			}
		}
	}

	void Start()
	{
		pauseCountDown.gameObject.SetActive(false);
		pauseCountDown.enabled = false;
	}

	public void ClickButton()
	{

		// Pause is refused while the character is dead, the pause menu is open, the resume
		// countdown runs or pausing is ignored; a timeScale of 0 below means the run is already
		// frozen, such as by the game-over flow.
		if (MainCharacter.GetInstance() && MainCharacter.GetInstance().IsDead
			|| PauseMenu.activeInHierarchy
			|| pauseCountDown.enabled 
			|| isIgnorePause)
		{
			return;
		}

		// Current game is over, can not pause.
		if (Time.timeScale == 0) return;


		NGUITools.SetActive(button, false);
		PauseMenu.SetActive(true);

		Time.timeScale = 0f;

		// Disable pause button
		pauseButton.enabled = false;
        BaseSingleton<SaveDataManager>.Instance.Save(1, "IsOut");
    }

	public void ResumeButton()
	{
		showInGameMenu = false;
		PauseMenu.SetActive(false);

		beginTimer = true;
		lastTimeData = Time.realtimeSinceStartup;
		pauseCountDown.enabled = true;
		pauseCountDown.gameObject.SetActive(true);
		if (countSfx)
		{
			countSfx.GetComponent<AudioSource>().Play();
		}
	}

	/// <summary>
	/// Leaves the run by level mode: PVP finalizes the ground-done record and loads PVPStatistic,
	/// Endless sends the settle account and loads MainMenu, StoryMode loads StoryModeStatistic,
	/// Tutorial quits the application, and any other mode loads InstituteStatistic. Without a
	/// DataManager time is restored and the active scene reloads.
	/// </summary>
	public void BackMainMenu()
	{
        BaseSingleton<SaveDataManager>.Instance.Save(0, "IsOut");

        DataManager manager = DataManager.GetInstance();

		// Stop state machine
		if (LevelStateMachine.GetInstance())
		{
			LevelStateMachine.GetInstance().ChangeState("NormalState");
			Time.timeScale = 0;
		}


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
						gd.useTime = (uint)(Time.realtimeSinceStartup - PlayerCharacters.Instance.pvpManager.startGroundData.startTime);

						PlayerCharacters.Instance.pvpManager.PVPUsePropReq();
						Loader.LoadScene("PVPStatistic");
						break;
					}
				case LevelManager.LevelMode.Endless:
					SendSettleAccount();
					Loader.LoadScene("MainMenu");
					break;
				case LevelManager.LevelMode.StoryMode:
					{
     
                        Loader.LoadScene("StoryModeStatistic");
						break;
					}
				case LevelManager.LevelMode.Tutorial:
					Application.Quit();
					break;
				default:
					Loader.LoadScene("InstituteStatistic");
					break;
			}
		}
		else
		{
			Time.timeScale = 1.0f;
			Loader.LoadScene(SceneManager.GetActiveScene().name);
		}

	}

	public void BackMainTown()
	{
        BaseSingleton<SaveDataManager>.Instance.Save(0, "IsOut");

        Time.timeScale = 1.0f;

		// Change to main UI
		Loader.LoadScene("MainUI");
	}

	/// <summary>
	/// Fills the shared send package with a settle-account request: chapter type 1, the current
	/// enemy level as chapter id, score 0, and one item entry per used prop id with count 1, so a
	/// prop used twice appears twice.
	/// </summary>
	public void SendSettleAccount()
	{
		if (DataManager.GetInstance() == null || GameData.GetInstance() == null)
		{
			return;
		}
		var pkg = NetworkManager.Instance.sendPkg;
		List<int> propArray = GameData.GetInstance().propsUsedData;

		if (pkg != null)
		{
			pkg.stHead.wMsgID = PKGMETA.MSGID.MSG_SETLLE_ACOUNT_REQ;
			pkg.stBody.stSettleAcountReq = new PKGMETA.CS_PKG_SETTLE_ACOUNT_REQ();
			pkg.stBody.stSettleAcountReq.dwChapterType = 1;
			pkg.stBody.stSettleAcountReq.dwChapterId = (uint)EnemyManager.GetInstance().currentLevel;
			pkg.stBody.stSettleAcountReq.dwScore = 0;
			pkg.stBody.stSettleAcountReq.wItemCount = (ushort)propArray.Count;

			int i = 0;
			foreach (int iter in propArray)
			{
				pkg.stBody.stSettleAcountReq.astItems[i].wItemId = (ushort)iter;
				pkg.stBody.stSettleAcountReq.astItems[i].nNum = 1;
				i++;
			}
		}

		GameDebug.Log("Send settle account");
		NetworkManager.Instance.SendPackage();
	}
}
