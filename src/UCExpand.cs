/*
 * Base for the collapsible option panels. ShowHide tints the header button and animates the expand
 * plane's vertical scale open or closed. SetButton and SetButtonEnable recolour the button's
 * "light" and "Label" children. Subclasses override SetDefaultValue to load a saved option string.
 */
using UnityEngine;

public class UCExpand : MonoBehaviour {
    public UIButton button;
    public UIButton backBtn;
    public GameObject expandPlane;
    public Transform lightObj;
    public Transform labelObj;

    /// <summary>
    /// Changes only when the scale animation completes, so during the 0.3 s animation it still
    /// holds the old state.
    /// </summary>
    public bool show = false;

    public virtual void Start() {
        lightObj = button.transform.FindChild("light");
        labelObj = button.transform.FindChild("Label");
    }

    /// <summary>
    /// Tweens the plane's Y scale from its current value to 1 or 0 over 0.3 s with ease-out, so a
    /// call mid-animation starts from the partial scale.
    /// </summary>
    public virtual void ShowHide(bool _show, System.Action Complete) {
        SetButton(_show);
        lightObj.GetComponent<UISprite>().enabled = _show;

        Motion_UpdateDelegate updateDelegate = delegate(object myvalue) {
            expandPlane.transform.localScale = new Vector3(1.0f, (float)myvalue, 1.0f);
        };
        Motion_CompleteDelegate compltedDelegate = delegate() {
            show = _show;
            if (Complete != null)
                Complete();
        };
        FMAnimation.Motion_Update(expandPlane.transform.localScale.y, _show ? 1 : 0, 0.3f, EaseType.EaseOutQuad, updateDelegate, compltedDelegate);
    }

    public void SetButton(bool _light) {
        // These may run before Start has cached the children, so the lookup is repeated here when
        // labelObj is still null.
        if (labelObj == null) {
            lightObj = button.transform.FindChild("light");
            labelObj = button.transform.FindChild("Label");
        }
        // Lit gives a white label on a dark-brown light sprite; unlit swaps the two colours.
        Color32 color1 = _light ? new Color32(255, 255, 255, 255) : new Color32(46, 30, 16, 255);
        Color32 color2 = _light ? new Color32(46, 30, 16, 255) : new Color32(255, 255, 255, 255);
        lightObj.GetComponent<UISprite>().color = color2;
        labelObj.GetComponent<UILabel>().color = color1;
    }

    public void SetButtonEnable(bool _enable) {
        if (labelObj == null) {
            lightObj = button.transform.FindChild("light");
            labelObj = button.transform.FindChild("Label");
        }
        // Disabled keeps the label's brown but drops alpha to 120 and greys the light sprite.
        Color32 color = _enable ? new Color32(46, 30, 16, 255) : new Color32(46, 30, 16, 120);
        labelObj.GetComponent<UILabel>().color = color;
        Color32 color2 = _enable ? new Color32(255, 255, 255, 255) : new Color32(215, 216, 216, 255);
        lightObj.GetComponent<UISprite>().color = color2;
    }

    public virtual void SetDefaultValue(string arg) { }
}
