/*
 * Keeps one App instance reachable from anywhere, starts the app and runs its periodic checks.
 * Start loads categories with a retry prompt, drops a remembered scene whose cached file is gone,
 * and schedules the update check. The scene file name is always the part of the platform URL after
 * the last '/', looked up under CachePath.TexturesCacheFile, so DownDefaultScene, CheckSceneLoad
 * and Start must agree on it. Version checks split "vX.Y.Z" strings into three integers and
 * compare them. Device polling logs the user out when the server reports another device id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using System.Runtime.InteropServices;
using System.IO;

public class App : MonoBehaviour
{
    /// <summary>
    /// Set by the first Start only; later App components leave it pointing at the first one.
    /// </summary>
    public static App instance;
    public FileLoader fileLoader;
    public string versionNo;
    /// <summary>
    /// Scene remembered from a previous run; cleared in Start if its cached file no longer exists.
    /// </summary>
    public static SceneInfo lastSceneInfo;
    public static string deviceId;
    /// <summary>
    /// A fresh GUID on every launch, unlike deviceId, which stays the same on one device.
    /// </summary>
    public static string ClientId;

    public void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        deviceId = SystemInfo.deviceUniqueIdentifier;
        ClientId = Guid.NewGuid().ToString();
        WebLoadManage.Instance.LoadResEvent += WebLoadManage_LoadResEvent;
        // Declared as null first so that loadCategories can capture the variable; categoriesFail
        // is assigned a value on the next lines, before any request can fail.
        Action<string> categoriesFail = null;
        Action loadCategories = () => Server.IndCategories((result) => { Server.categories = result.data; PageManage.instance.LoadLogin (PanelDisplayType.Show, false); }, categoriesFail);
        // On failure the dialog's button runs loadCategories again, so the login page waits until
        // the request succeeds.
        categoriesFail = (fail) => { MNP.ShowRadioMessage(Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", fail, "确定", loadCategories); };
        loadCategories();
        lastSceneInfo = LocalFile.GetLastSceneInfo();
        if (lastSceneInfo != null)
        {
            string SceneUrl;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                SceneUrl = lastSceneInfo.UrlIos;
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                SceneUrl = lastSceneInfo.UrlAndroid;
            }
            else
            {
                SceneUrl = lastSceneInfo.UrlPc;
            }
            // Takes the text after the last '/': "dir/scene.bundle" gives LastIndexOf 3, start 4,
            // length 16-3-1 = 12, so "scene.bundle". With no '/' the whole string is kept.
            string splitName = SceneUrl.Substring(SceneUrl.LastIndexOf('/') + 1, SceneUrl.Length - SceneUrl.LastIndexOf('/') - 1);
            if (!FileHandle.Exists(CachePath.TexturesCacheFile + splitName))
            {
                LocalFile.DeleteLastScene();
                lastSceneInfo = null;
            }
        }
        fileLoader = new FileLoader(CachePath.TexturesCacheFile);
        // First check after 20 seconds, then every 1800 seconds (30 minutes); this calls
        // CheckVersion by name.
        InvokeRepeating("CheckVersion", 20f, 30f * 60f);
    }

    void LoadInfo()
    {
        
    }

    public void CheckVersions()
    {
        Server.CheckVersion(versionNo, (result) =>
        {
            if (!string.IsNullOrEmpty(result.data))
            {
                Debug.Log(JsonMapper.ToJson(result));
				MNP.ShowRadioMessage("提示", result.message, "确定", null);
                Application.OpenURL(result.data);
            }
        }, (fail) =>
        {
            MNP.ShowRadioMessage("提示", fail, "确定", null);
        });
    }

    /// <summary>
    /// Manual check. Unlike CheckVersion, it reports "latest version" whenever the server version
    /// is not newer, including when the server's is older, and each choice calls CancleSelect.
    /// </summary>
    public void CheckVersionEx()
    {
        string tip = Language.instance.language == LanguageType.Chinese ? "提示" : "Notice";
        string text = string.Empty;
        Server.CurVersion((result) =>
        {
            Debug.Log(JsonMapper.ToJson(result));
            NewVesion vesion = result.data;
            string[] serverVersions = vesion.Version.Replace("v", string.Empty).Replace("V", string.Empty).Split('.');
            string[] appVersions = versionNo.Replace("v",string.Empty).Replace("V",string.Empty).Split('.');
            Debug.Log(JsonMapper.ToJson(result));
            // Versions must split into exactly three parts after removing 'v' and 'V'; "1.2" gives
            // two parts and shows the format message.
            if (serverVersions.Length != 3 || appVersions.Length != 3)
            {
                text = Language.GetText("VesionFormat");
                MNP.ShowRadioMessage(tip, text, "确定", null);
            }
            else
            {
                // A part that fails to parse stays 0, so "1.x.3" compares as 1.0.3.
                int serverBigInt = 0; int.TryParse(serverVersions[0], out serverBigInt);
                int serverMediumInt = 0; int.TryParse(serverVersions[1], out serverMediumInt);
                int serverSmallInt = 0; int.TryParse(serverVersions[2], out serverSmallInt);
                int appBigInt = 0; int.TryParse(appVersions[0], out appBigInt);
				int appMediumInt = 0; int.TryParse(appVersions[1], out appMediumInt);
				int appSmallInt = 0; int.TryParse(appVersions[2], out appSmallInt);
                Debug.Log(serverVersions[0] + serverVersions[1] + serverVersions[2]);
                Debug.Log(appVersions[0] + appVersions[1] + appVersions[2]);
                // Major or medium bump: server "v1.3.0" against app "1.2.9" gives 1 = 1 and 3 > 2,
                // so the NewVesion prompt is shown.
                if ((serverBigInt > appBigInt) || (serverBigInt == appBigInt && serverMediumInt > appMediumInt))
                {
                    text = Language.GetText("NewVesion");
                    MNP.ShowMultiMessage(tip, text, () =>
                    {
                        Application.OpenURL(vesion.Url);
                        CancleSelect();
                    }, () =>
                    {
                        CheckVersion();
                        CancleSelect();
                    },"确定", "取消");
                }
                else if (serverBigInt == appBigInt && serverMediumInt == appMediumInt && serverSmallInt > appSmallInt)
                {
                    text = Language.GetText("NewVesionS");
					MNP.ShowMultiMessage(tip, text, () =>
					{
						Application.OpenURL(vesion.Url);
						CancleSelect();
					}, () =>
					{
						CancleSelect();
					},"确定", "取消");
                }
                else
                {
                    MNP.ShowRadioMessage(tip, Language.instance.language == LanguageType.Chinese ? "当前为最新版本，敬请期待！" : "Currently for the latest version, please look forward to!", "确定", ()=> {
                        CancleSelect();
                    });
                }
                
            }
        }, (fail) =>
        {
			MNP.ShowRadioMessage(tip, fail, "确定", null);
        });
    }

    void CancleSelect()
    {
        SetInfoControl setInfoControl = FindObjectOfType(typeof(SetInfoControl)) as SetInfoControl;
        if (setInfoControl != null)
        {
            setInfoControl.CancleSelect();
        }
    }

    /// <summary>
    /// Periodic check. It stays silent when the server version is older or equal and prompts only
    /// when it is newer.
    /// </summary>
    public void CheckVersion()
    {
        string tip = Language.instance.language == LanguageType.Chinese ? "提示" : "Notice";
        string text = string.Empty;
        Server.CurVersion((result) =>
        {
            NewVesion vesion = result.data;
            string[] serverVersions = vesion.Version.Replace("v", string.Empty).Replace("V", string.Empty).Split('.');
            string[] appVersions = versionNo.Replace("v", string.Empty).Replace("V", string.Empty).Split('.');
            if (serverVersions.Length != 3 || appVersions.Length != 3)
            {
                text = Language.GetText("VesionFormat");
				MNP.ShowRadioMessage(tip, text, "确定", null);
            }
            else
            {
                int serverBigInt = 0; int.TryParse(serverVersions[0], out serverBigInt);
                int serverMediumInt = 0; int.TryParse(serverVersions[1], out serverMediumInt);
                int serverSmallInt = 0; int.TryParse(serverVersions[2], out serverSmallInt);
                int appBigInt = 0; int.TryParse(appVersions[0], out appBigInt);
                int appMediumInt = 0; int.TryParse(appVersions[1], out appMediumInt);
                int appSmallInt = 0; int.TryParse(appVersions[2], out appSmallInt);
                // Lexicographic comparison: the server is older if major is lower, or major is
                // equal and medium is lower, or both are equal and minor is lower.
                if (serverBigInt < appBigInt || (serverBigInt == appBigInt && (serverMediumInt < appMediumInt || (serverMediumInt == appMediumInt && serverSmallInt < appSmallInt))))
                {
                    Debug.Log("服务端版本号比客户端版本号小");
                    return;
                }
                if ((serverBigInt > appBigInt) || (serverBigInt == appBigInt && serverMediumInt > appMediumInt))
                {
                    text = Language.GetText("NewVesion");
                    MNP.ShowMultiMessage(tip, text, () =>
                    {
                        Application.OpenURL(vesion.Url); 
						}, () =>
                    {
                        // Declining a major or medium update starts another check, so the prompt
                        // comes back once the server answers.
                        CheckVersion();
						},"确定", "取消");
                }
                else if (serverBigInt == appBigInt && serverMediumInt == appMediumInt && serverSmallInt > appSmallInt)
                {
                    text = Language.GetText("NewVesionS");
                    MNP.ShowMultiMessage(tip, text, () =>
                    {
                        Application.OpenURL(vesion.Url);
					}, () => { },"确定", "取消");
                }
            }
        }, (fail) =>
        {
			MNP.ShowRadioMessage(tip, fail, "确定", null);
        });
    }

    public void StartCheckDevice()
    {
        // First check after 2 seconds, then every 300 seconds, until StopCheckDevice.
        InvokeRepeating("CheckDevice", 2f, 300f);
    }

    public void StopCheckDevice()
    {
        CancelInvoke("CheckDevice");
    }

    void CheckDevice()
    {
        string tip = Language.instance.language == LanguageType.Chinese ? "提示" : "Notice";
        string text = Language.instance.language == LanguageType.Chinese ? "您的账号已经在其他设备登录，若非本人操作，请注意隐私泄露" : "Your account has been logged into a different device, please warn privacy protection.";
        AcountInfo info = Server.acountInfo;
        // Nobody is logged in, so there is no account to check.
        if (info == null)
        {
            return;
        }
        Server.DeviceId(info.count, (result) =>
        {
            // Any id other than this device's means another device logged in; stored user and
            // account data are deleted, the login page is shown and polling stops.
            if (result.data != deviceId)
            {
                LocalFile.DeleteUserInfo();
				LocalFile.DeleteAccountCn();
				LocalFile.DeleteAccountEn();
                PageManage.instance.ReturnLogin();
				MNP.ShowRadioMessage(tip, text, "确定", null);
				StopCheckDevice();
            }
        }, (fail) => { Debug.Log(fail); });
    }

    public void LoadLastScene()
    {
        if (lastSceneInfo != null)
        {
            WebLoadManage.Instance.ReceiveMessage(lastSceneInfo);
        }
    }

    /// <summary>
    /// Goes to the scene menu at once if the platform file is already cached; otherwise it
    /// downloads the file with a progress dialog first. Loading is handed to CheckSceneLoad in both
    /// cases.
    /// </summary>
    public void DownDefaultScene(SceneInfo sceneInfo)
    {
        bool isChinese = Language.instance.language == LanguageType.Chinese;
        string SceneUrl;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            SceneUrl = sceneInfo.UrlIos;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            SceneUrl = sceneInfo.UrlAndroid;
        }else
        {
            SceneUrl = sceneInfo.UrlPc;
        }
        string name = SceneUrl.Substring(SceneUrl.LastIndexOf('/') + 1, SceneUrl.Length - SceneUrl.LastIndexOf('/') - 1);
        bool exist = FileHandle.Exists(CachePath.TexturesCacheFile + name);
        if (!exist)
        {
            // An empty URL only matters when nothing is cached; a cached file is used without
            // needing a URL.
            if (string.IsNullOrEmpty(SceneUrl))
            {
                MNP.ShowRadioMessage(isChinese ? "提示" : "Notice", isChinese ? "下载文件不存在！" : "Download file does not exist！", "确定", null);
                return;
            }
            string headText = Language.GetText("loding");
            string text = isChinese ? "正在为您下载场景" : "Downloading Scene";
            MNP.ShowPreloader(headText, text);
            WebFile webFile = instance.fileLoader.InitFile(SceneUrl);
			webFile.successEvent = () =>
			{
				MNP.HidePreloader();
				// Unity's overloaded bool check: the callbacks may run after this component is
				// destroyed, and then UI and coroutines are skipped.
				if (this)
				{
					PageManage.instance.LoadMenu(PanelDisplayType.Hide, true);
					PageManage.instance.LoadSceneMenu(PanelDisplayType.Show);
					StartCoroutine (CheckSceneLoad (sceneInfo));
				}
			};
			webFile.progressEvent = (p) =>
			{
				if (this)
				{
                    // The progress value is shown followed by "%"; the value passed in is
                    // displayed unchanged.
                    MNP.SetProgress(p.ToString() + "%", text);
				}
			};
			webFile.failEvent = (error) =>
			{
				MNP.HidePreloader();
				if (this)
				{
                    webFile.state = "None";
					MNP.ShowRadioMessage(isChinese ? "提示" : "Notice", (isChinese ? "下载失败:" : "Download failed:") + error+"！", "确定", null);
				}
			};
            instance.fileLoader.DownFile(SceneUrl);
        }
        else
        {
            PageManage.instance.LoadMenu(PanelDisplayType.Hide, true);
            PageManage.instance.LoadSceneMenu(PanelDisplayType.Show);
          	StartCoroutine (CheckSceneLoad (sceneInfo));
        }
    }
		
	/// <summary>
	/// Polls every frame until the file exists in the texture cache, then passes the scene to
	/// WebLoadManage. It rebuilds the file name the same way as DownDefaultScene.
	/// </summary>
	IEnumerator CheckSceneLoad(SceneInfo sceneInfo)
	{
		string url;
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			url = sceneInfo.UrlIos;
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			url = sceneInfo.UrlAndroid;
		}else
		{
			url = sceneInfo.UrlPc;
		}
		string name = url.Substring(url.LastIndexOf('/') + 1, url.Length - url.LastIndexOf('/') - 1);
		bool exist = FileHandle.Exists(CachePath.TexturesCacheFile + name);
		Debug.Log ("exist:"+exist);
		while (!exist) 
		{
			exist = FileHandle.Exists(CachePath.TexturesCacheFile + name);
			yield return new WaitForEndOfFrame ();
		}
		WebLoadManage.Instance.ReceiveMessage(sceneInfo);
	}

    public void ReceiveProductImage(Texture _image, string _path, Product _product, bool move)
    {
        // move chooses the page flow: hide the product manager and show cropping, or use the Back
        // display types over the publish page.
        if (move)
        {
            PageManage.instance.LoadProductManager(PanelDisplayType.Hide);
            PageManage.instance.LoadCropPicture(PanelDisplayType.Show);
            PageManage.instance.CropPicture.Init(null, _path, new Rect(0, 0, 0, 0), _product, false);
        }
        else
        {
            PageManage.instance.LoadPublishProduct(PanelDisplayType.BackHide);
            PageManage.instance.LoadCropPicture(PanelDisplayType.BackShow);
            PageManage.instance.CropPicture.Init(null, _path, new Rect(0, 0, 0, 0), _product, false);
        }
    }

    public void ReceiveProductImage(string _path)
    {
        PageManage.instance.LoadProductManager(PanelDisplayType.Hide);
        PageManage.instance.LoadCropPicture(PanelDisplayType.Show);
        PageManage.instance.CropPicture.Init(_path);
    }

    public void ReceiveChangeImage(Texture _image, string _path)
    {
        PageManage.instance.publishProduct.ReInit(_image, _path);
    }

    public void ReceiveSampleImage(Texture _image, string _path)
    {
		// Reads the whole file into memory; the length is cast to Int32, so the file must fit in
		// one array.
		FileStream fileStream = new FileStream(_path, FileMode.Open);
		Int32 iFileLen = (Int32)fileStream.Length;
		byte[] byData = new byte[iFileLen];
		fileStream.Read(byData, 0, byData.Length);
		fileStream.Close();
        // Two steps: AddSampleScene returns a UrlToken, then UploadSample sends the same bytes
        // with that token; the case list page is refreshed only if one is open.
        Server.AddSampleScene(-1, string.Empty, byData, (result) => {
			string headText = Language.GetText("loding");
			string text = Language.GetText("serverAddCase");
			MNP.ShowPreloader(headText, text);
            Server.UploadSample(result.data.UrlToken, byData, (_result) => {
                MNP.HidePreloader();
                CaseViewEx page = FindObjectOfType(typeof(CaseViewEx)) as CaseViewEx;
                if (page != null)
                {
                    page.IsUpadteProductList();
                }
            }, (_fail) => {
				MNP.HidePreloader();
				MNP.ShowRadioMessage(Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", Language.instance.language == LanguageType.Chinese ? "添加案例失败" : "Add case failed", "确定", null);
            });
        }, (fail) =>
        {
			MNP.ShowRadioMessage(Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", Language.instance.language == LanguageType.Chinese ? "添加案例失败" : "Add case failed", "确定", null);
        });
    }

    /// <summary>
    /// Subscribed in Start; passes every loaded resource set and its scene to DiyParameter.
    /// </summary>
    void WebLoadManage_LoadResEvent(ResourceWeb resources, SceneInfo sceneInfo)
    {
        DiyParameter.Init(resources, sceneInfo);
    }
}
