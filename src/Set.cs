/*
 * Runs a settings panel that slides open and closed by scaling ground vertically. It offers two
 * actions: downloading any product images missing from the local texture cache, and logging out.
 * The select object marks the pressed button. It is hidden again when a dialog is cancelled, a
 * download completes or the panel toggles. Start must run first, since it builds the downloader
 * and its progress and completion callbacks that LoadAllProductData relies on.
 */
using System.Collections.Generic;
using UnityEngine;

public class Set : MonoBehaviour {
    public UIButton SetButton;
    public UIButton UpdateButton;
    public GameObject exitButton;
    public UIButton ResetButton;
    public GameObject ground;
    public GameObject select;

    /// <summary>
    /// True while the panel is open, so the exit button only closes it and never opens it.
    /// </summary>
    private bool isTo;
    DownFileUtil downFile;
    private List<Product> data;
    private List<string> smallPath;

    void Start() {
        EventDelegate.Add(SetButton.onClick, delegate () {
            Anim();
        });

        EventDelegate.Add(UpdateButton.onClick, delegate () {
            LoadAllProductData();
        });
        UIEventListener.Get(exitButton).onClick += delegate (GameObject go) {
            if (isTo) {
                Anim();
            }
        };

        EventDelegate.Add(ResetButton.onClick, delegate () {
            SetSelect(ResetButton.transform.localPosition);
            // On confirm, both stored accounts and the user info are deleted before the login page
            // replaces the menu.
            MNP.ShowMultiMessage(Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", Language.instance.language == LanguageType.Chinese ? "确定要退出当前登录的账号吗？":"Are you sure to log out of current account？", delegate () {
                LocalFile.DeleteAccountCn();
                LocalFile.DeleteAccountEn();
                LocalFile.DeleteUserInfo();
                PageManage.instance.LoadMenu(PanelDisplayType.BackHide, true);
                PageManage.instance.LoadLogin(PanelDisplayType.BackShow, true);
            }, delegate () {
                select.SetActive(false);
            }, "确定", "取消");
        });
        downFile = new DownFileUtil(CachePath.TexturesCacheFile);
        downFile.CompleteEvent = delegate () {
            select.SetActive(false);
            MNP.HidePreloader();
        };
        // Each progress notice shows the preloader and updates its progress with the same two
        // strings.
        downFile.TipEvent = delegate (string arg1, string arg2) {
            MNP.ShowPreloader(arg1, arg2);
            MNP.SetProgress(arg1, arg2);
        };
    }

    void LoadAllProductData() {
        Server.MyProducts(string.Empty, 0, 0, 0, 0, delegate (ResultInfo<List<Product>> result) {
            data = result.data;
            smallPath = new List<string>();
            for (int i = 0; i < data.Count; i++) {
                string url = data[i].ImageData;
                // Takes the text after the last '/', so "img/a_S.jpg" gives the cache name
                // "a_S.jpg".
                string smallFileName = url.Substring(url.LastIndexOf('/') + 1, url.Length - url.LastIndexOf('/') - 1);
                bool isExist = FileHandle.Exists(CachePath.TexturesCacheFile + smallFileName);
                if (!isExist) {
                    smallPath.Add(url);
                }
                // Derives a second variant by swapping the character before the last '.' for "B",
                // so "img/a_S.jpg" becomes "img/a_B.jpg". Despite its name, smallPath collects
                // both variants when they are uncached.
                string bigUrl = url.Remove(url.LastIndexOf('.') - 1, 1).Insert(url.LastIndexOf('.') - 1, "B");
                string bigFileName = bigUrl.Substring(bigUrl.LastIndexOf('/') + 1, bigUrl.Length - bigUrl.LastIndexOf('/') - 1);
                bool isBigExist = FileHandle.Exists(CachePath.TexturesCacheFile + bigFileName);
                if (!isBigExist) {
                    smallPath.Add(bigUrl);
                }
            }
            // Nothing missing means no download starts and the marker is not moved.
            if (smallPath.Count == 0) {
                MNP.ShowRadioMessage(Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", Language.instance.language == LanguageType.Chinese ? "没有可以更新的数据！" : "No data can be updated！", "确定", null);
                return;
            }
            SetSelect(UpdateButton.transform.localPosition);
            downFile.BeginDownloading(smallPath);
        }, delegate (string fail) {
            MNP.ShowRadioMessage(Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", fail, "确定", null);
        });
    }

    void SetSelect(Vector3 pos) {
        select.SetActive(true);
        select.transform.localPosition = pos;
    }

    void Anim() {
        // isTo is flipped before the tween, so the target is 1 when opening and 0 when closing.
        isTo = !isTo;
        select.SetActive(false);
        Motion_UpdateDelegate up = delegate (object myvalue) {
            ground.transform.localScale = new Vector3(1, (float)myvalue, 1);
        };
        // Tweens the y scale from its current value over 0.3 seconds, and the delegate writes each
        // value back into localScale.
        FMAnimation.Motion_Update(ground.transform.localScale.y, isTo ? 1 : 0, 0.3f, EaseType.Spring, up);
    }

    void Update() {

    }
}
