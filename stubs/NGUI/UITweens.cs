// NGUI stand-in: tweens, the spring and the typewriter, moved by the frames the host runs (Loop.Frame calls their Update).
using System.Collections.Generic;
using UnityEngine;

public abstract partial class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public static UITweener current;

    public Style style = Style.Once;
    public AnimationCurve animationCurve;
    public bool ignoreTimeScale = true;
    public float delay = 0f;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted;
    float mStartTime;
    float mFactor;
    float mDirection = 1f;

    // How far the tween is, 0..1.
    public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

    float amountPerDelta { get { return duration > 0f ? mDirection / duration : mDirection * 1000f; } }

    protected void Update()
    {
        float time = ignoreTimeScale ? RealTime.time : Time.time;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime) return;
        mFactor += amountPerDelta * (ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime);
        if (style == Style.Loop && mFactor > 1f)
        {
            mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
            mDirection = -mDirection;
        }
        if (style == Style.Once && (duration == 0f || (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f)))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            EventDelegate.Execute(onFinished, ref current, this);
        }
        else Sample(mFactor, false);
    }

    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        OnUpdate(animationCurve != null && animationCurve.length > 0 ? animationCurve.Evaluate(val) : val, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void Play(bool forward)
    {
        // Play here only sets the direction and enables the component, so the first step waits for
        // the next frame. A tween that already started keeps its old start time, so the delay is
        // not counted again. NGUI's Play samples at once by calling Update, and it restarts the
        // delay when the tween was disabled.
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    // Back to the start of the current direction, applied at once; the delay counts again.
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.mDirection = 1f;
        comp.duration = duration;
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }
}

public partial class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}

public partial class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }
}

// Fades the widget or panel on the same object.
public partial class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIRect mRect;

    public float value
    {
        get { if (mRect == null) mRect = GetComponent<UIRect>(); return mRect != null ? mRect.alpha : 1f; }
        set { if (mRect == null) mRect = GetComponent<UIRect>(); if (mRect != null) mRect.alpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }
}

// Moves, turns and scales the object from one transform to another (from the place it started when 'from' is empty).
public partial class TweenTransform : UITweener
{
    public Transform from;
    public Transform to;

    bool mHasStart;
    Vector3 mStartPos;
    Quaternion mStartRot;
    Vector3 mStartScale;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (to == null) return;
        if (!mHasStart)
        {
            mHasStart = true;
            mStartPos = transform.position;
            mStartRot = transform.rotation;
            mStartScale = transform.localScale;
        }
        Vector3 pos = from != null ? from.position : mStartPos;
        Quaternion rot = from != null ? from.rotation : mStartRot;
        Vector3 scale = from != null ? from.localScale : mStartScale;
        transform.position = pos * (1f - factor) + to.position * factor;
        transform.rotation = Quaternion.Slerp(rot, to.rotation, factor);
        transform.localScale = scale * (1f - factor) + to.localScale * factor;
    }
}

// Pulls the object's local position to the target, faster the stronger the spring; stops when it arrives.
public partial class SpringPosition : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    void Update()
    {
        Vector3 pos = Vector3.Lerp(transform.localPosition, target, 1f - Mathf.Exp(-strength * RealTime.deltaTime));
        if ((target - pos).sqrMagnitude < 0.0001f)
        {
            pos = target;
            // Arriving here only disables the component. NGUI's SpringPosition also runs its
            // onFinished callback when the object reaches the target.
            enabled = false;
        }
        transform.localPosition = pos;
    }

    public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPosition sp = go.GetComponent<SpringPosition>();
        if (sp == null) sp = go.AddComponent<SpringPosition>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }
}

// Shows the label's text a few characters at a time; a new text starts over. Finish shows it all.
public partial class TypewriterEffect : MonoBehaviour
{
    public static TypewriterEffect current;

    public int charsPerSecond = 20;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    UILabel mLabel;
    string mFullText = "";
    string mShown;
    float mCount;
    bool mActive;

    void Update()
    {
        if (mLabel == null) mLabel = GetComponent<UILabel>();
        if (mLabel == null) return;
        if (mLabel.text != mShown)
        {
            mFullText = mLabel.text;
            mCount = 0f;
            mActive = true;
        }
        if (!mActive) return;
        mCount += Mathf.Max(1, charsPerSecond) * RealTime.deltaTime;
        int n = Mathf.Min(mFullText.Length, Mathf.FloorToInt(mCount));
        // This cut counts every character, NGUI markup tags included. NGUI's TypewriterEffect
        // steps over a whole tag at once.
        mShown = mFullText.Substring(0, n);
        mLabel.text = mShown;
        if (n == mFullText.Length) Finish();
    }

    public void Finish()
    {
        if (!mActive) return;
        mActive = false;
        mShown = mFullText;
        if (mLabel != null) mLabel.text = mFullText;
        EventDelegate.Execute(onFinished, ref current, this);
    }
}

public partial class UISpriteAnimation : MonoBehaviour
{
}
