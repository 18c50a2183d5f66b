/*
 * Loads one asset bundle at a time, from the network or from disk, keeps it, and reports each
 * result through isDoneEvent. DownLoadAsset picks the source by key and waits for the WWW request.
 * It then releases the previously held bundle, raises the event and caches new "Menu" downloads on
 * disk. DisposeWww and DisposeAssets release whatever is held.
 */
using System;
using System.Collections;
using UnityEngine;

public delegate void IsDoneEventHandler(IsDoneEventArgs e);

public class AssetsManager : FileHandle
{
	private WWW www;
	private AssetBundle assetBundle;
	private string cacheDirectory = CachePath.TexturesCacheFile;

	public event IsDoneEventHandler isDoneEvent;
	
	public AssetsManager(string cacheDirectory = "")
	{
		if (!string.IsNullOrEmpty(cacheDirectory))
		{
			this.cacheDirectory = cacheDirectory;
		}
		
		// The cache folder is created up front so later saves have a target.
		CreateDirectory(this.cacheDirectory);
	}

	/// <summary>
	/// Downs the load asset. key 支加载不同资源是的类型标识。
	/// </summary>
	/// <returns>The load asset.</returns>
	/// <param name="url">URL.</param>
	/// <param name="key">Key.</param>
	/// <param name="unloadAllLoadedObjects">Passed to AssetBundle.Unload when the previous bundle is released.</param>
	public IEnumerator DownLoadAsset(string url, string key, bool unloadAllLoadedObjects = true)
	{	
			// The file name is the text after the last slash: "a/b/menu.bundle" gives
			// "menu.bundle".
			string name = url.Substring(url.LastIndexOf('/') + 1);
			bool fileExists = Exists(cacheDirectory + name);
			//为了条执行完 UCAccessResources 的 Enable 函数 并 onRefresh.
			yield return new WaitForEndOfFrame ();

			// "Menu" bundles come from the cache if present, else from StreamingAssets if shipped
			// there, else from the URL; other keys read cacheDirectory followed by the whole url.
			if (key == "Menu") {		
				if (!fileExists) {
					bool isLocal = false;
					string _path = Application.streamingAssetsPath;

					isLocal = Exists (_path + "/" + name);
					www = new WWW (isLocal ? "file://" + _path + "/" + name : url);
				} else {
					www = new WWW ("file://" + cacheDirectory + name);
				}

			} else { 		
				www = new WWW ("file://" + cacheDirectory + url);
			}
			while (www != null && !www.isDone) {
				yield return null;
			}
			yield return www;

			if (www != null) {
				
				if (www.error == null) {
					
				
					// Only one bundle is held, so the previous one is unloaded before the new one
					// replaces it.
					if (assetBundle) {	
						assetBundle.Unload (unloadAllLoadedObjects);
					}
					
					if (isDoneEvent != null) {
						isDoneEvent (new IsDoneEventArgs (www, key));
					}
					
					assetBundle = www.assetBundle;
					
					// Only files not yet in the cache are written, under the bare file name.
					if (!fileExists) {		
						FileHandle.Save (www.bytes, cacheDirectory + name);
					}
					
					www.Dispose ();
					www = null;
				} else {

					if (isDoneEvent != null) {						
						isDoneEvent (new IsDoneEventArgs (null, key));
					}
					if (assetBundle) {				
						assetBundle.Unload (unloadAllLoadedObjects);
					}
					
					www.Dispose ();
					www = null;
				}
			}
	}
	
	//Release WWW
	public void DisposeWww()
	{
		if (www != null)
		{
			www.Dispose();
			www = null;
		}
	}
	
	//Release AssetBundle
	public void DisposeAssets()
	{
		DisposeWww();
		
		if (assetBundle)
		{
			assetBundle.Unload(false);
			assetBundle = null;
		}
	}
}

public class IsDoneEventArgs : EventArgs
{
	public AssetBundle assetBundle;
	public string key;
	
	public IsDoneEventArgs(WWW wwwObject, string key){
		this.key = key;
		
		if (wwwObject != null) {
			assetBundle = wwwObject.assetBundle;
		} else {
			assetBundle = null;
		}

	}
}
