/*
 * Wraps an NGUI label on the same object for setting its font size and text.
 */
using UnityEngine;

public class NGUILabel : NGUITweener
{
    private UILabel uiLabel;
    public UILabel UILabel
    {
        get { return uiLabel; }
        set { uiLabel = value; }
    }

    public override void Awake()
    {
        base.Awake();
        uiLabel = gameObject.GetComponent<UILabel>();
    }

    public virtual void SetFontSize(int fontSize)
    {
        uiLabel.fontSize = fontSize;
    }

    public virtual void SetText(string text)
    {
        // The label's size is not changed here, unlike in the button wrapper's SetText.
        uiLabel.text = text;
    }
}
