// NGUI stand-in: value controls (progress bar, slider, scroll bar, input, popup list), the scroll view and the grid/table layouts.
using System.Collections.Generic;
using UnityEngine;

public partial class UIProgressBar : MonoBehaviour
{
    public static UIProgressBar current;

    public UIWidget foregroundWidget;
    public UIWidget backgroundWidget;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected float mValue = 1f;

    // 0..1; a change runs onChange with current set to this bar.
    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            // Only stores the value and runs onChange; foregroundWidget is never resized, unlike
            // NGUI, where the bar redraws to show the new value.
            mValue = v;
            EventDelegate.Execute(onChange, ref current, this);
        }
    }
}

public partial class UISlider : UIProgressBar
{
}

public partial class UIScrollBar : UIProgressBar
{
}

public partial class UIInput : MonoBehaviour
{
    public UILabel label;

    [SerializeField] protected string mValue = "";

    // The typed text, shown on the label.
    public string value
    {
        get { return mValue; }
        set
        {
            // Only stores and shows the text. NGUI's input also runs its onChange callbacks on a
            // change, and this stub has none.
            mValue = value ?? "";
            if (label != null) label.text = mValue;
        }
    }
}

public partial class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected string mSelectedItem;

    // The chosen item; choosing another runs onChange with current set to this list.
    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value) return;
            mSelectedItem = value;
            EventDelegate.Execute(onChange, ref current, this);
        }
    }
}

// Moves its panel (and its content with it) over the content's bounds; the clip offset moves the other way,
// so the clip window stays in place and shows another part of the content.
public partial class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted }

    public Movement movement = Movement.Horizontal;
    public float scrollWheelFactor = 0.25f;
    public UIProgressBar horizontalScrollBar;
    public UIProgressBar verticalScrollBar;
    public Vector3 currentMomentum = Vector3.zero;

    bool mIgnoreCallbacks;
    UIPanel mPanel;

    public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }

    public Bounds bounds { get { return UIWidget.RelativeBounds(transform, transform); } }

    public bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
    public bool canMoveVertically { get { return movement != Movement.Horizontal; } }

    public bool shouldMoveHorizontally { get { return canMoveHorizontally && Mathf.RoundToInt(bounds.size.x - panel.viewSize.x) > 0; } }
    public bool shouldMoveVertically { get { return canMoveVertically && Mathf.RoundToInt(bounds.size.y - panel.viewSize.y) > 0; } }

    void Start()
    {
        if (horizontalScrollBar != null) EventDelegate.Add(horizontalScrollBar.onChange, OnScrollBar);
        if (verticalScrollBar != null) EventDelegate.Add(verticalScrollBar.onChange, OnScrollBar);
    }

    void OnScrollBar()
    {
        if (mIgnoreCallbacks) return;
        Vector2 amount = dragAmount;
        SetDragAmount(horizontalScrollBar != null ? horizontalScrollBar.value : amount.x,
            verticalScrollBar != null ? verticalScrollBar.value : amount.y, false);
    }

    // 0 shows the left/top edge of the content, 1 the right/bottom edge.
    public Vector2 dragAmount
    {
        get
        {
            Bounds b = bounds;
            Vector2 size = panel.viewSize, center = panel.viewCenter;
            float spanX = b.size.x - size.x, spanY = b.size.y - size.y;
            return new Vector2(spanX > 0f ? (center.x - size.x * 0.5f - b.min.x) / spanX : 0f,
                spanY > 0f ? (b.max.y - center.y - size.y * 0.5f) / spanY : 0f);
        }
    }

    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        Bounds b = bounds;
        Vector2 size = panel.viewSize, center = panel.viewCenter;
        Vector3 move = Vector3.zero;
        if (canMoveHorizontally) move.x = Mathf.Lerp(b.min.x + size.x * 0.5f, b.max.x - size.x * 0.5f, x) - center.x;
        if (canMoveVertically) move.y = Mathf.Lerp(b.max.y - size.y * 0.5f, b.min.y + size.y * 0.5f, y) - center.y;
        MoveRelative(-move);
        if (updateScrollbars) UpdateScrollbars();
    }

    public void ResetPosition()
    {
        SetDragAmount(0f, 0f, true);
    }

    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        panel.clipOffset -= new Vector2(relative.x, relative.y);
    }

    public void UpdateScrollbars()
    {
        mIgnoreCallbacks = true;
        Vector2 amount = dragAmount;
        if (horizontalScrollBar != null) horizontalScrollBar.value = amount.x;
        if (verticalScrollBar != null) verticalScrollBar.value = amount.y;
        mIgnoreCallbacks = false;
    }

    // Touch events handed on by a child: a press stops the motion, a drag moves by the touch's delta,
    // the release brings the content back within its bounds.
    public void Press(bool pressed)
    {
        currentMomentum = Vector3.zero;
        if (!pressed)
        {
            Vector2 amount = dragAmount;
            // The content snaps back at once, whereas NGUI's scroll view by default springs it
            // back over several frames.
            SetDragAmount(Mathf.Clamp01(amount.x), Mathf.Clamp01(amount.y), true);
        }
    }

    public void Drag()
    {
        if (UICamera.currentTouch == null) return;
        Vector2 delta = UICamera.currentTouch.delta;
        // Moves by the raw touch delta and keeps no momentum, whereas NGUI's scroll view carries
        // momentum on after release.
        MoveRelative(new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f));
        UpdateScrollbars();
    }

    public void Scroll(float delta)
    {
        Vector2 size = panel.viewSize;
        // The move happens at once, whereas NGUI turns wheel input into momentum applied over the
        // following frames.
        MoveRelative(canMoveVertically ? new Vector3(0f, -delta * scrollWheelFactor * size.y) : new Vector3(delta * scrollWheelFactor * size.x, 0f));
        Press(false);
    }
}

public partial class UIDragScrollView : MonoBehaviour
{
}

// Lays out the children in cells of cellWidth x cellHeight, maxPerLine to a line (0: one line), from the pivot corner.
public partial class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public bool repositionNow = false;

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    public List<Transform> GetChildList()
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform child = transform.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf) children.Add(child);
        }
        return children;
    }

    public void Reposition()
    {
        List<Transform> children = GetChildList();
        int line = 0, cell = 0, maxLine = 0, maxCell = 0;
        foreach (Transform child in children)
        {
            float x = arrangement == Arrangement.Horizontal ? cellWidth * cell : cellWidth * line;
            float y = arrangement == Arrangement.Horizontal ? -cellHeight * line : -cellHeight * cell;
            child.localPosition = new Vector3(x, y, child.localPosition.z);
            maxLine = Mathf.Max(maxLine, line);
            maxCell = Mathf.Max(maxCell, cell);
            if (maxPerLine > 0 && ++cell >= maxPerLine) { cell = 0; ++line; }
            else if (maxPerLine <= 0) ++cell;
        }
        if (pivot == UIWidget.Pivot.TopLeft) return;
        int p = (int)pivot;
        float spanX = cellWidth * (arrangement == Arrangement.Horizontal ? maxCell : maxLine);
        float spanY = cellHeight * (arrangement == Arrangement.Horizontal ? maxLine : maxCell);
        Vector3 shift = new Vector3(-(p % 3) * 0.5f * spanX, (p / 3) * 0.5f * spanY);
        foreach (Transform child in children) child.localPosition += shift;
    }
}

// Lays out the active children by their widgets' bounds, in columns (0: one row), top to bottom.
public partial class UITable : MonoBehaviour
{
    public int columns = 0;
    public Vector2 padding = Vector2.zero;

    public void Reposition()
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
            if (transform.GetChild(i).gameObject.activeSelf) children.Add(transform.GetChild(i));
        int cols = columns > 0 ? columns : Mathf.Max(1, children.Count);
        Bounds[] bounds = new Bounds[children.Count];
        float[] colWidth = new float[cols];
        float[] rowHeight = new float[(children.Count + cols - 1) / cols];
        for (int i = 0; i < children.Count; ++i)
        {
            bounds[i] = UIWidget.RelativeBounds(children[i], children[i]);
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], bounds[i].size.x);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], bounds[i].size.y);
        }
        float y = 0f;
        for (int row = 0; row < rowHeight.Length; ++row)
        {
            float x = 0f;
            for (int col = 0; col < cols && row * cols + col < children.Count; ++col)
            {
                int i = row * cols + col;
                Transform child = children[i];
                child.localPosition = new Vector3(x + padding.x - bounds[i].min.x, y - padding.y - bounds[i].max.y, child.localPosition.z);
                x += colWidth[col] + padding.x * 2f;
            }
            y -= rowHeight[row] + padding.y * 2f;
        }
    }
}
