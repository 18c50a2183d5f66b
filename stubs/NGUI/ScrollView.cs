// Stands in for NGUI's UIScrollView and UIDragScrollView. The scroll view's object (with its clipped UIPanel)
// moves its content: a drag moves the object by the drag delta (one console pixel = one UI unit, along the allowed
// axes; half as far while the content is past its bounds) and shifts the panel's clip offset the other way, so the
// clip region stays put. On release the content springs back inside the clip region over the next frames and
// onDragFinished runs (before the spring has moved it, as in NGUI). There is no momentum.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical }
    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;

    public OnDragNotification onDragFinished;

    UIPanel mPanel;
    bool mPressed, mDragStarted, mSpringing;
    Vector3 mSpringTarget;
    float mSpringThreshold;
    const float SpringStrength = 8f;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null) mPanel = GetComponent<UIPanel>();
            return mPanel;
        }
    }

    public bool canMoveHorizontally => movement == Movement.Horizontal;
    public bool canMoveVertically => movement == Movement.Vertical;

    /// <summary>Bounds of the content's widgets in this object's space.</summary>
    public Bounds bounds => NGUITools.CalculateRelativeWidgetBounds(transform, transform);

    void Awake()
    {
        if (GetComponent<UIPanel>() == null) gameObject.AddComponent<UIPanel>();
    }

    /// <summary>Moves the content by an offset and the clip region back by the same amount.</summary>
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        Vector2 co = panel.clipOffset;
        co.x -= relative.x;
        co.y -= relative.y;
        panel.clipOffset = co;
    }

    public void UpdateScrollbars(bool recalculateBounds) { }

    /// <summary>Puts the content's top-left corner at the clip region's top-left corner.</summary>
    public void ResetPosition()
    {
        if (!NGUITools.GetActive(this) || panel == null) return;
        mSpringing = false;
        Bounds b = bounds;
        if (b.min.x == b.max.x || b.min.y == b.max.y) return;
        Vector4 clip = panel.finalClipRegion;
        float ox = b.min.x + clip.z * 0.5f, oy = b.max.y - clip.w * 0.5f;
        MoveRelative(new Vector3(canMoveHorizontally ? clip.x - ox : 0f, canMoveVertically ? clip.y - oy : 0f, 0f));
    }

    public bool RestrictWithinBounds(bool instant) => RestrictWithinBounds(instant, true, true);

    /// <summary>Brings the content back inside the clip region: at once, or springing over the next frames. True if it was outside.</summary>
    public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
    {
        if (panel == null) return false;
        Bounds b = bounds;
        Vector3 constraint = panel.CalculateConstrainOffset(b.min, b.max);
        if (!horizontal) constraint.x = 0f;
        if (!vertical) constraint.y = 0f;
        if (constraint.sqrMagnitude <= 0.1f) return false;
        if (!instant)
        {
            Vector3 pos = transform.localPosition + constraint;
            mSpringTarget = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
            mSpringThreshold = Mathf.Max((mSpringTarget - transform.localPosition).sqrMagnitude * 0.00001f, 0.01f);
            mSpringing = true;
        }
        else
        {
            mSpringing = false;
            MoveRelative(constraint);
        }
        return true;
    }

    public void Press(bool pressed)
    {
        if (!NGUITools.GetActive(this)) return;
        if (pressed)
        {
            mSpringing = false;
            mPressed = true;
            mDragStarted = false;
            return;
        }
        if (!mPressed) return;
        mPressed = false;
        if (panel != null && panel.clipping != UIPanel.Clipping.None)
            RestrictWithinBounds(false, canMoveHorizontally, canMoveVertically);
        if (mDragStarted)
        {
            mDragStarted = false;
            if (onDragFinished != null) onDragFinished();
        }
    }

    public void Drag(Vector2 delta)
    {
        if (!mPressed || !NGUITools.GetActive(this) || panel == null) return;
        mDragStarted = true;
        Vector3 offset = new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f);
        Bounds b = bounds;
        if (panel.CalculateConstrainOffset(b.min, b.max).magnitude > 1f) offset *= 0.5f;
        MoveRelative(offset);
    }

    void OnPress(bool pressed)
    {
        UICamera.Notify(gameObject, pressed);
        Press(pressed);
    }

    void OnDrag(Vector2 delta) => Drag(delta);

    void Update()
    {
        if (!mSpringing) return;
        Vector3 before = transform.localPosition;
        int ms = Mathf.RoundToInt(Mathf.Min(Time.deltaTime, 1f) * 1000f);
        float t = 1f - Mathf.Pow(1f - 0.001f * SpringStrength, ms);
        Vector3 after = Vector3.Lerp(before, mSpringTarget, t);
        if ((after - mSpringTarget).sqrMagnitude <= mSpringThreshold)
        {
            after = mSpringTarget;
            mSpringing = false;
        }
        MoveRelative(after - before);
    }
}

/// <summary>Put on a scroll view's items: presses and drags on the item move the scroll view above it.</summary>
public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
    bool mAutoFind;

    UIScrollView Find()
    {
        if (scrollView == null || mAutoFind)
        {
            UIScrollView found = NGUITools.FindInParents<UIScrollView>(transform.parent);
            if (scrollView == null || found != null) { scrollView = found; mAutoFind = true; }
        }
        return scrollView;
    }

    void OnPress(bool pressed)
    {
        UICamera.Notify(gameObject, pressed);
        if (NGUITools.GetActive(this) && Find() != null && (!pressed || NGUITools.IsHittable(gameObject))) scrollView.Press(pressed);
    }

    void OnDrag(Vector2 delta)
    {
        if (NGUITools.GetActive(this) && Find() != null) scrollView.Drag(delta);
    }
}
