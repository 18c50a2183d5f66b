/*
 * Shows a modal message box. SetMessage must be called before Start runs, because Start reads the
 * stored type and texts once. Type 0 activates the single-button layout; any other value activates
 * the two-button layout, whose confirm and cancel children are found by name. Each button calls
 * its optional callback, ConfirmEvent or CancelEvent, and then Close. Start also fades the box in
 * and moves di to the local origin over 0.4 seconds.
 */
using System;
using UnityEngine;

public class UCMessage : MonoBehaviour
{
    public GameObject one;
    public GameObject two;
    public GameObject di;

    public Action ConfirmEvent;
    public Action CancelEvent;

    int type;
    string title;
    string message;
    string ok;
    string cancel;

    void Start()
    {
        TweenAlpha.Begin(gameObject, 0.4f, 1);
        TweenPosition.Begin(di, 0.4f, Vector3.zero);

        if (type == 0)
        {
            one.SetActive(true);
            NGUIButton confirm = one.GetComponentInChildren<NGUIButton>();
            Action onClick = () =>
            {
                if (ConfirmEvent != null)
                    ConfirmEvent();
                Close();
            };
            confirm.OnClick += onClick;
            confirm.GetComponentInChildren<UILabel>().text = ok;
        }
        else
        {
            two.SetActive(true);
            NGUIButton confirm = two.transform.FindChild("confirm").GetComponent<NGUIButton>();
            confirm.GetComponentInChildren<UILabel>().text = ok; 
            Action onClick = () =>
            {
                if (ConfirmEvent != null)
                    ConfirmEvent();
                Close();
            };
            confirm.OnClick = onClick;

            NGUIButton cancel = two.transform.FindChild("cancel").GetComponent<NGUIButton>();
            cancel.GetComponentInChildren<UILabel>().text = this.cancel; 
            Action onCancel = () =>
            {
                if (CancelEvent != null)
                    CancelEvent();
                Close();
            };
            cancel.OnClick = onCancel;
        }

        // The title and message labels are children of di, so they are filled the same way for
        // both layouts.
        di.transform.FindChild("title").GetComponent<UILabel>().text = title;
        di.transform.FindChild("message").GetComponent<UILabel>().text = message;
    }


    void Close()
    {
        // Destroy waits for the fade tween's onFinished, so the box stays in place until it is
        // fully transparent.
        TweenAlpha tween = TweenAlpha.Begin(gameObject, 0.3f, 0);
        EventDelegate.Add(tween.onFinished, () =>
        {
            Destroy(this.gameObject);
        });
    }

    public void SetMessage(int type, string title, string message, string ok, string cancel)
    {
        this.type = type;
        this.title = title;
        this.message = message;
        this.ok = ok;
        this.cancel = cancel;
    }
}
