/*
 * Base for panels that slide horizontally by the screen width and fade, built on NGUITweener's
 * position and alpha tweens. Start caches the screen width and hooks the optional close button.
 * Closing slides the panel off to the left and then raises CloseEvent, while subclasses override
 * the empty hooks and OnHide. UCViewEx closes along a shifted track instead.
 */
using UnityEngine;
using System;

public class UCView : NGUITweener
{
    public Action CloseEvent;

    public NGUIButton close;
    /// <summary>
    /// Set in Start; every slide distance is based on this value.
    /// </summary>
    public float screenWidth;


    public virtual void Start()
    {
        screenWidth = Helper.GetScreenWidth();
        if (close != null)
        {
            close.OnClick += Close_OnClick;
        }
    }

    public virtual void StartInit() { }

    public virtual void InitData() { }

    public virtual void BackHide() { }
    public virtual void LoadGameObject()
    {
        Debug.Log("class");
    }

    /// <summary>
    /// Unhooks the close handler attached in Start.
    /// </summary>
    public void CancellationEvent()
    {
        if (close != null)
        {
            close.OnClick -= Close_OnClick;
        }
    }

    /// <summary>
    /// Ignores the click unless the panel rests at x 0, so a panel that is still sliding in or
    /// already sliding out is not hidden twice. CloseEvent fires only after the slide ends.
    /// </summary>
    public virtual void Close_OnClick()
    {
        if (gameObject.transform.localPosition.x != 0)
            return;

        HidePanel(() =>
        {
            if (CloseEvent != null)
            {
                CloseEvent();
            }
        });
    }

    public virtual void MoveOver() { }

    // 淡入淡出
    public virtual void AlphaTo(float from, float to)
    {
        StartTweenerAlpha(UITweener.Style.Once,
                          from,
                          to,
                          0.6f,
                          0.1f,
                          null);
    }

    #region show
    /// <summary>
    /// Slides in from the right edge (x = screenWidth) to x 0; complete runs when the tween ends.
    /// </summary>
    public virtual void ShowPanel(Action complete = null)
    {
        StartTweenerPosition(UITweener.Style.Once,
                             new Vector3(screenWidth, 0, 0),
                             new Vector3(0, 0, 0),
                             0.5f,
                             0.1f,
                             () =>
                             {
                                 if (complete != null) complete();
                             });
    }

    public virtual void HidePanel(Action complete = null)
    {
        StartTweenerPosition(UITweener.Style.Once,
                             new Vector3(0, 0, 0),
                             new Vector3(-screenWidth, 0, 0),
                             0.5f,
                             0.1f,
                             () =>
                             {
                                 if (complete != null) complete();
                             });

        // OnHide runs as soon as the slide starts, not when it ends.
        OnHide();
    }
    /// <summary>
    /// The offset variants shift both ends of the slide by offset, so the panel rests at offset
    /// rather than at 0.
    /// </summary>
    public virtual void ShowPanelOffset(Vector3 offset, Action complete = null)
    {
        StartTweenerPosition(UITweener.Style.Once,
                             new Vector3(screenWidth, 0, 0) + offset,
                             new Vector3(0, 0, 0) + offset,
                             0.5f,
                             0.1f,
                             () =>
                             {
                                 if (complete != null) complete();
                             });
    }

    public virtual void HidePanelOffset(Vector3 offset, Action complete = null)
    {
        StartTweenerPosition(UITweener.Style.Once,
                             new Vector3(0, 0, 0) + offset,
                             new Vector3(-screenWidth, 0, 0) + offset,
                             0.5f,
                             0.1f,
                             () =>
                             {
                                 if (complete != null) complete();
                             });

        OnHide();
    }
    #endregion

    /// <summary>
    /// left true brings the panel back from the left edge to 0; false slides it from 0 off to the
    /// right. OnHide is called in both cases.
    /// </summary>
    public virtual void BackPanel(bool left, Action complete = null)
    {
        StartTweenerPosition(UITweener.Style.Once,
                             new Vector3(left ? -screenWidth : 0, 0, 0),
                             new Vector3(left ? 0 : screenWidth, 0, 0),
                             0.5f,
                             0.1f,
                             () =>
                             {
                                 if (complete != null) complete();
                             });

        OnHide();
    }

    /// <summary>
    /// Hook for subclasses, called at the start of every hide or back slide.
    /// </summary>
    protected virtual void OnHide()
    {
    }

    protected virtual void OnDestroy()
    {
    }
}


public class UCViewEx : UCView
{
    public override void Close_OnClick()
    {
        // Example: a 2048-wide screen gives 1024 - 256 - 805 = -37, so the panel slides from x -37
        // to -37 - 2048. Unlike the base class, no position check is made before hiding.
        Vector3 offset = new Vector3(Helper.GetScreenWidth() * .5f - 256 - 805, 0, 0);
        HidePanelOffset(offset, () =>
         {
             if (CloseEvent != null)
             {
                 CloseEvent();
             }
         });
    }
}
