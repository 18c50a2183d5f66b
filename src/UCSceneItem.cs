/*
 * Binds one scene entry to a list tile: it shows the name, lock icon and thumbnail, picks the
 * download URL for the running platform, and mirrors that file's state from the shared file
 * loader. The download button starts the fetch, and the tile itself opens the scene once the file
 * is in the cache. Awake must run before ReInit, because ReInit uses the texture loader and
 * language flag that Awake sets.
 */
using UnityEngine;
using System;
public class UCSceneItem : MonoBehaviour
{
	public SceneInfo sceneInfo;
	public UILabel sceneName;
	public UITexture thumbTex;
	public GameObject sceneBtn;
	public UISprite lockSprite;
	public UIButton downBtn;
	public GameObject zhezhao;
	public UCLoading loadingTip;
	TextureLoader textureLoader;
	bool isChinese;
	void Awake ()
	{
		textureLoader = new TextureLoader (CachePath.TexturesCacheFile);
		loadingTip.LoadingDisble ();
		isChinese = Language.instance.language == LanguageType.Chinese;
	}
	
	public void ReInit (SceneInfo _sceneInfo)
	{
		sceneInfo = _sceneInfo;
		sceneName.text = sceneInfo.Name;
		lockSprite.gameObject.SetActive (sceneInfo.IsLocked);
		// The default texture stays until the thumbnail download calls back with the real one.
		thumbTex.mainTexture = textureLoader.defaultTex;
		textureLoader.DownTexture (sceneInfo.Thumb, (t) => {
			thumbTex.mainTexture = t;
		});

		downBtn.gameObject.SetActive (!sceneInfo.IsLocked);
		string url = string.Empty;
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			url = sceneInfo.UrlIos;
		else if (Application.platform == RuntimePlatform.Android) {
			url = sceneInfo.UrlAndroid;
		} else {
			url = sceneInfo.UrlPc;
		}

		// Takes the text after the last '/' as the cached file name, e.g. "a/b/c.zip" gives
		// "c.zip"; with no '/' LastIndexOf is -1 and the whole URL is kept.
		string name = url.Substring (url.LastIndexOf ('/') + 1, url.Length - url.LastIndexOf ('/') - 1);
		// The returned WebFile's state string decides the tile's look: "Loading" shows progress,
		// "Down" hides the button and overlay, and any other value offers a download.
		WebFile webFile = App.instance.fileLoader.InitFile (url);
		if (webFile.state == "Loading") {
			loadingTip.LoadingEnable ();
			downBtn.gameObject.SetActive (false);
		} else if (webFile.state == "Down") {
			downBtn.gameObject.SetActive (false);
			zhezhao.SetActive (false);
		} else {
			// The net result is a visible button only when the scene is unlocked.
			downBtn.gameObject.SetActive (true); 
			downBtn.gameObject.SetActive (!sceneInfo.IsLocked);
			zhezhao.SetActive (true);
		}

		// The `this` checks make a callback do nothing once the tile has been destroyed, since the
		// download can outlive it.
		webFile.successEvent = () => {
			if (this) {
				loadingTip.LoadingDisble ();
				downBtn.gameObject.SetActive (false);
				zhezhao.SetActive (false);
			}
		};

		webFile.progressEvent = (p) => {
			if (this) {
				loadingTip.LoadingProgress (p.ToString () + "%");
			}
		};

		webFile.failEvent = (error) => {
			if (this) {
				// Setting the state back to "None" makes a later ReInit offer the download button
				// again.
				webFile.state = "None";
				downBtn.gameObject.SetActive (true); 
				downBtn.gameObject.SetActive (!sceneInfo.IsLocked);
				zhezhao.SetActive (true);
				loadingTip.LoadingDisble ();
				MNP.ShowRadioMessage (isChinese ? "提示" : "Notice", (isChinese ? "下载失败:" : "Download failed:") + error + "！", "确定", null);
			}

		};
		EventDelegate.Set (downBtn.onClick, delegate() {
			if (sceneInfo.IsLocked) {
				MNP.ShowRadioMessage (isChinese ? "提示" : "Notice", isChinese ? "请先解锁！" : "Please unlock first！", "确定", null);
				return;
			}		
			// A download starts only when the file is not already in the texture cache folder
			// under its URL name.
			bool IsExist = FileHandle.Exists (CachePath.TexturesCacheFile + name);
			if (!IsExist) {
				if (string.IsNullOrEmpty (url)) {
					MNP.ShowRadioMessage (isChinese ? "提示" : "Notice", isChinese ? "下载文件不存在！" : "Download file does not exist！", "确定", null);
				} else if (this) {

					loadingTip.LoadingEnable ();
					loadingTip.LoadingProgress (isChinese ? "等待下载" : "Waiting for download");
					downBtn.gameObject.SetActive (false);
					App.instance.fileLoader.DownFile (url);
				}		
				
			} 
		});

		// A locked tile opens the pay menu only when the language is Chinese; otherwise the click
		// does nothing.
		UIEventListener.Get (sceneBtn).onClick += (GameObject go) => {
			if (sceneInfo.IsLocked) {
				if (Language.instance.language == LanguageType.Chinese) {
					PopPayView.lastPay = "SceneMenu";
					PopPayView.LoadPayMenu ();
				}
				return;
			}

			// The scene opens only after its file is cached; the current menu is closed before the
			// scene info goes to WebLoadManage.
			bool IsExist = FileHandle.Exists (CachePath.TexturesCacheFile + name);
			if (!IsExist) {
				MNP.ShowRadioMessage (isChinese ? "提示" : "Notice", isChinese ? "请先下载文件！" : "Please download the file first！", "确定", null);
				return;
			}
			UCDIYMenu.instance.CloseCurrentView ();
			WebLoadManage.Instance.ReceiveMessage (sceneInfo);
		};

	}
}
