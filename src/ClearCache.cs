/*
 * Empties the texture cache on a button click and asks the live SetInfoControl, if one exists, to
 * refresh its size label.
 */
using UnityEngine;
public class ClearCache : SetInfoBase {
	public GameObject buttonObj;
	private UIEventListener.VoidDelegate clearClick = delegate(GameObject go) {
		FileHelper.ClearCache(CachePath.TexturesCacheFile);
		SetInfoControl setInfoControl = FindObjectOfType(typeof(SetInfoControl)) as SetInfoControl;
		if(setInfoControl != null){
			setInfoControl.ReCalculateSize();
		}
	};
	public override void Start ()
	{
		base.Start ();
		UIEventListener.Get (buttonObj).onClick = clearClick;
	}

	/// <summary>
	/// Resets the value.
	/// </summary>
	public void ResetValue(){
		
	}

	public static string GetFileSize(){
		long filesize = FileHelper.FileSize(CachePath.TexturesCacheFile);
		// Integer division truncates: 5,500,000 bytes shows 5MB, and anything under 1,048,576
		// bytes shows 0MB.
		string size = (filesize / 1024 / 1024).ToString () + "MB";
		return size;
	}
}
