/*
 * Runs the out-of-battle tutorial on a UGUI canvas. Each step is a NewGuideDefine fetched by first
 * incrementing LocalMode.Instance.NewGuideID. SetGuide lifts the step's named button out of its
 * UI, reparents it under this overlay and shows the NewGuideHandle hand. It then wraps the
 * button's click so the original handler runs, the button goes back to its old parent and the next
 * step is shown, chaining step after step. A step with no button waits instead for a click
 * anywhere on this object.
 */
using DG.Tweening;
using gamedef;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UIEventListener=UIEventListenerForUGUI;
using SocialPlatform;

public class NewGuideController : BaseSingleton<NewGuideController>, IPointerClickHandler
{
    /// <summary>
    /// Set by SetGuide when the current step names no button. The next pointer click on this object
    /// consumes it, so one click advances exactly one step.
    /// </summary>
    private bool isAnyScreen;	
	/// <summary>
	/// 弹出的文字提示
	/// </summary>
	private GameObject background;
	/// <summary>
	/// 弹出文字提示后面的背景
	/// </summary>
	private Transform bg;
	/// <summary>
	/// 弹出文字提示中的文字
	/// </summary>
	private Text desc;
    /// <summary>
    /// Parent and local z of the button most recently lifted into the overlay, read back by the
    /// click wrapper to put it where it came from.
    /// </summary>
    private Transform historyParent;
    private float z;

    /// <summary>
    /// The onClick delegate that was on the lifted button before SetGuide replaced it.
    /// </summary>
    private UIEventListenerForUGUI.VoidDelegate buttonEvent;
    private EventDelegate nguiEvent;

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        // The flag is cleared before SetGuide runs, because SetGuide sets it again when the next
        // step is also a tap-anywhere step.
        if (isAnyScreen)
        {
           
            isAnyScreen = false;

            LocalMode.Instance.NewGuideID++;
            NewGuideDefine def = NewGuideConfigHelper.Instance.Get(LocalMode.Instance.NewGuideID);
            SetGuide(def);          
        }
    }

	void Awake () 
    {
        base.Awake();
		// The prefab must have a "Text" descendant with a Text component and direct children named
		// "Background" and "Bg". FindChild returns null for a missing child, so .gameObject would
		// throw.
		desc=UITools.RecursiveSearch(this.transform,"Text").GetComponent<Text>();
        background = this.transform.FindChild("Background").gameObject;
		bg = this.transform.FindChild("Bg");
	}
	
	void Start () 
    {
        // Vector3.back * 1900 puts the overlay at local (0, 0, -1900).
        transform.localPosition = Vector3.back * 1900;
        // The ID is incremented before the lookup, so a stored ID of 0 shows step 1.
        LocalMode.Instance. NewGuideID++;        
        NewGuideDefine def = NewGuideConfigHelper.Instance.Get(LocalMode.Instance.NewGuideID);
        SetGuide(def);

        if(LocalMode.Instance. NewGuideID==1)
        {
            TryPlayAdou();
        }

	}

    void TryPlayAdou()
    {
        // The actor is saved only when the player does not already have it, so calling this more
        // than once adds nothing.
        if (!BaseSingleton<SaveDataManager>.Instance.HasPlayerActor(1005))
        {
            BaseSingleton<SaveDataManager>.Instance.SavePlayerActor(1005);
        }
    }

    void SetGuide(NewGuideDefine def)
    {
        // The close button of the opened RechargePackage UI is lifted and gets the hand. Execution
        // then falls through to the general path below, which looks the UI up again by name.
        if (def.UIName == "RechargePackage")
        {
            GameObject ui = BaseSingleton<UIManager>.Instance.OpenUI("RechargePackage",80005);

            Transform closeButton = UITools.RecursiveSearch(ui.transform, "Close");

            historyParent = closeButton.parent;
            z = closeButton.localPosition.z;
            closeButton.SetParent(this.transform);
            closeButton.localPosition = new Vector3(closeButton.localPosition.x,closeButton.localPosition.y, 0);
            closeButton.SetAsLastSibling();

            UITools.AddChild(NewGuideHandle.Instance.gameObject, closeButton, 1);
            NewGuideHandle.Instance.hand.gameObject.SetActive(true);

            // Places the package UI just below the canvas's last two children. With 10 children it
            // becomes index 8.
            ui.transform.SetSiblingIndex(BaseSingleton<UIManager>.Instance.canvas.transform.childCount - 2);
            bg.GetComponent<Image>().color = Color.clear;
            NewGuideHandle.Instance.hand.transform.localPosition = new Vector3(170, -25, 0);
            NewGuideHandle.Instance.hand.transform.localRotation = Quaternion.AngleAxis(250, Vector3.forward);
        }

        // GameObject.Find only returns active objects, so a hidden or unopened UI logs an error
        // and the step is skipped.
        GameObject uiObject = GameObject.Find(def.UIName);

        if (uiObject == null)
        {
            Logger.Error("NotFind" + def.UIName + "InThisGame!!");
            return;
        }

        Transform ui_canvas = uiObject.transform;

        // Battle steps are left to the NGUI controller; this one does nothing for them.
        if (!def.IsBattle)
        {
            if (def.UIButton != string.Empty)
            {
                Transform button = UITools.RecursiveSearch(ui_canvas, def.UIButton);

                historyParent = button.parent;
                // The button's z is zeroed inside the overlay and restored from this value when
                // clicked.
                z = button.localPosition.z;
                button.SetParent(this.transform);
                button.localPosition = new Vector3(button.localPosition.x, button.localPosition.y, 0);
                button.SetAsLastSibling();

                UITools.AddChild(NewGuideHandle.Instance.gameObject, button, 1);
                NewGuideHandle.Instance.hand.gameObject.SetActive(true);

                buttonEvent = UIEventListenerForUGUI.Get(button.gameObject).onClick;
                // Copied into a local so the wrapper keeps this step's handler even after a later
                // step overwrites buttonEvent.
                UIEventListenerForUGUI.VoidDelegate originalEvent = buttonEvent;
                UIEventListenerForUGUI.Get(button.gameObject).onClick = (go) =>
                {
                    originalEvent(go);

                    go.transform.SetParent(historyParent);
                    go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, z);

                    // Advancing inside the wrapper chains the tutorial: each button click sets up
                    // the following step.
                    LocalMode.Instance.NewGuideID++;
                    NewGuideDefine def1 = NewGuideConfigHelper.Instance.Get(LocalMode.Instance.NewGuideID);
                    SetGuide(def1);

                    transform.SetAsLastSibling();
                    // Putting the original delegate back makes the wrapper run only on the first
                    // click.
                    UIEventListenerForUGUI.Get(button.gameObject).onClick=originalEvent;
                };

            }
            else
            {
                isAnyScreen = true;
            }

            // A step with an empty Desc hides the text panel left from the previous step.
            if (def.Desc != string.Empty)
            {
                desc.text = def.Desc;
                background.SetActive(true);
            }

            else
            {
                background.SetActive(false);
            }
        }
    }
}
