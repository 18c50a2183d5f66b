/*
 * Sizes a checkbox around its label text and sets its initial state and group. The parts come from
 * public fields, which must be set before Init.
 */
using UnityEngine;

public class NGUICheckbox : NGUITweener
{
    Vector2 size;
    public Vector2 Size
    {
        get { return size; }
        set { size = value; }
    }
    public UIToggle toggle;
    public UILabel uiLabel;
    public UISprite background;
    public UISprite checkMask;

    public override void Awake()
    {
        base.Awake();
    }

    public void Init(string text, bool select, int group)
    {
        uiLabel.text = text;
		uiLabel.MakePixelPerfect();
        // The width is the label's pixel-perfect width plus 150, and the height matches the label.
        // A 200×40 label gives 350×40 for the background, the mask and the toggle.
        size = new Vector2(uiLabel.width + 150, uiLabel.height);
        background.width = (int)size.x;
        background.height = (int)size.y;
        checkMask.width = (int)size.x;
        checkMask.height = (int)size.y;
        UIWidget widget = toggle.GetComponent<UIWidget>();
        widget.width = (int)size.x;
        widget.height = (int)size.y;
        BoxCollider collider = toggle.GetComponent<BoxCollider>();
        collider.size = new Vector3(size.x, 96, 0);
        toggle.startsActive = select;
        toggle.group = group;
    }
}
