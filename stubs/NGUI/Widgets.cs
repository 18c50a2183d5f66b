// Stands in for NGUI's widgets and panels (UIRect, UIWidget, UILabel, UISprite, UITexture, UIPanel): they keep
// their values (text, colour, alpha, size, depth, texture, clip region) and describe themselves to the console's
// `show`; nothing is drawn. A label's printed size is estimated from its text and font size (no fonts here).
using UnityEngine;

/// <summary>Base of widgets and panels: something with an alpha that its children inherit.</summary>
public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    /// <summary>This alpha times that of every enabled widget or panel on this object and its parents.</summary>
    public float finalAlpha
    {
        get
        {
            float a = 1f;
            for (Transform t = transform; t != null; t = t.parent)
                foreach (UIRect r in t.GetComponents<UIRect>())
                    if (r.enabled) a *= r.alpha;
            return a;
        }
    }

    void OnPress(bool pressed) => UICamera.Notify(gameObject, pressed);
}

public class UIWidget : UIRect, IConsoleView, IClickable
{
    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;

    public Color color { get => mColor; set => mColor = value; }
    public override float alpha { get => mColor.a; set => mColor.a = value; }
    public virtual int width { get => mWidth; set => mWidth = Mathf.Max(value, 2); }
    public virtual int height { get => mHeight; set => mHeight = Mathf.Max(value, 2); }
    public int depth { get => mDepth; set => mDepth = value; }
    public Vector2 localSize => new Vector2(mWidth, mHeight);

    /// <summary>The rectangle in this object's own space (pivot at the centre): x, y of the bottom-left corner, width, height.</summary>
    public Rect localRect => new Rect(-0.5f * mWidth, -0.5f * mHeight, mWidth, mHeight);

    public bool isVisible => enabled && gameObject.activeInHierarchy && finalAlpha > 0.001f;
    public bool CanClick => NGUITools.IsHittable(gameObject);

    public virtual void MakePixelPerfect() { }

    public virtual string Describe() => null;
    protected string Shown(string text) => isVisible ? text : text + " (hidden)";
    protected static string Quote(string s) => "\"" + (s ?? "").Replace("\r", "").Replace("\n", "\\n") + "\"";
}

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow }
    public enum Overflow { ShrinkContent, ResizeFreely }

    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;
    [SerializeField] Effect mEffectStyle = Effect.None;
    [SerializeField] Overflow mOverflow = Overflow.ShrinkContent;

    public string text { get => mText; set { mText = value ?? ""; Fit(); } }
    public int fontSize { get => mFontSize; set { mFontSize = Mathf.Max(value, 1); Fit(); } }
    public Effect effectStyle { get => mEffectStyle; set => mEffectStyle = value; }
    public Overflow overflowMethod { get => mOverflow; set { mOverflow = value; Fit(); } }

    /// <summary>Estimated size of the printed text: a wide (CJK) character is one em, any other half an em.</summary>
    public Vector2 printedSize
    {
        get
        {
            string[] lines = mText.Replace("\r", "").Split('\n');
            float w = 0f;
            foreach (string line in lines)
            {
                float lw = 0f;
                foreach (char c in line) lw += c >= 0x2E80 ? mFontSize : mFontSize * 0.5f;
                w = Mathf.Max(w, lw);
            }
            return new Vector2(w, lines.Length * mFontSize);
        }
    }

    void Fit()
    {
        Vector2 size = printedSize;
        if (mOverflow == Overflow.ResizeFreely) { width = Mathf.CeilToInt(size.x); height = Mathf.CeilToInt(size.y); }
    }

    public override void MakePixelPerfect()
    {
        Vector2 size = printedSize;
        width = Mathf.CeilToInt(size.x);
        height = Mathf.CeilToInt(size.y);
    }

    public override string Describe() => Shown("label " + Quote(mText));
}

public class UISprite : UIWidget
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName = "";

    public UIAtlas atlas { get => mAtlas; set => mAtlas = value; }
    public string spriteName { get => mSpriteName; set => mSpriteName = value ?? ""; }

    public override string Describe() => Shown(string.IsNullOrEmpty(mSpriteName) ? "sprite" : "sprite " + mSpriteName);
}

public class UITexture : UIWidget
{
    [SerializeField] Texture mTexture;

    public Texture mainTexture { get => mTexture; set => mTexture = value; }

    public override void MakePixelPerfect()
    {
        if (mTexture == null) return;
        width = mTexture.width;
        height = mTexture.height;
    }

    public override string Describe()
    {
        if (mTexture == null) return Shown("texture none");
        string n = string.IsNullOrEmpty(mTexture.name) ? "" : " " + mTexture.name;
        return Shown("texture" + n + " " + mTexture.width + "x" + mTexture.height);
    }
}

public class UIPanel : UIRect
{
    public enum Clipping { None, SoftClip }

    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth;
    [SerializeField] Clipping mClipping = Clipping.None;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] Vector2 mClipOffset;

    public override float alpha { get => mAlpha; set => mAlpha = Mathf.Clamp01(value); }
    public int depth { get => mDepth; set => mDepth = value; }
    public Clipping clipping { get => mClipping; set => mClipping = value; }
    /// <summary>Clip rectangle in the panel's space: centre x, centre y, width, height.</summary>
    public Vector4 baseClipRegion { get => mClipRange; set => mClipRange = value; }
    /// <summary>How far the clip region has been moved (a scroll view moves it against its own movement).</summary>
    public Vector2 clipOffset { get => mClipOffset; set => mClipOffset = value; }

    public Vector4 finalClipRegion
    {
        get
        {
            if (mClipping == Clipping.None)
            {
                Vector2 size = GetViewSize();
                return new Vector4(0f, 0f, size.x, size.y);
            }
            return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
        }
    }

    public float width => GetViewSize().x;
    public float height => GetViewSize().y;

    /// <summary>The clip size, or for an unclipped panel the screen in UI units (UIRoot's height, else pixels).</summary>
    public Vector2 GetViewSize()
    {
        if (mClipping != Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
        UIRoot root = NGUITools.FindInParents<UIRoot>(transform);
        if (root != null && Screen.height > 0) return new Vector2(Screen.width * (float)root.activeHeight / Screen.height, root.activeHeight);
        return new Vector2(Screen.width, Screen.height);
    }

    /// <summary>Sets the clip region: centre (x, y) and size, rounded to whole even pixels.</summary>
    public void SetRect(float x, float y, float width, float height)
    {
        int w = Mathf.Max(2, (Mathf.FloorToInt(width + 0.5f) >> 1) << 1);
        int h = Mathf.Max(2, (Mathf.FloorToInt(height + 0.5f) >> 1) << 1);
        mClipRange = new Vector4(Mathf.Floor(x + 0.5f), Mathf.Floor(y + 0.5f), w, h);
    }

    /// <summary>The offset that would bring the rectangle min..max (panel space) inside the clip region.</summary>
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Vector4 cr = finalClipRegion;
        Vector2 areaMin = new Vector2(cr.x - cr.z * 0.5f, cr.y - cr.w * 0.5f);
        Vector2 areaMax = new Vector2(cr.x + cr.z * 0.5f, cr.y + cr.w * 0.5f);
        return new Vector3(Constrain(min.x, max.x, areaMin.x, areaMax.x), Constrain(min.y, max.y, areaMin.y, areaMax.y), 0f);
    }

    static float Constrain(float min, float max, float areaMin, float areaMax)
    {
        float extra = (max - min) - (areaMax - areaMin);
        if (extra > 0f) { areaMin -= extra; areaMax += extra; }
        float offset = 0f;
        if (min < areaMin) offset += areaMin - min;
        if (max > areaMax) offset -= max - areaMax;
        return offset;
    }
}
