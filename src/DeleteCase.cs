/*
 * Shows the cached cases as a two-column grid of selectable tiles for deleting several at once.
 * Once the panel finishes showing, Start resets the selection, wires the buttons and takes the
 * list from Server.sampleList. Tiles are built sixteen at a time, more are added when a drag ends
 * at the bottom, and a coroutine fills them one by one. Tapping a tile toggles its index in
 * _checkIDList, which drives the title and the delete button. A confirmed deletion sends the
 * selected IDs to the server, then removes those records locally and rebuilds the grid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DeleteCase: UCView {
	public UIButton BackButton;
	public UIButton CancelButton;
	public GameObject ProductItem;
	public UIScrollView ScrollView;
	public UILabel titleMessage;
	private List<GameObject> _productObjList;
        private List<int> _checkIDList;
        private List<SampleEx> data;
	public GameObject NoInfo,Loading;
	int maxlength = 16;

	public override void Start ()
	{
				base.Start ();
				// Setup waits for ShowPanel's callback, so _checkIDList stays null until then,
				// which is why Update checks it.
				ShowPanel(() =>
					{
						Init();
						RegisterEvent();
						FirstUpdataData();
					});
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
	}

	void RemoveEvent ()
	{
		EventDelegate.Remove (BackButton.onClick, new EventDelegate.Callback (OnClickBackButton));
		EventDelegate.Remove (CancelButton.onClick, new EventDelegate.Callback (OnClickCancelButton));
	}

	void UpdateProductList ()
	{
		MonoBehave.UnloadUnusedAssets ();
		ScrollView.ResetPosition ();
		// Tile indexes restart from zero in the rebuild, so any earlier selection is cleared here.
		Init ();

		float space = ScrollView.panel.width; //空间总大小
		// Worked layout for a panel 2000 wide: itemspace = 200 * 0.34 = 68, visit = 968, xPox =
		// -(1000 - 518) + 22 = -460, so the columns sit at x -460 and 508.
		float itemspace = (space - 1800) * 0.34f; //item的中间间距
		float visit = itemspace + 900; //item的加上间距的总长度
		float xPox = -(space * 0.5f - (itemspace * 2 + 900) * 0.5f) + 22; //左边的起始坐标
		_productObjList = new List<GameObject> ();
		for (int i = 0; i < (data.Count > maxlength ? maxlength : data.Count); i++) {
			GameObject item = Instantiate (ProductItem);
			item.transform.parent = ProductItem.transform.parent;
			item.transform.localScale = Vector3.one;
			// Even indexes go left and odd ones right, and each pair moves down 700: index 3 sits
			// in the right column at y = 290 - 700 = -410.
			item.transform.localPosition = new Vector3 (xPox + i % 2 * visit, 290 - i / 2 * 700, 0);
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
	/// Appends the next batch after the tiles already built: with 16 tiles and 40 cases it builds
	/// indexes 16 to 31. Once every case is built the loop does nothing, but the coroutine still
	/// runs.
	/// </summary>
	void InitList ()
	{
		if (_productObjList == null)
						return;
				float space = ScrollView.panel.width; //空间总大小
				float itemspace = (space - 1800) * 0.34f; //item的中间间距
				float visit = itemspace + 900; //item的加上间距的总长度
				float xPox = -(space * 0.5f - (itemspace * 2 + 900) * 0.5f) + 22; //左边的起始坐标
				int i = _productObjList.Count;
		for (int j = i; j < (data.Count > i + maxlength ? i + maxlength : data.Count); j++) {
						
						GameObject item = Instantiate (ProductItem);
						item.transform.parent = ProductItem.transform.parent;
						item.transform.localScale = Vector3.one;
						item.transform.localPosition = new Vector3 (xPox + j % 2 * visit, 290 - j / 2 * 700, 0);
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
		// the list and triggers the next batch.
		if (constrainOffset.y <= 0) {
				InitList();
		}
	}

	/// <summary>
	/// Activates and fills tiles from index inde onward, one every 0.05 seconds, so a batch of 16
	/// takes about 0.8 seconds with Loading shown.
	/// </summary>
	IEnumerator ShowProductList (int inde)
	{
			Loading.SetActive (true);

			for (int i = inde; i < _productObjList.Count; i++) {
					GameObject item = _productObjList [i];
					item.SetActive (true);
			item.GetComponent<CaseViewSetData>().Init(data[i],new Vector2(800, 600));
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
								titleMessage.text = "未选中任何案例！";
						else
								titleMessage.text = "Select Items";

				} else {
			titleMessage.text = string.Format(Language.GetText("selectCase"),_checkIDList.Count);
				}
	}

	void OnClickProduct (GameObject item, int id)
	{
		if (_checkIDList.Contains (id)) {
				item.transform.FindChild ("check").GetComponent<UISprite> ().spriteName = "uncheck";
								_checkIDList.Remove (id);
				} else {
						item.transform.FindChild ("check").GetComponent<UISprite> ().spriteName = "check";
				
						_checkIDList.Add (id);
				}
				SetTitle ();
	}

	void OnClickBackButton ()
	{
		PageManage.instance.LoadDeleteCase (PanelDisplayType.BackHide);
		PageManage.instance.LoadCaseView (PanelDisplayType.BackShow);

	}

	void OnClickCancelButton()
	{
				MNP.ShowMultiMessage (Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", Language.instance.language == LanguageType.Chinese ? "确定要删除这些案例?" : "Are you sure to delete these cases?", () => {
						ConfirmDelete();
				}, null, "确定", "取消");
	}

	
	/// <summary>
	/// Joins the selected tiles' case IDs with commas in the order they were picked; tiles picked
	/// as 2 then 0 with IDs 17 and 5 give "17,5".
	/// </summary>
	void ConfirmDelete() {
				string delIds = string.Empty;
		for (int i = 0; i < _checkIDList.Count; i++) {
						if (i < _checkIDList.Count - 1) {
								delIds += _productObjList[_checkIDList[i]].GetComponent<CaseViewSetData>().data.ID + ",";
						} else {
								delIds += _productObjList[_checkIDList[i]].GetComponent<CaseViewSetData>().data.ID;
						}
				}
		Server.DeleteSamples (delIds, (ResultInfo<string> result) => {
						// data is the list object taken from Server.sampleList, so removing
						// records here also shrinks that shared list.
						for (int i = 0; i < _checkIDList.Count; i++) {
                                                        data.Remove(_productObjList[_checkIDList[i]].GetComponent<CaseViewSetData>().data);
						}
						MNP.HidePreloader();
						UpdataServer ();
						// When no cases remain, UpdataServer builds nothing, so this call is what
						// clears the selection and resets the title.
						Init ();
		}, (string fail) => {
						MNP.HidePreloader();
						MNP.ShowRadioMessage (Language.instance.language==LanguageType.Chinese?"提示":"Notice", fail, "确定", null);
                   
		});
	}


	void FirstUpdataData ()
	{
                data = Server.sampleList;
		UpdataServer ();
	}


	void UpdataServer(){
		NoInfo.SetActive(false);
		if(_productObjList != null) {
			for(int i=0; i<_productObjList.Count; i++) {
				Destroy(_productObjList[i]);
			}
		}

		if(data.Count == 0) {
			NoInfo.SetActive(true);
			ScrollView.ResetPosition();
		}else {
			UpdateProductList();
		}
	}

	
	void Update ()
	{
		if (_checkIDList != null) {
						if (_checkIDList.Count == 0) {
								CancelButton.isEnabled = false;
						} else {
								CancelButton.isEnabled = true;
						}
				}
	}
}
