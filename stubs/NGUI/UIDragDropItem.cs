// Stands in for NGUI's UIDragDropItem: a drag moves the item by the drag delta (one console pixel = one UI unit in
// its parent's space); on release OnDragDropRelease gets the object under the item's position, found by
// NGUITools.HitTest (a plain hit test over colliders and widgets, in place of NGUI's raycast). While dragged the
// item's collider (or button) is off and a UIDragScrollView on it is paused, as in NGUI.
using System.Collections;
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    protected Transform mTrans;
    protected Collider mCollider;
    protected UIButton mButton;
    protected UIDragScrollView mDragScrollView;
    protected bool mDragging;

    protected virtual void Awake()
    {
        mTrans = transform;
        mCollider = GetComponent<Collider>();
        mButton = GetComponent<UIButton>();
        mDragScrollView = GetComponent<UIDragScrollView>();
    }

    void OnPress(bool isPressed) => UICamera.Notify(gameObject, isPressed);

    void OnDragStart()
    {
        if (!enabled || mDragging) return;
        mDragging = true;
        if (mDragScrollView != null) mDragScrollView.enabled = false;
        if (mButton != null) mButton.isEnabled = false;
        else if (mCollider != null) mCollider.enabled = false;
    }

    void OnDrag(Vector2 delta)
    {
        if (enabled && mDragging) mTrans.localPosition += (Vector3)delta;
    }

    void OnDragEnd()
    {
        if (!enabled || !mDragging) return;
        mDragging = false;
        OnDragDropRelease(NGUITools.HitTest(mTrans.position, mTrans));
    }

    /// <summary>The item was dropped on surface (the object under it, or null).</summary>
    protected virtual void OnDragDropRelease(GameObject surface)
    {
        if (mButton != null) mButton.isEnabled = true;
        else if (mCollider != null) mCollider.enabled = true;
        if (mDragScrollView != null) StartCoroutine(EnableDragScrollView());
    }

    IEnumerator EnableDragScrollView()
    {
        yield return new WaitForEndOfFrame();
        if (mDragScrollView != null) mDragScrollView.enabled = true;
    }
}
