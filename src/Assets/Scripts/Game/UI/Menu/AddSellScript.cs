/*
 * Polls a static flag each frame; when another script sets playParticle, it plays a one-second
 * gold effect, then adds the accumulated static totalGold to the player's money and resets both
 * statics.
 */
using UnityEngine;
using System.Collections;

public class AddSellScript : MonoBehaviour {

	public GameObject particle;
	public Animation addAnimation;
	public static uint totalGold = 0;
	public static bool playParticle = false;//控制粒子是否播放
	
	IEnumerator playAddGoldAnimation()
	{

		if (!particle.activeSelf)
		{
		  particle.SetActive(true);
		}
		
		addAnimation.Play("PowerRise7", PlayMode.StopAll);
		yield return new WaitForSeconds(1.0f);//这个时间长度是待是特效消失后，获得总金币

        particle.SetActive(false);
		addAnimation.Stop("PowerRise7");
		PlayerCharacters.Instance.PlayerBag.RoleMoney += totalGold;
		playParticle = false;
		totalGold = 0;
	}
	void Update()
	{
		if (playParticle)
		{
			playParticle = false;
			StartCoroutine("playAddGoldAnimation");
		}
	}
}
