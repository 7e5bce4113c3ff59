/*
 * Shows the score multiplier as a percentage above one (1.25 shows "25%") and picks the crystal
 * sprite indexed by energy level. Any exception is only logged.
 */
using UnityEngine;

public class ScoreScaleView : MonoBehaviour
{
	public UI2DSprite crystal;
	public UILabel scoreScale;
	public Sprite[] crystalSprites;
	
	void OnEnable()
	{
		UpdateView();
	}
	
	public void UpdateView()
	{
		try {
            scoreScale.text = ((GameConfig.GetInstance().ScoreScale - 1.0f) * 100.0f).ToString("F0") + "%";			
			crystal.sprite2D = crystalSprites[GameConfig.GetInstance().EnergyLevel];
			crystal.MakePixelPerfect();
		}catch (System.Exception e){
			SocialPlatform.Logger.e (e.Message);
		}
	}
}
