/*
 * Holds one reward of the lottery popup. TipsWindow sets its icon, text and tween target;
 * ActiveTween starts its flight and hides the text. TweenFinish destroys it and raises
 * LOTTERY_ITEM_TWEEN_FINISHED so TipsWindow pops its panel.
 */
using UnityEngine;

public class TipsWindowLotteryItem : MonoBehaviour {
    
	public UISprite icon;
	public UILabel desc;
	public PKGMETA.ITEM_TYPE type;
	public GameObject tweenMarker;
    //for lottery
    public TweenTransform tweenTransform;
    public Animator animator;

    public PKGMETA.ITEM_TYPE Type
	{
		get{ return type;}
		set{type=value;}

	}

	public void SetIcon(string iconName)
	{
		icon.spriteName = iconName;

	}

	public void SetDesc(string descStr )
	{
		desc.text = descStr;

	}

	public void ActiveTween()
	{
		tweenTransform.enabled = true;
		animator.enabled = true;
		desc.gameObject.SetActive(false);
	}

	public void SetTweenMarker(Transform trans )
	{
		tweenTransform.to =  trans;
	}



	/// <summary>
	/// Destroy takes effect at the end of the frame, so the event is raised while the item still
	/// exists.
	/// </summary>
	public void TweenFinish()
	{
		GameObject.Destroy(this.gameObject);
		EventManager.InvokeEventDelegate(TipsWindow.LOTTERY_ITEM_TWEEN_FINISHED,null);
	}



}
