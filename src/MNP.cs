/*
 * Shows the shared loading bar and one- or two-button message popups, each built from a prefab
 * under the object named AnchorCenter. The loading bar is a single static instance: ShowPreloader
 * creates it at the end of the frame, SetProgress updates it and HidePreloader destroys it.
 * Message popups are not tracked. Every call creates a new popup that holds its own confirm and
 * cancel callbacks.
 */
using UnityEngine;
using System.Collections;
using System;

public class MNP
{
    /// <summary>
    /// The one loading bar. Unity's overloaded null check reports it as null once its object has
    /// been destroyed, so a ShowPreloader after HidePreloader builds a new bar.
    /// </summary>
    private static UCProgress progress;

    /// <summary>
    /// Set by ShowPreloader and cleared by HidePreloader, so a hide in the same frame as the show
    /// stops the deferred coroutine from building the bar.
    /// </summary>
    private static bool showing;

    /// <summary>
    /// 加载进度条
    /// </summary>
    public static void ShowPreloader(string title, string message)
    {
        // The coroutine runs on the shared MonoBehave instance because this class is not a
        // MonoBehaviour and cannot start coroutines itself.
        showing = true;
        MonoBehave.Instance.StartCoroutine(LoadProgress(title,message));
    }

    /// <summary>
    /// 之后才加载，才能有加载进度条
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    private static IEnumerator LoadProgress(string title, string message)
    {
        yield return new WaitForEndOfFrame();

        // Two calls in one frame both wait here: the first builds the bar and the second finds it
        // and stops; after a HidePreloader since the call, none builds it. SetProgress calls made
        // before this point are dropped because progress is still null.
        if (progress != null || !showing)
        {
            yield break;
        }

        GameObject progressObj = new ResourceLocal("UI/UC").Load<GameObject>("ProgressBar");
        progressObj = GameObject.Instantiate(progressObj);
        // Reparenting keeps the world position and scale, so both are reset to centre the bar at
        // unit scale inside the anchor.
        progressObj.transform.parent = GameObject.Find("AnchorCenter").transform;
        progressObj.transform.localPosition = Vector3.zero;
        progressObj.transform.localScale = Vector3.one;

        progress = progressObj.GetComponent<UCProgress>();
        // The bar starts with an empty number and the title.
        progress.SetProgress(string.Empty, title);
    }

    /// <summary>
    /// 隐藏进度条
    /// </summary>
    public static void HidePreloader()
    {
        showing = false;
        if (progress == null)
        {
            return;
        }
        GameObject.Destroy(progress.gameObject);
    }

    /// <summary>
    /// 设置进度条的进度
    /// </summary>
    public static void SetProgress(string number, string title)
    {
        if (progress == null)
        {
            return;
        }
        progress.SetProgress(number, title);
    }


    /// <summary>
    /// 查询：
    /// </summary>
    /// <param name="title">标题</param>
    /// <param name="content">内容</param>
    /// <param name="ok">确定按钮可以设置按钮文本内容</param>
    public static void ShowRadioMessage(string title, string content, string ok = "确定", Action confirmEvent = null)
    {
        // For any language other than Chinese, the button text becomes "Yes", replacing the caller's
        // text.
        ok = Language.instance.language == LanguageType.Chinese ? ok : "Yes";
        ShowMessage(0, title, content, ok, string.Empty, confirmEvent);
    }

    /// <summary>
    /// 查询：
    /// </summary>
    /// <param name="title">标题</param>
    /// <param name="content">内容</param>
    public static void ShowMultiMessage(string title, string content, Action confirmEvent, Action cancelEvent = null, string ok = "确定", string cancel = "取消")
    {
        ok = Language.instance.language == LanguageType.Chinese ? ok : "Yes";
        // Likewise, the cancel text becomes "cancel" for any language other than Chinese.
        cancel = Language.instance.language == LanguageType.Chinese ? cancel : "cancel";
        ShowMessage(1, title, content, ok, cancel, confirmEvent, cancelEvent);
    }

    /// <summary>
    /// type is passed through to SetMessage: ShowRadioMessage sends 0 with an empty cancel text,
    /// and ShowMultiMessage sends 1. An active object named AnchorCenter must exist, because
    /// reading transform from a null Find result throws.
    /// </summary>
    static void ShowMessage(int type, string title, string content, string ok, string cancel, Action confirmEvent = null, Action cancelEvent = null)
    {
        GameObject message = new ResourceLocal("UI/UC").Load<GameObject>("Message");
        message = GameObject.Instantiate(message);
		message.transform.parent = GameObject.Find("AnchorCenter").transform;
        message.transform.localPosition = Vector3.zero;
        message.transform.localScale = Vector3.one;

        UCMessage msg = message.GetComponent<UCMessage>();
        msg.SetMessage(type, title, content, ok, cancel);
        msg.ConfirmEvent = confirmEvent;
        msg.CancelEvent = cancelEvent;
    }
}
