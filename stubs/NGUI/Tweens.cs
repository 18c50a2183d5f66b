// Stands in for NGUI's tweens: UITweener and TweenPosition, TweenRotation, TweenScale, TweenTransform, TweenFOV,
// TweenOrthoSize, TweenAlpha, TweenColor, TweenWidth, TweenHeight. A tween plays while enabled: after its delay it
// moves its value along the curve by Time.deltaTime; a Once tween then sets the end value, disables itself and runs
// onFinished with UITweener.current set to it. Begin reuses the object's tween of that kind (or adds one).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// NGUI's UITweener reads unscaled real time when ignoreTimeScale is set, as it is by default. This
/// stub always uses the scaled Time.deltaTime and Time.time, so its tweens and delays stop while
/// Time.timeScale is 0.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public static UITweener current;

    public Style style = Style.Once;
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
    public float delay;
    public float duration = 1f;
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted;
    float mStartTime;
    float mDuration;
    float mAmountPerDelta = 1000f;
    float mFactor;
    List<EventDelegate> mTemp;

    /// <summary>Factor change per second: 1/duration, negative while playing in reverse.</summary>
    public float amountPerDelta
    {
        get
        {
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
            }
            return mAmountPerDelta;
        }
    }

    protected virtual void Start() => Update();

    void Update()
    {
        float delta = Time.deltaTime, time = Time.time;
        if (!mStarted)
        {
            delta = 0f;
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime) return;

        mFactor += duration == 0f ? 1f : amountPerDelta * delta;
        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mAmountPerDelta = -mAmountPerDelta; }
            else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mAmountPerDelta = -mAmountPerDelta; }
        }

        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            if (current == this) return;
            UITweener before = current;
            current = this;
            try
            {
                // A handler may Begin this tween again (that clears mTemp); the others stay for the next finish.
                mTemp = onFinished;
                onFinished = new List<EventDelegate>();
                EventDelegate.Execute(mTemp);
                foreach (EventDelegate ed in mTemp)
                    if (ed != null && !ed.oneShot) EventDelegate.Add(onFinished, ed, false);
                mTemp = null;
            }
            finally { current = before; }
        }
        else Sample(mFactor, false);
    }

    /// <summary>Applies the value at a factor from 0 (from) to 1 (to), through the curve.</summary>
    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        // NGUI first shapes the factor by the tween's easing method, which is Linear by default,
        // and then applies the curve. This stub has no such setting and uses only the curve.
        OnUpdate(animationCurve != null ? animationCurve.Evaluate(val) : val, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        if (!enabled) { enabled = true; mStarted = false; }
        Update();
    }

    /// <summary>The object's tween of type T (added if missing), reset to play once forward over duration from now.</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        UITweener tw = comp;
        tw.mStarted = false;
        tw.mFactor = 0f;
        tw.duration = duration;
        tw.mDuration = duration;
        tw.delay = 0f;
        tw.mAmountPerDelta = duration > 0f ? 1f / duration : 1000f;
        tw.style = Style.Once;
        tw.animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
        tw.onFinished.Clear();
        if (tw.mTemp != null) tw.mTemp.Clear();
        tw.enabled = true;
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value { get => transform.localPosition; set => transform.localPosition = value; }

    protected override void OnUpdate(float factor, bool isFinished) => value = from * (1f - factor) + to * factor;

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Quaternion value { get => transform.localRotation; set => transform.localRotation = value; }

    /// <summary>
    /// NGUI can also slerp between the two rotations when quaternionLerp is set. This stub always
    /// lerps each Euler angle on its own, which is NGUI's default.
    /// </summary>
    protected override void OnUpdate(float factor, bool isFinished) =>
        value = Quaternion.Euler(new Vector3(Mathf.Lerp(from.x, to.x, factor), Mathf.Lerp(from.y, to.y, factor), Mathf.Lerp(from.z, to.z, factor)));
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value { get => transform.localScale; set => transform.localScale = value; }

    protected override void OnUpdate(float factor, bool isFinished) => value = from * (1f - factor) + to * factor;
}

/// <summary>Moves, turns and scales the object between two other transforms (from its own start when from is unset).</summary>
public class TweenTransform : UITweener
{
    public Transform from;
    public Transform to;

    bool mCached;
    Vector3 mPos, mScale;
    Quaternion mRot;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (to == null) return;
        Transform t = transform;
        if (!mCached) { mCached = true; mPos = t.position; mRot = t.rotation; mScale = t.localScale; }
        Vector3 pos = from != null ? from.position : mPos, scale = from != null ? from.localScale : mScale;
        Quaternion rot = from != null ? from.rotation : mRot;
        t.position = pos * (1f - factor) + to.position * factor;
        t.localScale = scale * (1f - factor) + to.localScale * factor;
        t.rotation = Quaternion.Slerp(rot, to.rotation, factor);
    }
}

public class TweenFOV : UITweener
{
    public float from = 45f;
    public float to = 45f;

    public float value
    {
        get { Camera c = GetComponent<Camera>(); return c != null ? c.fieldOfView : 0f; }
        set { Camera c = GetComponent<Camera>(); if (c != null) c.fieldOfView = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) => value = from * (1f - factor) + to * factor;
}

public class TweenOrthoSize : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value
    {
        get { Camera c = GetComponent<Camera>(); return c != null ? c.orthographicSize : 0f; }
        set { Camera c = GetComponent<Camera>(); if (c != null) c.orthographicSize = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) => value = from * (1f - factor) + to * factor;
}

/// <summary>Fades the widget or panel of this object (else the first one among its children).</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIRect mRect;

    UIRect Rect
    {
        get
        {
            if (mRect == null) mRect = GetComponent<UIRect>() ?? GetComponentInChildren<UIRect>();
            return mRect;
        }
    }

    public float value
    {
        get => Rect != null ? Rect.alpha : 1f;
        set { if (Rect != null) Rect.alpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) => value = Mathf.Lerp(from, to, factor);

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    public Color value
    {
        // When there is no widget, NGUI's TweenColor also drives a SpriteRenderer, Light or
        // renderer material. This stub touches only a UIWidget; without one it reads black and
        // ignores writes.
        get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : Color.black; }
        set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) => value = Color.Lerp(from, to, factor);
}

public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;

    public int value
    {
        get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.width : 0; }
        set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.width = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) => value = Mathf.RoundToInt(from * (1f - factor) + to * factor);
}

public class TweenHeight : UITweener
{
    public int from = 100;
    public int to = 100;

    public int value
    {
        get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.height : 0; }
        set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.height = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) => value = Mathf.RoundToInt(from * (1f - factor) + to * factor);
}
