// NGUI stand-in: widgets and panels (rect, size, pivot, colour, depth, anchors, clip region); nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public abstract partial class UIRect : MonoBehaviour
{
    [System.Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public void Set(Transform target, float relative, float absolute)
        {
            this.target = target;
            this.relative = relative;
            this.absolute = Mathf.FloorToInt(absolute + 0.5f);
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();

    public abstract float alpha { get; set; }

    // Corners in world space: bottom-left, top-left, top-right, bottom-right.
    public abstract Vector3[] worldCorners { get; }

    public UIRect parent
    {
        get { return transform.parent != null ? transform.parent.GetComponentInParent<UIRect>() : null; }
    }

    public void ResetAndUpdateAnchors()
    {
        // Anchored edges are placed only when this is called in this stub, unlike NGUI, where
        // widgets by default update their anchors every frame.
        OnAnchor();
    }

    protected virtual void OnAnchor() { }

    // The anchor's target rect, as corners in the local space of 'space'.
    protected static Vector3[] TargetCorners(AnchorPoint anchor, Transform space)
    {
        UIRect rect = anchor.target.GetComponent<UIRect>();
        Vector3[] corners = rect != null ? rect.worldCorners : new[] { anchor.target.position, anchor.target.position, anchor.target.position, anchor.target.position };
        for (int i = 0; i < 4; ++i)
            corners[i] = space != null ? space.InverseTransformPoint(corners[i]) : corners[i];
        return corners;
    }
}

public partial class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
    public int width { get { return mWidth; } set { mWidth = Mathf.Max(2, value); } }
    public int height { get { return mHeight; } set { mHeight = Mathf.Max(2, value); } }

    // Where the pivot sits in the rect: (0,0) bottom-left, (1,1) top-right.
    public Vector2 pivotOffset
    {
        get
        {
            int p = (int)mPivot;
            return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
        }
    }

    public Vector3[] localCorners
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
            return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    public override Vector3[] worldCorners
    {
        get
        {
            Vector3[] c = localCorners;
            for (int i = 0; i < 4; ++i) c[i] = transform.TransformPoint(c[i]);
            return c;
        }
    }

    // Snaps the position to whole pixels and the size to even numbers, so the widget stays sharp.
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
        width = Mathf.RoundToInt(mWidth / 2f) * 2;
        height = Mathf.RoundToInt(mHeight / 2f) * 2;
    }

    // The box collider covers the widget's rect.
    public void ResizeCollider()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box == null) return;
        Vector2 po = pivotOffset;
        box.center = new Vector3((0.5f - po.x) * mWidth, (0.5f - po.y) * mHeight, box.center.z);
        box.size = new Vector3(mWidth, mHeight, box.size.z);
    }

    // Places the edges that have an anchor target on that target's rect (relative part of its span plus pixels).
    protected override void OnAnchor()
    {
        Transform space = transform.parent;
        Vector3 pos = transform.localPosition;
        Vector3[] own = localCorners;
        float l = pos.x + own[0].x, r = pos.x + own[2].x, b = pos.y + own[0].y, t = pos.y + own[1].y;
        if (leftAnchor.target != null) { Vector3[] c = TargetCorners(leftAnchor, space); l = Mathf.Lerp(c[0].x, c[2].x, leftAnchor.relative) + leftAnchor.absolute; }
        if (rightAnchor.target != null) { Vector3[] c = TargetCorners(rightAnchor, space); r = Mathf.Lerp(c[0].x, c[2].x, rightAnchor.relative) + rightAnchor.absolute; }
        if (bottomAnchor.target != null) { Vector3[] c = TargetCorners(bottomAnchor, space); b = Mathf.Lerp(c[0].y, c[1].y, bottomAnchor.relative) + bottomAnchor.absolute; }
        if (topAnchor.target != null) { Vector3[] c = TargetCorners(topAnchor, space); t = Mathf.Lerp(c[0].y, c[1].y, topAnchor.relative) + topAnchor.absolute; }
        width = Mathf.RoundToInt(r - l);
        height = Mathf.RoundToInt(t - b);
        Vector2 po = pivotOffset;
        transform.localPosition = new Vector3(Mathf.Lerp(l, r, po.x), Mathf.Lerp(b, t, po.y), pos.z);
    }

    // Bounds of the active widgets under 'content', in the local space of 'relativeTo'.
    public static Bounds RelativeBounds(Transform relativeTo, Transform content)
    {
        bool any = false;
        Bounds bounds = new Bounds();
        foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
        {
            if (!w.enabled || !w.gameObject.activeInHierarchy) continue;
            foreach (Vector3 corner in w.worldCorners)
            {
                Vector3 p = relativeTo.InverseTransformPoint(corner);
                if (!any) { bounds = new Bounds(p, Vector3.zero); any = true; }
                else bounds.Encapsulate(p);
            }
        }
        return bounds;
    }
}

public partial class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }

    [SerializeField] protected string mText = "";

    public string text { get { return mText; } set { mText = value ?? ""; } }
    public UIFont bitmapFont;
    public Effect effectStyle = Effect.None;
    public Color effectColor = Color.black;
    public Vector2 effectDistance = Vector2.one;
}

public partial class UISprite : UIWidget
{
    [SerializeField] protected string mSpriteName;
    [SerializeField] protected float mFillAmount = 1f;

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public partial class UI2DSprite : UIWidget
{
    [SerializeField] protected Sprite mSprite;

    public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }
}

public partial class UITexture : UIWidget
{
    [SerializeField] protected Texture mTexture;
    [SerializeField] protected Material mMat;
    [SerializeField] protected Rect mRect = new Rect(0f, 0f, 1f, 1f);

    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
    public Material material { get { return mMat; } set { mMat = value; } }
    public Rect uvRect { get { return mRect; } set { mRect = value; } }
}

public partial class UIFont : MonoBehaviour
{
    public Material material;
}

public partial class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }
}

public partial class UIPanel : UIRect
{
    public delegate void OnClippingMoved(UIPanel panel);

    public OnClippingMoved onClipMove;
    public int startingRenderQueue = 3000;

    [SerializeField] protected float mAlpha = 1f;
    [SerializeField] protected int mDepth = 0;
    [SerializeField] protected UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] protected Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] protected Vector2 mClipOffset = Vector2.zero;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }

    // Clip region: centre (x, y) and size (z, w) in the panel's local space.
    public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (mClipOffset == value) return;
            mClipOffset = value;
            if (onClipMove != null) onClipMove(this);
        }
    }

    // The visible size: the clip region, or the whole screen when the panel does not clip.
    public Vector2 viewSize
    {
        get { return mClipping != UIDrawCall.Clipping.None ? new Vector2(mClipRange.z, mClipRange.w) : new Vector2(Screen.width, Screen.height); }
    }

    public float width { get { return viewSize.x; } }
    public float height { get { return viewSize.y; } }

    public Vector2 viewCenter
    {
        get { return mClipping != UIDrawCall.Clipping.None ? new Vector2(mClipRange.x, mClipRange.y) + mClipOffset : mClipOffset; }
    }

    public override Vector3[] worldCorners
    {
        get
        {
            Vector2 c = viewCenter, h = viewSize * 0.5f;
            return new[] {
                transform.TransformPoint(new Vector3(c.x - h.x, c.y - h.y)), transform.TransformPoint(new Vector3(c.x - h.x, c.y + h.y)),
                transform.TransformPoint(new Vector3(c.x + h.x, c.y + h.y)), transform.TransformPoint(new Vector3(c.x + h.x, c.y - h.y)) };
        }
    }

    // (x, y) is the bottom-left corner of the new clip region.
    public void SetRect(float x, float y, float width, float height)
    {
        mClipRange = new Vector4(x + width * 0.5f, y + height * 0.5f, width, height);
    }

    // Draw-call rebuilds: nothing is drawn here.
    public void SetDirty() { }
    public void Refresh() { }
}

public partial class UIRoot : MonoBehaviour
{
}
