/*
 * Restarts the child tweens each time the object is shown. Enabling gathers every UITweener on the
 * object and its children and plays them forward, and disabling resets them to their start.
 */
using UnityEngine;

public class TweenReplayHelper : MonoBehaviour
{
    private UITweener[] tweens;

    private void OnEnable()
    {
        this.tweens = this.GetComponentsInChildren<UITweener>();
        for (int i = 0; i < tweens.Length; i++)
        {
            tweens[i].PlayForward();
        }
    }

    private void OnDisable()
    {
        for (int i = 0; i < tweens.Length; i++)
        {
            tweens[i].ResetToBeginning();
        }
    }

	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
