/*
 * Spotlights one UI element for the tutorial. A highlight sprite is sized and placed over the
 * target, then four mask strips are parented to it and anchored so that together they cover the
 * rest of the screen. The normal variant uses the light strips, shows an animated finger and adds
 * Notify to the target's own handler list, so the player's real click both acts and advances the
 * step via EventManage_StepDone. The yellow variant uses the black strips and no click hook; it
 * ends when the YellowIndicateDone event, registered while enabled, fires. highLight, the four
 * mask fields and originalEventList carry state from the Add calls to those closing handlers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MaskGuiController : MonoBehaviour
{

    #region Mask Outline
    [Header("Black MaskLayer")]
    public GameObject blackUp;
    public GameObject blackDown;
    public GameObject blackLeft;
    public GameObject blackRight;
    [Header("Light MaskLayer")]
    public GameObject lightUp;
    public GameObject lightDown;
    public GameObject lightLeft;
    public GameObject lightRight;
    #endregion

    public GameObject rootMenu;

    public UIPanel maskPanel;

    public UISprite normalHighLight;

    public UISprite yellowHightLight;

    public GameObject fingerGameObj;

    /// <summary>
    /// Pixels added to the target widget's width and height for the highlight frame; the yellow
    /// variant adds a further 10.
    /// </summary>
    public int borderScale;

    private GameObject maskLayer;

    private UISprite highLight;

    /// <summary>
    /// Holds the very list object owned by the target's trigger, button or toggle, so Notify can
    /// later remove its delegate from that component.
    /// </summary>
    private List<EventDelegate> originalEventList;

    private EventDelegate eventDelegate;

    private GameObject maskUp;

    private GameObject maskDown;

    private GameObject maskLeft;

    private GameObject maskRight;

    private static MaskGuiController instance;

    internal const string yellowIndicateDone = "YellowIndicateDone";
    internal bool isHideYellowIndicate = true;

    /// <summary>
    /// Looks the instance up lazily with FindObjectOfType. OnDisable clears the cache, so the next
    /// call searches the scene again.
    /// </summary>
    public static MaskGuiController GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(MaskGuiController)) as MaskGuiController;
        }

        return instance;
    }

    private void Start()
    {
        highLight = normalHighLight;
        fingerGameObj.SetActive(false);
        highLight.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // NGUI's EventDelegate binds to the method by name, so Notify must keep that name.
        // AddClickDelegate removes this instance before adding it, so a target highlighted twice
        // while enabled gets only one entry.
        eventDelegate = new EventDelegate(this, "Notify");
        EventManager.RegisterHandler(MaskGuiController.yellowIndicateDone, YellowIndicateDone);
    }

    private void OnDisable()
    {
        instance = null;
        eventDelegate = null;
        highLight = null;
        EventManager.RemoveHandler(MaskGuiController.yellowIndicateDone, YellowIndicateDone);
    }

    public void AddYellowHightLightMask(GameObject maskObject)
    {
        highLight = yellowHightLight;
        highLight.gameObject.SetActive(true);
        // Parenting under the target's parent first makes the copied localPosition mean the same
        // spot. Moving it to maskPanel afterwards keeps that world position, because assigning
        // Transform.parent preserves it.
        highLight.transform.parent = maskObject.transform.parent;
        highLight.GetComponent<UISprite>().pivot = maskObject.GetComponentInChildren<UIWidget>().pivot;
        // Example: a 100x40 widget with borderScale 20 gives a 130x70 yellow frame.
        highLight.width = maskObject.GetComponentInChildren<UIWidget>().width + borderScale + 10;
        highLight.height = maskObject.GetComponentInChildren<UIWidget>().height + borderScale + 10;
        highLight.gameObject.transform.localPosition = maskObject.transform.localPosition;
        highLight.gameObject.transform.parent = maskPanel.gameObject.transform;
        // Converts the pivot-relative position to a centred one, which the half-size offsets in
        // MaskObject assume.
        StepEditor.FixObjectPivot(highLight.gameObject);
        maskUp = blackUp;
        maskDown = blackDown;
        maskLeft = blackLeft;
        maskRight = blackRight;
        MaskObject(highLight.gameObject);
    }

    public void AddHighLightMask(GameObject maskObject, bool fingerNeedRoate = false)
    {       
        // Any failure, such as a target with no UIWidget child, is logged with the target as
        // context. The steps already done before the failure stay in effect.
        try
        {
            highLight = normalHighLight;
            highLight.gameObject.SetActive(true);
            highLight.transform.parent = maskObject.transform.parent;
            highLight.GetComponent<UISprite>().pivot = maskObject.GetComponentInChildren<UIWidget>().pivot;
            // Example: a 100x40 widget with borderScale 20 gives a 120x60 frame.
            highLight.width = maskObject.GetComponentInChildren<UIWidget>().width + borderScale;
            highLight.height = maskObject.GetComponentInChildren<UIWidget>().height + borderScale;
            highLight.gameObject.transform.localPosition = maskObject.transform.localPosition;
            highLight.gameObject.transform.parent = maskPanel.gameObject.transform;
            StepEditor.FixObjectPivot(highLight.gameObject);
            maskUp = lightUp;
            maskDown = lightDown;
            maskLeft = lightLeft;
            maskRight = lightRight;
            MaskObject(highLight.gameObject);
            AddClickDelegate(maskObject);
            AddFingerObject(fingerNeedRoate);
        }
        catch (Exception e)
        {
            GameDebug.LogError("Add hight light mask error: " + e.ToString(), maskObject);
        }

    }

    private void AddFingerObject(bool fingerNeedRoate=false)
    {
        Transform t = fingerGameObj.transform;
        // FixObjectPivot has already centred the highlight, so pos is its middle.
        Vector3 pos = highLight.gameObject.transform.localPosition;
        TweenPosition tweenPosition = fingerGameObj.GetComponent<TweenPosition>();
        fingerGameObj.SetActive(true);
        t.parent = highLight.gameObject.transform.parent;
        // Without a TweenPosition the finger is shown but keeps its old position.
        if (!tweenPosition)
        {
            return;
        }
        if (fingerNeedRoate)
        {
            // Example: a highlight centred at (100,50) puts the finger at (62,72), turned 140
            // degrees and bouncing 20 upward.
            t.localPosition = new Vector3(pos.x - 38, pos.y + 22, pos.z);
            tweenPosition.from = t.localPosition;
            t.localRotation = Quaternion.AngleAxis(140, Vector3.forward);
            tweenPosition.to = new Vector3(t.localPosition.x, t.localPosition.y + 20, 0);
        }
        else
        {
            // Example: a highlight centred at (100,50) starts the finger at (137,60) and bounces
            // it to (162,75).
            t.localPosition = new Vector3(pos.x + 37, pos.y + 10, pos.z);
            tweenPosition.from = t.localPosition;
            // Checks the quaternion's z component, not an angle, so any tilt left over from the
            // rotated case is cleared.
            if (!Mathf.Approximately(0, (t.localRotation.z)))
            {
                t.localRotation = Quaternion.AngleAxis(0, Vector3.forward);
            }
            tweenPosition.to = new Vector3(t.localPosition.x + 25, t.localPosition.y + 15, 0);
        }
        tweenPosition.duration = 0.5f;
        // PingPong sends the finger back and forth continuously, each leg taking 0.5 s.
        tweenPosition.style = UITweener.Style.PingPong;
    }

    private void MaskObject(GameObject obj)
    {
        Transform t = obj.transform;
        Vector3 pos = t.localPosition;

        int width = obj.GetComponent<UISprite>().width;

        int height = obj.GetComponent<UISprite>().height;

        // Each null check ends the layout there. The left and right strips anchor to maskUp and
        // maskDown, so the order up, down, left, right has to stay.
        if (maskUp == null)
        {
            return;
        }
        maskUp.SetActive(true);
        // The strips are children of the highlight, so they move with it and are hidden when it is
        // deactivated.
        maskUp.transform.parent = t;
        UISprite up = maskUp.GetComponent<UISprite>();
        up.transform.localPosition = new Vector3(-pos.x, (height + up.height) * 0.5f, 0);
        up.transform.localScale = Vector3.one;
        // These anchors override the position set above. The strip spans the root's full width,
        // from the root's top edge down to the highlight's top edge (relative 1 on t).
        up.leftAnchor.Set(rootMenu.transform, 0, 0);
        up.topAnchor.Set(rootMenu.transform, 1, 0);
        up.rightAnchor.Set(rootMenu.transform, 1, 0);
        up.bottomAnchor.Set(t, 1, 0);
        up.ResetAndUpdateAnchors();
        up.ResizeCollider();

        if (maskDown == null)
        {
            return;
        }
        maskDown.SetActive(true);
        maskDown.transform.parent = t;
        UISprite down = maskDown.GetComponent<UISprite>();
        down.transform.localPosition = new Vector3(-pos.x, -(height + down.height) * 0.5f, 0);
        down.transform.localScale = Vector3.one;
        down.leftAnchor.Set(rootMenu.transform, 0, 0);
        // Mirrors the top strip: it runs from the highlight's bottom edge down to the root's
        // bottom edge.
        down.topAnchor.Set(t, 0, 0);
        down.rightAnchor.Set(rootMenu.transform, 1, 0);
        down.bottomAnchor.Set(rootMenu.transform, 0, 0);
        down.ResetAndUpdateAnchors();
        down.ResizeCollider();

        if (maskLeft == null)
        {
            return;
        }
        maskLeft.SetActive(true);
        maskLeft.transform.parent = t;
        UISprite left = maskLeft.GetComponent<UISprite>();
        left.transform.localPosition = new Vector3(-(width + left.width) * 0.5f, 0, 0);
        left.transform.localScale = Vector3.one;
        left.leftAnchor.Set(rootMenu.transform, 0, 0);
        // The side strips fill the band between the top and bottom strips, overlapping each of
        // them by one pixel.
        left.topAnchor.Set(maskUp.transform, 0, 1);
        // The right edge sits on the highlight's left edge.
        left.rightAnchor.Set(t, 0, 0);
        left.bottomAnchor.Set(maskDown.transform, 1, -1);
        left.ResetAndUpdateAnchors();
        left.ResizeCollider();

        if (maskRight == null)
        {
            return;
        }
        maskRight.SetActive(true);
        maskRight.transform.parent = t;
        UISprite right = maskRight.GetComponent<UISprite>();
        right.transform.localPosition = new Vector3((width + right.width) * 0.5f, 0, 0);
        right.transform.localScale = Vector3.one;
        // The left edge sits on the highlight's right edge.
        right.leftAnchor.Set(t, 1, 0);
        right.topAnchor.Set(maskUp.transform, 0, 1);
        right.rightAnchor.Set(rootMenu.transform, 1, 0);
        right.bottomAnchor.Set(maskDown.transform, 1, -1);
        right.ResetAndUpdateAnchors();
        right.ResizeCollider();

    }

    public void AddClickDelegate(GameObject obj)
    {
        
        // Only one list is hooked, in this order of preference: trigger onClick, trigger onSelect,
        // child UIButton onClick, child UIToggle onChange. If none applies, originalEventList
        // keeps its previous value.
        if (obj.GetComponent<UIEventTrigger>())
        {
            UIEventTrigger trigger = obj.GetComponent<UIEventTrigger>();
            if (trigger.onClick.Count != 0)
            {
                originalEventList = trigger.onClick;
                originalEventList.Remove(eventDelegate);
                trigger.onClick.Add(eventDelegate);
            }
            else if (trigger.onSelect.Count != 0)
            {
                originalEventList = trigger.onSelect;
                originalEventList.Remove(eventDelegate);
                trigger.onSelect.Add(eventDelegate);
            }
        }
        else if (obj.GetComponentInChildren<UIButton>())
        {
            UIButton button = obj.GetComponentInChildren<UIButton>();
            originalEventList = button.onClick;
            originalEventList.Remove(eventDelegate);
            button.onClick.Add(eventDelegate);
        }
        else if (obj.GetComponentInChildren<UIToggle>())
        {
            UIToggle toggle = obj.GetComponentInChildren<UIToggle>();
            originalEventList = toggle.onChange;
            originalEventList.Remove(eventDelegate);
            toggle.onChange.Add(eventDelegate);
        }
    }


    /// <summary>
    /// Runs once per hook. It removes itself from the hooked list, so later clicks on the target no
    /// longer advance the tutorial. It then hides the finger and the highlight, with the strips
    /// under it, and resets the pivot to Center.
    /// </summary>
    public void Notify()
    {
        originalEventList.Remove(eventDelegate);
        fingerGameObj.SetActive(false);
        highLight.gameObject.SetActive(false);
        highLight.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
        EventManager.InvokeEventDelegate("EventManage_StepDone", (object)null);
    }

    /// <summary>
    /// Hides whichever sprite highLight currently points to, as well as the yellow sprite, then
    /// reports the step done just as Notify does.
    /// </summary>
    public void YellowIndicateDone()
    {
        highLight.gameObject.SetActive(false);
        yellowHightLight.gameObject.SetActive(false);
        highLight.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
        EventManager.InvokeEventDelegate("EventManage_StepDone", (object)null);
    }
}
