// Stands in for NGUI's interaction scripts: UIButton, UIEventListener, UIInput, UIToggle, UIPopupList and
// UIPlayTween. They answer the NGUI messages the console host sends (OnPress, OnClick, OnDrag), the console's
// `type` (UIInput, UIPopupList) and describe themselves to `show`.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour, IConsoleView, IClickable
{
    /// <summary>
    /// Unlike NGUI, whose button states also include Hover, this stub has no hover state, so
    /// hovering never changes the colour.
    /// </summary>
    public enum State { Normal, Pressed, Disabled }

    public static UIButton current;

    /// <summary>The object whose widget takes the state colours (none unless set, as NGUI at run time).</summary>
    public GameObject tweenTarget;
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public List<EventDelegate> onClick = new List<EventDelegate>();

    Color mDefaultColor = Color.white;
    State mState = State.Normal;
    UIWidget mWidget;
    bool mInitDone;

    void Awake() { if (!mInitDone) OnInit(); }

    void OnInit()
    {
        mInitDone = true;
        mWidget = tweenTarget != null ? tweenTarget.GetComponent<UIWidget>() : null;
        if (mWidget != null) mDefaultColor = mWidget.color;
    }

    public Color defaultColor
    {
        get { if (!mInitDone) OnInit(); return mDefaultColor; }
        set { if (!mInitDone) OnInit(); mDefaultColor = value; SetState(mState, true); }
    }

    public void SetState(State s, bool force)
    {
        if (!mInitDone) OnInit();
        if (mState == s && !force) return;
        mState = s;
        // A disabled button keeps its default colour here, unlike NGUI, which tints it with the
        // button's disabledColor.
        if (mWidget != null)
            mWidget.color = s == State.Pressed ? pressed : mDefaultColor;
    }

    /// <summary>Enabled, and its collider (if any) on; setting it switches the collider (else the component).</summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider c = GetComponent<Collider>();
            return c == null || c.enabled;
        }
        set
        {
            if (isEnabled == value) return;
            Collider c = GetComponent<Collider>();
            if (c != null) c.enabled = value;
            else enabled = value;
            SetState(value ? State.Normal : State.Disabled, true);
        }
    }

    public bool CanClick => isEnabled && NGUITools.IsHittable(gameObject);

    void OnPress(bool isPressed)
    {
        UICamera.Notify(gameObject, isPressed);
        if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false);
    }

    void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = null; }
    }

    public string Describe() => NGUITools.Shown(gameObject, isEnabled ? "button" : "button (disabled)");
}

public class UIEventListener : MonoBehaviour, IConsoleView, IClickable
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    /// <summary>
    /// Only clicks and drags are forwarded in this stub; NGUI's listener also offers onPress,
    /// onHover, onSelect and other delegates.
    /// </summary>
    public VoidDelegate onClick;
    public VectorDelegate onDrag;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    void OnPress(bool isPressed) => UICamera.Notify(gameObject, isPressed);
    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

    public bool CanClick => NGUITools.IsHittable(gameObject);
    public string Describe() => onClick != null ? NGUITools.Shown(gameObject, "clickable") : null;
}

/// <summary>A text field. The console's `type` selects it, sets the text (filtered by its validation) and deselects it two frames later.</summary>
public class UIInput : MonoBehaviour, IConsoleView, IConsoleInput
{
    public enum InputType { Standard, Password }
    /// <summary>
    /// Only two validations exist here; NGUI's UIInput also offers others such as Float,
    /// Alphanumeric, Username, Name and Filename.
    /// </summary>
    public enum Validation { None, Integer }

    public static UIInput current;
    public static UIInput selection;

    public UILabel label;
    public InputType inputType = InputType.Standard;
    public Validation validation = Validation.None;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] protected string mValue = "";

    string mDefaultText = "";
    bool mInit;
    int mDeselectFrame = -1;

    public string value { get => mValue; set => Set(value, true); }

    public bool isSelected
    {
        get => selection == this;
        set
        {
            if (value == isSelected) return;
            if (value)
            {
                UIInput old = selection;
                selection = this;
                if (old != null) old.UpdateLabel();
            }
            else selection = null;
            UpdateLabel();
        }
    }

    void Awake() => Init();

    void Init()
    {
        if (mInit || label == null) return;
        mInit = true;
        mDefaultText = label.text;
        UpdateLabel();
    }

    public void Set(string text, bool notify)
    {
        text = text ?? "";
        if (mValue == text) return;
        mValue = text;
        UpdateLabel();
        if (!notify) return;
        UIInput before = current;
        current = this;
        try { EventDelegate.Execute(onChange); }
        finally { current = before; }
    }

    void UpdateLabel()
    {
        if (!mInit || label == null) return;
        if (string.IsNullOrEmpty(mValue)) label.text = isSelected ? "" : mDefaultText;
        else label.text = inputType == InputType.Password ? new string('*', mValue.Length) : mValue;
    }

    string Validate(string text)
    {
        var kept = new System.Text.StringBuilder();
        foreach (char c in text)
        {
            bool ok;
            switch (validation)
            {
                case Validation.Integer: ok = char.IsDigit(c) || c == '-' && kept.Length == 0; break;
                default: ok = !char.IsControl(c); break;
            }
            if (ok) kept.Append(c);
        }
        return kept.ToString();
    }

    public void Type(string text)
    {
        if (!enabled || !NGUITools.IsHittable(gameObject)) throw new System.Exception(name + " takes no text now (disabled, hidden or its collider is off)");
        Init();
        isSelected = true;
        value = Validate(text);
        mDeselectFrame = Time.frameCount + 2;
    }

    void Update()
    {
        if (mDeselectFrame >= 0 && Time.frameCount >= mDeselectFrame)
        {
            mDeselectFrame = -1;
            isSelected = false;
        }
    }

    void OnDisable()
    {
        mDeselectFrame = -1;
        if (selection == this) selection = null;
    }

    public string Describe() => NGUITools.Shown(gameObject, "input \"" + (inputType == InputType.Password ? new string('*', mValue.Length) : mValue) + "\"" + (isSelected ? " (selected)" : ""));
}

/// <summary>A check box, or a radio button when its group is not 0. A click toggles it; onChange runs on each change.</summary>
public class UIToggle : MonoBehaviour, IConsoleView
{
    public static readonly List<UIToggle> list = new List<UIToggle>();
    public static UIToggle current;

    public int group;
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive = true;
    bool mStarted;

    public bool value
    {
        get => mStarted ? mIsActive : startsActive;
        set
        {
            // Once started, turning off a toggle in a group is always ignored here; NGUI allows it
            // when optionCanBeNone is set, a field this stub lacks.
            if (!mStarted) startsActive = value;
            else if (group == 0 || value) Set(value, true);
        }
    }

    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() => list.Remove(this);

    void Start()
    {
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive, true);
    }

    void OnPress(bool isPressed) => UICamera.Notify(gameObject, isPressed);
    void OnClick() { if (enabled && NGUITools.IsHittable(gameObject)) value = !value; }

    public void Set(bool state, bool notify)
    {
        if (!mStarted)
        {
            mIsActive = state;
            startsActive = state;
            return;
        }
        if (mIsActive == state) return;
        if (group != 0 && state)
            foreach (UIToggle other in list.ToArray())
                if (other != this && other.group == group) other.Set(false, true);
        mIsActive = state;
        if (notify && current == null)
        {
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = null; }
        }
    }

    public string Describe() => NGUITools.Shown(gameObject, value ? "toggle on" : "toggle off");
}

/// <summary>A drop-down list. The console's `type` picks an item by its text.</summary>
public class UIPopupList : MonoBehaviour, IConsoleView, IConsoleInput
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] string mSelectedItem;
    bool mExecuting;

    public string value { get => mSelectedItem; set => Set(value, true); }

    public void Set(string text, bool notify)
    {
        if (mSelectedItem == text) return;
        mSelectedItem = text;
        if (text == null || !notify || mExecuting) return;
        mExecuting = true;
        UIPopupList before = current;
        current = this;
        try { EventDelegate.Execute(onChange); }
        finally { current = before; mExecuting = false; }
    }

    public void AddItem(string text) => items.Add(text);
    public void Clear() => items.Clear();

    public void Type(string text)
    {
        if (!items.Contains(text)) throw new System.Exception(name + " has no item \"" + text + "\" (items: " + string.Join(", ", items) + ")");
        value = text;
    }

    public string Describe() => NGUITools.Shown(gameObject, "popup \"" + mSelectedItem + "\"" + (items.Count > 0 ? " of " + string.Join("|", items) : ""));
}

/// <summary>Plays the tweens on its target (or on itself) when clicked.</summary>
public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public int tweenGroup;

    /// <summary>
    /// Every click plays forward here; NGUI's UIPlayTween first checks its trigger condition and
    /// play direction settings.
    /// </summary>
    public void OnClick() { if (enabled) Play(true); }

    public void Play(bool forward)
    {
        GameObject go = tweenTarget == null ? gameObject : tweenTarget;
        if (!NGUITools.GetActive(go)) return;
        foreach (UITweener tw in go.GetComponents<UITweener>())
        {
            if (tw.tweenGroup != tweenGroup) continue;
            tw.Play(forward);
        }
    }
}
