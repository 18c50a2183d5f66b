/*
 * Wraps an NGUI button and its sprite on the same object and forwards clicks to the OnClick
 * action.
 */
using System;
using UnityEngine;

public class NGUIButton : NGUITweener
{
    /// <summary>
    /// 按下事件处理
    /// </summary>
    public Action OnClick;

    private UIButton uiButton;
    public UIButton UIButton
    {
        get { return uiButton; }
        set { uiButton = value; }
    }

    private UISprite uiSprite;
    public UISprite UISprite
    {
        get { return uiSprite; }
        set { uiSprite = value; }
    }

    public override void Awake()
    {
        base.Awake();
        uiSprite = gameObject.GetComponent<UISprite>();
        uiButton = gameObject.GetComponent<UIButton>();
        // ButtonClick reads OnClick at click time, so the action can be assigned after Awake.
        EventDelegate.Add(uiButton.onClick, ButtonClick);
    }

    public override void SetAtlas(UIAtlas atlas)
    {
        uiSprite.atlas = atlas;
    }

    public virtual void SetSprite(string name)
    {
        uiSprite.spriteName = name;
        // Resizes the sprite to the new image's native size.
        uiSprite.MakePixelPerfect();
    }

    public void ButtonClick()
    {
        if (OnClick != null)
        {
            OnClick();
        }
    }
}
