/*
 * Controls all UITweener components on its own GameObject. Awake switches them off, then plays
 * them on awake, on enable, or once after beginTime seconds, as tweenTrigger selects. With Other,
 * playback is left to the public methods.
 */
using UnityEngine;

public class TweenPlayHelper : MonoBehaviour 
{
	public enum TweenTrigger 
	{
		PlayOnAwake,
		PlayOnEnable,
		PlayOnAfterSec,
		Other,
	}

	public TweenTrigger tweenTrigger;
	public float beginTime;
	public GameObject target;
	float timer;
	UITweener[] tweeners;
	bool doOnce;
    bool isForwarding;
    public bool isPlayForward = true;
	/// <summary>
	/// Fetched on first use and cached, so tweeners added later are not seen.
	/// </summary>
	UITweener[] Tweeners 
	{
		get 
		{
			if(tweeners == null) 
			{
				tweeners = gameObject.GetComponents<UITweener>();
			}
			
			return tweeners;
		}
	}

	public void Awake() 
	{
		foreach(UITweener tweener in Tweeners) 
		{
			tweener.enabled = false;
		}

		if(tweenTrigger == TweenTrigger.Other) 
			return;
		
		if(tweenTrigger == TweenTrigger.PlayOnAwake) 
		{
			PlayTween();
		}
	}

	public void OnEnable() 
	{
		if(tweenTrigger == TweenTrigger.Other) 
			return;
		
		if(tweenTrigger == TweenTrigger.PlayOnEnable) 
		{
			PlayTween();
		}
	}

	void Update() 
	{
		if(doOnce) 
			return;

		if(tweenTrigger == TweenTrigger.Other) 
			return;
		
		// Plays only once, because doOnce stays set and re-enabling does not rerun the countdown.
		if(tweenTrigger == TweenTrigger.PlayOnAfterSec) 
		{
			timer += Time.deltaTime;

			if(timer > beginTime) 
			{
				
				PlayTween();
				timer = 0;
				doOnce = true;
			}
		}
	}

	public void PlayTween()
    {
        Play(isPlayForward, true);
    }
	public void PlayForwardWithNoReset() 
	{
		Play(true , false);
	}
	
	public void PlayRevertWithNoReset() 
	{
		Play(false , false);
	}

	public void DisableTarget() 
	{
		if(target) 
		{
			target.SetActive(false);
		}
	}

	public void EnableTarget() 
	{
		if(target) 
		{
			target.SetActive(true);
		}
	}

	/// <summary>
	/// Always rewinds each tweener, and disables it only when reset is true.
	/// </summary>
	public void DisableTween(bool reset = false) 
	{
		foreach(UITweener tweener in Tweeners) 
		{
			tweener.ResetToBeginning();
			
			if(reset) 
			{
				tweener.enabled = false;
			}
		}
	}

	/// <summary>
	/// Enables each tweener and, when reset is set, rewinds it before playing in the given
	/// direction.
	/// </summary>
	void Play(bool forward , bool reset = true) 
	{
		foreach(UITweener tweener in Tweeners) 
		{
			if(tweener == null)
				continue;
			
			tweener.enabled = true;
			
			if(reset) 
			{
				tweener.ResetToBeginning();
			}

			
			
			tweener.Play(forward);
		}
	}
    /// <summary>
    /// Alternates direction on each call, starting forward, so the second call plays backward.
    /// </summary>
    public void PlayBackAndForth()
    {
        foreach (UITweener tweener in Tweeners)
        {
            tweener.Play(!isForwarding);
        }

        if (isForwarding == true)
            isForwarding = false;
        else
            isForwarding = true;
    }
}
