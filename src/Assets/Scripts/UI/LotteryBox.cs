/*
 * Animates a reward box that drops in, waits, rises, opens and releases coin particles. Drop plays
 * the position tween from origin to target and loops the closed box animator; once
 * TweenPositionFinished is called, Update waits riseBoxDelay seconds, retargets the tween upward
 * and opens the box. Opening plays the scale tween and, after openAnimationDuration, swaps the
 * closed model for the open one and plays the coin effect and sound. OnEnable and OnDisable reset
 * state and tweens, so each showing starts from the origin.
 */
using UnityEngine;

public class LotteryBox : MonoBehaviour
{
    public enum BoxState
    {
        close = 0,
        open = 1,
    }
	public float riseBoxDelay = 0.6f;
    public float openAnimationDuration = 0.2f;
    public BoxState openBoxState = BoxState.close;
    public Transform boxOrigin;
    public Transform boxTarget;
    public Transform boxOpenOver;
    public GameObject closedBox;
    public GameObject openedBox;
    public GameObject dropCoinFX;

    private float openAnimationTime = 0;
    private bool openAnimationFlag = false;

    private float riseBoxTime = 0;
    private bool riseBoxFlag = false;

    private bool needOpen;
    void OnEnable()
    {
        // Every enable restarts the sequence closed and re-arms needOpen.
        openBoxState = BoxState.close;

        openAnimationTime = 0;
        openAnimationFlag = false;
		closedBox.SetActive(true);
		openedBox.SetActive(false);
		dropCoinFX.SetActive(false);
        gameObject.transform.position = boxOrigin.localPosition;
        gameObject.GetComponent<TweenPosition>().from = boxOrigin.localPosition;
        gameObject.GetComponent<TweenPosition>().to = boxTarget.transform.localPosition;
        
        riseBoxTime = 0;
        riseBoxFlag = false;
        needOpen = true;
    }
	
	// Update is called once per frame
    void Update()
    { 
		if(openAnimationFlag)
		{
			// The check runs before time is added, so the step fires on the first frame whose
			// accumulated time has reached the duration.
			if(openAnimationTime >= openAnimationDuration)
			{
				openAnimationFlag = false;
				DoOpenAndDropcoin();
			}
			openAnimationTime += Time.deltaTime;
		}

        if (riseBoxFlag)
        {
            if (riseBoxTime >= riseBoxDelay)
            {
                riseBoxFlag = false;
                // Rising must run before openBox, because it acts only while the state is still
                // close and openBox changes that state.
                Rising();
                openBox();
            }
            riseBoxTime += Time.deltaTime;
        }
    }

    void OnDisable()
    {
        gameObject.transform.position = boxOrigin.localPosition;
        gameObject.GetComponent<TweenPosition>().ResetToBeginning();
        gameObject.GetComponent<TweenPosition>().from = boxOrigin.localPosition;
        gameObject.GetComponent<TweenPosition>().to = boxTarget.transform.localPosition;
        gameObject.GetComponent<TweenScale>().ResetToBeginning();
        gameObject.transform.localScale = Vector3.one;
    }

    public void openBox()
    {
        // Clearing needOpen means a later TweenPositionFinished call, such as after the rise, does
        // not restart the delay.
        needOpen = false;
        if(openBoxState == BoxState.close)
        {
            openBoxState = BoxState.open;
            openAnimationFlag = true;
            gameObject.GetComponent<TweenScale>().PlayForward();
        }
    }

    public void Rising()
    {
        if (openBoxState == BoxState.close)
		{
            // The one position tween is reused: it is rewound and pointed from the target up to
            // boxOpenOver.
            gameObject.GetComponent<TweenPosition>().ResetToBeginning();            
            gameObject.GetComponent<TweenPosition>().from = boxTarget.localPosition;
            gameObject.GetComponent<TweenPosition>().to = boxOpenOver.localPosition;
            gameObject.GetComponent<TweenPosition>().PlayForward();
		}
    }

    public void Drop()
    {
        if(openBoxState == BoxState.close)
		{
			gameObject.GetComponent<TweenPosition>().PlayForward();
			closedBox.GetComponentInChildren<Animator>().SetBool("Loop", true);
		}
    }

	private void DoOpenAndDropcoin()
	{
		closedBox.GetComponentInChildren<Animator>().SetBool("Loop", false);
		closedBox.SetActive(false);
		openedBox.SetActive(true);
		dropCoinFX.SetActive(true);
		dropCoinFX.GetComponent<ParticleSystem>().Play(true);
		if(UISoundManager.GetInstance())
			UISoundManager.GetInstance().PlayOpenRewardBox();
	}

    public void TweenPositionFinished()
    {
        if (needOpen)
        {
            riseBoxFlag = true;
        }
    }
}
