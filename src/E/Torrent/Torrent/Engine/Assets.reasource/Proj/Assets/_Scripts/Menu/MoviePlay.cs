/*
 * Plays the opening movie full screen and then leaves the scene. It loads the tutorial scene until
 * the RESET_MAP tutorial step is done, and otherwise loads the main menu. Deactivating the object
 * clears the opening-animation setting.
 */
using System.Collections;
using UnityEngine;

public class MoviePlay : MonoBehaviour
{
	private void Start()
	{
		// The coroutine waits one frame, then deactivates the object and routes to the next scene.
		StartCoroutine(ResumeUI());
		Handheld.PlayFullScreenMovie("StartMovie.mp4", Color.black, FullScreenMovieControlMode.Hidden);
	}

	private void OnDisable()
	{
		DataManager.GetInstance().playerSetting.SetOpAnimation(b: false);
	}

	public void OnClickSkip()
	{
		base.gameObject.SetActive(value: false);
		NextStep();
	}

	private IEnumerator ResumeUI()
	{
		yield return null;
		base.gameObject.SetActive(value: false);
		NextStep();
	}

	private IEnumerator PlayMovie(float duration)
	{
		yield return new WaitForSeconds(duration);
		base.gameObject.SetActive(value: false);
		NextStep();
	}

	private void NextStep()
	{
		// A missing PlayerCharacters instance also falls through to the main menu.
		if (!(PlayerCharacters.Instance == null) && !PlayerCharacters.Instance.doneTutorialItemIDs.Contains((int)TutorialLogicManager.TutorialItem.RESET_MAP))
		{
			if (DataManager.GetInstance() != null)
			{
				DataManager.GetInstance().currentLevelMode = LevelManager.LevelMode.Tutorial;
			}
			Loader.LoadScene("teaching001");
		}
		else
		{
			Loader.LoadScene("MainMenu");
		}
	}
}
