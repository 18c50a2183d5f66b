/*
 * Runs a share panel that slides up from below the screen and sends the current scene to social
 * services through AppShare. Awake wires only one set of buttons, chosen by the interface
 * language, and each handler reads the shared image path and the scene URL at click time. Init
 * must supply these before a button is pressed. LoadShareMenu creates the panel once from a
 * language-specific prefab and reuses it on later calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShareView : MonoBehaviour 
{
    public GameObject closeObj;
    public GameObject wxObj;
    public GameObject qqObj;
    public GameObject xlwbObj;
    public GameObject pyqObj;

    public GameObject facebookObj;
    public GameObject twitterObj;
    public GameObject pinterstObj;
    public GameObject emailObj;

    NGUITweener tweener;

    /// <summary>
    /// Reused instance created by LoadShareMenu.
    /// </summary>
    public static ShareView shareView;
    ShareScene shareScene;

    /// <summary>
    /// Set by Init; the handlers share paths[2], so the list needs at least three entries.
    /// </summary>
    List<string> paths;
    public void Awake()
    {
        this.tweener = this.gameObject.GetComponent<NGUITweener>();

        UIEventListener.Get(closeObj).onClick = delegate(GameObject go)
        {
            this.HideMenu();
        };

        // Only the language's own buttons get handlers; the other set is left without one.
        if (Language.instance.language == LanguageType.Chinese)
        {
            this.InitChineseShare();
        }
        else
        {
            this.InitEnglishShare();
        }
    }

    private void InitChineseShare()
    {
        UIEventListener.Get(wxObj).onClick = delegate (GameObject go)
        {
            Debug.Log("weixin");
            // Off mobile platforms sharing stops here; the Chinese handlers also show a dialog,
            // while the English ones only log.
            if (!Helper.IsMobilePlatform())
            {
                MNP.ShowRadioMessage("提示", "非移动平台 暂时不提供分享功能", "确定", null);
                Debug.Log("非移动平台 暂时不提供分享功能");
                return;
            }
            string name = DiyParameter.sceneInfo.Name;
            // The title and the scene name go in separate fields here; the xlwbObj and pyqObj
            // handlers below join the name into the title and pass an empty description.
            AppShare.Share(ShareType.Wechat, "rallelor3D展示系统", name, paths[2], shareScene.Url);
        };

        UIEventListener.Get(qqObj).onClick = delegate (GameObject go)
        {
            Debug.Log("qq");
            if (!Helper.IsMobilePlatform())
            {
                MNP.ShowRadioMessage("提示", "非移动平台 暂时不提供分享功能", "确定", null);
                Debug.Log("非移动平台 暂时不提供分享功能");
                return;
            }
            string name = DiyParameter.sceneInfo.Name;
            AppShare.Share(ShareType.QQ, "rallelor3D展示系统", name, paths[2], shareScene.Url);
        };

        UIEventListener.Get(xlwbObj).onClick = delegate (GameObject go)
        {
            Debug.Log("xinlan");
            if (!Helper.IsMobilePlatform())
            {
                MNP.ShowRadioMessage("提示", "非移动平台 暂时不提供分享功能", "确定", null);
                Debug.Log("非移动平台 暂时不提供分享功能");
                return;
            }
            string name = DiyParameter.sceneInfo.Name;
            AppShare.Share(ShareType.SinaWeibo, "rallelor3D展示系统---" + name, string.Empty, paths[2], shareScene.Url);
            
        };

        UIEventListener.Get(pyqObj).onClick = delegate (GameObject go)
        {
            Debug.Log("pengyou");
            if (!Helper.IsMobilePlatform())
            {
                MNP.ShowRadioMessage("提示", "非移动平台 暂时不提供分享功能", "确定", null);
                Debug.Log("非移动平台 暂时不提供分享功能");
                return;
            }
            string name = DiyParameter.sceneInfo.Name;
            AppShare.Share(ShareType.WechatTimeline, "rallelor3D展示系统---" + name, string.Empty, paths[2], shareScene.Url);
            
        };
    }

    private void InitEnglishShare()
    {
        UIEventListener.Get(facebookObj).onClick = delegate(GameObject go)
        {
            Debug.Log("facebook");
            if (!Helper.IsMobilePlatform())
            {
                Debug.Log("非移动平台 暂时不提供分享功能");
                return;
            }
            string name = DiyParameter.sceneInfo.Name;
            AppShare.Share(ShareType.Facebook, "Gallafen 3D", name, paths[2], shareScene.Url);
        };

        UIEventListener.Get(twitterObj).onClick = delegate (GameObject go)
        {
            Debug.Log("twitterObj");
            if (!Helper.IsMobilePlatform())
            {
                Debug.Log("非移动平台 暂时不提供分享功能");
                return;
            }
            string name = DiyParameter.sceneInfo.Name;
            AppShare.Share(ShareType.Twitter, "Gallafen 3D", name, paths[2], shareScene.Url);
        };

        UIEventListener.Get(pinterstObj).onClick = delegate (GameObject go)
        {
            Debug.Log("pinterstObj");
            if (!Helper.IsMobilePlatform())
            {
                Debug.Log("非移动平台 暂时不提供分享功能");
                return;
            }
            string name = DiyParameter.sceneInfo.Name;
            AppShare.Share(ShareType.Pinterst, "Gallafen 3D", name, paths[2], shareScene.Url);
        };

        UIEventListener.Get(emailObj).onClick = delegate (GameObject go)
        {
            Debug.Log("emailObj");
            if (!Helper.IsMobilePlatform())
            {
                Debug.Log("非移动平台 暂时不提供分享功能");
                return;
            }
            string name = DiyParameter.sceneInfo.Name;
            AppShare.Share(ShareType.Email, "Gallafen 3D", name, paths[2], shareScene.Url);
        };
    }


    /// <summary>
    /// Must be called before any share button is clicked, because the handlers read paths and
    /// shareScene without checks.
    /// </summary>
    public void Init(List<string> _paths,ShareScene _shareScene)
    {
        this.paths = _paths;
        this.shareScene = _shareScene;
    }

    public void ShowMenu()
    {
        // Slides in from 1536 units below the centre to the centre, and HideMenu plays the reverse
        // move.
        this.tweener.StartTweenerPosition(UITweener.Style.Once, new Vector3(0, -1536, 0), new Vector3(0, 0, 0), 0.2f, 0, () =>
        {
            Debug.Log("Complete");
        });
    }
    public void HideMenu()
    {
        this.tweener.StartTweenerPosition(UITweener.Style.Once, new Vector3(0, 0, 0), new Vector3(0, -1536, 0), 0.2f, 0, () => 
        {
            Debug.Log("Complete");
        });
    }

    public static void LoadShareMenu()
    {
        // The prefab is built only on the first call; later calls reuse the same panel and just
        // show it again.
        if (shareView == null)
        {
            GameObject parent = GameObject.Find("AnchorCenter");
            string shareStr = string.Empty;
            if (Language.instance.language == LanguageType.Chinese)
            {
                shareStr = "Share";
            }
            else
            {
                shareStr = "ShareE";
            }
            // The prefab name follows the language, "Share" or "ShareE", loaded from UI/UC and
            // placed under the AnchorCenter object at unit scale.
            GameObject go = new ResourceLocal("UI/UC").Load<GameObject>(shareStr);
            GameObject menu = GameObject.Instantiate(go);
            menu.transform.parent = parent.transform;
            menu.transform.localScale = Vector3.one;
            shareView = menu.GetComponent<ShareView>();
        }
        shareView.ShowMenu();
    }
}
