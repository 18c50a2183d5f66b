/*
 * Full-screen overlay that shows a product or case picture enlarged and fades itself in and out.
 * It offers delete, edit, upgrade, share and history actions depending on how it was opened.
 * PageManage creates it and calls Init for products or InitCase for cases. Both show the passed
 * texture at once, then download a larger variant through TextureLoader and replace the image when
 * it arrives. Tapping the picture or the background fades the overlay out and destroys it, and the
 * mouse wheel zooms the picture between fixed limits.
 */
using UnityEngine;

public class ProductBigPic : MonoBehaviour
{
	public UIWidget backGround;
	public UIWidget titleBG;
	public UITexture texture;
	public UILabel label;
	private UIPanel panel;
	public UISprite loadingTip;
	public UIButton deleteButton;
	public UIButton editButton;
	public UIButton upgradeButton;
	public UIButton shareButton;
	public UIButton histroyButton;
	public GameObject water;
	/// <summary>
	/// Lower and upper bounds for the picture's uniform scale, enforced by Scal.
	/// </summary>
	private float  minSize = 0.8f;
	private float  maxSize = 1.8f;
	
	TextureLoader textureLoader;
	
	BigPicShowType type;

	public void Init(BigPicShowType _type, Texture tex, Product _data)
	{
		textureLoader = new TextureLoader(CachePath.TexturesCacheFile);
		
		bool isChinese = Language.instance.language == LanguageType.Chinese;

		string lableStr;
		if (isChinese)
		{
			lableStr = "产品名称：" + _data.Name + " 规格：" + _data.Width + "*" + _data.Height + " mm";
			// Price is appended only when nonzero and origin only when non-empty, so a product
			// with neither shows just its name and its size in mm.
			if (_data.Price != 0)
			{
				lableStr += " 单价：" + _data.Price + " 元";
			}
			if (!string.IsNullOrEmpty(_data.Place))
			{
				lableStr += " 产地：" + _data.Place;
			}
			label.text = lableStr;
		}
		else
		{
			string value = "Name：";
			value += _data.Name;
			value += " Size：";
			value += _data.Width;
			value += "*";
			value += _data.Height;
			value += " mm";
			if (_data.Price != 0)
			{
				value += " Unit：" + _data.Price + " Yuan";
			}
			if (!string.IsNullOrEmpty(_data.Place))
			{
				value += " Origin：" + _data.Place;
			}
			label.text = value;
		}

		string url = _data.ImageData;
		// Replaces the character just before the last dot with B to address the large image, for
		// example a/img1.jpg becomes a/imgB.jpg. The URL needs at least one character before a
		// dot, or Remove throws.
		string near = url.Remove(url.LastIndexOf('.') - 1, 1).Insert(url.LastIndexOf('.') - 1, "B");

		loadingTip.enabled = true;
		
		// The texture already on hand is shown first, fitted within 2048 by 1536, so a picture is
		// visible while the download runs.
		Helper.AdaptiveImageWH(texture, tex as Texture2D, 2048, 1536); 

		textureLoader.DownTexture(near, delegate(Texture2D t) { 
			// The download can finish after the overlay has closed; Unity's bool check on this
			// skips touching destroyed widgets.
			if (this)
			{
				Helper.AdaptiveImageWH(texture, t, 2048, 1536);
				loadingTip.enabled = false;
			}

			// Wired inside the download callback because the edit action hands the downloaded
			// texture t to the publish page.
			if (_type == BigPicShowType.MyProductLibrary && !_data.IsAdded)
			{
				if (this)
				{
					editButton.gameObject.SetActive(true);
				}
				EventDelegate.Add(editButton.onClick, () =>
				{
					PageManage.instance.LoadProductManager(PanelDisplayType.Hide);
					PageManage.instance.LoadPublishProduct(PanelDisplayType.Show);
					string _url = _data.ImageData;
					// Edits start from the uncropped source: x/CropImage/p1.png becomes
					// x/RealImage/p.png after the path swap and the removal of the character
					// before the dot.
					_url = _url.Replace("CropImage", "RealImage");
					string _url1 = _url.Remove(_url.LastIndexOf('.') - 1, 1);
					PageManage.instance.publishProduct.InitEx(
						t, 
						new Rect(-1, 0 , _data.Width, _data.Height),         
						_url1,         
						_data.IsSdImage == 1,      
						"1",
						_data
						);
					// Closes this overlay once the publish page has been filled.
					OnDoubleClick();
				});
			}
		}); 

		if (_type == BigPicShowType.MyProductLibrary)
		{
			deleteButton.gameObject.SetActive(true);
			EventDelegate.Add(deleteButton.onClick, delegate
				{
					DeleteProduct(_data);
				});
		}
		else if (_type == BigPicShowType.SystemProductLibrary)
		{
			if (_data.IsLocked)
			{
				upgradeButton.gameObject.SetActive(true);
				EventDelegate.Add(upgradeButton.onClick, delegate
				    {
						// The pay menu opens only in Chinese; in other languages the upgrade
						// button does nothing.
						if (Language.instance.language == LanguageType.Chinese)
						{
							PopPayView.LoadPayMenu();
						}
					});
				// Locked system products also get the watermark overlay.
				water.SetActive(true);
			}
		}
	}

	public void InitCase(Texture tex, SampleEx _dataPath)
	{
		Helper.AdaptiveImageWH(texture, tex as Texture2D, 2048, 1536); 
		label.gameObject.SetActive(false);
		textureLoader = new TextureLoader(CachePath.TexturesCacheFile);

		texture.mainTexture = tex;

		string url = _dataPath.CaseImage;
		string near = url.Remove(url.LastIndexOf('.') - 1, 1).Insert(url.LastIndexOf('.') - 1, "B");
		
		loadingTip.enabled = true;
		
		textureLoader.DownTexture(near, delegate(Texture2D t) { 
			if (this)
			{
				Helper.AdaptiveImageWH(texture, t, 2048, 1536);
				loadingTip.enabled = false;
			}
		}); 
		deleteButton.gameObject.SetActive(true);

		EventDelegate.Add(deleteButton.onClick, () =>
			{
				DeleteCase(_dataPath);
			});


		histroyButton.gameObject.SetActive(true);
		bool isChinese = Language.instance.language == LanguageType.Chinese;
		if (isChinese)
		{
			shareButton.gameObject.SetActive(true);
		}
		else
		{
			// With the share button hidden, the history button moves to a fixed position.
			histroyButton.transform.localPosition = new Vector3(567f, -704f ,0);
		}
		EventDelegate.Add(shareButton.onClick, delegate 
			{
				GameObject obj = new ResourceLocal("Prefabs/Share").Load<GameObject>("Share");
				obj = Instantiate(obj);
				obj.transform.parent = gameObject.transform.parent;
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;
				
				// The company name is preferred; the personal name is used only when the company
				// name is empty.
				string ownerName = string.IsNullOrEmpty(LocalFile.GetUserInfo().CompanyName) ? LocalFile.GetUserInfo().Name : LocalFile.GetUserInfo().CompanyName;
				string _context = ownerName + "的石材应用案例";
				string _sub_context = "分享场景案例";

				ShareControl _shareControl = obj.GetComponent<ShareControl>();
				_shareControl.Init(ShareSource.Scene2D, _context, _sub_context, texture.mainTexture, _dataPath.CaseImage);
			
				_shareControl.senceData = new ShareSampleData();
				_shareControl.senceData.isAutoSaved = 0;
				_shareControl.senceData.clientInfo = _dataPath.ClientInfo;
				_shareControl.senceData.sceneId = _dataPath.SceneId;
				_shareControl.senceData.sampleId = _dataPath.ID;
				_shareControl.senceData.sceneName = string.Empty;
				_shareControl.senceData.verticalRange = string.Empty + ",";
				_shareControl.senceData.horizontalRange = string.Empty + ",";
				_shareControl.senceData.sceneDescription = string.Empty;
				_shareControl.isCaseShare = true;
			});
		EventDelegate.Add(histroyButton.onClick, delegate 
			{
				GameObject obj = new ResourceLocal("Prefabs/MyCase/common").Load<GameObject>("History");
				obj = Instantiate(obj);
				// Parented to this overlay, so it goes away when the overlay is destroyed.
				obj.transform.parent = gameObject.transform;
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;

				CaseHistroy history = obj.GetComponent<CaseHistroy>();
				history.Init(_dataPath.ID);
			});
	}

	private void DeleteCase(SampleEx data)
	{
		MNP.ShowMultiMessage(Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", Language.instance.language == LanguageType.Chinese ? "确定要删除该案例?" : "Are you sure to delete this case?", delegate
		{
			// Runs only after the user confirms. On success the case list is refreshed and this
			// overlay removed; on failure the server message is shown and the overlay stays open.
			Server.DeleteSamples(data.ID.ToString(), delegate(ResultInfo<string> result)
				{
					CaseViewEx sView = FindObjectOfType<CaseViewEx>();
					sView.IsUpadteProductList();

					if (this != null)
					{
						Destroy(gameObject);
					}
				}, delegate (string fail)
				{
					MNP.ShowRadioMessage(Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", fail, "确定", null);
				});
		}, null, "确定", "取消");
	}
	
	private void DeleteProduct(Product data)
	{
		MNP.ShowMultiMessage(Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", Language.instance.language == LanguageType.Chinese ? "确定要删除该产品?" : "Are you sure to delete this product?", delegate
			{
				Server.DeleteProducts(data.ID.ToString(), delegate(ResultInfo<string> result) {
					// Refreshes the product list before closing, mirroring DeleteCase.
					UCMyProduct mPro = FindObjectOfType<UCMyProduct>();
					mPro.IsUpadteProductList();
					
					if (this != null)
					{
						Destroy(gameObject);
					}
				}, delegate (string fail) {
					MNP.ShowRadioMessage(Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", fail, "确定", null);
				});
		}, null, "确定", "取消");
	}

	void OnClickBackButton()
	{
		OnDoubleClick();
	}

	void Start()
	{
		int backGroundWidth = (int)Helper.GetScreenWidth();
		backGround.width = backGroundWidth;
		titleBG.width = backGroundWidth;
		
		panel = this.gameObject.GetComponent<UIPanel>();
		
		Motion_UpdateDelegate motion_update = delegate(object myvalue) { panel.alpha = (float)myvalue; };
		// Fades the panel from its current alpha up to 1 over half a second; OnDoubleClick waits
		// for this to finish.
		FMAnimation.Motion_Update(panel.alpha, 1, 0.5f, EaseType.Linear, motion_update);

		UIEventListener.Get(texture.gameObject).onClick = delegate(GameObject go)
		{
			OnDoubleClick();
		};

		UIEventListener.Get(backGround.gameObject).onClick = delegate(GameObject go)
		{
			OnDoubleClick();
		};
	}


	void Scal(float val)
	{
		texture.transform.localScale += new Vector3(val, val, val);
		// Clamps after adding: at scale 1.78, a wheel value of 0.5 (a 0.05 step) stops at 1.8.
		float local = Mathf.Clamp(texture.transform.localScale.x, minSize, maxSize);
		texture.transform.localScale = new Vector3(local, local, local);
	}

	void Update()
	{
		if(EDInput.MouseScrollWheel != 0f)
		{
			Scal(EDInput.MouseScrollWheel * 0.1f);
		}
	}


	private void OnDoubleClick()
	{
		// Taps are ignored until the fade-in reaches full alpha and for the whole fade-out, so two
		// closing animations cannot overlap.
		if (panel.alpha != 1.0f)
		{
			return;  
		}
		
		Motion_UpdateDelegate motion_update = delegate(object myvalue) { panel.alpha = (float)myvalue; };
		Motion_CompleteDelegate motion_complete = delegate() {
			if (this != null)
			{
				// Once this object is destroyed, PageManage's bigPic field reads as null, so
				// another big picture can be opened.
				Destroy(base.gameObject);
			}
		};
		
		FMAnimation.Motion_Update(panel.alpha, 0, 0.5f, EaseType.Linear, motion_update, motion_complete);
	}
}
