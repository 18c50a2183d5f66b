/*
 * Wraps an NGUI texture. SetTexture sizes it to the image, and a later SetSize overrides that
 * size.
 */
using UnityEngine;

public class NGUITexture : NGUITweener
{
    private UITexture uiTexture;
    public UITexture UITexture
    {
        get { return uiTexture; }
        set { uiTexture = value; }
    }

    public override void Awake()
    {
        base.Awake();
        uiTexture = gameObject.GetComponent<UITexture>();
    }

    public virtual void SetTexture(Texture texture)
    {
        uiTexture.mainTexture = texture;
        uiTexture.MakePixelPerfect();
    }

    public override void SetSize(Vector2 size)
    {
        // The casts truncate, so 100.7 becomes 100.
        uiTexture.width = (int)size.x;
        uiTexture.height = (int)size.y;
    }
}
