/*
 * Counts down on real time while the game-over panel is active and, when the count expires, hides
 * the panel, restores time and dispatches game over: a win for Endless, a loss for any other level
 * type. ShowPVPGameOverPanel swaps the revive button for the PVP give-up button.
 */
using UnityEngine;

public class GameOverPanel : MonoBehaviour
{
	[Header("Normal GameOver")]
	public UIButton reviveButton;
	public UILabel countdown;

	[Header("PVP GameOver")]
	public UIButton pvpGiveUpButton;

	float last = 0;
	int time = 11;

	void OnEnable()
	{
		time = 11;
		last = Time.realtimeSinceStartup;
	}

	public void ShowPVPGameOverPanel(bool show = false)
	{
		if (show)
		{
			NGUITools.SetActive(reviveButton.gameObject, false);
			NGUITools.SetActive(pvpGiveUpButton.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(reviveButton.gameObject, true);
			NGUITools.SetActive(pvpGiveUpButton.gameObject, false);
		}
	}
    void Update()
    {
		float cur = Time.realtimeSinceStartup;

		float dur = cur - last;

		if (dur >= time)
		{
			this.gameObject.SetActive(false);
			if (LocalMode.Instance.Level == LevelType.Endless)
			{
				Time.timeScale = 1;
				GlobalEvent.DispatchGameOver(LevelType.Endless, GameResult.Win);
			}
			else
			{
				Time.timeScale = 1;
				GlobalEvent.DispatchGameOver(LevelType.LevelIn, GameResult.Lose);
			}
		}
		else
		{
			// Whole seconds left, truncated: 3.4 s elapsed of 11 shows 7.
			countdown.text = "倒计时:" + (int)(time - dur);
		}
    }
}
