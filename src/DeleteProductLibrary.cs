/*
 * Shows the user's products from Server.myProducts as a four-column grid of selectable tiles, so
 * several can be deleted or shared at once. InitData resets the selection, wires the back, delete
 * and share buttons and builds the first sixteen tiles. Further batches appear when a drag ends at
 * the bottom, and a coroutine fills tiles one at a time through ProductDataAdd. _checkIDList holds
 * the selected tile indexes and feeds the title, the button states, and the ID and name strings
 * sent to the server. Deleting removes the records locally and rebuilds the grid, while sharing
 * opens a Share panel built from the server's reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DeleteProductLibrary : UCView {
	public UIButton BackButton;
	public UIButton CancelButton,ShareButton;
	public GameObject ProductItem;
	public UIScrollView ScrollView;
	public UILabel titleMessage;
	private List<GameObject> _productObjList;
        private List<int> _checkIDList;
        private List<Product> data;
	private int _colCount = 4;
	public GameObject NoInfo,Loading;
	int maxlength = 16;

	public override void Start ()
	{
				base.Start ();

		}

	public override void InitData ()
	{
		// Setup runs from InitData rather than Start, so _checkIDList stays null until then and
		// Update skips its work.
		base.InitData ();
						Init ();
						RegisterEvent ();
						FirstUpdataData ();
	}
	
	void Init ()
	{
			_checkIDList = new List<int> ();
			SetTitle ();
	}

	void RegisterEvent ()
	{
		EventDelegate.Set (BackButton.onClick, new EventDelegate.Callback (OnClickBackButton));
		EventDelegate.Set (CancelButton.onClick, new EventDelegate.Callback (OnClickCancelButton));
		EventDelegate.Set (ShareButton.onClick, new EventDelegate.Callback (OnClickShareButton));
	}

	void RemoveEvent ()
	{
		EventDelegate.Remove (BackButton.onClick, new EventDelegate.Callback (OnClickBackButton));
		EventDelegate.Remove (CancelButton.onClick, new EventDelegate.Callback (OnClickCancelButton));
		EventDelegate.Remove (ShareButton.onClick, new EventDelegate.Callback (OnClickShareButton));
	}

	void UpdateProductList ()
	{
		MonoBehave.UnloadUnusedAssets ();
		ScrollView.ResetPosition ();
		Init ();
		float cWidth = 460;
		float cHeight = 590;
		float space = ScrollView.panel.width; //空间总大小
		// Splits the leftover width into five equal gaps around four 460-wide cards: for a panel
		// 2400 wide, xSpace = (2400 - 1840) / 5 = 112 and distance = 572.
		float xSpace = (space - cWidth * _colCount) / (_colCount + 1);
				float distance = xSpace + cWidth; //item的加上间距的总长度
		// With baseClipRegion.x at 0 and the numbers above, xPox = -(1200 - 342) = -858, so the
		// columns sit at -858, -286, 286 and 858.
		float xPox = -(space * 0.5f - ScrollView.panel.baseClipRegion.x  - (xSpace * 2 + cWidth) * 0.5f); //左边的起始坐标
		_productObjList = new List<GameObject> ();
		for (int i = 0; i < (data.Count > maxlength ? maxlength : data.Count); i++) {
			GameObject item = Instantiate (ProductItem);
			item.transform.parent = ProductItem.transform.parent;
			item.transform.localScale = Vector3.one;
			// The index modulo four picks the column and the index divided by four picks the row,
			// with rows 590 apart from y 410; index 5 lands in column 1 at y = -180.
			item.transform.localPosition = new Vector3 (xPox + i % _colCount * distance, 410 - i / _colCount * cHeight, 0);
			item.name = data [i].ID.ToString();
			_productObjList.Add (item);
			int index = i;
			UIEventListener.Get (item).onClick += (go) => {
					OnClickProduct (go, index);
			};
		}
		StartCoroutine(ShowProductList(0));
	}



	/// <summary>
	/// Appends up to sixteen tiles after those already built, using the same layout as
	/// UpdateProductList. It returns early while _productObjList is null, as it stays after
	/// UpdataServer finds no products.
	/// </summary>
	void InitList ()
	{
		if (_productObjList == null)
						return;
		float cWidth = 460;
		float cHeight = 590;
		float space = ScrollView.panel.width; //空间总大小
		float xSpace = (space - cWidth * _colCount) / (_colCount + 1);
		float distance = xSpace + cWidth; //item的加上间距的总长度
		float xPox = -(space * 0.5f - ScrollView.panel.baseClipRegion.x  - (xSpace * 2 + cWidth) * 0.5f); //左边的起始坐标
				int i = _productObjList.Count;
		for (int j = i; j < (data.Count > i + maxlength ? i + maxlength : data.Count); j++) {
						
						GameObject item = Instantiate (ProductItem);
						item.transform.parent = ProductItem.transform.parent;
						item.transform.localScale = Vector3.one;
			item.transform.localPosition = new Vector3(xPox + j % _colCount * distance, 410 - j / _colCount * cHeight, 0);
			item.name = data [j].ID.ToString();
						_productObjList.Add (item);
						int index = j;
						UIEventListener.Get (item).onClick += (go) => {
								OnClickProduct (go, index);
						};
				}
				StartCoroutine(ShowProductList(i));
	}

	void OnEnable() {
		ScrollView.onDragFinished += OnDragFinished;
	}
	
	void OnDisable() {
		ScrollView.onDragFinished -= OnDragFinished;
	}
	
	void OnDragFinished() {
		ScrollView.UpdateScrollbars(true);
		
		Vector3 constrainOffset = ScrollView.panel.CalculateConstrainOffset(ScrollView.bounds.min, ScrollView.bounds.min);
		// A non-positive vertical correction at the content's lower bound is taken as the end of
		// the list.
		if (constrainOffset.y <= 0) {
				InitList();
		}
	}

	IEnumerator ShowProductList (int inde)
	{
			Loading.SetActive (true);

			for (int i = inde; i < _productObjList.Count; i++) {
					GameObject item = _productObjList [i];
					item.SetActive (true);
			// Fills each new tile through ProductDataAdd.InitEx, one every 0.05 seconds, with
			// Loading shown.
			item.GetComponent<ProductDataAdd>().InitEx(data[i]);
			yield return new WaitForSeconds (0.05f);
			}
		Loading.SetActive (false);
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		RemoveEvent ();
	}
	/// <summary>
	/// 修改标题信息
	/// </summary>
	void SetTitle ()
	{
		if (_checkIDList.Count == 0) {
						if (Language.instance.language == LanguageType.Chinese)
								titleMessage.text = "未选中任何产品！";
						else
								titleMessage.text = "No products selected!";
				} else {
			titleMessage.text = string.Format(Language.GetText("selectProduct"),_checkIDList.Count);
				}
	}

	void OnClickProduct (GameObject item, int id)
	{
		// id is the tile's index in _productObjList, not the product ID; clicking toggles it along
		// with the check sprite.
		if (_checkIDList.Contains (id)) {
				item.transform.FindChild ("check").GetComponent<UISprite> ().spriteName = "uncheck";
								_checkIDList.Remove (id);
				} else {
						item.transform.FindChild ("check").GetComponent<UISprite> ().spriteName = "check";
				
						_checkIDList.Add (id);
				}
				SetTitle ();
	}

	void OnClickShareButton ()
	{
                // Sends the comma-joined IDs of the selected products; the reply carries the Url
                // that the share panel receives.
                Server.ShareProduct(GetproductIds(), (ResultInfo<ShareProduct> result) => {
						Debug.Log("分享产品成功");
						GameObject item = new ResourceLocal ("Prefabs/Share").Load<GameObject> ("Share");
						item = Instantiate (item);
						item.transform.parent = gameObject.transform.parent;
						item.transform.localPosition = Vector3.zero;
						item.transform.localScale = Vector3.one;
						// The title uses the company name, or 我 when it is empty, plus the
						// selected count; the image comes from the first selected tile.
						string title = (string.IsNullOrEmpty(LocalFile.GetUserInfo().CompanyName) ? "我" :LocalFile.GetUserInfo().CompanyName) + "的产品库新增了"+_checkIDList.Count+"个产品，赶紧来看看！";
						string content = GetproductNames();
						ShareControl sc = item.GetComponent<ShareControl>();
						sc.Init(ShareSource.product, title, content, _productObjList[_checkIDList[0]].GetComponent<ProductDataAdd>().image.mainTexture,result.data.Url);
						sc.productCount = _checkIDList.Count;
				}, (string fail) => {
						MNP.ShowRadioMessage (Language.instance.language==LanguageType.Chinese?"提示":"Notice", fail, "确定", null);
				});
	}

	/// <summary>
	/// Joins the selected product names with commas in selection order; with nothing selected it
	/// returns an empty string.
	/// </summary>
	string GetproductNames(){
		string names = string.Empty;
		for (int i = 0; i < _checkIDList.Count; i++) {
						if (i < _checkIDList.Count - 1) {
								names = names + _productObjList[_checkIDList[i]].GetComponent<ProductDataAdd>().data.Name + ",";
						} else {
								names = names + _productObjList[_checkIDList[i]].GetComponent<ProductDataAdd>().data.Name;
						}
				}
		return names;
	}

	void OnClickBackButton ()
	{
		PageManage.instance.LoadProductManager (PanelDisplayType.BackShow);
		PageManage.instance.LoadDeleteProduct (PanelDisplayType.BackHide);
	}

	void OnClickCancelButton()
	{
				MNP.ShowMultiMessage (Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", Language.instance.language == LanguageType.Chinese ? "确定要删除这些产品?" : "Are you sure to delete these  product?", () => {
						ConfirmDelete();
				}, null, "确定", "取消");
	}
	
	/// <summary>
	/// Uses the same ordering as GetproductNames: tiles picked as 3 then 1 with IDs 40 and 12 yield
	/// "40,12".
	/// </summary>
	string GetproductIds(){
		string delIds = string.Empty;
		for (int i = 0; i < _checkIDList.Count; i++) {
						if (i < _checkIDList.Count - 1) {
								delIds += _productObjList[_checkIDList[i]].GetComponent<ProductDataAdd>().data.ID + ",";
						} else {
								delIds += _productObjList[_checkIDList[i]].GetComponent<ProductDataAdd>().data.ID;
						}
				}
		return delIds;
	}

	void ConfirmDelete() {
				Server.DeleteProducts (GetproductIds(), (ResultInfo<string> result) => {
						for (int i = 0; i < _checkIDList.Count; i++) {
                                                        // data is the list object from Server.myProducts, so
                                                        // removing records here also shrinks that shared
                                                        // list before the grid is rebuilt.
                                                        data.Remove(_productObjList[_checkIDList[i]].GetComponent<ProductDataAdd>().data);
						}

						UpdataServer ();
						// Resets the selection even when no products remain and UpdateProductList
						// is skipped.
						Init ();
		}, (string fail) => {
						MNP.ShowRadioMessage (Language.instance.language==LanguageType.Chinese?"提示":"Notice", fail, "确定", null);
                   
		});
	}


	void FirstUpdataData ()
	{
                data = Server.myProducts;
		UpdataServer ();
	}


        void UpdataServer()
        {
                NoInfo.SetActive(false);

                if (_productObjList != null)
                {
                        for (int i = 0; i < _productObjList.Count; i++)
                        {
                                Destroy(_productObjList[i]);
                        }
			// Nulling the list stops InitList from appending to tiles that are being destroyed.
			_productObjList = null;
                }
                if (data.Count == 0)
                {

                        NoInfo.SetActive(true);
                }
                else
                    {
                            UpdateProductList();
                }
        }

	
	/// <summary>
	/// Delete and share are enabled only while something is selected.
	/// </summary>
	void Update ()
	{
		if (_checkIDList != null) {
						if (_checkIDList.Count == 0) {
								CancelButton.isEnabled = false;
								ShareButton.isEnabled = false;
						} else {
								CancelButton.isEnabled = true;
								ShareButton.isEnabled = true;
						}
				}
	}
}
