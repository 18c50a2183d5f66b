/*
 * Feedback page: the user types text and attaches up to eight images, shown as tiles four per row,
 * and Submit sends the text with the images' client ids. Each tile is a clone of the add button,
 * kept in imagesList, with its path in imagePath. count always equals the number of tiles, and
 * that fixes where the add button sits next.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class Suggestions : SetInfoBase {
	public GameObject submitButton;
	public UIInput inputLabel;
	public GameObject addImagesButton;
	private List<GameObject> imagesList;
	private List<string> imagePath;
	private int count = 0;
	// Use this for initialization
	public override void InitData () {
		// The lists are created here, so adding or removing images only works after InitData has
		// run from Start.
		base.InitData ();
		imagesList = new List<GameObject>();
		imagePath = new List<string>();
		UIEventListener.Get (submitButton).onClick+=delegate(GameObject go) {
			SubmitBut();
		};
		UIEventListener.Get (addImagesButton).onClick+=delegate(GameObject go) {
			AddBut();
		};
	}


	private void ClearContent(){
		SetInfoControl _sic = FindObjectOfType (typeof(SetInfoControl)) as SetInfoControl;
		if (_sic != null) {
			// Reloads page 4 through SetInfoControl, which destroys the currently loaded page and
			// puts a fresh one in its place.
			_sic.LoadGameObject(4);
		}
	}
	/// <summary>
	/// Destroies the image.
	/// </summary>
	/// <param name="go">Go.</param>
	public void DestroyImage(GameObject go){
		addImagesButton.SetActive (true);
		imagesList.Remove (go);
		imagePath.Remove (go.GetComponent<SuggestionsButtons> ().localPath);
		Destroy (go);
		for (int i = 0; i < imagesList.Count; i++) {
			// Re-packs the tiles into the grid: tile 5 goes to x = -375 + 1*200 = -175 and y =
			// -228 - 1*220 = -448.
			imagesList[i].transform.localPosition = new Vector3(-375+i%4*200,-228-i/4*220,0);
		}
		count--;
		// After the removal, the add button takes the first free slot, which is slot count.
		addImagesButton.transform.localPosition = new Vector3 (-375 + count % 4 * 200, -228 - count / 4 * 220, 0);
	}

	/// <summary>
	/// Submits the feedback.
	/// </summary>
	public void SubmitBut(){
		bool IsChinese = Language.instance.language == LanguageType.Chinese;
		string _tip = IsChinese ? "提示" : "Notice";
		Debug.Log ("提交信息");
		string inputValue = inputLabel.value;
		if (string.IsNullOrEmpty (inputValue)) {
			MNP.ShowRadioMessage(IsChinese ? "提示" : "Notice", IsChinese ? "请输入反馈内容" : "Please input feedback","确定");
			return;
		}
		string _images = string.Empty;
		// Joins the client ids with commas, for example "a,b,c" for three images; with no images
		// the string stays empty.
		for (int i = 0; i < imagesList.Count; i++) {
			SuggestionsButtons svs = imagesList[i].GetComponent<SuggestionsButtons>();
			if (i == imagesList.Count - 1){
				_images += svs.ClientId;
			}
			else{
				_images = _images + svs.ClientId + ",";
			}
		}
		Server.AddFeedback (inputValue, _images, delegate(ResultInfo<string> _res) {
			ClearContent();
			MNP.ShowRadioMessage(_tip,IsChinese ? "反馈提交成功" : "Submit successfully","确定");
		}, delegate(string _fail) {
			MNP.ShowRadioMessage(_tip,_fail,"确定");
		});
	}

	/// <summary>
	/// add pic
	/// </summary>
	public void AddBut(){
		Debug.Log ("添加图片");
		if (Helper.PlatformJudge()) {
			WindowUtil.OpenFile (delegate(string _path)
			                     {
				// The chosen file is copied to a fixed temp.jpg in the texture cache, replacing
				// any earlier copy, while Init gets the original path.
				string _ClipsPath = CachePath.TexturesCacheFile + "temp.jpg";
				if (FileHandle.Exists(_ClipsPath))
				{
					FileHandle.DeleteFile(_ClipsPath);
				}
				FileHandle.CopyFile(_path,_ClipsPath);
				Init(_path);
			});
		} else {
			// On other platforms the photo picker is told how many of the eight slots remain.
			TakePhotoControl.Instance.SuggestionsImage (8 - count);
		}
	}

	public void Init(string _path){
		// The input may hold several comma-separated paths; any path already attached, even
		// earlier in the same list, is skipped.
		string[] _images = _path.Split (',');
		for (int i = 0; i < _images.Length; i++) {
			if(CheckPath(_images[i]))
				AddImages(_images[i]);
		}
	}

	private void AddImages(string _path){
		imagePath.Add (_path);
		GameObject _addobj = Instantiate(addImagesButton);
		_addobj.transform.parent = transform;
		_addobj.transform.localPosition = new Vector3(-375+count%4*200,-228-count/4*220,0);
		_addobj.transform.localScale = Vector3.one;
		// The tile is named after its slot number at the time it is added.
		_addobj.name = count.ToString();
		imagesList.Add (_addobj);
		UploadImagePath(_addobj,_path);
		// The add button moves to the next slot and is hidden once eight tiles exist.
		addImagesButton.transform.localPosition = new Vector3 (-375 + (count+1) % 4 * 200, -228 - (count+1) / 4 * 220, 0);
		count++;
		if (count == 8) {
			addImagesButton.SetActive(false);
		}
	}

	private void UploadImagePath(GameObject go,string _path){
		SuggestionsButtons _svs = go.GetComponent<SuggestionsButtons> ();
		_svs.Init (_path);
	}

	private bool CheckPath(string _path){
		// Returns false when the path has already been attached, which keeps duplicates out of
		// both lists.
		if(imagePath.Contains(_path)){
			return false;
		}
		return true;
	}
}
