/*
 * Wraps an NGUI input field together with its background sprite and the label found on it or its
 * children.
 */
using UnityEngine;

public class NGUIInputText : NGUITweener
{
    private UISprite uiSprite;
    private UIInput uiInput;
    private UILabel uiLabel;

    public UISprite UISprite
    {
        get { return uiSprite; }
        set { uiSprite = value; }
    }

    public UIInput UIInput
    {
        get { return uiInput; }
        set { uiInput = value; }
    }

    public UILabel UILabel
    {
        get { return uiLabel; }
        set { uiLabel = value; }
    }

    public override void Awake()
    {
        base.Awake();
        uiSprite = gameObject.GetComponent<UISprite>();
        uiInput = gameObject.GetComponent<UIInput>();
        // The first label found, checking this object first, is taken as the input's text label.
        uiLabel = gameObject.GetComponentInChildren<UILabel>();
    }

    public override void SetAtlas(UIAtlas atlas)
    {
        uiSprite.atlas = atlas;
    }

    public virtual void SetSprite(string name)
    {
        // Unlike in the button wrappers, the sprite keeps its current size instead of being made
        // pixel-perfect.
        uiSprite.spriteName = name;
    }
}
