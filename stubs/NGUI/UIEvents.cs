// NGUI stand-in: UICamera and the event receivers (UIEventListener, UIEventTrigger, UIButtonColor, UIButton, UIToggle).
// A tap is what NGUI's UICamera does when a finger goes down and up on a collider: the host's ONE call for it is
//     UICamera.Click(GameObject go)
// which sends go OnPress(true), OnSelect(true), OnPress(false) and OnClick through SendMessage, so the object's own
// OnClick methods, UIEventListener.onClick, UIEventTrigger lists and UIButton/UIToggle onClick/onChange all run.
// An inactive object, or one whose collider is disabled (a disabled UIButton), receives nothing, as under NGUI.
using System.Collections.Generic;
using UnityEngine;

public partial class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public GameObject pressed;
        public GameObject current;
    }

    // The touch being processed (null outside an event) and the camera of the UI.
    public static MouseOrTouch currentTouch;
    public static Camera currentCamera;

    void Awake()
    {
        if (currentCamera == null) currentCamera = GetComponent<Camera>();
    }

    public static bool IsPressed(GameObject go)
    {
        return currentTouch != null && currentTouch.pressed == go;
    }

    public static void Click(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return;
        Collider col = go.GetComponent<Collider>();
        if (col != null && !col.enabled) return;
        currentTouch = new MouseOrTouch { pressed = go, current = go };
        try
        {
            Notify(go, "OnPress", true);
            Notify(go, "OnSelect", true);
            Notify(go, "OnPress", false);
            Notify(go, "OnClick", null);
        }
        finally
        {
            currentTouch = null;
        }
    }

    static void Notify(GameObject go, string funcName, object arg)
    {
        if (go == null || !go.activeInHierarchy) return;
        if (arg == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
        else go.SendMessage(funcName, arg, SendMessageOptions.DontRequireReceiver);
    }
}

public partial class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}

public partial class UIEventTrigger : MonoBehaviour
{
    public static UIEventTrigger current;

    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onSelect = new List<EventDelegate>();
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnPress(bool pressed)
    {
        if (pressed) Run(onPress);
    }

    void OnSelect(bool selected)
    {
        if (selected) Run(onSelect);
    }

    void OnClick()
    {
        Run(onClick);
    }

    void Run(List<EventDelegate> list)
    {
        if (current == null) EventDelegate.Execute(list, ref current, this);
    }
}

public partial class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public Color disabledColor = Color.grey;

    protected State mState = State.Normal;
    UIWidget mWidget;
    Color mDefaultColor;

    public State state { get { return mState; } }

    // The widget shows the disabled colour while disabled, its own colour otherwise.
    public virtual void SetState(State state, bool instant)
    {
        if (mWidget == null)
        {
            mWidget = GetComponent<UIWidget>();
            if (mWidget != null) mDefaultColor = mWidget.color;
        }
        mState = state;
        if (mWidget != null) mWidget.color = state == State.Disabled ? disabledColor : mDefaultColor;
    }
}

public partial class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public bool pixelSnap;

    [SerializeField] protected string mNormalSprite;

    // A button is enabled while the script and its collider are: disabling it turns the collider off.
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            if (isEnabled == value) return;
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            else enabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null && mState == State.Normal) sprite.spriteName = value;
        }
    }

    protected virtual void OnClick()
    {
        if (current == null && isEnabled) EventDelegate.Execute(onClick, ref current, this);
    }
}

public partial class UIToggle : MonoBehaviour
{
    public static List<UIToggle> list = new List<UIToggle>();
    public static UIToggle current;

    // Toggles of one group (non-zero) are radio buttons: turning one on turns the others off.
    public int group = 0;
    public bool startsActive = false;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive;
    bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set { Set(value); }
    }

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }

    void Start()
    {
        if (mStarted) return;
        mStarted = true;
        mIsActive = startsActive;
    }

    void OnClick()
    {
        if (!enabled || (group != 0 && value)) return;
        value = !value;
    }

    public void Set(bool state)
    {
        Start();
        if (mIsActive == state) return;
        if (state && group != 0)
            foreach (UIToggle other in list.ToArray())
                if (other != this && other != null && other.group == group) other.Set(false);
        mIsActive = state;
        EventDelegate.Execute(onChange, ref current, this);
    }
}
