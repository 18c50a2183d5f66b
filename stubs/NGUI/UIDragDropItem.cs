// Stands in for NGUI's UIDragDropItem: a drag moves the item by the drag delta (one console pixel = one UI unit in
// its parent's space); on release OnDragDropRelease gets the object under the item's position, found by
// NGUITools.HitTest (a plain hit test over colliders and widgets, in place of NGUI's raycast). While dragged the
// item's collider (or button) is off and a UIDragScrollView on it is paused, as in NGUI.
using System.Collections;
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    public enum Restriction { None, Horizontal, Vertical, PressAndHold }

    public Restriction restriction = Restriction.None;
    public bool interactable = true;

    protected Transform mTrans;
    protected Collider mCollider;
    protected UIButton mButton;
    protected UIDragScrollView mDragScrollView;
    protected bool mPressed;
    protected bool mDragging;

    protected virtual void Awake()
    {
        mTrans = transform;
        mCollider = GetComponent<Collider>();
        mButton = GetComponent<UIButton>();
        mDragScrollView = GetComponent<UIDragScrollView>();
    }

    protected virtual void OnPress(bool isPressed)
    {
        UICamera.Notify(gameObject, isPressed);
        if (interactable) mPressed = isPressed;
    }

    protected virtual void OnDragStart()
    {
        if (!interactable || !enabled || mDragging) return;
        if (restriction == Restriction.None || restriction == Restriction.PressAndHold) StartDragging();
    }

    protected virtual void OnDrag(Vector2 delta)
    {
        if (!interactable || !enabled) return;
        if (!mDragging)
        {
            bool horizontal = Mathf.Abs(delta.x) > Mathf.Abs(delta.y);
            if (restriction == Restriction.Horizontal && horizontal || restriction == Restriction.Vertical && !horizontal) StartDragging();
            else return;
        }
        OnDragDropMove(delta);
    }

    protected virtual void OnDragEnd()
    {
        if (!interactable || !enabled || !mDragging) return;
        StopDragging(NGUITools.HitTest(mTrans.position, mTrans));
    }

    protected virtual void StartDragging()
    {
        mDragging = true;
        OnDragDropStart();
    }

    protected virtual void StopDragging(GameObject surface)
    {
        mDragging = false;
        OnDragDropRelease(surface);
    }

    protected virtual void OnDragDropStart()
    {
        if (mDragScrollView != null) mDragScrollView.enabled = false;
        if (mButton != null) mButton.isEnabled = false;
        else if (mCollider != null) mCollider.enabled = false;
    }

    protected virtual void OnDragDropMove(Vector2 delta) => mTrans.localPosition += (Vector3)delta;

    /// <summary>The item was dropped on surface (the object under it, or null).</summary>
    protected virtual void OnDragDropRelease(GameObject surface)
    {
        if (mButton != null) mButton.isEnabled = true;
        else if (mCollider != null) mCollider.enabled = true;
        if (mDragScrollView != null) StartCoroutine(EnableDragScrollView());
        OnDragDropEnd();
    }

    protected virtual void OnDragDropEnd() { }

    IEnumerator EnableDragScrollView()
    {
        yield return new WaitForEndOfFrame();
        if (mDragScrollView != null) mDragScrollView.enabled = true;
    }
}
