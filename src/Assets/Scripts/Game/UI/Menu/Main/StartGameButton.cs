/*
 * Flips and shows or hides the start-button card in response to four menu events: main-menu show
 * turns it face-up and plays forward, shop show turns it to the back and plays forward, and either
 * hide plays in reverse without changing the face. Each event restarts DelayToTween, so several
 * events collapse into one tween a frame later that uses the latest flags.
 */
using UnityEngine;
using System.Collections;

public class StartGameButton : MonoBehaviour 
{
    public TweenPlayHelper showHideHelper;
    public RotateCard rotateCard;

    bool isForward = false;
    bool isFace = false;
    bool firstRun = true;

    
    void Awake()
    {
        EventManager.RegisterHandler("START_BUTTON_MAINMENU_HIDE", OnMainMenuHide);
        EventManager.RegisterHandler("START_BUTTON_MAINMENU_SHOW", OnMainMenuShow);
        EventManager.RegisterHandler("START_BUTTON_SHOPMENU_HIDE", OnShopMenuHide);
        EventManager.RegisterHandler("START_BUTTON_SHOPMENU_SHOW", OnShopMenuShow);
    }


    void OnDestroy()
    {
        EventManager.RemoveHandler("START_BUTTON_MAINMENU_HIDE", OnMainMenuHide);
        EventManager.RemoveHandler("START_BUTTON_MAINMENU_SHOW", OnMainMenuShow);
        EventManager.RemoveHandler("START_BUTTON_SHOPMENU_HIDE", OnShopMenuHide);
        EventManager.RemoveHandler("START_BUTTON_SHOPMENU_SHOW", OnShopMenuShow);

        StopAllCoroutines();
    }


    void OnMainMenuShow()
    {
        isForward = true;
        isFace = true;
        ResetTween();
    }

    void OnMainMenuHide()
    {
        isForward = false;
        ResetTween();
    }

    void OnShopMenuHide()
    {
        isForward = false;
        ResetTween();
    }

    void OnShopMenuShow()
    {
        isForward = true;
        isFace = false;
        ResetTween();
    }

    void ResetTween()
    {
        // Stopping by name first means only the latest event's coroutine survives; this works
        // because StartCoroutine is also called with the string name.
        StopCoroutine("DelayToTween");
        StartCoroutine("DelayToTween");
    }

    IEnumerator DelayToTween()
    {
        // Waiting one frame lets several events in the same frame settle the flags before the card
        // is turned.
        yield return null;
        DebugHelper.LogStartGameButton("DelayToTween");
        DebugHelper.LogStartGameButton("isFace" + isFace);
        DebugHelper.LogStartGameButton("isForward" + isForward);
        DebugHelper.LogStartGameButton("firstRun" + firstRun);

        if (isFace)
        {
            rotateCard.ShowFace();
        }
        else
        {
            rotateCard.ShowBack();
        }

        if (isForward)
        {
            showHideHelper.PlayForwardWithNoReset();
        }
        else
        {
            showHideHelper.PlayRevertWithNoReset();
        }

        firstRun = false;
    }

	void Start ()
    {
       
	}
	
	void Update () 
    {
	
	}
}
