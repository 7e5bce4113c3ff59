/*
 * Plays the opening movie each time the object is enabled and turns the opening-animation setting
 * off, both in player settings and in PlayerPrefs.
 */
using UnityEngine;

public class MoviePlayer : MonoBehaviour
{
	private bool signOpen;

	private bool tipsOpen;

	private bool billBoardOpen;

	private void Start()
	{
	}

	private void OnEnable()
	{
		Handheld.PlayFullScreenMovie("StartMovie.mp4", Color.black, FullScreenMovieControlMode.Hidden);
		DataManager.GetInstance().playerSetting.OpAnimation = false;
		PlayerPrefs.SetInt("RGameOPAnimation", 0);
	}

	public void ClickSkip()
	{
	}
}
