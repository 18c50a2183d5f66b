/*
 * Wraps an NGUI sprite for changing its atlas and image, resizing it to the image's native size on
 * each change.
 */
using UnityEngine;

public class NGUISprite : NGUITweener
{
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
}
