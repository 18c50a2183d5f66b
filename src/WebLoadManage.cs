/*
 * Keeps one scene bundle loaded at a time. ReceiveMessage picks the bundle URL for the running
 * platform and, when it differs from the last one, shows a preloader and asks an AssetsManager to
 * download it. The manager's completion event hides the preloader and raises LoadResEvent with the
 * bundle wrapped in a ResourceWeb, together with the SceneInfo that was requested.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WebLoadManage : MonoBehaviour
{
    public Action<ResourceWeb, SceneInfo> LoadResEvent;
    
    private ResourceBase resources;
    private static WebLoadManage m_instance;
    private AssetsManager assetsManager;
    private SceneInfo sceneInfo;
    private string lastUrl = string.Empty;
    public static WebLoadManage Instance
    {
        get { return m_instance; }
    }

    void Awake()
    {
        // Instance stays null until this Awake has run.
        m_instance = this.gameObject.GetComponent<WebLoadManage>();
    }

    public void ReceiveMessage(SceneInfo newScene)
    {
        string bundleUrl = string.Empty;
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            bundleUrl = newScene.UrlIos;
        }
        else if(Application.platform == RuntimePlatform.Android)
        {
            bundleUrl = newScene.UrlAndroid;
        }
        else
        {
            bundleUrl = newScene.UrlPc;
        }

        // Requesting the same URL twice in a row does nothing; ClearHistory, or a load that brought
        // no bundle, resets lastUrl so that URL loads again.
        if(lastUrl != bundleUrl)
        {
            // The bundle name is the text after the last '/', so "a/b/scene.bundle" gives
            // "scene.bundle".
            string name = bundleUrl.Substring(bundleUrl.LastIndexOf('/') + 1, bundleUrl.Length - bundleUrl.LastIndexOf('/') - 1);

            bool isChinese = Language.instance.language == LanguageType.Chinese;
            MNP.ShowPreloader(isChinese ? "加载场景" : "Load scene", isChinese ? "场景加载中！" : "Scene loading!");

            sceneInfo = newScene;
            lastUrl = bundleUrl;
            
            // The first load creates the manager and subscribes to it once. Later loads dispose
            // its running request and unload unused assets at the end of the frame.
            if(assetsManager == null)
            {
                assetsManager = new AssetsManager(CachePath.TexturesCacheFile);
                assetsManager.isDoneEvent += assetsManager_isDoneEvent;
            }
            else
            {
                assetsManager.DisposeWww();
                StartCoroutine(YieldUnload());
            }
            StartCoroutine(assetsManager.DownLoadAsset(name, "fbx", true));
        }
    }
    public void ClearHistory()
    {
        sceneInfo = null;
        lastUrl = string.Empty;
    }

    void assetsManager_isDoneEvent(IsDoneEventArgs e)
    {
        //hide loading
        MNP.HidePreloader();
        if (e.assetBundle == null)
        {
            lastUrl = string.Empty;
        }
        // The preloader is hidden on every completion, but the event is raised only when a bundle
        // actually arrived.
        if (e.assetBundle != null && LoadResEvent != null)
        {
            LoadResEvent(new ResourceWeb(e.assetBundle), sceneInfo);
        }
    }

    IEnumerator YieldUnload()
    {
        yield return new WaitForEndOfFrame();
        //destroy last Bundle
        Resources.UnloadUnusedAssets();
    }
    
}
