/*
 * Toggles the Animator on its object for a sign slot; AnimationFinish shows the menu's reward tip
 * and plays a sound if a sound manager exists.
 */
using UnityEngine;

public class SignedAnimation : MonoBehaviour 
{

	public SignMenu item;
	public void DisableAnimation()
	{
		gameObject.GetComponent<Animator>().enabled = false;
	}

	public void EnableAnimation()
	{
		gameObject.GetComponent<Animator>().enabled = true;
	}

	public void AnimationFinish()
	{
        item.ShowTips();

        if (UISoundManager.GetInstance())
        {
            UISoundManager.GetInstance().PlayBuyComplete3();
        } 
	}
}
