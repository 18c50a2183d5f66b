/*
 * Wraps a button's sprite and the label found on it or its children. The label is kept drawn above
 * the sprite and is resized to fit its text.
 */
using UnityEngine;

public class NGUIButtonText : NGUITweener
{
    private UISprite uiSprite;
    private UIButton uiButton;
    private UILabel uiLabel;

    public UISprite UISprite
    {
        get { return uiSprite; }
        set { uiSprite = value; }
    }

    public UIButton UIButton
    {
        get { return uiButton; }
        set { uiButton = value; }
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
        uiButton = gameObject.GetComponent<UIButton>();
        // GetComponentInChildren checks this object first, then its children, and takes the first
        // label found.
        uiLabel = gameObject.GetComponentInChildren<UILabel>();
    }

    public override void SetAtlas(UIAtlas atlas)
    {
        uiSprite.atlas = atlas;
    }

    public virtual void SetSprite(string name)
    {
        uiSprite.spriteName = name;
        uiSprite.MakePixelPerfect();
    }

    public override void SetDepth(int depth)
    {
        base.SetDepth(depth);
        // NGUI draws a higher depth on top, so depth 5 puts the label at 6, above the sprite.
        SetLabelDepth(depth + 1);
    }

    void SetLabelDepth(int depth)
    {
        uiLabel.depth = depth;
    }

    public virtual void SetText(Vector3 position, int fontSize, string text)
    {
        uiLabel.fontSize = fontSize;
        uiLabel.transform.localPosition = position;
        uiLabel.text = text;
        // This runs after the text and font size are set, so the label's size fits the new text.
        uiLabel.MakePixelPerfect();
    }

    public virtual void SetText(string text)
    {
        uiLabel.text = text;
        uiLabel.MakePixelPerfect();
    }
}
