/*
 * Adapts an NGUI button on the same object to a plain Action: Awake finds the UIButton and UILabel
 * and routes clicks to OnClick.
 */
using System;
using UnityEngine;

public class UCItemBtn : MonoBehaviour
{
    #region 成员变量
	public System.Action OnClick;
    private UIButton uiButton;

    private UILabel uiLabel;
    #endregion
    #region Get Set 方法  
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
    #endregion

    /// <summary>
    /// UIButton and UILabel stay null until this runs.
    /// </summary>
    public void Awake()
    {
        uiLabel = gameObject.GetComponent<UILabel>();
        uiButton = gameObject.GetComponent<UIButton>();
        EventDelegate.Add(uiButton.onClick, new EventDelegate.Callback(ButtonClick));
    }

    public void ButtonClick()
    {
        // Clicks with no subscriber are ignored.
        if (OnClick != null)
        {
            OnClick();
        }
    }
}
